/*
 * Edit-mode tool that runs when enabled outside play mode. It clears parent's children, then for
 * each child of this object takes the Image two levels down (first child of first child). For each
 * one it creates a SpriteRenderer with the same sprite at its world position, with sorting order
 * -2 and scale 1.23, and hides the source Image. It then disables itself; with CLEAN set it also
 * destroys the source Images and this component.
 */
using Welrinor;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class EditorSpawnSprites : MonoBehaviour
{
    public bool CLEAN;
    public Transform parent;

    /// <summary>
    /// Keeps only the digits and pads a single digit: "Node 7" gives WorldSprite07 and "Node 12"
    /// gives WorldSprite12.
    /// </summary>
    string GetName(string name)
    {
        var splitName = string.Empty;
        foreach (char c in name.ToCharArray())
        {
            if (char.IsNumber(c))
                splitName += c.ToString();
        }
        if (splitName.Length == 1)
            splitName = "0" + splitName;

        return "WorldSprite" + splitName;
    }

    void Do()
    {
        Debug.Log("--- MAP SPRITING -----");
        // GetComponentsInChildren includes parent itself, which is why it is skipped.
        foreach(Transform a in parent.transform.GetComponentsInChildren<Transform>())
        {
            if (a != parent)
                DestroyImmediate(a.gameObject);
        }

        for (int i = 0; i < transform.childCount; i++)
        {
            var item = transform.GetChild(i).GetChild(0).GetChild(0);
            var itemgo = new GameObject();
            itemgo.name = GetName(item.name);
            itemgo.AddComponent<SpriteRenderer>().sprite = item.GetComponent<Image>().sprite;
            itemgo.transform.SetParent(parent);

            itemgo.transform.position = item.position;
            itemgo.GetComponent<SpriteRenderer>().sortingOrder = -2;
            itemgo.transform.localScale = 1.23f * Vector3.one;
            item.GetComponent<Image>().enabled = false;
            if (CLEAN)
            {
                DestroyImmediate(item.GetComponent<Image>());
            }
            
        }
        enabled = false;

        if (CLEAN)
        {
            DestroyImmediate(this);

        }
    }
    void OnEnable()
    {
        if (!Application.isPlaying)
        {
            Do();
        }
    }
}
