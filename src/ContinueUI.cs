/*
 * Runs the continue popup shown when a level is lost. LevelStarted resets the per-level counters
 * and subscribes to rewarded-ad events. ShowUI(true) sets the texts and price, starts a 9 second
 * countdown that acts as Close on expiry, and tweens the panel in. The player then pays gems,
 * watches a rewarded video or closes, which ends in GameContinued or GameOverAfterContinue on the
 * scene's GameplayController. The Infinte game type prices by play time and toggles the video
 * button without tweens; other types use a cost table, add balls and report to LevelPlayMonitor.
 */
using Welrinor;
using TMPro;
using UnityEngine;

public class ContinueUI : MonoBehaviour
{
    public const float CONTINUE_TIME = 9;

    public CountdownTimer timer;
    
    /// <summary>
    /// Index into AppConfig.ContinueCost. It starts higher on later BallsFall levels and rises with
    /// each gem continue.
    /// </summary>
    private int continueCounter;
    /// <summary>
    /// Number of video continues used this level; CanShowRewardedVideo allows a video only while it
    /// is 0.
    /// </summary>
    private int videoContinueCounter;
    private int continuePrice;
    private int videoBubbles;

    public WelrinorText costText;
    public WelrinorText title;
    public WelrinorText description;

    [SerializeField] private PlaneTweener myTweener;
    [SerializeField] private WelrinorAudioSource audioSource;
    [SerializeField] private GameObject rewardedAd;
    [SerializeField] private WelrinorText videoBubbleText;
    [SerializeField] private WelrinorText coinBubbleText;

    private GameplayController controller
    {
        get
        {
            return WelrinorSingletonScene<GameplayController>.Instance;
        }
    }
    
    /// <summary>
    /// Must run at the start of each level, before ShowUI, so the price index matches the level.
    /// Example: level 450 is above 200 and 400, so the index starts at 2. Levels above 800 start at
    /// 4, so ContinueCost needs at least five entries.
    /// </summary>
    public void LevelStarted()
    {
        continueCounter = 0;
        videoContinueCounter = 0;
        if (controller.GameType == GameType.BallsFall)
        {
            if (GlobalData.GetCurrentLevel() > 200)
            {
                continueCounter++;
            }
            if (GlobalData.GetCurrentLevel() > 400)
            {
                continueCounter++;
            }
            if (GlobalData.GetCurrentLevel() > 600)
            {
                continueCounter++;
            }
            if (GlobalData.GetCurrentLevel() > 800)
            {
                continueCounter++;
            }
        }

        // Removing before adding leaves exactly one subscription even though this runs every
        // level; removing a handler that is not attached does nothing.
        GoogleMobileAd.OnRewardedVideoLoaded -= CheckVisibility;
        GoogleMobileAd.OnRewardedVideoAdClosed -= CheckVisibility;
        GoogleMobileAd.OnRewardedVideoLoaded += CheckVisibility;
        GoogleMobileAd.OnRewardedVideoAdClosed += CheckVisibility;
    }

    private void OnEnable()
    {
        
    }

    private void OnDestroy()
    {
        // Detaches from the ad events, which are reached through their type and so can outlive
        // this component.
        GoogleMobileAd.OnRewardedVideoLoaded -= CheckVisibility;
        GoogleMobileAd.OnRewardedVideoAdClosed -= CheckVisibility;
    }

