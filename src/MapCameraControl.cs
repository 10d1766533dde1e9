/*
 * Shows a marker when the player's map indicator leaves the camera's view. The view test compares
 * the 2D distance between the indicator plus offset and this transform with the camera's
 * orthographic size. It runs at Start and then in Update only after this transform has moved.
 * Leaving view places the moving marker on the indicator and tweens it to iconPosition; returning
 * tweens it back to the indicator and closes it. outTween and inTween hold running LeanTween ids
 * so each transition starts once, and Clear cancels both.
 */
using UnityEngine;
using Welrinor;

public class MapCameraControl : MonoBehaviour
{
  const float TWEEN_TIME = 0.5f;
  [SerializeField]
  LevelSelectController levelSelectController;
  [SerializeField]
  Vector3 offset;
  [SerializeField]
  Transform playerIndicator;
  [SerializeField]
  Camera targetCamera;
  [SerializeField]
  Transform iconPosition;
  [SerializeField]
  TweenMe movingPlayerIndicator;
  [SerializeField]
  WelrinorButtonInteractable buttonInteractable;

  public bool isOutOfView;
  public int? outTween;
  public int? inTween;

  Vector3 oldPosition;

  void Start()
  {
    movingPlayerIndicator.gameObject.SetActive(false);

    buttonInteractable.AddOnClick(OnClickMovingIcon);
    oldPosition = transform.position;
    float dist = Vector2.Distance(playerIndicator.position + offset, transform.position);
    // Out of view means outside a circle of radius orthographicSize around this transform; for
    // example, with size 5, a distance of 6 is out.
    isOutOfView = (dist > targetCamera.orthographicSize);
    if (isOutOfView)
      OnOutOfView();
  }

  void OnDisable()
  {
    Clear();
  }

  void Update()
  {
    // Only movement of this transform triggers a recheck; the indicator moving on its own does
    // not.
    if (oldPosition != transform.position)
    {
      float dist = Vector2.Distance(playerIndicator.position + offset, transform.position);
      bool distOutOfView = (dist > targetCamera.orthographicSize);
      if (distOutOfView == true && isOutOfView == false)
      {
        isOutOfView = true;
        OnOutOfView();
      }
      else if (distOutOfView == false && isOutOfView == true)
      {
        isOutOfView = false;
        OnComeToView();
      }

      oldPosition = transform.position;
    }
  }

  void OnOutOfView()
  {
    // Tween ids stay set after their tweens finish until the opposite transition calls Clear, so a
    // repeated out-of-view event does nothing.
    if (outTween != null)
      return;

    Clear();
    movingPlayerIndicator.transform.position = playerIndicator.position;
    movingPlayerIndicator.Show();
    outTween = MovePlayerIndicatorTween(iconPosition);
  }

  void OnComeToView()
  {
    if (inTween != null)
      return;

    Clear();
    inTween = MovePlayerIndicatorTween(playerIndicator);
    movingPlayerIndicator.CloseDisable();
  }

  int MovePlayerIndicatorTween(Transform destination)
  {
    // Each update lerps from the marker's current position toward the destination's current
    // position, so at lerpVal 1 it ends on the destination even if that moved; ignoring time scale
    // keeps it running while the game is paused.
    return LeanTween.value(movingPlayerIndicator.gameObject,
                      (lerpVal) =>
                      {
                        movingPlayerIndicator.transform.position = Vector3.Lerp(movingPlayerIndicator.transform.position,
                                                                                destination.position,
                                                                                lerpVal);
                      },
                      0,
                      1,
                      TWEEN_TIME)
                    .setIgnoreTimeScale(true)
                    .id;
  }

  void Clear()
  {
    if (outTween != null)
      LeanTween.cancel((int)outTween);
    if (inTween != null)
      LeanTween.cancel((int)inTween);

    outTween = null;
    inTween = null;
  }

  void OnClickMovingIcon()
  {
    levelSelectController.MoveCameraToIndicator();
  }
}
