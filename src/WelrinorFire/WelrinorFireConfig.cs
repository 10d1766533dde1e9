/*
 * Holds the Remote Config keys, their local defaults and a typed getter for each key. When
 * WelrinorFire.IsEnabled() is true, a getter reads the fetched Firebase value. If the remote
 * string is empty or "None", it returns the getter's own fallback instead. When Firebase is not
 * enabled, the getter unboxes the entry in defaultConfigValues; if that entry is absent or of
 * another type, it logs the problem and uses the fallback. WelrinorFireConfigManager passes the
 * same dictionary to FirebaseRemoteConfig.SetDefaults, so the keys, the dictionary and the getters
 * have to stay in step.
 */
using System.Collections.Generic;
using Firebase.RemoteConfig;
using UnityEngine;

namespace WelrinorFire
{
    public static class WelrinorFireConfig
    {
        /// <summary>
        /// These are flag enums: values combine bitwise and arrive as remote longs, so 3 means
        /// GiveGift plus AwardBalls.
        /// </summary>
        [System.Flags]
        public enum WillChurnStrategy
        {
            None = 0x0,
            GiveGift = 0x1,
            AwardBalls = 0x2
        }

        [System.Flags]
        public enum WillBuyStrategy
        {
            None = 0x0,
            NoAds = 0x1,
            ShowBuyPopup = 0x2
        }

        /// <summary>
        /// The local default for SkillStrategy is Add | Subtract, stored as the long 3.
        /// </summary>
        [System.Flags]
        public enum SkillStrategy
        {
            None = 0,
            Add = 1,
            Subtract =2
        }

        /// <summary>
        /// Remote parameter names; where present, the trailing comments give the type the getter
        /// reads.
        /// </summary>
        static class Parameters
        {
            public const string PREDICTED_CHURN = "predicted_churn"; //bool
            public const string PREDICTED_BUY = "predicted_buy";
            public const string PREDICTED_NOT_BUY = "predicted_not_buy";
            public const string WILL_CHURN_STRATEGY = "will_churn_strategy"; //long
            public const string WILL_BUY_STRATEGY = "will_buy_strategy";
            
            public const string SKILL_STRATEGY = "skill_strategy"; 
            public const string LEVELUP_STRATEGY_ID = "levelup_strategy_id"; //long

            public const string ENABLE_NEVERLAND = "enable_neverland"; //bool
            public const string ENABLE_TOURNEY = "enable_tourney_v2"; //bool  
            public const string ENABLE_TOURNEY_UI = "enable_tourney_ui"; //bool 
            public const string NEVERLAND_BOOSTER_PRICE = "neverland_booster_price"; //long

            public const string NEVERLAND_SHOW_AD = "neverland_show_ad"; //bool
            public const string MAX_LIFE_INCREASE_NEW = "max_life_increase_new"; //bool

            public const string INFINITE_NEVERLAND_TICKET = "neverland_infinite_life"; //bool
            public const string ENABLE_RIGGING = "enable_rigging"; //bool
            public const string ENABLE_RIGGED_22 = "enable_rigged_22"; //bool
            public const string ENABLE_RIGGED_99 = "enable_rigged_99"; //bool
        }

        /// <summary>
        /// IsDummyStrValue treats a remote string equal to this, or an empty one, as unset.
        /// </summary>
        const string DUMMY_VALUE = "None";

