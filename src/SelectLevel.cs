using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A level button on the map: its number and the stars won on it.
/// </summary>
public class SelectLevel : MonoBehaviour
{
    public LevelStars StarContainer;

    [SerializeField]
    private Text label;

    public int ID { get; private set; }

    public void SetLevel(int level)
    {
        ID = level;
        if (label != null)
        {
            label.text = level.ToString();
        }
        if (StarContainer != null)
        {
            StarContainer.SetStars(LevelPlayerPrefs.GetStar(level), level);
        }
    }
}
