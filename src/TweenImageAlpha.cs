using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class TweenImageAlpha : MonoBehaviour {
	Image img;
	void Awake () {
		img = GetComponent<Image>();
	}

	/// <summary>
	/// Starts opaque black every time it is enabled and fades to transparent over 3 seconds; Color
	/// takes 0 to 1 values, so 255 only needs to be at least 1 for full opacity.
	/// </summary>
	void OnEnable () {
		img.color = new Color(0, 0, 0, 255);
		// The fade of the last enable left the renderer's alpha at 0.
		img.canvasRenderer.SetAlpha(1);
		img.CrossFadeAlpha(0, 3, false);
	}

	void Update () {}
}
