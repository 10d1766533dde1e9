using Welrinor;

/// <summary>
/// In-app purchases: what each product gives.
/// </summary>
public class BillingManager : WelrinorSingleton<BillingManager>
{
    /// <summary>
    /// What a purchase gives: gold, or a pack's boost counts.
    /// </summary>
    public class Currency
    {
        public int gold;
        public int[] boosts = new int[0];

        public static Currency FromGold(int gold)
        {
            return new Currency { gold = gold };
        }

        public static Currency FromBoost(params int[] boosts)
        {
            return new Currency { boosts = boosts };
        }

        public static Currency Empty()
        {
            return new Currency();
        }
    }
}
