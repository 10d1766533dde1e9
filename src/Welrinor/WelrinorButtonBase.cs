using UnityEngine;
using UnityEngine.UI;

namespace Welrinor
{
    /// <summary>
    /// A UI Button whose clicks go to OnClick.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class WelrinorButtonBase : MonoBehaviour
    {
        protected Button button;

        protected void Awake()
        {
            // Subclasses may call Awake early themselves, so the listener is added only once.
            if (button == null)
            {
                button = GetComponent<Button>();
                button.onClick.AddListener(Clicked);
            }
        }

        protected virtual void Clicked()
        {
            OnClick();
        }

        protected virtual void OnClick()
        {
        }
    }
}
