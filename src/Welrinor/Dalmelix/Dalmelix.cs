using System;

namespace Welrinor.Dalmelix
{
    /// <summary>
    /// The game's backend account; OnConnected is raised once the player's UserId is known.
    /// </summary>
    public class Dalmelix : WelrinorSingleton<Dalmelix>
    {
        public static event Action OnConnected = delegate { };

        public string UserId { get; private set; }
    }
}
