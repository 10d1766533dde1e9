using UnityEngine;

/// <summary>
/// Sets how far a stretched picture reaches past its frame: a negative border insets it.
/// </summary>
public class SetBorder : MonoBehaviour
{
    public void SetNewBorder(float border)
    {
        GetComponent<RectTransform>().sizeDelta = new Vector2(border, border);
    }
}
