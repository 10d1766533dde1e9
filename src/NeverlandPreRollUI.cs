/*
 * Panel shown before a Neverland run. With a ticket it offers play and, when allowed, a free
 * random boost for a rewarded video; without one it shows the refill timer, a gem price that rises
 * with each purchase, and an ad button. It shows silver and gold key progress toward their chests
 * and, on Show, flies the keys collected in the last run from a start point into those bars.
 * Initialize rebuilds the whole state on enable, when a ticket appears, and after purchases and
 * chest openings; the displayed key counts are shared between it and the flight coroutines.
 */
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using rowIds = Google2u.Localization.rowIds;
using Welrinor;
using Spine.Unity;
using UnityEngine;

public class NeverlandPreRollUI : WelrinorUpdater
{
    [SerializeField] private PlaneTweener tweenMe;
    [SerializeField] private GameObject coinUIObj, rewardedVideoButton;
    [SerializeField] private WelrinorButtonInteractable closeButton;

    [Header("HighScore")] [SerializeField] private WelrinorText highscoreTxt;
    [SerializeField] private GameObject highscoreObj;

    [Header("Notificatiton")] [SerializeField]
    private GameObject notifyMeObj;

    [SerializeField] private GameObject playBtnObj;
    [SerializeField] private GameObject paidBtnObj;
    [SerializeField] private WelrinorText priceTxt;
    [SerializeField] private WelrinorText timerTxt;

    [Header("Reward Chest")] [SerializeField]
    private WelrinorText silverKeyText;

    [Header("Reward Chest")] [SerializeField]
    private WelrinorText goldKeyText;

    [SerializeField] private ProgressBar_Controller silverKeyBar;
    [SerializeField] private ProgressBar_Controller goldKeyBar;

    [SerializeField] private SkeletonGraphic silverKeyChest;
    [SerializeField] private SkeletonGraphic goldKeyChest;

    [Header("Moving Items")] [SerializeField]
    private MoveMeManipulated ticketMoveMe;

    [SerializeField] private MoveMeManipulated silverKeyObj;
    [SerializeField] private MoveMeManipulated goldKeyObj;

    [SerializeField] private Transform keyStartPos;
    [SerializeField] private Transform silverKeyDest;
    [SerializeField] private Transform goldKeyDest;
    [SerializeField] private Transform movingObjParent;

    [SerializeField] private CanvasGroup popupItemGroup;

    [SerializeField] private GameObject overlayBG;
    [SerializeField] private WelrinorButtonInteractable freeBoostButton;

    private const float KEY_MOVE_DELAY = 0.1f;
    private const float KEY_TRAVEL_TIME = 0.8f;

    private const float DELAY_IN_BETWEEN_SPAWN = 0.25f;

    private const string BUY_INDEX_KEY = "NeverlandUI.buyIndex";

    private int silverKeyCount;
    private int goldKeyCount;

    /// <summary>
    /// Index into the price tiers of AppConfig.NeverlandLifeCost; loaded from prefs by Initialize
    /// before any price is read.
    /// </summary>
    private int buyIndex = -1;

    public NeverlandButton RefNeverlandButton { get; set; }

    /// <summary>
    /// Result of NeverlandManager.IsAvailable cached by the last Initialize; WelrinorUpdate watches
    /// for the live value to change.
    /// </summary>
    private bool IsNeverlandReady { get; set; }
    private float configAdjustFactor = 1;

    private void Awake()
    {
        configAdjustFactor = AppConfig.ConfigAdjustFactor;
    }

    private void OnEnable()
    {
        base.OnEnable();
        Initialize();

        // Removed then added so repeated enables keep one subscription per event; OnDestroy
        // removes them.
        GoogleMobileAd.OnRewardedVideoLoaded -= CheckVisibility;
        GoogleMobileAd.OnRewardedVideoAdClosed -= CheckVisibility;
        GoogleMobileAd.OnRewardedVideoLoaded += CheckVisibility;
        GoogleMobileAd.OnRewardedVideoAdClosed += CheckVisibility;
        
        BoostManager.BoostChanged -= OnBoostChanged;
        BoostManager.BoostChanged += OnBoostChanged;
    }

