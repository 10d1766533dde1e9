/*
 * Sets a layout group's spacing to a fraction of its own width, one frame after enabling, using
 * the smaller fraction below 700 units.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DynamicLayoutSpacing : MonoBehaviour {
	const float THRESHOLD_WIDTH = 700;
	const float THRESHOLD_HEIGHT = 0;

	[SerializeField] bool isGridLayout;
	[SerializeField] LayoutGroup layoutGroup;
	[Range(-1f, 1f)]
	[SerializeField] float minSpacingPercentage = -0.009f;
	[Range(-1f, 1f)]
	[SerializeField] float maxSpacingPercentage = 0.04f;

	void OnEnable () {
		StartCoroutine(_Check());
	}

	IEnumerator _Check () {
		// Waiting for the end of the frame lets the layout pass settle the RectTransform width
		// before it is read.
		yield return new WaitForEndOfFrame();
		Check();
	}

	void Check () {
		if(isGridLayout) {
			float totalScreenWidth = layoutGroup.GetComponent<RectTransform>().rect.width;
			// Example: width 800 is not below 700, so spacing is 0.04 * 800 = 32; width 600 gives
			// -0.009 * 600 = -5.4.
			totalScreenWidth = (totalScreenWidth < THRESHOLD_WIDTH? minSpacingPercentage : maxSpacingPercentage) * totalScreenWidth;
			// Grid layouts only get horizontal spacing; vertical spacing is set to zero.
			Vector2 newSpacing = new Vector2(totalScreenWidth, 0);
			
			((GridLayoutGroup)layoutGroup).spacing = newSpacing;
		}
		else {
			float totalScreenWidth = layoutGroup.GetComponent<RectTransform>().rect.width;
			totalScreenWidth = (totalScreenWidth < THRESHOLD_WIDTH? minSpacingPercentage : maxSpacingPercentage) * totalScreenWidth;

			((HorizontalOrVerticalLayoutGroup)layoutGroup).spacing = totalScreenWidth;
		}
	}
}
