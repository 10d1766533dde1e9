/*
 * Drives one reward chest's Spine animation and pays out its gifts. A click raises Clicked first,
 * which lets the popup drop the chest from its list. It then plays the claimed animation, waits a
 * quarter second and bursts the Reward gifts from the skeleton's parent position. Finally it shows
 * the empty chest and runs any callback.
 */
using System;
using System.Collections.Generic;
using Welrinor;
using Welrinor.Dalmelix.API;
using UnityEngine;
using Spine.Unity;
using System.Collections;
using AnimationState = Spine.AnimationState;

public class TourneyRewardView : MonoBehaviour
{
    public event Action<TourneyRewardView> Clicked = delegate { };
    public GameObject TintBG;
    public SkeletonGraphic skeletonGraphic;
    int RewardsCounter = 1;
    public List<GiftManager.GiftReward> Reward;

    private void Start()
    {
        TintBG.SetActive(false);
    }

    public void OnClick()
    {
        Clicked(this);
        GiveChestRewards(null);
    }

    public void OnClick(Action onRewardReceived)
    {
        Clicked(this);
        GiveChestRewards(onRewardReceived);
    }

    public void SetupReward(SkeletonDataAsset skeletonDataAsset)
    {
        // A null asset hides the chest graphic entirely; the popup uses this when no prize exists.
        if(skeletonDataAsset == null)
        {
            skeletonGraphic.gameObject.SetActive(false);
            return;
        }
        skeletonGraphic.skeletonDataAsset = skeletonDataAsset;
        skeletonGraphic.Initialize(true);
        ChooseAnimationToPlay("Idle", true);
    }

    internal void GiveChestRewards(Action callback)
    {
        StartCoroutine(PlayChestOpenAnimation(callback));
    }

    public void ShowEmptyChest()
    {
        ChooseAnimationToPlay("Reveal", false);
    }

    public void OnScaleUpEnd()
    {
        StartCoroutine(PlayChestOpenAnimation(null));
    }

    IEnumerator PlayChestOpenAnimation(Action callback)
    {
        ChooseAnimationToPlay("Claimed", false);
        yield return new WaitForSeconds(0.25f);
        WelrinorSingleton<GiftManager>.Instance.GiveGiftsInBurst(Reward, skeletonGraphic.transform.parent.position, () =>
        {
            ShowEmptyChest();
            callback?.Invoke();
        });
    }

    void ChooseAnimationToPlay(string animState, bool loop = false)
    {
        // this != null uses Unity's destroyed-object check, so animation calls arriving from a
        // coroutine or callback after the view is destroyed do nothing.
        if(this != null && skeletonGraphic != null && skeletonGraphic.AnimationState != null)
        skeletonGraphic.AnimationState.SetAnimation(0, animState, loop);
    }
}
