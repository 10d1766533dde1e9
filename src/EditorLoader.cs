/*
 * Empty MonoBehaviour with no fields or methods; attaching it does nothing.
 */
using Welrinor;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EditorLoader : MonoBehaviour
{
}