    private void SetStyle()
    {
        rewardedAd.SetActive(false);

        // The video reward is drawn once per popup, so the label and the balls granted after the
        // ad use the same number.
        videoBubbles = AppConfig.CONTINUE_REWARDED_VIDEO_BALLS.pickRandom();
        
        if (controller.GameType == GameType.Infinte)
        {
            // Minutes played, clamped to 1 to 3. Example: with an adjust factor of 1 and five
            // minutes played, period is 3 and the price is min(100, 30) = 30.
            float period = Mathf.Clamp(NGameplayController.Instance .GameplayDuration / 60f, 1, 3);

            title.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_NEVERLAND_CONTINUE_TITLE_2));
            description.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_NEVERLAND_CONTINUE)); 
            continuePrice = (int) Mathf.Min (100, 10 * AppConfig.ConfigAdjustFactor * period); 
            costText.Set(continuePrice.getNumberString(true));
        }
        else
        {
            title.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_CONTINUE_TITLE));
            // The text shows the ball count that a purchase adds.
            string time = string.Format("<size=60><color=#FACF00FF>{0}</color></size>", AppConfig.CONTINUE_BALLS);
            // Right-to-left languages need the tagged number adjusted before it is put into the
            // description.
            if (TextStrings.IsRTL) time = WelrinorExtensions.ValidateRTL(time);
            description.Set(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_CONTINUE_DESCRIPTION, time));
            // The cost table entry is scaled by the config factor and capped at MAX_CONTINUE_COST.
            continuePrice = Mathf.Min (AppConfig.MAX_CONTINUE_COST, (int) (AppConfig.ConfigAdjustFactor * AppConfig.ContinueCost[continueCounter])); 
            costText.Set(continuePrice.getNumberString(true));
            videoBubbleText.Set("+" + videoBubbles.ToString());
        }
        
        
    }
    
    public void ShowUI(bool enabled)
    {
        if (enabled)
        {
            SetStyle();
            
            if (WelrinorSingleton<LevelPlayMonitor>.HasInstance && controller.GameType != GameType.Infinte)
            {
                WelrinorSingleton<LevelPlayMonitor>.Instance.ContinueShown(continuePrice);
            }
            
            // Letting the countdown run out has the same effect as pressing close.
            timer.StartTimer(CONTINUE_TIME, () =>
            {
                ClosePressed();
            });
            
            // reinstate audio popup 
            audioSource.Play(BaseManager.Instance.sfxUI.continuePopUp, 0.5f, true);
            
            if (controller.GameType == GameType.Infinte)
            {
                rewardedAd.SetActive(CanShowRewardedVideo());
                myTweener.Show(null);
            }
            else
            {
                // Outside Infinte mode the video button tweens in only after the panel has
                // finished showing, and only if a video may be offered.
                myTweener.Show(() =>
                {
                    if (CanShowRewardedVideo())
                    {
                        rewardedAd.GetComponent<TweenMe>().Show();
                    }
                });
            }
        }
        else
        {
            gameObject.SetActive(false);
            
            // Only BallsFall hides the video button here; the other branches handle it on their
            // own paths.
            if (rewardedAd.activeSelf && controller.GameType == GameType.BallsFall)
            {
                rewardedAd.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Reports the decline at once, but game over runs only after the close tween completes. The
    /// video button is closed at the same time.
    /// </summary>
    public void ClosePressed()
    {
        if (WelrinorSingleton<LevelPlayMonitor>.HasInstance && controller.GameType != GameType.Infinte)
        {
            WelrinorSingleton<LevelPlayMonitor>.Instance.ContinueDeclined(continuePrice);
        }

        myTweener.Close(() =>
        {
            audioSource.Stop();
            ShowUI(false);
            controller.GameOverAfterContinue();    
        });
        
        if (controller.GameType == GameType.Infinte)
        {
            rewardedAd.SetActive(false);
        }
        else if(rewardedAd.activeSelf)
        {
            rewardedAd.GetComponent<TweenMe>().CloseDisable();
        }
    }
    
    public void ContinuePressed()
    {
        audioSource.Stop();

        // On success, non-Infinte games get the balls and the price index moves up, clamped to the
        // last table entry. Example: with a five-entry table, index 4 stays 4, so later continues
        // keep the top price.
        if (ItemManager.Instance.TrySpendGems(continuePrice, ReasonLabel.ContinueBuy))
        {
            if (controller.GameType != GameType.Infinte)
            {
                controller.AddMoreBall(AppConfig.CONTINUE_BALLS, true);
                WelrinorSingletonSafe<WelrinorToast>.Instance.Show(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_ADDED_BALLS, AppConfig.CONTINUE_BALLS), 4);

                continueCounter = Mathf.Clamp(continueCounter + 1, 0, AppConfig.ContinueCost.Length - 1);
                
                if (WelrinorSingleton<LevelPlayMonitor>.HasInstance)
                {
                    WelrinorSingleton<LevelPlayMonitor>.Instance.ContinuePurchased(continuePrice);
                }
            }
            
            controller.GameContinued();
        }
        else
        {
            // Stopping the countdown keeps the timeout from ending the game while the gem shop
            // popup is open.
            timer.Stop();
            WelrinorSingletonSafe<PopupCanvas>.Instance.Show(PopupCanvas.PopupType.DIAMOND_SHOP, "Continue");        
        }
    }

    /// <summary>
    /// Hides the video button and stops the audio and the countdown before the ad plays. The reward
    /// callback then adds videoBubbles balls outside Infinte mode and continues the game.
    /// </summary>
    public void RewardedVideoPressed()
    {
        if (controller.GameType == GameType.Infinte)
        {
            rewardedAd.SetActive(false);
        }
        else if(rewardedAd.activeSelf)
        {
            rewardedAd.GetComponent<TweenMe>().CloseDisable();
        }
        
        audioSource.Stop();
        timer.Stop();
        WelrinorSingleton<WelrinorGoogleAnalytics>.Instance.SendEventHit("Ads", "Video", controller.GameType != GameType.Infinte ? "Continue" : "NeverlandContinue");
        WelrinorSingleton<AdvManager>.Instance.ShowRewardedVideo(() =>
        {
            // Counting this prevents a second video continue in the level, since
            // CanShowRewardedVideo requires fewer than 1.
            videoContinueCounter++;

            if (controller.GameType != GameType.Infinte)
            {
                controller.AddMoreBall(videoBubbles, true);
                WelrinorSingletonSafe<WelrinorToast>.Instance.Show(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_ADDED_BALLS, videoBubbles), 4);
                if (WelrinorSingleton<LevelPlayMonitor>.HasInstance)
                {
                    WelrinorSingleton<LevelPlayMonitor>.Instance.ContinuedByVideo(videoBubbles); 
                }
            }

            controller.GameContinued();
        }
        );
        
    }
    
    /// <summary>
    /// Runs when a rewarded video loads or an ad closes. Outside Infinte mode it acts only while
    /// the popup is visible, and it shows the panel again so the video button can tween in.
    /// </summary>
    private void CheckVisibility()
    {
        if (controller.GameType == GameType.Infinte)
        {
            rewardedAd.SetActive(CanShowRewardedVideo());
        }
        else
        {
            // if we are showing then check and show with tween 
            if (!myTweener.gameObject.activeInHierarchy) return;
            myTweener.Show(() =>
            {
                if (CanShowRewardedVideo())
                {
                    rewardedAd.GetComponent<TweenMe>().Show();
                }
            });
        }
    }
    
    /// <summary>
    /// A video needs an available ad and no video continue used yet. Outside Infinte mode it also
    /// needs the current level to be at least CONTINUE_REWARDED_VIDEO and the local purchase total
    /// to be at most 50.
    /// </summary>
    private bool CanShowRewardedVideo()
    {
        return WelrinorSingleton<AdvManager>.Instance.HasRewardedVideo(true) && (controller.GameType != GameType.Infinte ?
         (videoContinueCounter < 1 && GlobalData.GetCurrentLevel() >= UnlockManager.CONTINUE_REWARDED_VIDEO && 
          !(WelrinorSingleton<LocalAnalytics>.Instance.GetDollarsInAppPurchase() > 50))
        : videoContinueCounter < 1);
    }
}
