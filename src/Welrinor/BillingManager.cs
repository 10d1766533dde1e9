namespace Welrinor
{
    /// <summary>
    /// In-app purchases: what each product gives.
    /// </summary>
    public class BillingManager
    {
        /// <summary>
        /// What a product gives: gems, or a pack's four counts.
        /// </summary>
        public class Currency
        {
            public int gold;
            public int[] boosts = new int[0];

            public static Currency FromGold(int gold)
            {
                return new Currency { gold = gold };
            }

            public static Currency FromBoost(int first, int second, int third, int fourth)
            {
                return new Currency { boosts = new[] { first, second, third, fourth } };
            }

            public static Currency Empty()
            {
                return new Currency();
            }
        }
    }
}