        /// <summary>
        /// Every value is boxed as a bool or a long, because GetBool and GetLong unbox with an
        /// exact cast. A boxed int 2 would throw InvalidCastException when read as a long, which is
        /// why the enum defaults are cast to long before boxing.
        /// </summary>
        public static readonly Dictionary<string, object> defaultConfigValues = new Dictionary<string, object>
        {
            { Parameters.PREDICTED_CHURN, false },  // KEY _ DEFAULT VALUE    
            { Parameters.PREDICTED_BUY, false },    // KEY _ DEFAULT VALUE 
            { Parameters.PREDICTED_NOT_BUY, false },    // KEY _ DEFAULT VALUE 
            { Parameters.WILL_CHURN_STRATEGY, (long)WillChurnStrategy.None },    // KEY _ DEFAULT VALUE 
            { Parameters.WILL_BUY_STRATEGY, (long)WillBuyStrategy.None },    // KEY _ DEFAULT VALUE 
            { Parameters.SKILL_STRATEGY, (long)(SkillStrategy.Add | SkillStrategy.Subtract) }, 
            { Parameters.LEVELUP_STRATEGY_ID, (long)2 },    // KEY _ DEFAULT VALUE 
            { Parameters.ENABLE_NEVERLAND, true },    // KEY _ DEFAULT VALUE 
            { Parameters.ENABLE_TOURNEY, false },    // KEY _ DEFAULT VALUE 
            { Parameters.ENABLE_TOURNEY_UI, false },    // KEY _ DEFAULT VALUE 
            { Parameters.NEVERLAND_BOOSTER_PRICE, (long)AppConfig.NEVERLAND_BOOSTER_DEFAULT_PRICE },    // KEY _ DEFAULT VALUE 

            { Parameters.NEVERLAND_SHOW_AD, false },    // KEY _ DEFAULT VALUE 
            { Parameters.MAX_LIFE_INCREASE_NEW, false },    // KEY _ DEFAULT VALUE 

            { Parameters.INFINITE_NEVERLAND_TICKET, false },    // KEY _ DEFAULT VALUE 
            { Parameters.ENABLE_RIGGING, false },    // KEY _ DEFAULT VALUE 
            { Parameters.ENABLE_RIGGED_22, false },    // KEY _ DEFAULT VALUE 
            { Parameters.ENABLE_RIGGED_99, false },    // KEY _ DEFAULT VALUE 
        };

        public static bool PREDICTED_CHURN
        {
            get { return GetBool(Parameters.PREDICTED_CHURN, defaultVal: false); }
        }

        public static bool PREDICTED_BUY
        {
            get { return GetBool(Parameters.PREDICTED_BUY, defaultVal: false); }
        }

        public static bool PREDICTED_NOT_BUY
        {
            get { return GetBool(Parameters.PREDICTED_NOT_BUY, defaultVal: false); }
        }

        public static WillChurnStrategy WILL_CHURN_STRATEGY
        {
            get { return (WillChurnStrategy)GetLong(Parameters.WILL_CHURN_STRATEGY, 0); }
        }

        public static WillBuyStrategy WILL_BUY_STRATEGY
        {
            get { return (WillBuyStrategy)GetLong(Parameters.WILL_BUY_STRATEGY, 0); }
        }

        public static SkillStrategy SKILL_STRATEGY
        {
            get { return (SkillStrategy)GetLong(Parameters.SKILL_STRATEGY, 0); }
        }

        public static long LEVELUP_STRATEGY_ID
        {
            // The fallback 0 differs from the dictionary's 2. Likewise SKILL_STRATEGY falls back
            // to 0 against 3, and ENABLE_NEVERLAND to false against true. These getter fallbacks
            // apply only when the remote string is empty or "None", or when the dictionary entry
            // cannot be read.
            get { return GetLong(Parameters.LEVELUP_STRATEGY_ID, 0); }
        }

        public static bool ENABLE_NEVERLAND
        {
            get { return GetBool(Parameters.ENABLE_NEVERLAND, defaultVal: false); }
        }

        public static bool ENABLE_TOURNEY
        {
            get { return GetBool(Parameters.ENABLE_TOURNEY, defaultVal: false); }
        }

        public static bool ENABLE_TOURNEY_UI
        {
            get { return GetBool(Parameters.ENABLE_TOURNEY_UI, defaultVal: false); }
        }

        public static long NEVERLAND_BOOSTER_PRICE
        {
            get { return GetLong(Parameters.NEVERLAND_BOOSTER_PRICE, 0); }
        }

        public static bool NEVERLAND_SHOW_AD
        {
            get { return GetBool(Parameters.NEVERLAND_SHOW_AD, defaultVal: false); }
        }

        public static bool MAX_LIFE_INCREASE_NEW
        {
            get { return GetBool(Parameters.MAX_LIFE_INCREASE_NEW, defaultVal: false); }
        }

