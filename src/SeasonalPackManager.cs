using System;
using Welrinor;

/// <summary>
/// The seasonal offers: which pack the shop themes itself for, and whether the Christmas season
/// (December, or a test build set to it) is on.
/// </summary>
public class SeasonalPackManager : WelrinorSingleton<SeasonalPackManager>
{
    public enum PackType
    {
        WELCOME,
        PREMIUM,
        CHRISTMAS,
        INDEPENDENCE,
    }

    public bool IsChristmas
    {
        get { return AppConfig.TEST_XMAS || DateTime.Now.Month == 12; }
    }
}
