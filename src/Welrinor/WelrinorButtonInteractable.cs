using System;
using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// A button that takes one click per "time" seconds of real time, and runs the actions added with
    /// AddOnClick after its own OnClick.
    /// </summary>
    public class WelrinorButtonInteractable : WelrinorButtonBase
    {
        protected float time = 0.5f;

        private float lastClickTime = float.MinValue;
        private event Action onClickActions;

        public bool IsInteractable
        {
            get
            {
                Awake();
                return button.interactable;
            }
            set
            {
                Awake();
                button.interactable = value;
            }
        }

        protected virtual void OnEnable()
        {
            // A button shown again takes its first click at once.
            lastClickTime = float.MinValue;
        }

        protected virtual void OnDisable()
        {
        }

        protected override void Clicked()
        {
            if (Time.unscaledTime - lastClickTime < time)
            {
                return;
            }
            lastClickTime = Time.unscaledTime;
            OnClick();
        }

        protected override void OnClick()
        {
            base.OnClick();
            onClickActions?.Invoke();
        }

        /// <summary>
        /// Clicks the button as a tap would.
        /// </summary>
        public void FireClick()
        {
            Awake();
            button.onClick.Invoke();
        }

        public void AddOnClick(Action action)
        {
            onClickActions += action;
        }

        public void RemoveOnClick(Action action)
        {
            onClickActions -= action;
        }
    }
}
