namespace Welrinor
{
    /// <summary>
    /// The collect button of the social rewards panel: holds the pending reward and, on click, pays
    /// it into gems or lives.
    /// </summary>
    public class CollectReward : WelrinorButtonInteractable
    {
        public WelrinorText amountText;

        private RewardType rewardType;
        private WelrinorSocialRewarder.Reward pending;

        public bool IsRewardPending
        {
            get { return pending != null; }
        }

        public void SetRewardType(RewardType type)
        {
            rewardType = type;
        }

        /// <summary>
        /// Shows the button when a reward of the panel's type waits.
        /// </summary>
        public void Show()
        {
            gameObject.SetActive(IsRewardPening(rewardType));
            if (pending != null && amountText != null)
            {
                amountText.Set("+" + pending.amount);
            }
        }

        public void Show(WelrinorSocialRewarder.Reward reward)
        {
            pending = reward;
            rewardType = reward.type;
            Show();
        }

        public bool IsRewardPening(RewardType type)
        {
            return pending != null && pending.type == type;
        }

        protected override void OnClick()
        {
            base.OnClick();
            if (pending == null)
            {
                return;
            }
            if (pending.type == RewardType.GOLD)
            {
                CoinManager.Instance.Add(pending.amount);
            }
            else
            {
                ItemManager.Instance.AddLives(pending.amount);
            }
            pending = null;
            gameObject.SetActive(false);
            SocialRewardsUI.RewardStatusChanged();
        }
    }
}
