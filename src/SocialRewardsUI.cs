/*
 * Drives a reward panel: Awake hides the panel and caches its social action buttons and its
 * collect button, Show prepares those buttons for one reward type and tweens the panel in, and
 * RewardUser, Close and the pending queries all go through the cached collect button.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Welrinor;

public class SocialRewardsUI : WelrinorSingletonSafe<SocialRewardsUI>
{
    /// <summary>
    /// Starts as an empty delegate, so it can be invoked with no subscribers and without a null
    /// check.
    /// </summary>
    public static Action RewardStatusChanged = () => { };

    public PlaneTweener myTweener;
    CollectReward rewarderCollectBtn;
    SocialRewardActionButton[] socialButtons;

    /// <summary>
    /// This and IsCollectButtonActive read the collect button cached in Awake, so Awake must have
    /// run first.
    /// </summary>
    public bool IsRewardPending
    {
        get
        {
            return this.rewarderCollectBtn.IsRewardPending;
        }
    }

    void Awake()
    {
        base.Awake();

        this.gameObject.SetActive(false);
        this.myTweener.gameObject.SetActive(false);

        // Both lookups pass true so inactive children are found, which is needed because the panel
        // was just deactivated.
        socialButtons = GetComponentsInChildren<SocialRewardActionButton>(true);

        rewarderCollectBtn = GetComponentInChildren<CollectReward>(true);
        rewarderCollectBtn.gameObject.SetActive(false);
    }

    // Public.
    public void Show(RewardType type)
    {
        rewarderCollectBtn.SetRewardType(type);
        foreach (var button in socialButtons)
        {
            if (button != null)
            {
                // Only GOLD and LIFE configure the buttons; any other type leaves them as an
                // earlier Show set them.
                switch (type)
                {
                    case RewardType.GOLD:
                        button.InitGems();
                        break;
                    case RewardType.LIFE:
                        button.InitLife();
                        break;
                }
            }
        }

        this.gameObject.SetActive(true);
        // The collect button is shown only from the tweener's callback, after the panel has been
        // activated.
        this.myTweener.Show(() =>
        {
            this.rewarderCollectBtn.Show();
        });
    }

    public void RewardUser(WelrinorSocialRewarder.Reward reward)
    {
        // Comparing this to null uses Unity's overloaded equality, so a destroyed panel skips the
        // call.
        if (this != null && reward != null)
        {
            this.rewarderCollectBtn.Show(reward);
        }
    }

    public void Close()
    {
        if (this == null)
            return;

        if (this.myTweener != null)
        {
            this.myTweener.Close();
        }

        // The panel's own GameObject stays active here; only the tweener is closed and the collect
        // button hidden.
        this.rewarderCollectBtn.gameObject.SetActive(false);
    }

    public bool IsCollectButtonActive(RewardType rewardType)
    {
        return this.rewarderCollectBtn.IsRewardPening(rewardType);
	}	
}
