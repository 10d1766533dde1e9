/*
 * Cycles a text label through the localized strings in rowIds with a typewriter effect. Set grows
 * the visible prefix to the full string and waits 2.5 s. Clear then shrinks it to nothing over 0.5
 * s, advances the index and calls Set again. The chain runs through LeanTween callbacks on this
 * gameObject, so OnDisable stops it and OnEnable restarts it.
 */
using System;
using System.Linq;
using UnityEngine;
using Welrinor;
using Facebook.Unity;
using Google2u;
using rowIds = Google2u.Localization.rowIds;
using UnityEngine.Analytics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GameAnalyticsSDK;
using UnityEngine.UI;
using TMPro;

public class AnimateG2UTexts : WelrinorText {
	public bool startRandomIndex;
	public rowIds[] rowIds;

	private int selectedIndex;

	void OnEnable() {
		Set ("");

		selectedIndex = 0;
		if (startRandomIndex) {
			selectedIndex = UnityEngine.Random.Range (0, rowIds.Length);
		}

		LeanTween.delayedCall (gameObject, 0.25f, Set);
	}

	void Clear () {
		if (this == null)
			return;
		TweenLength (Get(), 0, 0.5f, () => {
			selectedIndex = (selectedIndex + 1) % rowIds.Length;
			Set();
		});
	}

	void Set () {
		if (this == null)
			return;
		string str = TextStrings.Get (rowIds [Mathf.Clamp(selectedIndex, 0, rowIds.Length - 1)]);
		// Grow time scales with length up to a cap: 8 characters take 0.5 + 0.8 = 1.3 s, while 20
		// or more take 0.5 + 1.5 = 2 s.
		TweenLength (str, str.Length, 0.5f + Mathf.Min(1.5f, str.Length / 10.0f), () => {
			LeanTween.delayedCall (gameObject, 2.5f, Clear);
		});
	}

	void TweenLength(string value, int to, float time, System.Action onComplete) {
		int from = Get().Length;
		LeanTween.value(gameObject, (float len) => {
			if (this == null)
				return;
			int iLen = (int)len;
			if (iLen > 0) {
				if (iLen <= value.Length) {
					Set(value.Substring(0, iLen));
				}
			} else {
				Set("");
			}
		}, from, to, time).setOnComplete(() =>{
			if (this == null)
				return;
			onComplete();
		});
	}
	
	void OnDisable() {
		LeanTween.cancel(gameObject);
	}
}
