// Stand-in for the Unbiased Time plug-in (a clock that the device's time setting can't move): here
// it reads the system clock.
using System;
using UnityEngine;

public class UnbiasedTime : MonoBehaviour
{
    static UnbiasedTime instance;

    public static UnbiasedTime Instance
    {
        get
        {
            if (instance == null) instance = new GameObject("UnbiasedTime").AddComponent<UnbiasedTime>();
            return instance;
        }
    }

    public DateTime UtcNow() => DateTime.UtcNow;

    public DateTime Now() => DateTime.Now;
}
