using AWSCore;
using Welrinor;
using WelrinorDebug;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EditorLoader : MonoBehaviour
{
}
