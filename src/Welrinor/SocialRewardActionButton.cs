using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// One social action (follow, like ...): shows its reward, opens its page, and hands the reward
    /// to the panel's collect button.
    /// </summary>
    public class SocialRewardActionButton : WelrinorButtonInteractable
    {
        public string url;
        public WelrinorText rewardText;

        private WelrinorSocialRewarder.Reward reward;

        public void InitGems()
        {
            Init(new WelrinorSocialRewarder.Reward(RewardType.GOLD, AppConfig.FB_GIFT_GEM_GIFT_VALUE));
        }

        public void InitLife()
        {
            Init(new WelrinorSocialRewarder.Reward(RewardType.LIFE, AppConfig.FB_GIFT_LIFE_GIFT_VALUE));
        }

        private void Init(WelrinorSocialRewarder.Reward reward)
        {
            this.reward = reward;
            if (rewardText != null)
            {
                rewardText.Set("+" + reward.amount);
            }
        }

        protected override void OnClick()
        {
            base.OnClick();
            Application.OpenURL(url);
            WelrinorSingletonSafe<SocialRewardsUI>.Instance.RewardUser(reward);
        }
    }
}
