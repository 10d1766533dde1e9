using System;

namespace Welrinor
{
    /// <summary>
    /// The game's tuning config; it holds its defaults until a download replaces them.
    /// </summary>
    public class ConfigDownloader : WelrinorSingleton<ConfigDownloader>
    {
        public class Setting
        {
            /// <summary>When the next levels come out (UTC).</summary>
            public DateTime NewLevelsTime = DateTime.MinValue;
            /// <summary>Scales the prices (0.5 to 2).</summary>
            public float Adjust = 1f;
        }

        public class Config
        {
            public Setting setting = new Setting();
        }

        public Config config = new Config();
    }
}
