// Stand-in for the Unbiased Time plug-in (a device clock that resists cheating): the device's own
// clock. A test's own call to Skip moves it ahead, as a device would whose time passes.
using System;
using UnityEngine;

public class UnbiasedTime
{
    static TimeSpan offset;

    static UnbiasedTime() => Engine.resetHooks.Add(() => offset = TimeSpan.Zero);

    public static UnbiasedTime Instance { get; } = new UnbiasedTime();

    public DateTime Now() => DateTime.Now + offset;

    public DateTime UtcNow() => DateTime.UtcNow + offset;

    /// <summary>A test's own call: the device clock moves on.</summary>
    public static void Skip(TimeSpan time) => offset += time;
}
