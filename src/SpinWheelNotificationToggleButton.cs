/*
 * Toggle button that shows the on or off sprite for the spin wheel notification setting. OnEnable
 * reads the stored value, defaulting to on when no user setting exists, and OnClick flips it and
 * writes it back.
 */
using Welrinor;
using UnityEngine;
using UnityEngine.UI;

public class SpinWheelNotificationToggleButton : WelrinorButtonInteractable
{
    public Sprite on;
    public Sprite off;
    public Image img;

    private bool isOn;

    private void Awake()
    {
        // time is set before base.Awake, so the base class already sees 0.3 when its Awake runs.
        time = 0.3f;
        base.Awake();
        if (img == null) {
            img = GetComponent<Image>();
        }
        
    }
    
    private void OnEnable()
    {
        base.OnEnable();
        isOn = true;
        if (WelrinorSetting.HasUserSetting) {
            isOn = WelrinorSetting.Instance.userSetting.spinNotificationOn;
        }
        SetSprite();
    }

    protected override void OnClick()
    {
        base.OnClick();
        isOn = !isOn;
        SetSprite();

        WelrinorSetting.Instance.userSetting.spinNotificationOn = isOn;
    }

    private void SetSprite()
    {
        img.sprite = isOn ? on : off;
    }

}
