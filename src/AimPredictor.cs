/*
 * Predicts where the loaded bubble will land along the arrow's aim. It steps a probe point forward
 * from the loaded bubble, mirrors the probe's x direction at the side walls, and stops when the
 * board reports contact with a bubble. UpdatePrediction picks the mode: single-frame runs up to 50
 * steps of 0.1 units in one call, while per-frame raises a flag so Update advances the probe once
 * per frame. Both modes share startPos, direction and bubbleHit, classify each point through
 * CollideWith, and then show predictionObj for a loaded ball with ID 20, normalAimHelper when the
 * aim booster is in use, or neither when no bubble was hit.
 */
using UnityEngine;
using Welrinor;

public class AimPredictor : WelrinorSingletonScene<AimPredictor>
{
  private enum PredictionType
  {
    Single_Frame,
    Per_Frame
  };

  [Header("InGame")]
  [SerializeField]
  private PredictionType predictionType;
  [SerializeField]
  private Transform aimTargetHelper;
  [SerializeField]
  private GameObject normalAimHelper;
  [SerializeField]
  private GameObject predictionObj;
  /// <summary>
  /// Step budget for single-frame mode: at DELTA 0.1 the probe covers at most 50 × 0.1 = 5 units
  /// past its 3-unit head start, so a longer path ends with bubbleHit false and both helpers
  /// hidden.
  /// </summary>
  const int MAX_ITERATION = 50;
  const float DELTA = 0.1f;
  /// <summary>
  /// Added to the y of each wall bounce point, so the probe resumes 0.05 above the computed
  /// crossing.
  /// </summary>
  const float ERROR = 0.05f;
  /// <summary>
  /// A loaded bubble or boost ball with this ID gets predictionObj instead of normalAimHelper.
  /// </summary>
  const int INVISIBLE_BUBBLE_ID = 20;

  /// <summary>
  /// Set only when CollideWith reports a bubble; it decides whether either helper is shown.
  /// </summary>
  private bool bubbleHit;

  private GameplayController GameplayCtrl
  {
    get { return WelrinorSingletonScene<GameplayController>.Instance; }
  }

  private IBubbleBoard BubbleBoard
  {
    get { return GameplayCtrl._bubbleBoard; }
  }

  private ArrowController Arrow
  {
    get { return GameplayCtrl._shootArrow; }
  }

  private bool CheckOnlyForArrowLength { get { return false; } }

  void Start()
  {
  }

  /// <summary>
  /// Set by PerFrameSimulation; while true, Update advances the shared probe state once per frame.
  /// </summary>
  bool simulate;
  int iteration;
  Vector3 startPos, direction;
  void Update()
  {
    if (simulate)
    {
      // Per-frame mode moves the probe one step per Update, so the target helper follows the probe
      // instead of jumping to the end; the probe stops where it meets a bubble.
      int hit = CollideWith(startPos);
      // On a bubble hit the probe is not advanced (see below), so in later frames it stays put and
      // the meet position is recomputed each Update.
      if (hit == 1)
      {
        bubbleHit = true;
        aimTargetHelper.position = BubbleBoard.GetBubbleMeetPosition(startPos, direction * DELTA);
      }
      else if (hit == 2 || hit == 3)
      {
        float x = hit == 2 ? GameplayController.LeftWall + 0.25f : GameplayController.RightWall - 0.25f;
        float y = GetYHit(x, startPos, direction) + ERROR;

        startPos = new Vector3(x, y, startPos.z);
        // The bounce mirrors the current direction's x.
        direction = new Vector3(direction.x * -1, direction.y, direction.z);

        aimTargetHelper.position = startPos;
      }

      if (hit != 1)
        startPos = startPos + direction * Time.fixedDeltaTime;

      if (bubbleHit && GameplayCtrl.HasLoadedBubble())
      {
        predictionObj.SetActive(GameplayCtrl.HasLoadedBoostBall(INVISIBLE_BUBBLE_ID));
        normalAimHelper.SetActive(GameplayCtrl.IsUsingAimBooster && !GameplayCtrl.HasLoadedBoostBall(INVISIBLE_BUBBLE_ID));
      }
      else
      {
        predictionObj.SetActive(false);
        normalAimHelper.SetActive(false);
      }
    }

  }

