using System.Collections.Generic;
using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// Sends the back key (Escape) to the newest handler that was added and not yet removed.
    /// </summary>
    public class WelrinorEscape : WelrinorSingleton<WelrinorEscape>
    {
        private readonly List<IEscape> handlers = new List<IEscape>();

        public void Add(IEscape handler)
        {
            // Adding again makes the handler the newest.
            handlers.Remove(handler);
            handlers.Add(handler);
        }

        public void Remove(IEscape handler)
        {
            handlers.Remove(handler);
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape) && handlers.Count > 0)
            {
                handlers[handlers.Count - 1].Escaped();
            }
        }
    }
}
