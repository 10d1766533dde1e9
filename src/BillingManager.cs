/// <summary>
/// The store's products and what each gives.
/// </summary>
public class BillingManager
{
    /// <summary>
    /// What a product gives: gold, or a pack of four boost amounts.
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
