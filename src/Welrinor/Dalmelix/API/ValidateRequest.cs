/*
 * Builds purchase-validation payloads as JSON. ValidateRequest holds the fields common to every
 * store, and the Apple and Google subclasses add receipt or purchase data plus a device id from
 * WelrinorIdentifiers. A request is filled either by a constructor or by Set, which pulls ids, the
 * game id and the time-zone offset from singletons. ToJson then nulls empty strings and serializes
 * with nulls dropped, so unset values become missing keys.
 */
using Newtonsoft.Json;

namespace Welrinor.Dalmelix.API
{
    public class ValidateRequest
    {
        public ValidateRequest() { }

        /// <summary>
        /// Arguments are renamed on the way in: advertiserId becomes advId, dalmelixUerId becomes
        /// dalmelixUserId, and maxValidDays becomes maxDays. store, origAdvId and identifier are
        /// not set here.
        /// </summary>
        public ValidateRequest(string transactionId, string productId, string productName, double amount, string currency, string advertiserId, string gameId, string dalmelixUerId = null, double? offset = null, int? maxValidDays = null, int? level = null, int? maxLevel = null)
        {
            this.transactionId = transactionId;
            this.productId = productId;
            this.productName = productName;
            this.amount = amount;
            this.currency = currency;
            this.advId = advertiserId;
            this.gameId = gameId;
            this.dalmelixUserId = dalmelixUerId;
            this.offset = offset;
            this.maxDays = maxValidDays;
            this.level = level;
            this.maxLevel = maxLevel;
        }

        /// <summary>
        /// These property names are used as the JSON keys exactly as written, so renaming one
        /// changes the payload.
        /// </summary>
        public string store { get; set; }

        public string gameId { get; set; }

        public string transactionId { get; set; }

        public string productId { get; set; }

        public string productName { get; set; }

        /// <summary>
        /// amount is a plain double, so it is always written, even when it is 0. The nullable
        /// numbers below are left out when null.
        /// </summary>
        public double amount { get; set; }

        public string currency { get; set; }

        public string advId { get; set; }

        public string origAdvId { get; set; }

        public string identifier { get; set; }

        public string dalmelixUserId { get; set; }

        public double? offset { get; set; }

        public int? maxDays { get; set; }

        public int? level { get; set; }

        public int? maxLevel { get; set; }

        //empty strings are sent as missing values
        private void Clean()
        {
            // Clean changes the object itself, so after ToJson an empty string field reads back as
            // null. It covers only base-class strings, so an empty receipt, signature or other
            // subclass string is still written as "".
            if (string.IsNullOrEmpty(store))
                store = null;
            if (string.IsNullOrEmpty(gameId))
                gameId = null;
            if (string.IsNullOrEmpty(transactionId))
                transactionId = null;
            if (string.IsNullOrEmpty(productId))
                productId = null;
            if (string.IsNullOrEmpty(productName))
                productName = null;
            if (string.IsNullOrEmpty(currency))
                currency = null;
            if (string.IsNullOrEmpty(advId))
                advId = null;
            if (string.IsNullOrEmpty(origAdvId))
                origAdvId = null;
            if (string.IsNullOrEmpty(identifier))
                identifier = null;
            if (string.IsNullOrEmpty(dalmelixUserId))
                dalmelixUserId = null;
        }

        public string ToJson()
        {
            Clean();
            // Passing this makes Newtonsoft.Json serialize the runtime type, so a
            // ValidateRequestApple or ValidateRequestGoogle also writes its own properties.
            return JsonConvert.SerializeObject(this, Formatting.None, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
        }

        public void Set(string transactionId, string productId, string productName, double amount, string currency, int? level = null, int? maxLevel = null)
        {
            // If the offset lookup throws, the exception is logged and offset is sent as 0. A
            // device at UTC+05:30 gives TotalHours 5.5.
            double utcOffset = 0d;
            try
            {
                utcOffset = System.TimeZone.CurrentTimeZone.GetUtcOffset(System.DateTime.UtcNow).TotalHours;
            }
            catch (System.Exception e)
            {
                WelrinorLog.Exception(e, null);
            }

            this.transactionId = transactionId;
            this.productId = productId;
            this.productName = productName;
            this.amount = amount;
            this.currency = currency;
            this.level = level;
            this.maxLevel = maxLevel;

            // Without a Dalmelix instance or a non-empty user id, dalmelixUserId keeps its earlier
            // value.
            if (WelrinorSingleton<Dalmelix>.HasInstance && !string.IsNullOrEmpty(WelrinorSingleton<Dalmelix>.Instance.UserId))
            {
                this.dalmelixUserId = WelrinorSingleton<Dalmelix>.Instance.UserId;
            }

            // Unlike dalmelixUserId, these are overwritten on every call with whatever the
            // singletons return at that moment; store keeps its previous value.
            this.advId = WelrinorSingleton<WelrinorIdentifiers>.Instance.WelrinorAdvertiserId;
            this.origAdvId = WelrinorSingleton<WelrinorIdentifiers>.Instance.OrigAdvertiserId;
            this.identifier = WelrinorSingleton<WelrinorIdentifiers>.Instance.GetIdentifier();
            this.gameId = WelrinorSingleton<DalmelixAPI>.Instance.DalmelixGameId;
            this.offset = utcOffset;
            // After Set, maxDays is 1 no matter what the constructor received.
            this.maxDays = 1;
        }
    }

    public class ValidateRequestApple : ValidateRequest
    {
        public ValidateRequestApple() { }

        /// <summary>
        /// iosVendorId is read from WelrinorIdentifiers at construction rather than passed in.
        /// </summary>
        public ValidateRequestApple(string transactionId, string receipt, string productId, string productName, double amount, string currency, string advertiserId, string gameId, string userId = null, double? offset = null, int? maxValidDays = null, int? level = null, int? maxLevel = null)
            : base(transactionId, productId, productName, amount, currency, advertiserId, gameId, userId, offset, maxValidDays, level, maxLevel)
        {
            this.receipt = receipt;
            this.iosVendorId = WelrinorSingleton<WelrinorIdentifiers>.Instance.IosVendorId;
        }

        public string receipt { get; set; }

        public string iosVendorId { get; set; }
    }

    public class ValidateRequestGoogle : ValidateRequest
    {
        public ValidateRequestGoogle() { }

        /// <summary>
        /// gpBillingKey and userId default to null and are then left out of the JSON. androidId
        /// comes from WelrinorIdentifiers.
        /// </summary>
        public ValidateRequestGoogle(string transactionId, string purchaseData, string signature, string productId, string productName, double amount, string currency, string advertiserId, string gameId, string gpBillingKey = null, string userId = null, double? offset = null, int? maxValidDays = null, int? level = null, int? maxLevel = null)
            : base(transactionId, productId, productName, amount, currency, advertiserId, gameId, userId, offset, maxValidDays, level, maxLevel)
        {
            this.purchaseData = purchaseData;
            this.signature = signature;
            this.gpBillingKey = gpBillingKey;
            this.androidId = WelrinorSingleton<WelrinorIdentifiers>.Instance.AndroidId;
        }

        public string purchaseData { get; set; }

        public string signature { get; set; }

        public string gpBillingKey { get; set; }

        public string androidId { get; set; }
    }
}
