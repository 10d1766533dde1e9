/*
 * Hides a set of GameObjects each time this component is enabled and shows them again after a
 * delay, using either a LeanTween delayed call or a coroutine. Disabling cancels the pending call
 * and hides them again.
 */
using System;
using System.Collections;
using UnityEngine;

public class DelayedEnable : MonoBehaviour
{
	public float delay;
	public GameObject[] toEnable;

	/// <summary>
	/// Id of the pending LeanTween call, kept so OnDisable can cancel it; it stays null when only
	/// the coroutine path is used.
	/// </summary>
	private int? myTween;
	
	[SerializeField]
	private bool useLeanTween = true;

	[SerializeField]
	private bool useUnscaledTime;

	private void Awake()
	{
		Set(false);
	}

	private void OnEnable()
	{
		// need to disable here as well since the panel might be in previously active state
		Set(false);

		if (useLeanTween) {
			myTween = LeanTween.delayedCall(gameObject, delay, () => Set(true))
			.setUseEstimatedTime(true)
			.setIgnoreTimeScale(useUnscaledTime)
			.id;
		} else {
			StartCoroutine(DelayCall(delay, () => Set(true)));
		}
	}

	private void OnDisable()
	{
		if (myTween != null) {
			LeanTween.cancel(myTween.Value);
		}

		StopAllCoroutines();
		Set(false);
	}

	private void Set(bool val)
	{
		// The this != null check uses Unity's overloaded comparison, so a callback that fires
		// after the component is destroyed does nothing.
		if (this != null && toEnable != null) {
			foreach (var go in toEnable) {
				if (go != null) {
					go.SetActive(val);
				}
			}
		}
	}

	private IEnumerator DelayCall(float delay, Action onComplete)
	{
		yield return useUnscaledTime ? (object)new WaitForSecondsRealtime(delay) : new WaitForSeconds(delay);

		onComplete();
	}
}
