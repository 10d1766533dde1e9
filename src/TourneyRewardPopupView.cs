/*
 * Shows the previous tourney's rewards as chests and hands them out. Show, or TestTourneyReward
 * for a given reward, resets RewardViewList and calls PopulateChests. For League and Global,
 * PopulateChests builds a chest with AddChest or else writes a placeholder rank; Country and
 * Premium only set rank text. Each built chest view stays in RewardViewList until it is clicked or
 * collected, and the collect button hides once the list is empty. Hide marks the previous reward
 * as collected in LocalTourneyData, whichever path closed the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Welrinor;
using Welrinor.Dalmelix.API;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class TourneyRewardPopupView : EverActivePopup
{
    public TourneyRewardView LeagueRewardView;
    public TourneyRewardView GlobalRewardView;
    public TourneyRewardView PremiumRewardView;
    public Transform LeagueRewardParent;
    public Transform GlobalRewardParent;
    public Transform PremiumRewardParent;
    public WelrinorText TotalStars;
    public WelrinorText LeagueRank;
    public WelrinorText GlobalRank;
    public WelrinorText PremiumRank;
    public WelrinorText CountryRank;
    [SerializeField] private SkeletonDataAsset goldChestData;
    [SerializeField] private SkeletonDataAsset silverChestData;
    [SerializeField] private SkeletonDataAsset broneChestData;
    [SerializeField] private SkeletonDataAsset woodenChestData;
    [SerializeField] private GameObject collectButton;
    [SerializeField] private GameObject GoldenChest;
    [SerializeField] private GameObject SilverChest;
    [SerializeField] private GameObject BronzeChest;
    [SerializeField] private GameObject WoodenChest;
    /// <summary>
    /// Chests not yet opened; Initialize or TestTourneyReward must create the list before AddChest,
    /// OnRewardClick or _CollectAll use it.
    /// </summary>
    private List<TourneyRewardView> RewardViewList;

    [SerializeField]
    private GameObject TintBg;

    public void Initialize()
    {
        RewardViewList = new List<TourneyRewardView>();
        
        PopulateChests(DalmelixTourneyManager.Instance.LocalTourneyData.PreviousTourneyPlayerReward);
    }

    public void TestTourneyReward(PlayerReward pr)
    {
        TintBg.SetActive(true);
        RewardViewList = new List<TourneyRewardView>();
        PopulateChests(pr);
        base.Show();
    }

    void PopulateChests(PlayerReward previousTourneyPlayerReward)
    {
        // A missing League prize hides the chest animation through SetupReward(null) and shows
        // 50+, while missing Global, Country or Premium prizes show 100+.
        if (previousTourneyPlayerReward.League != null)
        {
            AddChest(previousTourneyPlayerReward.League, LeagueRewardView, LeagueRewardParent);
            LeagueRank.Set(previousTourneyPlayerReward.League.Rank.ToString());
        }
        else
        {
            LeagueRewardView.SetupReward(null);
            LeagueRank.Set("50+");
        }
        
        if (previousTourneyPlayerReward.Global != null)
        {
            AddChest(previousTourneyPlayerReward.Global, GlobalRewardView, GlobalRewardParent);
            GlobalRank.Set(previousTourneyPlayerReward.Global.Rank.ToString());
        }
        else
        {
            GlobalRewardView.SetupReward(null);
            GlobalRank.Set("100+");
        }
        if (previousTourneyPlayerReward.Country != null)
        {
            CountryRank.Set(previousTourneyPlayerReward.Country.Rank.ToString());
        }
        else
        {
            CountryRank.Set("100+");
        }
        if (previousTourneyPlayerReward.Premium != null)
        {
            PremiumRank.Set(previousTourneyPlayerReward.Premium.Rank.ToString());
        }
        else
        {
            PremiumRank.Set("100+");
        }

        // The button is shown even when no chest was added; pressing it then goes through
        // _CollectAll's empty case and just hides the popup.
        collectButton.SetActive(true);
    }
    void AddChest(PrizePattern prize, TourneyRewardView rewardView, Transform rewardParent)
    {
        TintBg.SetActive(true);

        List<GiftManager.GiftReward> rewardList = new List<GiftManager.GiftReward>();
        // One random gift is drawn per power-up, and gifts of the same type are merged by adding
        // quantities, so PowerUp 5 yielding types A, B, A, A, C gives three entries with A's three
        // quantities summed.
        for (int count = 0; count < prize.PowerUp; count++)
        {
            GiftManager.GiftReward newGift = WelrinorSingleton<GiftManager>.Instance.GetRandomGift(1, false, false, true, false);
            if (rewardList.Exists(g => g.type == newGift.type))
            {
                rewardList.Find(g => g.type == newGift.type).quantity += newGift.quantity;
            }
            else
            {
                rewardList.Add(newGift);
            }
        }
        // Coin is paid out as a GEMS gift, added after the power-up gifts.
        var gemsReward = new GiftManager.GiftReward(GiftManager.GiftType.GEMS, prize.Coin, ReasonLabel.Premiumtourney);
        rewardList.Add(gemsReward);


        // Chest tier comes from RankRange, checked in the order 1, 2, 3; with the stub reward,
        // League ([1]) gets gold and Global ([3]) gets bronze, and any range holding none of these
        // gets wooden.
        if (prize.RankRange.Contains(1))
        {
            rewardView.SetupReward(goldChestData);
        }
        else if (prize.RankRange.Contains(2))
        {
            rewardView.SetupReward(silverChestData);
        }
        else if (prize.RankRange.Contains(3))
        {
            rewardView.SetupReward(broneChestData);
        }
        else
        {
            rewardView.SetupReward(woodenChestData);
        }
        
        rewardView.Reward = rewardList;
        // Subscribed here and removed in OnRewardClick or _CollectAll, so each chest leaves the
        // list once, whichever way it is opened.
        rewardView.Clicked += OnRewardClick;
        RewardViewList.Add(rewardView);
        rewardView.gameObject.SetActive(true);
    }



    /// <summary>
    /// Only bookkeeping: the clicked view hands out its own gifts, so removing it here keeps
    /// _CollectAll from paying it a second time.
    /// </summary>
    private void OnRewardClick(TourneyRewardView rewardView)
    {
        rewardView.Clicked -= OnRewardClick;
        RewardViewList.Remove(rewardView);
        if (RewardViewList.Count <= 0)
        {
            collectButton.SetActive(false);
        }
    }

    IEnumerator _CollectAll()
    {
        // With no chest left there is nothing to give, so the popup just hides.
        if (RewardViewList.Count <= 0)
        {
            Hide();
        }
        // The loop body runs once because the list is cleared inside it; all remaining chests are
        // merged into one list and given in a single burst, and Hide runs when that burst
        // completes.
        while (RewardViewList.Count > 0)
        {
            List<GiftManager.GiftReward> reward = new List<GiftManager.GiftReward>();
            foreach (TourneyRewardView rewardView in RewardViewList)
            {
                AddRewardsTo(ref reward, rewardView.Reward);
                rewardView.Clicked -= OnRewardClick;
                // Plays the empty-chest reveal animation without opening the chest; its gifts go
                // out in the combined burst below.
                rewardView.ShowEmptyChest();
            }
            RewardViewList.Clear();
            WelrinorSingleton<GiftManager>.Instance.GiveGiftsInBurst(reward, transform.position, () =>
            {
                Hide();
            });
        }
        yield return null;
    }

    //If User Press Collect All Button
    public void GiveRewards()
    {
        StartCoroutine(_CollectAll());
    }

    //If User Press Back Button
    public void OnClose()
    {
        // The null check covers a back press before Initialize or TestTourneyReward has created
        // the list.
        if (RewardViewList != null && RewardViewList.Count > 0)
        {
            StartCoroutine(_CollectAll());
        }
        else
        {
            Hide();
        }
    }

    /// <summary>
    /// Merges by gift type like AddChest, then empties the source list, so a chest's Reward is
    /// empty after collection.
    /// </summary>
    private void AddRewardsTo(ref List<GiftManager.GiftReward> final, List<GiftManager.GiftReward> individual)
    {
        foreach (GiftManager.GiftReward gift in individual)
        {
            if (final.Exists(g => g.type == gift.type))
            {
                final.Find(g => g.type == gift.type).quantity += gift.quantity;
            }
            else
            {
                final.Add(gift);
            }
        }
        individual.Clear();
    }

    public void Hide()
    {
        DalmelixTourneyManager.Instance.LocalTourneyData.IsPreviousRewardCollected = true;
        TintBg.SetActive(false);
        base.Hide();
    }

    /// <summary>
    /// Hides the base Show so every display rereads PreviousTourneyPlayerReward from
    /// LocalTourneyData and rebuilds the chest list.
    /// </summary>
    public new void Show()
    {
        Initialize();
        base.Show();
    }
}
