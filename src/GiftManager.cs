using Welrinor;

/// <summary>
/// Hands out gifts: a gift is a kind, an amount and the reason it is given.
/// </summary>
public class GiftManager : WelrinorSingleton<GiftManager>
{
    public enum GiftType
    {
        BOMB,
        INFINITE_LIFE,
        COLORFUL,
    }

    public class GiftReward
    {
        public GiftType type;
        public int amount;
        public ReasonLabel reason;

        public GiftReward(GiftType type, int amount, ReasonLabel reason)
        {
            this.type = type;
            this.amount = amount;
            this.reason = reason;
        }
    }
}
