/*
 * Empty class; it only inherits WelrinorSingletonSafe behaviour for its own type.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

public class EditoThemeTester : WelrinorSingletonSafe<EditoThemeTester>
{
}
