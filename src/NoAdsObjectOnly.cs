/*
 * Deactivates (disableOnly) or destroys this object at Awake when AdvManager reports that ads
 * cannot show, or when MaxLevelUnlocked is below 0.
 */
using Welrinor;
using UnityEngine;

public class NoAdsObjectOnly : MonoBehaviour
{
	public bool disableOnly;

	void Awake()
	{
		if (!WelrinorSingleton<AdvManager>.Instance.CanShowAds() || (WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked < 0))
		{
			if (disableOnly)
			{
				gameObject.SetActive(false);
			}
			else
			{
				Destroy(gameObject);
			}
		}
	}
}
