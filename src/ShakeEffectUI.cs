/*
 * While shake is true, each frame places the element at its Awake anchored position plus a random
 * offset of up to factor units in any direction; clearing shake leaves it at the last offset.
 */
using UnityEngine;

public class ShakeEffectUI : MonoBehaviour
{

    public bool shake;
    [SerializeField]
    private float factor;


    private Vector3 startPosition;
    private RectTransform rectTransform;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        startPosition = rectTransform.anchoredPosition3D;
    }

    private void Update()
    {
        if (shake)
        {
            rectTransform.anchoredPosition3D = startPosition + (Random.insideUnitSphere * factor);
        }
    }
}
