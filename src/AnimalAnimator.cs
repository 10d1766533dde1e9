/*
 * Sets the Animator's "Show" bool to start or stop an animal's animation, ignoring calls once the
 * object is destroyed or inactive.
 */
using UnityEngine;

public class AnimalAnimator : MonoBehaviour
{
    public Animals me;

    private Animator anim;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    public void StartAnim()
    {
        SetVal(true);
    }

    public void StopAnim()
    {
        SetVal(false);
    }

    private void SetVal(bool val)
    {
        // Unity's == treats destroyed objects as null, so late calls return early.
        if (this == null
        || anim == null
        || anim.gameObject == null
        || !anim.gameObject.activeInHierarchy)
        {
            return;
        }
        if(!anim.isInitialized){
            anim.Rebind();
        }
        anim.SetBool ("Show", val);
    }
}
