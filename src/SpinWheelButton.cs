/*
 * Map button for the spin wheel: on enable it locks below level 15 unless in test mode, may grant
 * a spin, and animates while spins remain. Clicking sends analytics, spawns the SpinWheelUI prefab
 * from Resources once and shows it after a delay.
 */
using System.Collections.Generic;
using Welrinor;
using UnityEngine;
using UnityEngine.UI;

public class SpinWheelButton : CancelAutoPlayButton
{
    public GiftUI giftUI;
    public Transform parent;

    [SerializeField]
    Welrinor.RotatingBackground rotatingAnim;
    [SerializeField]
    Material unlockMaterial;
    [SerializeField]
    Material lockMaterial;

    SpinWheelUI spinWheelUI;
    string resourceName = "SpinWheelUI";

    void OnEnable()
    {
        base.OnEnable();

        // TEST bypasses the lock; otherwise 14 levels unlocked keeps it locked and 15 unlocks it.
        var isLocked = !AppConfig.TEST && WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked < 15;

        // Every Image under the button plus its own gets the lock or unlock material; null
        // entries, such as a missing root Image, are skipped.
        var imgs = new List<Image>(this.GetComponentsInChildren<Image>(true));
        imgs.Add(this.GetComponent<Image>());
        imgs.ForEach(x => {
            if (x != null) {
                x.material = isLocked ? lockMaterial : unlockMaterial;
            }
        });

        this.rotatingAnim.enabled = !isLocked && ItemManager.Spins > 0;

        // A locked button returns before subscribing, so the unsubscribe in OnDisable then removes
        // nothing.
        this.button.enabled = !isLocked;
        if (isLocked) {
            return;
        }

        this.CheckAddSpin();

        // Removing first keeps a single subscription even if OnEnable runs again.
        ItemManager.SpinsChanged -= Check;
        ItemManager.SpinsChanged += Check;

        this.Check();
    }

    void OnDisable()
    {
        base.OnDisable();

        ItemManager.SpinsChanged -= Check;
    }

    private void CheckAddSpin()
    {
        // Grants one spin only when the item manager allows it and the event is ready, then resets
        // the event to 24 hours.
        if (WelrinorSingleton<ItemManager>.Instance.CanRewardSpinWheel() && WelrinorSingleton<WelrinorEventManager>.Instance.IsReady("SpinWheelEvent", true))
        {
            WelrinorSingleton<WelrinorEventManager>.Instance.ResetRegisterEventHours("SpinWheelEvent", 24f);
            WelrinorSingleton<ItemManager>.Instance.AddSpin(1, true);
        }
    }

    void Check()
    {
        this.rotatingAnim.enabled = ItemManager.Spins > 0;

        if (this.rotatingAnim.enabled == false)
        {
            // With no spins left the wheel graphic returns to its unrotated pose.
            this.rotatingAnim.transform.localEulerAngles = Vector3.zero;
        }
    }

    protected override void OnClick()
    {
        float delay = 0f;

        base.OnClick();
        WelrinorSingleton<WelrinorGoogleAnalytics>.Instance.SendEventHit("Button", "MapButtonClicked", "MapSpinWheel", -1, null, null, null, false);
        WelrinorFire.WelrinorFirebaseAnalytics.SendButtonHit("SpinWheel", "MapButton");

        // The first click spawns and caches the UI inactive; later clicks reuse it with zero
        // delay.
        if (spinWheelUI == null)
        {
            GameObject go = Instantiate(Resources.Load(resourceName)) as GameObject;
            go.name = resourceName;

            go.transform.SetParent(parent, false);
            go.SetActive(false);
            this.spinWheelUI = go.GetComponent<SpinWheelUI>();

            delay = 0.25f;
        }

        // Freshly spawned UI needs a moment for its Awake methods to run, so delay a bit.
        LeanTween.delayedCall(this.gameObject, delay, () =>
        {
            this.spinWheelUI.Show();
        });
    }


}