        public static bool INFINITE_NEVERLAND_TICKET
        {
            get { return GetBool(Parameters.INFINITE_NEVERLAND_TICKET, defaultVal: false); }
        }

        public static bool ENABLE_RIGGING
        {
            get { return GetBool(Parameters.ENABLE_RIGGING, defaultVal: false); }
        }

        public static bool ENABLE_RIGGED_22
        {
            get { return GetBool(Parameters.ENABLE_RIGGED_22, defaultVal: false); }
        }

        public static bool ENABLE_RIGGED_99
        {
            get { return GetBool(Parameters.ENABLE_RIGGED_99, defaultVal: false); }
        }

        public static string ToConfigString()
        {
            // Each placeholder calls its getter, so the string shows what callers would read at
            // that moment, whether from Firebase or the local dictionary. It is logged after each
            // fetch.
            string logString = string.Format(
                "PREDICTED_CHURN={0}, " +
                "PREDICTED_BUY={1}, " +
                "PREDICTED_NOT_BUY={2}, " +
                "WILL_CHURN_STRATEGY={3}, " +
                "WILL_BUY_STRATEGY={4}," +
                "ENABLE_NEVERLAND={5}, " +
                "ENABLE_TOURNEY={6}, " +
                "ENABLE_TOURNEY_UI={7}, " +
                "NEVERLAND_BOOSTER_PRICE={8}, " +
                "NEVERLAND_SHOW_AD ={9}, " +
                "MAX_LIFE_INCREASE_NEW={10}, " +
                "INFINITE_NEVERLAND_TICKET={11}, " +
                "SKILL_STRATEGY={12}",

                PREDICTED_CHURN, 
                PREDICTED_BUY, 
                PREDICTED_NOT_BUY, 
                WILL_CHURN_STRATEGY, 
                WILL_BUY_STRATEGY, 
                ENABLE_NEVERLAND, 
                ENABLE_TOURNEY, 
                ENABLE_TOURNEY_UI, 
                NEVERLAND_BOOSTER_PRICE, 
                NEVERLAND_SHOW_AD, 
                MAX_LIFE_INCREASE_NEW, 
                INFINITE_NEVERLAND_TICKET, 
                SKILL_STRATEGY
                );
            return logString;
        }

        static bool GetBool(string key, bool defaultVal = false)
        {
            // IsEnabled is false on the Amazon runtime and before Firebase has finished
            // initializing; in both cases reads go to the local dictionary.
            if (WelrinorFire.IsEnabled())
            {
                // The key is looked up twice: once as a string for the unset check, then as the
                // typed value.
                return IsDummyStrValue(key) ? defaultVal : FirebaseRemoteConfig.GetValue(key).BooleanValue;
            }
            else
            {
                try
                {
                    // A missing key throws KeyNotFoundException and a non-bool entry throws
                    // InvalidCastException; both are logged and defaultVal is returned.
                    return (bool)defaultConfigValues[key];
                }
                catch(System.Exception ex)
                {
                    WelrinorLog.Error("Invalid defaultConfigValues for " + key);
                    WelrinorLog.Exception(ex);
                }
                return defaultVal;
            }
        }

        static long GetLong(string key, long defaultVal = 0)
        {
            if (WelrinorFire.IsEnabled())
            {
                return IsDummyStrValue(key) ? defaultVal : FirebaseRemoteConfig.GetValue(key).LongValue;
            }
            else
            {
                try
                {
                    // Same fallback as GetBool: an entry boxed as a bool or an int throws here and
                    // yields defaultVal.
                    return (long)defaultConfigValues[key];
                }
                catch (System.Exception ex)
                {
                    WelrinorLog.Error("Invalid defaultConfigValues for " + key);
                    WelrinorLog.Exception(ex);
                }
                return defaultVal;
            }
        }

        static bool IsDummyStrValue(string key)
        {
            // A remote value of "None" gives back the getter's fallback without any change to the
            // code.
            string strVal = FirebaseRemoteConfig.GetValue(key).StringValue;
            if(string.IsNullOrEmpty(strVal) || strVal.Equals(DUMMY_VALUE))
            {
                return true;
            }

            return false;
        }
    }
}
