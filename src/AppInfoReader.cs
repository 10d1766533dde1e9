// AppInfoReader.cs
//
// Read version information from iTunes Server.
// You can know whether the newest version of not.
//

using System;
using System.Collections;
using System.Security.Cryptography;
using UnityEngine;
using Firebase.Analytics;
using Firebase.RemoteConfig;
using Facebook.Unity;
using Welrinor;
using Welrinor.LocalNotification;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;

using Google2u;

public class AppInfoReader : WelrinorSingleton<AppInfoReader>
{
	public enum IosVersion{
		NONE = 0,
		OLD	 = 1,
		LATEST	 = 2,
		FUTURE	 = 3,
	}

    const string PP_KEY = "AppInfoReader.ReadInfo";
    const float REFRESH_HOURS = 24.0f;

	private IosVersion iosVersion;

    public void Initialize()
    {
        Debug.Log("IOSNativeUtility.IsRunningTestFlightBeta = "+IOSNativeUtility.IsRunningTestFlightBeta);
        // Starts the App Store check only when the event manager's IsReady check for PP_KEY passes
        // and the build version string is neither empty nor "0", since ReadAppStoreInfo parses
        // that string as a Version.
        if (Welrinor.WelrinorSingleton<WelrinorEventManager>.Instance.IsReady(PP_KEY, true)
            && !string.IsNullOrEmpty(UniRate.Instance.applicationVersion)
            && UniRate.Instance.applicationVersion != "0")
        {
            StartCoroutine(ReadAppStoreInfo());
        }
    }

	const string IOS_UPDATE_URL_FORMAT = "itms-apps://itunes.apple.com/app/id{0}?mt=8";
	private void ShowUpdatePopup (string releaseNotes)
	{
		IOSDialog dialog = IOSDialog.Create(TextStrings.Get(Localization.rowIds.ID_UPDATE_AVAILABLE_TITLE), TextStrings.Get(Localization.rowIds.ID_UPDATE_AVAILABLE_DESC) + " " + releaseNotes, TextStrings.Get(Localization.rowIds.ID_NOW), TextStrings.Get(Localization.rowIds.ID_LATER));

		// The first button (ID_NOW) opens the store page; any other dialog result goes to
		// UpdateLater.
		dialog.OnComplete += (IOSDialogResult res) => {
			if (res == IOSDialogResult.FIRST_BUTTON)
			{
				RedirectToStore ();
			}
			else
			{
				UpdateLater ();
			}
		};
	}

	private void RedirectToStore ()
	{
		Application.OpenURL ( string.Format (IOS_UPDATE_URL_FORMAT, "YOUR_APP_STORE_ID"));
	}

	private void UpdateLater ()
	{
		//do nothing
	}

	public IosVersion GetIosVersionType()
	{
		return iosVersion;
	}

	protected override void RefreshPause()
	{
		base.RefreshPause();

		// バックグラウンドから復帰していないならば、
		// 起動から時間も立っているので再度AppStoreVerを確認する。
		if (!LocalAnalytics.Instance.IsContinuedSession)
		{
			// Initialize applies its own readiness gate, so this call may still start no request.
			this.Initialize();
		}
	}
    IEnumerator ReadAppStoreInfo()
    {
		// The request URL comes from UniRate, and the coroutine suspends until the download
		// finishes.
		WWW www = new WWW(UniRate.Instance.GetItunesServiceUrl());

        yield return www;

        UniRateAppInfo info = null;
        // A network error or an empty body leaves info null, so the try block keeps iosVersion at
        // NONE and the REFRESH_HOURS timer is not reset.
        if (string.IsNullOrEmpty(www.error) && !string.IsNullOrEmpty(www.text))
        {
            info = new UniRateAppInfo(www.text);
        }
        www.Dispose();

        try
        {
			// Resetting to NONE first means invalid store data or a failed parse never leaves an
			// earlier result in place.
			iosVersion = IosVersion.NONE;
            if (info != null && info.validAppInfo)
            {
                // System.Version compares component by component, so build 1.2.10 against store
                // 1.2.9 gives FUTURE. Build "1.2" against "1.2.0" gives OLD, because an unset
                // component counts as lower. A malformed string throws and ends in the catch.
                Version BuildV = new Version(UniRate.Instance.applicationVersion);
                Version appstoreVer = new Version(info.version);
                WelrinorLog.Info("BuildV = " + BuildV + " , appstoreVer = " + appstoreVer);
                
                if (BuildV.CompareTo(appstoreVer) > 0)
                {
                    WelrinorLog.Warn("Beta version = "+BuildV+ " , public ver= "+appstoreVer);
					iosVersion = IosVersion.FUTURE;
                }
                else if (BuildV.CompareTo(appstoreVer) == 0)
                {
					iosVersion = IosVersion.LATEST;
                }
                else
                { // You are using Old Version of the App.
					iosVersion = IosVersion.OLD;
					// Only the OLD branch prompts the user, appending the store's release notes to
					// the localized description.
					ShowUpdatePopup(info.releaseNotes);
                }

                // 更新確認はすぐ終わったので、再度24時間経ってから確認することにする
                Welrinor.WelrinorSingleton<WelrinorEventManager>.Instance.ResetRegisterEventHours(PP_KEY, REFRESH_HOURS);
            }
        }
        catch (System.Exception)
        {
			// Any exception, such as a Version parse failure, leaves NONE and skips the timer
			// reset.
			iosVersion = IosVersion.NONE;
            // Ignore
        }
    }

    public bool IsBetaVersion()
    {
		return false;
    }

    public bool IsFutureVersion()
    {
		return false;
    }
}
