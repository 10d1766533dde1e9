using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An on/off switch: each tap flips toggleState.
/// </summary>
[RequireComponent(typeof(Button))]
public class CustomToggle : MonoBehaviour
{
    public bool toggleState;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() => toggleState = !toggleState);
    }
}
