using Welrinor;

/// <summary>
/// Holds the config that the game downloads: its settings tune the game's prices.
/// </summary>
public class ConfigDownloader : WelrinorSingleton<ConfigDownloader>
{
    public class Setting
    {
        /// <summary>
        /// The price multiplier set by the server.
        /// </summary>
        public float Adjust = 1f;
    }

    public class Config
    {
        public Setting setting;
    }

    public Config config;
}
