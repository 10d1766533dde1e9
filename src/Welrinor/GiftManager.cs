using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// Gifts given to the player: what kind, how many, and why.
    /// </summary>
    public class GiftManager : WelrinorSingleton<GiftManager>
    {
        public enum GiftType { BOMB, INFINITE_LIFE, COLORFUL, GEMS, NEVERLAND_TICKET }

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
}
