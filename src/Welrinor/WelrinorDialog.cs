using System;
using UnityEngine;
using UnityEngine.UI;

namespace Welrinor
{
    /// <summary>
    /// A message box with a title, a text, an icon and buttons. Closed tells the caller which button
    /// closed it.
    /// </summary>
    public class WelrinorDialog : WelrinorSingletonSafe<WelrinorDialog>
    {
        public WelrinorText titleText;
        public WelrinorText messageText;
        public Image icon;
        public GameObject closeButton;
        /// <summary>The extra buttons; each shows one of the given labels.</summary>
        public WelrinorText[] buttonTexts;

        public event Action<string> Closed;

        private string tag;

        public WelrinorDialog Show(string message, string title, string[] buttons, bool showClose, Sprite sprite,
            TweenMe.ShowEffect effect, WelrinorPivot pivot, string tag, bool onTop = false)
        {
            Closed = null;
            this.tag = tag;
            titleText.Set(title);
            messageText.Set(message);
            icon.overrideSprite = sprite;
            icon.gameObject.SetActive(sprite != null);
            closeButton.SetActive(showClose);
            for (int i = 0; i < buttonTexts.Length; i++)
            {
                bool used = buttons != null && i < buttons.Length;
                buttonTexts[i].gameObject.SetActive(used);
                if (used) buttonTexts[i].Set(buttons[i]);
            }
            if (pivot.IsNone() == false)
            {
                GetComponent<RectTransform>().pivot = pivot.ToVector2();
            }
            if (onTop)
            {
                transform.SetAsLastSibling();
            }
            TweenMe tween = GetComponent<TweenMe>();
            tween.showEffect = effect;
            tween.Show();
            Debug.Log("Dialog " + tag + ": " + title);
            return this;
        }

        /// <summary>
        /// UI: the close button, or button i of the labels.
        /// </summary>
        public void ButtonClicked(int index)
        {
            string result = index < 0 ? "close" : buttonTexts[index].Get();
            Action<string> closed = Closed;
            Closed = null;
            GetComponent<TweenMe>().CloseDisable();
            if (closed != null) closed(result);
        }
    }
}
