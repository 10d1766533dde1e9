/*
 * Keeps a text field in step with CoinManager's coin count. It listens to NumCoinsChanged only
 * while enabled, and each change starts a one-second linear count from the last shown value to the
 * new one.
 */
using System;
using UnityEngine;
using TMPro;

public class UpdateCoinsUI : MonoBehaviour
{
    public enum Type        { NONE = 0, GOLD = 1, DIAMOND = 2 };
    public Type myType      = Type.NONE;
    public WelrinorText uiText;

    BaseCoinManager coinManager = null;
    int currentCoins;
    int tweenId = -1;
    const float SCORE_ANIM_TIME = 1;

    void Awake()
    {
        if (uiText == null)
        {
            uiText = gameObject.GetComponent<WelrinorText>();
        }
        if (uiText == null)
        {
            WelrinorLog.Error(gameObject.name + " : uiText is null in UpdateCoinsUI.");
        }

        // Seeding currentCoins here makes the first refresh in OnEnable count from the present
        // total rather than from zero.
        coinManager = CoinManager.Instance;
        currentCoins = coinManager.GetCoins();
    }

    void OnEnable()
    {
        // Refreshing before subscribing picks up any changes made while the component was
        // disabled.
        HandleNumCoinsChanged();
        if (coinManager != null)
        {
            coinManager.NumCoinsChanged += HandleNumCoinsChanged;
        }
        else
        {
            WelrinorLog.Error("CoinManager is null in UpdateCoinsUI.");
        }
    }

    void OnDisable()
    {
        if(coinManager != null)
        {
            coinManager.NumCoinsChanged -= HandleNumCoinsChanged;
        }
    }

    void HandleNumCoinsChanged()
    {
        // Unity's overloaded null check makes this false once the component is destroyed, so an
        // event that arrives late does nothing.
        if (this != null && coinManager != null)
        {
            SetValue(coinManager.GetCoins());
        }
    }

    void SetValue(int value)
    {
        if (uiText != null)
        {
           // The tween animates from the last shown value to the new one, in place of any still
           // running.
           LeanTween.cancel(tweenId);
           tweenId = LeanTween.value(uiText.gameObject,
                                (val)=>
                                { uiText.Set(Welrinor.WelrinorStringLib.getNumberString((long)val, full: true));},
                                currentCoins,
                                value,
                                SCORE_ANIM_TIME)
                    .setEase(LeanTweenType.linear).id;

            // Stored so that the next change counts from this value, even if the current tween is
            // cancelled partway.
            currentCoins = value;
            uiText.Set(Welrinor.WelrinorStringLib.getNumberString(value, full: true));
        }
    }
}