    private void OnDestroy()
    {
        GoogleMobileAd.OnRewardedVideoLoaded -= CheckVisibility;
        GoogleMobileAd.OnRewardedVideoAdClosed -= CheckVisibility;
        BoostManager.BoostChanged -= OnBoostChanged;
    }
    
    private void OnBoostChanged()
    {
        // Only hides or keeps an already visible button; it never reveals one that was off.
        if (freeBoostButton != null && freeBoostButton.gameObject.activeSelf)
        {
            freeBoostButton.gameObject.SetActive(CanShowFreeBoost());
        }
    }

    private void CheckVisibility()
    {
        // The ad button is refreshed only while the coin panel is visible.
        if (coinUIObj.activeSelf)
        {
            rewardedVideoButton.SetActive(CanShowRewardedVideo());
        }

        freeBoostButton.gameObject.SetActive(CanShowFreeBoost());
    }

    private void Initialize()
    {
        ReadBuyIndex();

        var highscoreInt = LevelPlayerPrefs.GetScore(GlobalData.NEVERLAND_LEVEL_START);
        IsNeverlandReady = NeverlandManager.Instance.IsAvailable();

        highscoreTxt.Set(highscoreInt.ToString());
        highscoreObj.SetActive(highscoreInt > 0);
        notifyMeObj.SetActive(!IsNeverlandReady);
        playBtnObj.SetActive(IsNeverlandReady);
        paidBtnObj.SetActive(!IsNeverlandReady);
        priceTxt.Set(GetNeverlandPrice().ToString());

        // The displayed counts leave out keys collected this run, so the flights can add them back
        // one by one; 7 stored and 3 collected shows 4, then climbs to 7 as the keys land.
        silverKeyCount = NItemManager.SilverKey - NeverlandManager.Instance.SilverKeyCollected;
        goldKeyCount = NItemManager.GoldKey - NeverlandManager.Instance.GoldKeyCollected;
        UpdateSilverKeyUI(silverKeyCount);
        UpdateGoldKeyUI(goldKeyCount);
        coinUIObj.SetActive(!IsNeverlandReady);

        CheckVisibility();

        RefNeverlandButton.UpdateTicketLayer(IsNeverlandReady);

        freeBoostButton.gameObject.SetActive(CanShowFreeBoost());
        // Removing before adding keeps one click handler across repeated Initialize calls.
        freeBoostButton.RemoveOnClick(RewardedBoost);
        freeBoostButton.AddOnClick(RewardedBoost);
    }

    private void UpdateSilverKeyUI(int keyCount)
    {
        UpdateKeyUI(keyCount, AppConfig.NEVERLAND_KEY_TO_OPEN_SILVER, ref silverKeyChest, ref silverKeyBar, ref silverKeyText);
    }

    private void UpdateGoldKeyUI(int keyCount)
    {
        UpdateKeyUI(keyCount, AppConfig.NEVERLAND_KEY_TO_OPEN_GOLD, ref goldKeyChest, ref goldKeyBar, ref goldKeyText);
    }

    private void UpdateKeyUI(
        int currentKey,
        int maxKey,
        ref SkeletonGraphic treasureBoxSpine,
        ref ProgressBar_Controller progressbar,
        ref WelrinorText progressbarText)
    {
        // Ratio of current to needed keys: 3 of 5 gives 0.6 and the label "3/5", while 5 of 5 or
        // more gives 1 or more.
        var keyProgress = currentKey / (float) maxKey;
        progressbar.CurValue = keyProgress;

        treasureBoxSpine.Initialize(false);

        // A full bar loops the chest's Idle animation and shows the open label; otherwise the
        // track is cleared and the skeleton returns to its setup pose.
        if (keyProgress >= 1f)
        {
            treasureBoxSpine.AnimationState.SetAnimation(0, "Idle", true);
            progressbarText.Set(TextStrings.Get(rowIds.ID_OPEN));
        }
        else
        {
            treasureBoxSpine.AnimationState.ClearTrack(0);
            treasureBoxSpine.Skeleton.SetToSetupPose();
            progressbarText.Set(currentKey + "/" + maxKey);
        }
    }

