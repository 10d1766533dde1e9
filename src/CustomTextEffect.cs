/*
 * Sets the text, shows the tween object, and after duration seconds closes it, runs the optional
 * callback, then deactivates the object.
 */
using System;
using UnityEngine;

public class CustomTextEffect : MonoBehaviour {
	[SerializeField] WelrinorText text;
	[SerializeField] TweenMe tween;

	public void Show(string textToShow, float duration, Action callback) {
		text.Set(textToShow);
		tween.gameObject.SetActive(true);
		tween.Show(null);

		LeanTween.delayedCall(this.gameObject, duration, () => {
			tween.Close(() => {
				if(callback != null)
					callback();
				tween.gameObject.SetActive(false);
			});
		});
	}
}
