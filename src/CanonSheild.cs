/*
 * Pops a shield over a cannon and bursts it away using LeanTween scale and fade tweens. Each
 * frame, Update copies the cannon's rotation onto the muzzle shield sprite and a dummy cannon. The
 * sprite's sorting order and whether the dummy is shown follow the shield's phase.
 */
using UnityEngine;

public class CanonSheild : MonoBehaviour
{
    [SerializeField]
    private Canon canon = null;

    [SerializeField]
    private GameObject dummyCanon = null;

    [SerializeField]
    private SpriteRenderer canonMuzzleSheild = null;

    [SerializeField]
    private GameObject[] sheildParts = null;

    private void Update()
    {
        this.canonMuzzleSheild.transform.eulerAngles = this.canon.transform.eulerAngles;
        this.dummyCanon.transform.eulerAngles = this.canon.transform.eulerAngles;
    }

    public void Show()
    {
        // While the shield scales in from zero, the muzzle sprite draws at order 3 and the dummy
        // stays hidden. Only when the 0.25 s tween completes does the sprite drop to order -1 and
        // the dummy return.
        this.canonMuzzleSheild.sortingOrder = 3;
        this.dummyCanon.SetActive(false);
        this.transform.localScale = Vector3.zero;
        // Hide faded the parts out, so they are made opaque again, and a Hide still running is
        // stopped so it neither fades them nor deactivates the shield.
        LeanTween.cancel(this.gameObject);
        for (int i = 0; i < this.sheildParts.Length; i++)
        {
            LeanTween.cancel(this.sheildParts[i]);
            this.sheildParts[i].GetComponent<SpriteRenderer>().color = Color.white;
        }
        this.gameObject.SetActive(true);
        LeanTween.scale(this.gameObject, Vector3.one, 0.25f).setEaseOutBack().setOnComplete(() =>
        {
            this.canonMuzzleSheild.sortingOrder = -1;
            this.dummyCanon.SetActive(true);
        });
    }

    public void Hide()
    {
        // The shield grows to twice its size while every part fades to transparent white over the
        // same 0.25 s, then the object is deactivated; this is why Show resets the scale and
        // colours.
        this.canonMuzzleSheild.sortingOrder = 2;
        this.dummyCanon.SetActive(false);
        LeanTween.scale(this.gameObject, Vector3.one * 2f, 0.25f).setEaseOutBack().setOnComplete(() =>
        {
            this.gameObject.SetActive(false);
        });

        var color = new Color(1, 1, 1, 0);
        for (int i = 0; i < this.sheildParts.Length; i++)
        {
            LeanTween.color(this.sheildParts[i], color, 0.25f);
        }
    }
}
