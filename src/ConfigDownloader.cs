using Welrinor;

/// <summary>
/// The game's settings from its server; config stays null until a download has come in.
/// </summary>
public class ConfigDownloader : WelrinorSingleton<ConfigDownloader>
{
    public class Setting
    {
        public float Adjust = 1f;
    }

    public class Config
    {
        public Setting setting;
    }

    public Config config;
}
