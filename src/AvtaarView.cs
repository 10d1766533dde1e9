using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One avatar in the avatar picker: its picture, background colour, id and selection mark.
/// </summary>
public class AvtaarView : MonoBehaviour
{
    public int Id;
    public Image Avtaar;
    public Color BG_Color;
    public GameObject Selection;

    public void SetAvtaarImage(Sprite sprite, Color color, int id)
    {
        Avtaar.sprite = sprite;
        BG_Color = color;
        Id = id;
    }
}