  void SingleFrameSimulation()
  {
    if (Arrow == null || aimTargetHelper == null || BubbleBoard == null || GameplayCtrl == null || GameplayCtrl._loadedBubble == null)
    {
      string debug = string.Format("Arrow : {0}\n AimTargetHelper : {1}\n BubbleBoard : {2}\n GamePlayController : {3}\n LoadedBubble : {4}", Arrow, aimTargetHelper, BubbleBoard, GameplayCtrl, GameplayCtrl._loadedBubble);
      WelrinorLog.Error(debug);
      return;
    }

    direction = Arrow.transform.right;
    // Starts 30 × 0.1 = 3 units ahead of the loaded bubble along the aim, not at the bubble
    // itself.
    startPos = GameplayCtrl._loadedBubble.transform.position + direction * DELTA * 30f;

    iteration = 0;

    bubbleHit = false;

    while (iteration < MAX_ITERATION)
    {
      int hit = CollideWith(startPos);
      if (hit == 1)
      {
        bubbleHit = true;
        aimTargetHelper.position = BubbleBoard.GetBubbleMeetPosition(startPos, direction * DELTA);
        break;
      }
      else if (hit == 2 || hit == 3)
      {
        // For example, with LeftWall at -3 the probe snaps to x = -2.75 before its direction is
        // mirrored.
        float x = hit == 2 ? GameplayController.LeftWall + 0.25f : GameplayController.RightWall - 0.25f;
        float y = GetYHit(x, startPos, direction) + ERROR;

        startPos = new Vector3(x, y, startPos.z);
        direction = new Vector3(direction.x * -1, direction.y, direction.z);
      }
      else if (hit == 4)
      {
        bubbleHit = false;
        break;
      }

      // After a bounce the probe also takes one step in the mirrored direction in the same
      // iteration.
      startPos = startPos + direction * DELTA;
      iteration++;
    }

    if (bubbleHit && GameplayCtrl.HasLoadedBubble())
    {
      predictionObj.SetActive(GameplayCtrl.HasLoadedBoostBall(INVISIBLE_BUBBLE_ID));
      normalAimHelper.SetActive(GameplayCtrl.IsUsingAimBooster && !GameplayCtrl.HasLoadedBoostBall(INVISIBLE_BUBBLE_ID));
    }
    else
    {
      predictionObj.SetActive(false);
      normalAimHelper.SetActive(false);
    }
  }

  /// <summary>
  /// Passing false stops Update's stepping and hides only the helper matching the loaded bubble's
  /// ID; it reads _loadedBubble without a null check.
  /// </summary>
  void PerFrameSimulation(bool enable)
  {
    simulate = enable;
    if (enable)
    {
      // Unlike single-frame mode, the per-frame probe starts at the bubble itself with no offset.
      startPos = GameplayCtrl._loadedBubble.transform.position;
      direction = Arrow.transform.right;
    }
    else
    {
      if (GameplayCtrl._loadedBubble.ID == INVISIBLE_BUBBLE_ID)
        predictionObj.SetActive(false);
      else
        normalAimHelper.SetActive(false);
    }

  }

  public void UpdatePrediction()
  {
    if (predictionType == PredictionType.Per_Frame)
    {
      PerFrameSimulation(true);
    }
    else
    {
      SingleFrameSimulation();
    }
  }

  /// <summary>
  /// Hides the helper for the loaded bubble's kind; with no loaded bubble it hides normalAimHelper.
  /// </summary>
  public void DisableAssist()
  {
    if (GameplayCtrl.HasLoadedBubble() && GameplayCtrl._loadedBubble.ID == INVISIBLE_BUBBLE_ID)
      predictionObj.SetActive(false);
    else
      normalAimHelper.SetActive(false);
  }

  /// <summary>
  /// Returns 0 for open space, 1 for bubble contact, 2 or 3 past the left or right wall margin of
  /// 0.25, and 4 beyond 0.6 from the arrow's last bubble position; bubble contact is tested first,
  /// so it wins over a wall.
  /// </summary>
  int CollideWith(Vector3 pos)
  {
    int result = 0;

    if (BubbleBoard.MeetAnyBubble(pos))
    {
      result = 1;
    }
    else if (pos.x < GameplayController.LeftWall + 0.25f)
    {
      result = 2;
    }
    else if (pos.x > GameplayController.RightWall - 0.25f)
    {
      result = 3;
    }
    else if (CheckOnlyForArrowLength)
    {
      if (Arrow.LastBubblePosition != null)
      {
        if (Vector3.Distance(pos, (Vector3)Arrow.LastBubblePosition) > 0.6f)
          result = 4;
      }
    }

    return result;
  }

  /// <summary>
  /// Evaluates at x the line through pos - dir and pos: with pos (2, 1) and dir (1, 1), A is (1,
  /// 0), m is 1 and x = 2.75 gives y = 1.75.
  /// </summary>
  float GetYHit(float x, Vector2 pos, Vector2 dir)
  {
    Vector2 A = pos - dir;
    Vector2 B = pos;

    float m = (B.y - A.y) / (B.x - A.x);
    float y = (x - A.x) * m + A.y;

    return y;
  }
}
