/*
 * A tab button that reports its own tab to a ThemeUI manager when clicked, and restyles itself
 * when told which tab is selected. The selected tab gets the selected sprite and a larger 200x150
 * size, and is moved to the last sibling so it draws above its neighbours.
 */
using Welrinor;
using UnityEngine;
using UnityEngine.UI;

public class TabButton : WelrinorButtonBase
{
    public ThemeUI.TabType me;
    public ThemeUI manager;

    public Sprite selected;
    public Sprite unselected;

    Image img;

    private void Awake()
    {
        base.Awake();
        img = GetComponent<Image>();
    }

    protected override void OnClick()
    {
        base.OnClick();
        manager.TabClicked(me);
    }

    public void TabValueChanged(ThemeUI.TabType selectedType)
    {
        // If this is called before Awake has cached the Image, Awake is run here to fetch it.
        if (img == null)
        {
            Awake();
        }

        if (selectedType == me)
        {
            transform.SetAsLastSibling();
            img.sprite = selected;
            GetComponent<RectTransform>().sizeDelta = new Vector2(200, 150);
        }
        else
        {
            img.sprite = unselected;
            GetComponent<RectTransform>().sizeDelta = new Vector2(175, 130);
        }
    }
}
