/// <summary>
/// The gifts the game hands out.
/// </summary>
public class GiftManager
{
    public enum GiftType
    {
        BOMB,
        INFINITE_LIFE,
        COLORFUL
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
