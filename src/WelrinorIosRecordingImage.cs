using UnityEngine;
using UnityEngine.UI;
using Welrinor;
using UnityEngine.Events;

/// <summary>
/// Game view IOS recording off in top left.
/// </summary>
[RequireComponent(typeof(Image))]
public class WelrinorIosRecordingImage : WelrinorButtonInteractable
{
}
