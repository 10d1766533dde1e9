using System;
using System.Collections.Generic;

namespace Welrinor
{
    /// <summary>
    /// Runs actions queued from worker threads on the main thread, at the next Update.
    /// </summary>
    public class WelrinorMainThreadDispatcher : WelrinorSingleton<WelrinorMainThreadDispatcher>
    {
        private readonly Queue<Action> actions = new Queue<Action>();

        public void Enqueue(Action action)
        {
            lock (actions)
            {
                actions.Enqueue(action);
            }
        }

        private void Update()
        {
            while (true)
            {
                Action action;
                lock (actions)
                {
                    if (actions.Count == 0)
                        return;
                    action = actions.Dequeue();
                }
                action();
            }
        }
    }
}
