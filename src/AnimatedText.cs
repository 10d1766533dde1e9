/*
 * Shows an array of strings one at a time in a WelrinorText, typing each one out with a LeanTween
 * value tween. The caller keeps the index and passes it by reference to UpdateText. The stored
 * tween id decides whether a call finishes the current string or moves on to the next one.
 */
using UnityEngine;

internal class AnimatedText : MonoBehaviour
{
    [SerializeField]
    private WelrinorText welrinorText = null;

    [SerializeField]
    private GameObject tapObj = null;

    private int? tweenId = null;

    private string[] txtArray;

    public void Initialize(string[] txtArray)
    {
        this.txtArray = txtArray;
        this.tweenId = null;
    }

    /// <summary>
    /// Trace with two strings and index -1: the first call tweens string 0, a call during the tween
    /// shows string 0 whole, and the next call sets string 1 directly because the last string is
    /// never tweened. The call after that moves the index to 2 and returns true.
    /// </summary>
    public bool UpdateText(ref int txtIndex)
    {
        if (txtIndex == this.txtArray.Length)
            return true;

        if (this.tweenId != null)
        {
            LeanTween.cancel(this.tweenId.Value);
            this.tweenId = null;
            this.welrinorText.Set(this.txtArray[txtIndex]);
        }
        else
        {
            txtIndex++;
            if (txtIndex < this.txtArray.Length - 1)
            {
                var value = this.txtArray[txtIndex];

                this.welrinorText.Set(string.Empty);
                // Typing takes 0.5 s plus 0.1 s per character, with the extra part capped at 1.5
                // s, so an 8-character string takes 1.3 s.
                this.TweenLength(value, value.Length, 0.5f + Mathf.Min(1.5f, value.Length / 10f));
            }
            else
            {
                this.welrinorText.Set(string.Empty);
                this.welrinorText.Set(this.txtArray[Mathf.Min(txtIndex, this.txtArray.Length - 1)]);
            }
        }

        return txtIndex == this.txtArray.Length;
    }

    private void TweenLength(string value, int to, float time)
    {
        var curr = this.welrinorText.Get().Length;
        this.tweenId = LeanTween.value(this.gameObject, (float len) =>
        {
            int l = (int)len;
            if (l > 0 && l <= value.Length)
                this.welrinorText.Set(value.Substring(0, l));
        }, curr, to, time).setOnComplete(() =>
        {
            this.tweenId = null;
        }).id;
    }
}