    private bool CanShowRewardedVideo()
    {
        // Shown only with 250 or less in recorded purchases and a rewarded video available.
        return LocalAnalytics.Instance.GetDollarsInAppPurchase() <= 250 &&
               AdvManager.Instance.HasRewardedVideo(true);
    }

    protected override void WelrinorUpdate()
    {
        base.WelrinorUpdate();

        // While no ticket is held, each tick either rebuilds the panel once a ticket appears or
        // refreshes the countdown text.
        if (!IsNeverlandReady)
        {
            if (NeverlandManager.Instance.IsAvailable())
            {
                Initialize();
            }
            else
            {
                timerTxt.Set(NeverlandManager.Instance.GetRemainingTimeString());
            }
        }
    }

    public void Show()
    {
        // Returns when already active, so a second call does not repeat the tween or the key
        // flights.
        if (gameObject.activeInHierarchy)
        {
            return;
        }

        gameObject.SetActive(true);
        tweenMe.Show(delegate
        {
            if (NeverlandManager.Instance.SilverKeyCollected > 0)
            {
                MoveKeysToDestination(NeverlandManager.Instance.SilverKeyCollected, true, keyStartPos.position, silverKeyDest.position);
            }

            if (NeverlandManager.Instance.GoldKeyCollected > 0)
            {
                MoveKeysToDestination(NeverlandManager.Instance.GoldKeyCollected, false, keyStartPos.position, goldKeyDest.position);
            }

            // Cleared right after the flights start, which took the counts by value, so a later
            // Show does not fly the same keys again.
            NeverlandManager.Instance.SilverKeyCollected = NeverlandManager.Instance.GoldKeyCollected = 0;
        });
    }

    public void ButtonEvent_Play()
    {
        // Close and the panel's raycasts are turned off so nothing else can be pressed while the
        // ticket flies.
        closeButton.IsInteractable = false;

        BoostManager.Instance.CheckForValidBoost(true);
        
        popupItemGroup.blocksRaycasts = false;
        overlayBG.SetActive(false);

        RefNeverlandButton.FlyTicketToDestination(ticketMoveMe.destination, delegate
        {
            // The run starts only after the ticket reaches its destination; false keeps the refill
            // timer running.
            NeverlandManager.Instance.StartNeverland(false);
        });
    }

    public void ButtonEvent_PayCoin()
    {
        NeverlandManager.Instance.PurchaseTicketByGems(GetNeverlandPrice(), delegate
        {
            // Runs only after a successful gem purchase; the raised index is saved so the next
            // price comes from the next tier.
            ++buyIndex;
            BuyIndexChanged();
            Initialize();
        });
    }

    public void ButtonEvent_WatchAd()
    {
        NeverlandManager.Instance.PurchaseTicketByAd(delegate
        {
            Initialize();
        });
    }

    public void ButtonEvent_Close()
    {
        var coinUITween = coinUIObj.GetComponent<TweenMe>();
        // Shortened close time so the coin panel closes alongside the main tween.
        coinUITween.closeTime = 0.2f;
        coinUITween.Close();
        tweenMe.Close(delegate
        {
            RefNeverlandButton.UpdateTicketLayer(false);
            gameObject.SetActive(false);
        });
    }

    public void ButtonEvent_SilverChest()
    {
        NRewardManager.Instance.OpenSilverChest();

        Initialize();
    }

    public void ButtonEvent_GoldChest()
    {
        // A ticket gift updates the ticket layer, gems need no rebuild, and any other gift
        // rebuilds the panel when the callback runs.
        NRewardManager.Instance.OpenGoldChest(delegate(GiftManager.GiftType giftType)
        {
            if (giftType == GiftManager.GiftType.NEVERLAND_TICKET)
            {
                RefNeverlandButton.UpdateTicketLayer(true, 101);
            }
            else if (giftType != GiftManager.GiftType.GEMS)
            {
                Initialize();
            }
        });

        // Also rebuilt at once, regardless of the callback.
        Initialize();
    }

    void MoveKeysToDestination(int count, bool isSilverKey, Vector3 startPosition, Vector3 endPosition)
    {
        StartCoroutine(_MoveKeysToDestination(count, isSilverKey, startPosition, endPosition));
    }

