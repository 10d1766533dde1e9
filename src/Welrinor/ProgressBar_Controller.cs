using UnityEngine;
using UnityEngine.UI;

namespace Welrinor
{
    /// <summary>
    /// A bar filled from 0 to 1.
    /// </summary>
    public class ProgressBar_Controller : MonoBehaviour
    {
        public Image fill;

        public float CurValue
        {
            get { return fill.fillAmount; }
            set { fill.fillAmount = Mathf.Clamp01(value); }
        }
    }
}
