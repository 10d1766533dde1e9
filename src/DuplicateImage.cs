/*
 * Mirrors a reference Image's sprite onto this object's Image, copying it on enable and again
 * whenever the two differ.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class DuplicateImage : MonoBehaviour {
	[SerializeField] private Image referenceImage;
	private Image selfImage;

	private void OnEnable() {
		if (selfImage == null) {
			selfImage = GetComponent<Image>();
		}
		Set();
	}

	public void Update() {
		// With no reference assigned, this object's sprite is left unchanged.
		if (referenceImage != null && referenceImage.sprite != selfImage.sprite) {
			Set();
		}
	}

	private void Set() {
		if (referenceImage != null) {
			selfImage.sprite = referenceImage.sprite;
		}
	}
}
