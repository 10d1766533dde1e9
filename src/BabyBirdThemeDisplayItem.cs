/*
 * Shows a baby bird theme preview that can hide itself while that theme is locked and toggle a
 * lock marker. It can also loop random Animator states at random intervals while enabled.
 */
using Google2u;
using UnityEngine;

public class BabyBirdThemeDisplayItem : MonoBehaviour
{
    public RescueBirdTheme me;
    public bool unlockedOnly;
    public GameObject lockOnlyObj;
    public bool playDisplayAnim;

    private void OnEnable()
    {
        // In a non-test build, an unlocked-only item whose theme is still locked deactivates
        // itself and skips the rest of the setup.
        if(!AppConfig.TEST && unlockedOnly && !UnlockManager.Instance.IsUnlocked(me))
        {
            gameObject.SetActive(false);
            return;
        }

        if(lockOnlyObj != null)
        {
            lockOnlyObj.SetActive(!UnlockManager.Instance.IsUnlocked(me));
        }

        if(playDisplayAnim)
            PlayRandomAnim();
    }

    void OnDisable()
    {
        CancelInvoke();
    }

    void PlayRandomAnim()
    {
        GetComponent<Animator>().Play(Welrinor.WelrinorRandom.pickRandom<string>("Idle", "Happy", "Sad", "Fly_Down"));
        // Invoke by name reschedules this method after 3 to 10 seconds. The chain stops only
        // through CancelInvoke in OnDisable.
        Invoke("PlayRandomAnim", Random.Range(3f, 10f));
    }
}
