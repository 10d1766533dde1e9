/*
 * A singleton panel that promotes another app. Show sets the texts: the app's own name and
 * description in English, otherwise a random localized title with the app name. It then downloads
 * the least viewed interstitial image, marks it viewed and tweens in, with the footer appearing
 * after. Close tweens out and Clean destroys the downloaded texture. Click opens a store page for
 * the app through OpenApp.
 */
using System;
using Welrinor;
using UnityEngine;
using UnityEngine.UI;

public class CrossPromoUI : WelrinorSingletonSafe<CrossPromoUI>
{
    public WelrinorText titleTxt;
    public WelrinorText descriptionTxt;

    public WelrinorText myPromoTxt;

    public Image img;

    public TweenMe footer;

    private PlaneTweener myTweener;
    private RectTransform myRect;

    private Texture2D downloadedInterstitial;
    private int? loadViewTimeout;

    private PromoApp myApp;

    protected override void Awake()
    {
        base.Awake();
        myRect = GetComponent<RectTransform>();
        myTweener = GetComponent<PlaneTweener>();
        // The panel starts hidden and appears only through Show.
        myTweener.gameObject.SetActive(false);

        footer.gameObject.SetActive(false);
    }

    public void Show(PromoApp app, bool autoOpen, WelrinorPivot pivot = WelrinorPivot.None)
    {
        // Clears any earlier image so the previous promo does not show while the new download is
        // pending.
        img.overrideSprite = null;
        myApp = app;

        if (WelrinorSingleton<TextStrings>.Instance.IsEnglish())
        {
            titleTxt.Set(app.name);
            descriptionTxt.Set(app.description);
        }
        else
        {
            titleTxt.Set(TextStrings.Get(WelrinorRandom.pickRandom(Google2u.Localization.rowIds.ID_UNLOCKED,
                Google2u.Localization.rowIds.ID_AWARDED, Google2u.Localization.rowIds.ID_YOU_WIN)));
            descriptionTxt.Set(app.name);
        }

        myPromoTxt.Set(TextStrings.Get(WelrinorRandom.pickRandom(Google2u.Localization.rowIds.ID_NEWAPP_1,
            Google2u.Localization.rowIds.ID_NEWAPP_2, Google2u.Localization.rowIds.ID_NEWAPP_3)));

        string interstitialUrl = WelrinorSingleton<AppInstallChecker>.Instance.GetLowestViewed(app.interstitialUrls);
        if (string.IsNullOrEmpty(interstitialUrl) == false)
        {
            WelrinorSingleton<DownloadImage>.Instance.DownloadValid(interstitialUrl, (tex2D) =>
            {
                // Destroys the texture from an earlier Show before keeping the new one, so only
                // one downloaded texture is held at a time.
                Clean();
                downloadedInterstitial = tex2D;

                WelrinorSingleton<AppInstallChecker>.Instance.Viewed(interstitialUrl);
                img.overrideSprite = WelrinorUILib.SpriteFromTexture2d(tex2D);

            }, false);
        }

        if (pivot.IsNone() == false)
        {
            // With no pivot given, the panel keeps its current pivot.
            myRect.pivot = pivot.ToVector2();
        }

        footer.gameObject.SetActive(false);
        myTweener.Show(() =>
        {
            // Unity's overloaded null check is false for a destroyed object, so a tween callback
            // that arrives after destruction does nothing.
            if (this != null && footer != null)
            {
                footer.Show();
            }
        });
    }

    public void Close()
    {
        if (this != null && footer != null)
        {
            footer.CloseDisable();
        }

        if (this != null && myTweener != null)
        {
            myTweener.Close(Clean);
        }
    }

    public void Clean()
    {
        // Returns when no texture was loaded or this component is gone. After Destroy, the texture
        // compares equal to null, so a second Clean also returns here.
        if (this == null || downloadedInterstitial == null)
        {
            return;
        }

        img.overrideSprite = null;
        Destroy(downloadedInterstitial);
    }

    private void OnDisable()
    {
        // Cancels this object's tweens so none keep running on a hidden panel.
        LeanTween.cancel(gameObject);
    }

    /// <summary>
    /// Cancels the stored load-timeout tween, if an id is set, and hides the loading indicator.
    /// </summary>
    private void ViewLoaded()
    {
        CancelTween();
        WelrinorSingletonSafe<WelrinorLoading>.Instance.Hide();
    }

    private string GetGoogleStoreUrl(string path, string toApp, string fromApp)
    {
        // The target app goes in as the id, and fromApp is the campaign inside a percent-encoded
        // referrer.
        string storeUrl = string.Format("{0}?id={1}&referrer=utm_source%3Dcalvolin%26utm_medium%3Dinappcross%26utm_campaign%3D{2}", path, toApp, fromApp);
        WelrinorLog.Info("Store Url = " + storeUrl);
        return storeUrl;
    }

    private void CancelTween()
    {
        if (loadViewTimeout != null)
        {
            LeanTween.cancel(loadViewTimeout.Value);
        }
    }

    public void OpenApp(PromoApp toOpen)
    {
        if (toOpen == null)
        {
            return;
        }


        // Does nothing when BuyDialog's ShowEnableInternet returns true.
        if (WelrinorSingleton<BuyDialog>.Instance.ShowEnableInternet())
        {
            return;
        }

        try
        {
            // Amazon builds with an Amazon package try the amzn scheme and fall back to the Amazon
            // web page if that throws. If that fallback throws, the outer catch opens the Play web
            // page. Other builds try a market link first, with the same Play web fallback.
            if (WelrinorLibSetting.IsAmazon() && !string.IsNullOrEmpty(toOpen.amazonPackage) )
            {
                try
                {
                    Application.OpenURL("amzn://apps/android?p=" + toOpen.amazonPackage);
                }
                catch (Exception e)
                {
                    Application.OpenURL("https://www.amazon.com/gp/mas/dl/android?" + toOpen.amazonPackage);
                }
            }
            else
            {
                Application.OpenURL(GetGoogleStoreUrl("market://details", toOpen.package, Communicator.PACKAGE));
            }
        }
        catch (Exception e)
        {
            Application.OpenURL(GetGoogleStoreUrl("https://play.google.com/store/apps/details",
                toOpen.package, Communicator.PACKAGE));
        }
    }

    public void Click()
    {
        if (myApp != null)
        {
            OpenApp(myApp);
        }
    }
}
