/*
 * Flips the Image's override sprite through resourcePath joined with each name in fileNames,
 * loaded through ResourceLoader. It shows one frame per half second of real time and wraps back to
 * the first name. It starts only when a path and at least one name are set, and stops when
 * disabled.
 */
using Welrinor;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AnimatedResourceImages : MonoBehaviour {
	public string resourcePath;
	public string[] fileNames;
	Image myImg;

	void Awake() {
		myImg = this.GetComponent<Image>();
	}
	
	void OnEnable() {
		if(!string.IsNullOrEmpty(resourcePath) && fileNames != null && fileNames.Length > 0) {
			StartCoroutine (Animate ());
		}
	}

	void OnDisable() {
		StopAllCoroutines ();
	}

	IEnumerator Animate() {
		int index = 0;
		float lastTime = Time.realtimeSinceStartup;
		while (true) {
			myImg.overrideSprite = WelrinorSingleton<ResourceLoader>.Instance.GetSprite (resourcePath + fileNames [index], true);

			// wait 0.5 sec
			while (Time.realtimeSinceStartup - lastTime < 0.5f) {
				yield return null;
			}
			lastTime = Time.realtimeSinceStartup;
			index = ++index % fileNames.Length;
		}
	}
}
