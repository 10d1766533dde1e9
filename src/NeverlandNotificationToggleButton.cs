/*
 * Button that flips the bonus-level notification setting and shows the matching on or off sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

public class NeverlandNotificationToggleButton : WelrinorButtonInteractable
{
    public Sprite on, off;
    public Image img;
    bool isOn;

    void Awake()
    {
        // Set before base.Awake so the base class sees the value.
        time = 0.3f;
        base.Awake();

        if (img == null)
        {
            img = GetComponent<Image>();
        }
    }

    new void OnEnable()
    {
        base.OnEnable();

        // Shows as on when no user setting exists yet.
        isOn = true;
        if(WelrinorSetting.HasUserSetting)
            isOn = WelrinorSetting.Instance.userSetting.bonusLevelNotificationOn;
        SetSprite();

    }

    protected override void OnClick()
    {
        base.OnClick();
        isOn = !isOn;
        SetSprite();
        // Writes straight into the user setting, so WelrinorSetting.Instance must exist when
        // clicked.
        WelrinorSetting.Instance.userSetting.bonusLevelNotificationOn = isOn;
    }

    void SetSprite()
    {
        if (isOn)
            img.sprite = on;
        else
            img.sprite = off;
    }

}
