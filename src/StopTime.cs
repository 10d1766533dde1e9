/*
 * Pauses game time through the TimeScalor singleton while this component is enabled, and resumes
 * it when it is disabled.
 */
using Welrinor;
using UnityEngine;

public class StopTime : MonoBehaviour
{
    private void OnEnable()
    {
        WelrinorSingleton<TimeScalor>.Instance.StopTime();
    }

    private void OnDisable()
    {
        // Skips the resume when no TimeScalor instance exists.
        if (WelrinorSingleton<TimeScalor>.HasInstance)
        {
            WelrinorSingleton<TimeScalor>.Instance.StartTime();
        }
    }
}
