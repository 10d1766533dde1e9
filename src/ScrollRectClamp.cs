/*
 * Each frame compares the content's anchored y with the position of the row at Rank. ClampedButton
 * is shown while the content sits below that position and hidden while the row's span is within
 * reach.
 */
using UnityEngine;
using UnityEngine.UI;
public class ScrollRectClamp : MonoBehaviour
{
    public RectTransform Content;
    public RectTransform Reference;
    public RectTransform ScrollViewPort;
    public GameObject ClampedButton;
    [HideInInspector]
    public int Rank;

    private float ClampPosition;
    private float ReferenceHeight;
    private float ContentStartPosition;
    float NumberOfitems;
    public bool CanClamp;
    void Start()
    {
        ContentStartPosition = Content.anchoredPosition.y;
        ReferenceHeight = Reference.rect.height;
        ClampedButton.SetActive(false);
    }

     public void StartClamping() {
        ReferenceHeight = Reference.rect.height;
       
        NumberOfitems = ScrollViewPort.rect.height / ReferenceHeight;
        // NumberOfitems is how many rows fit in the viewport. Example: a viewport of 500 with rows
        // of 100 and Rank 12 gives 5 rows and ClampPosition start+700. Below 700 the button shows,
        // from 700 to 1200 it hides, and above 1200 it is left as it was.
        ClampPosition = ContentStartPosition + (Rank - NumberOfitems) * ReferenceHeight;
        if (Content.anchoredPosition.y > ClampPosition + (NumberOfitems) * ReferenceHeight)
        {
        }
        else if (Content.anchoredPosition.y < ClampPosition)
        {
            ClampedButton.SetActive(true);
        }
        else
        {
            ClampedButton.SetActive(false);
        }
    }
    // Update is called once per frame
    void Update()
    {
        StartClamping();
    }

}
