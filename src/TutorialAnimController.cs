/*
 * Switches the tutorial animation to the cancel-aim entry over two frames: it clears the
 * Animator's play flag and sets the header and description texts, then sets the tutorial index to
 * 10 and turns playback back on.
 */
using UnityEngine;
using Google2u;
using rowIds = Google2u.Localization.rowIds;
using System.Collections;

public class TutorialAnimController : MonoBehaviour
{
  const string AnimPlayBool = "Play_Tutorial";
  const string AnimTutorialIndex = "Tutorial_Index";

  [SerializeField]
  Animator animCtrl;
  [SerializeField]
  WelrinorText headerTxt;
  [SerializeField]
  WelrinorText descriptionTxt;

  public void ChangedTutorial()
  {
    StartCoroutine(_ChangedTutorial());
  }

  IEnumerator _ChangedTutorial()
  {
    yield return null;
    animCtrl.SetBool(AnimPlayBool, false);
    headerTxt.Set(TextStrings.Get(rowIds.ID_CANCEL_AIM_TITLE));
    descriptionTxt.Set(TextStrings.Get(rowIds.ID_CANCEL_AIM_DESCRIPTION));
    // The frame between clearing and setting the play flag lets the Animator see it off for one
    // update before it is on again.
    yield return null;
    animCtrl.SetInteger(AnimTutorialIndex, 10);
    animCtrl.SetBool(AnimPlayBool, true);
  }
}