    IEnumerator _MoveKeysToDestination(int count, bool isSilverKey, Vector3 startPosition, Vector3 endPosition)
    {
        // One key object per collected key, each spawned 0.25 seconds after the previous and
        // destroyed when it lands.
        for (var i = 0; i < count; i++)
        {
            var keyObj = Instantiate(isSilverKey ? silverKeyObj : goldKeyObj, movingObjParent);
            keyObj.transform.position = startPosition;
            keyObj.destroyOnReach = true;
            keyObj.delay = KEY_MOVE_DELAY;
            keyObj.travelTime = KEY_TRAVEL_TIME;
            keyObj.Show(endPosition, delegate
            {
                // Never past the stored total, which a rebuild while keys are in flight already shows.
                if (isSilverKey)
                {
                    silverKeyCount = Mathf.Min(silverKeyCount + 1, NItemManager.SilverKey);
                    UpdateSilverKeyUI(silverKeyCount);
                }
                else
                {
                    goldKeyCount = Mathf.Min(goldKeyCount + 1, NItemManager.GoldKey);
                    UpdateGoldKeyUI(goldKeyCount);
                }
            });

            yield return new WaitForSeconds(DELAY_IN_BETWEEN_SPAWN);
        }
    }

    int GetNeverlandPrice()
    {
        // Past the last tier the index is clamped, so the price stays at the last tier; with three
        // tiers an index of 5 becomes 2.
        if (buyIndex >= AppConfig.NeverlandLifeCost.Length)
        {
            buyIndex = AppConfig.NeverlandLifeCost.Length - 1;
        }

        // The cost is scaled by configAdjustFactor and truncated to an int; a factor of 1.5 on a
        // cost of 25 gives 37.
        return (int)(configAdjustFactor * AppConfig.NeverlandLifeCost[buyIndex]);
    }

    void BuyIndexChanged()
    {
        ObscuredPrefs.SetInt(BUY_INDEX_KEY, buyIndex);
    }

    void ReadBuyIndex()
    {
        buyIndex = ObscuredPrefs.GetInt(BUY_INDEX_KEY, 0);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.T))
        {
            MoveKeysToDestination(5, true, keyStartPos.position, silverKeyDest.position);
        }
    }


    BoostType RandomBoost()
    {
        var boostRandomizer = new System.Collections.Generic.List<BoostType>();
        boostRandomizer.Add(BoostType.Freeze);
        boostRandomizer.Add(BoostType.Parachute);
        boostRandomizer.Add(BoostType.SuperBomb);
        boostRandomizer.Add(BoostType.Sheild);
        boostRandomizer.Add(BoostType.DoubleCollectiable);
        // Five boost types, shuffled before a random pick.
        boostRandomizer.Shuffle();

        return WelrinorRandom.pickRandom(boostRandomizer);
    }
    public void RewardedBoost()
    {
        // Hidden before the ad so it cannot be pressed twice.
        freeBoostButton.gameObject.SetActive(false);
        
        AdvManager.Instance.ShowRewardedVideo(delegate
        {
            var boostType = RandomBoost();
            // After the video the random boost is awarded and play starts as if the play button
            // were pressed.
            WelrinorSingletonSafe<BoostDialogUI>.Instance.AwardFreeBoost(boostType, 1, ReasonLabel.ReawardedBoost, false);
            ButtonEvent_Play();
        });
    }

    private bool CanShowFreeBoost()
    {
        // Requires a rewarded video, a ticket, a max unlocked level above the pre-booster
        // threshold, no Neverland or pre-level boosts already held, and 50 or less in recorded
        // purchases.
        return AdvManager.Instance.HasRewardedVideo(true) && IsNeverlandReady &&
               UnlockManager.Instance.MaxLevelUnlocked > UnlockManager.PRE_BOOSTER_REWARDED_VIDEO &&
               !BoostManager.Instance.HaveNeverlandBoosts() &&
               !BoostManager.Instance.IsAnyPreLevelBoostActivated() && 
               LocalAnalytics.Instance.GetDollarsInAppPurchase() <= 50;
    }
}
