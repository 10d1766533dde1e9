/*
 * Plays the coin reward animation and credits the coins once it has played. AddCoins or
 * AddCoinsDefault spawns one coin widget, plus a second one for any sale bonus, each after a
 * LeanTween delay. Each widget fades in, flies to the target transform and fades out. Near the end
 * of the flight its value is passed to CoinManager, and then the widget is destroyed. The target
 * is finalBackupPosition while that object is active in the hierarchy, otherwise finalPosition.
 * Every tween honours ignoreTimeScale, so rewards can still animate while Time.timeScale is zero.
 */
using UnityEngine;

public class GlobalCoinsUI : Welrinor.WelrinorSingletonSafe<GlobalCoinsUI>
{
    public CoinsUI coinsUIPrefab;
    public Transform finalPosition, finalBackupPosition, defaultPosition;

    /// <summary>
    /// Length in seconds of the fade-in. It is also the minimum for both the wait before the flight
    /// and the length of the fade-out.
    /// </summary>
    float alphaCoinsTime = 0.50f;

    public void AddCoinsDefault(int value, int saleCoins = 0, float animationStartDelay = 0, bool ignoreTimeScale = false)
    {
        AddCoins(defaultPosition.position, value, saleCoins, animationStartDelay, ignoreTimeScale: ignoreTimeScale);
    }
        
    public void AddCoins(Vector3 spawnPosition, int value, int saleCoins = 0, float animationStartDelay = 0,
        float animationTime = 2, float spawnDelay = 0, float saleAddSpawnDelay = 1.25f, bool ignoreTimeScale = false)
    {
        // Zero or negative amounts are refused and logged with the caller's stack trace. No widget
        // spawns and no currency is added, and this includes any saleCoins.
        if (value <= 0)
        {
            WelrinorLog.Error(gameObject.name + " : asking me to add zero coins at: " + UnityEngine.StackTraceUtility.ExtractStackTrace());
            return;
        }

        SpawnBonusCoins(spawnPosition, value, spawnDelay, animationStartDelay, animationTime, ignoreTimeScale);

        if (saleCoins > 0)
        {
            // The sale bonus appears half a unit below the main coins and, with the defaults, 1.25
            // s later. The two widgets therefore fly separately and credit the player in two
            // steps.
            Vector3 saleCoinsSpawnPosition = spawnPosition + .5f * Vector3.down;
            SpawnBonusCoins(saleCoinsSpawnPosition, saleCoins, spawnDelay+ saleAddSpawnDelay, animationStartDelay, animationTime, ignoreTimeScale);
        }
    }

    void SpawnBonusCoins(Vector3 spawnPosition, int value, float spawnDelay = 0, float animationStartDelay = 0,
        float animationTime = 2, bool ignoreTimeScale = false)
    {
        LeanTween.delayedCall(spawnDelay, () =>
        {
            if (coinsUIPrefab != null)
            {
                // If the prefab is unset, the delayed call does nothing and these coins are never
                // credited.
                CoinsUI bonusCoin = Instantiate(coinsUIPrefab);
                // The widget is first parented without keeping its world position, so it picks up
                // this object's UI scale; its world position and rotation are then set explicitly.
                bonusCoin.transform.SetParent(transform, false);
                bonusCoin.transform.position = spawnPosition;
                bonusCoin.transform.rotation = Quaternion.Euler(Vector3.zero);
                bonusCoin.Set(value);
                // This SetParent keeps the world position just set while moving the widget under
                // the current target.
                bonusCoin.transform.SetParent(GetFinalPosition());
                StartTweening(bonusCoin.GetComponent<CanvasGroup>(), value, animationStartDelay, animationTime, ignoreTimeScale);
            }
        }).setIgnoreTimeScale(ignoreTimeScale);
    }

    void StartTweening(CanvasGroup canvasGroup, int value, float startAnimationDelay, float animationTime, bool ignoreTimeScale = false)
    {
        canvasGroup.alpha = 0;
        LeanTween.value(canvasGroup.gameObject, v => { canvasGroup.alpha = v; }, 0, 1, alphaCoinsTime).setIgnoreTimeScale(ignoreTimeScale);

        // The flight starts after the fade-in or the requested delay, whichever is longer. With
        // animationTime 2, measured from that point: the move runs from 0 to 2 s, the fade-out
        // from 1 s to 2 s, the coins are credited at 1.6 s and the widget is destroyed at 1.8 s.
        LeanTween.delayedCall(gameObject, Mathf.Max(startAnimationDelay, alphaCoinsTime), () =>
        {
            LeanTween.move(canvasGroup.gameObject, GetFinalPosition().position, animationTime).setEase(LeanTweenType.easeOutExpo).setIgnoreTimeScale(ignoreTimeScale);
            LeanTween.value(canvasGroup.gameObject, v => { canvasGroup.alpha = v; }, 1, 0, Mathf.Max(.5f * animationTime, alphaCoinsTime)).setDelay(.5f * animationTime).setIgnoreTimeScale(ignoreTimeScale);
            LeanTween.delayedCall(.8f * animationTime, () =>
            {
                AddCurrency(value);
            }).setIgnoreTimeScale(ignoreTimeScale);

            LeanTween.delayedCall(.9f * animationTime, () =>
            {
                Destroy(canvasGroup.gameObject);
            }).setIgnoreTimeScale(ignoreTimeScale);
        }).setIgnoreTimeScale(ignoreTimeScale);
    }

    Transform GetFinalPosition()
    {
        // This is read once when the widget is spawned and again when it starts to fly. Toggling
        // the backup target in between can therefore give a different parent and a different
        // destination.
        return finalBackupPosition.gameObject.activeInHierarchy ? finalBackupPosition : finalPosition;
    }

    void AddCurrency(int value)
    {
        CoinManager.Instance.Add(value);
    }
}
