/*
 * Runs one rescued bird as a state machine. InitializeForLevel attaches the Spine child and picks
 * the bird type. Start then enters Release, which after half a second flies the bird along a
 * LeanTween bezier path. Landing birds then wander between Idle and Walk from Update, fly-away
 * birds are destroyed on arrival, and attacking birds continue along the dragon path and show a
 * hit text. Game events arrive through the IGameplayAnim methods; requests made before landing are
 * parked in nextState and applied when the Spine "Transition" clip completes. Delayed callbacks
 * run as coroutines, which OnDisable stops along with the Spine completion handler.
 */
using Welrinor;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BabyBirdController : MonoBehaviour, IGameplayAnim
{
    /// <summary>
    /// Moved to the dragon path's second point and shown by OnAttackingBirdLanded, then closed 0.75
    /// s later through its TweenMeNonUI component.
    /// </summary>
    [SerializeField]
    private GameObject hitText;

    /// <summary>
    /// When true, landing birds target a random corner of a landing area instead of a random
    /// interior point, and an error is logged each time.
    /// </summary>
    private static bool TEST_LANDING = false;

    public const float WIN_FLY_DELAY = 3f;

    /// <summary>
    /// LEFT flips the bird (Y rotation 180) when its target is to the right; RIGHT flips when the
    /// target is to the left; any other value leaves rotation unchanged.
    /// </summary>
    [SerializeField]
    private FaceDirection flipStyle;

    [SerializeField]
    private BabyBirdType babybirdType;

    [SerializeField]
    private SpeechBubble speechBubblePrefab;

    /// <summary>
    /// Landing birds pick one of these at random and land at a random point inside its world
    /// rectangle.
    /// </summary>
    public Image[] landingAreas;

    /// <summary>
    /// Fly-away birds fly to the position of one of these, picked at random.
    /// </summary>
    public Transform[] flyAwayBirdScreenOutPoint;

    public WelrinorAudioSource audioSource;

    [SerializeField]
    private Spine.Unity.SkeletonAnimation spineAnimation;

    // Component containing Spine animation related methods
    private Spine.AnimationState spineAnimationState;

    /// <summary>
    /// IGameplayAnim handlers compare this against Landed to decide whether to act now or defer.
    /// </summary>
    [SerializeField]
    private RescuedBirdState currentState = RescuedBirdState.InCage;

    /// <summary>
    /// Holds a state requested before landing; it is applied on Transition completion only if it is
    /// at or above currentState, then reset to None.
    /// </summary>
    private RescuedBirdState nextState = RescuedBirdState.Release;

    /// <summary>
    /// The state restored when "Happy rescued" completes.
    /// </summary>
    private RescuedBirdState prevState = RescuedBirdState.InCage;

    [SerializeField]
    private Vector2 bottom_left;

    [SerializeField]
    private Vector2 top_right;

    /// <summary>
    /// Packed as (minX, maxX, minY, maxY) in local space; OnWalk uses it on ordinary screens.
    /// </summary>
    [SerializeField]
    private Vector4 walkArea;

    /// <summary>
    /// Same layout as walkArea, used on iPhone X or wider aspect ratios.
    /// </summary>
    [SerializeField]
    private Vector4 walkAreaExtended;

    /// <summary>
    /// Inset applied to both walk ranges and then added to x once more.
    /// </summary>
    private float minimumWalkDistance;

    /// <summary>
    /// Local-space destination of the current walk; Update moves toward it and switches to Idle on
    /// arrival.
    /// </summary>
    private Vector3 newLocation;

    /// <summary>
    /// Random 2–6 s set by OnIdle; once idleCounter exceeds it, Update starts the next walk.
    /// </summary>
    private float idleDuration;

    private float idleCounter;

    //=========Aditional info for attacking bird=============
    [Header("Attacking Bird Fly Var")]
    [SerializeField]
    private AnimationCurve flyCurve;

    /// <summary>
    /// Bezier bend offset for the attacking bird's first leg, used in place of the random offset
    /// the other birds get.
    /// </summary>
    [SerializeField]
    private Vector3 manipulateVec;
    /// <summary>
    /// Local offset given to an attacking bird's Spine child in InitializeForLevel.
    /// </summary>
    private Vector3 attackingBirdPositionShift = new Vector3(-0.116f, -0.33f, 0);
    /// <summary>
    /// Waypoints come from the scene's LevelCharacterManager; the attacking bird reads indices 0, 1
    /// and 2, so the array needs at least three entries.
    /// </summary>
    public Transform[] dragonPath
    {
        get
        {
            return WelrinorSingletonScene<LevelCharacterManager>.Instance.dragonPath;
        }
    }

    /// <summary>
    /// Set only by PlayAnim. The Complete handler ignores clips that finish after being replaced,
    /// so a superseded Transition does not advance the state.
    /// </summary>
    private string lastPlayedAnimation = string.Empty;

    /// <summary>
    /// Used as a 1-based index into the flying sound clips: bird 1 plays flying[0].
    /// </summary>
    private int birdIndex;

    /// <summary>
    /// Set through IGameplayAnim.BirdLanded. When true, Update stops the Idle/Walk loop and a
    /// finished Transition goes straight to GameEnd.
    /// </summary>
    private bool isFinalBirdLanded;

    /// <summary>
    /// Declaration order matters: None &lt; InCage &lt; Release &lt; Flying &lt; Landed, and every
    /// value after Landed counts as post-landing in the &lt; and &gt; comparisons below.
    /// </summary>
    private enum RescuedBirdState
    {
        None,
        InCage,
        Release,
        Flying,
        Landed,
        Attack,
        Idle,
        Walk,
        Happy,
        Continue,
        GameEnd
    }

    #region Initialization

    /// <summary>
    /// Evaluated fresh on every read, so landing and attacking birds get a new random time each
    /// read. For example, a Range result of 3.14159 rounds to 3.14 s. Fly-away birds take 2 s; any
    /// other type gets 0.
    /// </summary>
    private float FlyDuration
    {
        get
        {
            return (babybirdType == BabyBirdType.Landing_Bird) ? (float)Math.Round(UnityEngine.Random.Range(2f, 4.5f), 2, MidpointRounding.ToEven) :
                       (babybirdType == BabyBirdType.Fly_Away_Bird) ? 2f :
                       (babybirdType == BabyBirdType.Attacking_Bird) ? (float)Math.Round(UnityEngine.Random.Range(1.8f, 2.2f), 2, MidpointRounding.ToEven) : 0;
        }
    }

    /// <summary>
    /// Reparents the child under this object, keeping its local transform, and takes its Spine
    /// animation and facing style. On a dragon level every bird becomes an attacking bird, whatever
    /// the child's flyAwayBird flag says.
    /// </summary>
    public void InitializeForLevel(BabyBirdItem child, int birdIndex)
    {
        this.birdIndex = birdIndex;
        child.transform.SetParent(transform, false);
        spineAnimation = child.GetComponent<Spine.Unity.SkeletonAnimation>();
        flipStyle = child.faceFlyDirection;

        if (GlobalData.IsDragonLevel(0))
            babybirdType = BabyBirdType.Attacking_Bird;
        else if (child.flyAwayBird)
            babybirdType = BabyBirdType.Fly_Away_Bird;
        else
            babybirdType = BabyBirdType.Landing_Bird;

        // Falls back to a component on this object when none was assigned in the inspector.
        if (audioSource == null)
            audioSource = GetComponent<WelrinorAudioSource>();
        audioSource.Check();

        if (babybirdType == BabyBirdType.Attacking_Bird)
        {
            // Applied after SetParent, so the offset is relative to this object.
            child.transform.localPosition = attackingBirdPositionShift;
        }
        child.gameObject.SetActive(true);
    }


    /// <summary>
    /// Needs InitializeForLevel to have set spineAnimation first, because SetAnimationState reads
    /// it directly.
    /// </summary>
    private void Start()
    {
        SetAnimationState();

        ChangeState(RescuedBirdState.Release);
    }

    #endregion

    /// <summary>
    /// Drives the wandering loop: Walk ends in Idle on arrival, and Idle ends in Walk after
    /// idleDuration.
    /// </summary>
    void Update()
    {
        if (!isFinalBirdLanded)
        {
            if (currentState == RescuedBirdState.Walk)
            {
                // Moves one third of a unit per second in local space, z included; OnWalk sets the
                // target z equal to its y.
                transform.localPosition = Vector3.MoveTowards(this.transform.localPosition, newLocation, Time.deltaTime / 3f);
                // The equality is reached because MoveTowards returns the target itself once the
                // remaining distance fits in one step.
                if (transform.localPosition == newLocation)
                {
                    ChangeState(RescuedBirdState.Idle);
                }
            }
            else if (currentState == RescuedBirdState.Idle)
            {
                idleCounter += Time.deltaTime;
                if (idleCounter > idleDuration)
                {
                    ChangeState(RescuedBirdState.Walk);
                    // Reset after the change so the next Idle starts counting from zero.
                    idleCounter = 0;
                }
            }
        }
    }

    /// <summary>
    /// Stopping coroutines drops pending DelayCall callbacks, so a disabled bird makes no later
    /// state change through them.
    /// </summary>
    private void OnDisable()
    {
        if (spineAnimationState != null)
            spineAnimationState.Complete -= SpineAnimationState_Complete;

        StopAllCoroutines();
    }

    /// <summary>
    /// prevState is recorded before the handler runs and currentState only after it, so each On...
    /// handler still sees the old state.
    /// </summary>
    private void ChangeState(RescuedBirdState newState)
    {
        prevState = currentState;
        switch (newState)
        {
            case RescuedBirdState.Release:
                OnReleaseFromCage();
                break;
            case RescuedBirdState.Flying:
                OnFlying();
                break;
            case RescuedBirdState.Landed:
                OnLanded();
                break;
            case RescuedBirdState.Idle:
                if (newState == RescuedBirdState.Continue || newState == RescuedBirdState.GameEnd)
                    return;
                OnIdle();
                break;
            case RescuedBirdState.Walk:
                if (newState == RescuedBirdState.Continue || newState == RescuedBirdState.GameEnd)
                    return;
                OnWalk();
                break;
            case RescuedBirdState.Attack:
                OnAttack();
                break;
            case RescuedBirdState.Happy:
                // Entering Happy from Happy falls back to Idle, so the bird does not return into
                // Happy; otherwise the state before Happy is restored when the clip completes.
                prevState = (currentState == newState ? RescuedBirdState.Idle : currentState);
                OnHappy();
                break;
            case RescuedBirdState.Continue:
                OnContinue();
                break;
            case RescuedBirdState.GameEnd:
                OnGameEnd(WelrinorSingletonScene<GameplayController>.Instance.levelCleared);
                break;
        }
        currentState = newState;
    }

    /// <summary>
    /// Landing birds register themselves with the GameplayAnimReporter here; the other types do
    /// not.
    /// </summary>
    private void OnReleaseFromCage()
    {
        if (babybirdType == BabyBirdType.Landing_Bird)
        {
            WelrinorSingletonScene<GameplayAnimReporter>.Instance.Add(this);
        }

        audioSource.Play(WelrinorSingletonSafe<BaseManager>.Instance.sfxRescueBirds.release, audioSource.volume);
        // The flight starts half a second after the release sound.
        DelayCall(0.5f, () =>
        {
            ChangeState(RescuedBirdState.Flying);
        });
    }

    private void OnFlying()
    {

        PlayAnim(babybirdType == BabyBirdType.Attacking_Bird ? AnimName.AttackingBirdAnimation.Flying : AnimName.BirdAnimation.Flying, true);
        // Attacking birds use the last flying clip; the others pick by birdIndex. The Length check
        // below skips the sound when the array is empty.
        int flyingClipIndex = babybirdType == BabyBirdType.Attacking_Bird ? WelrinorSingletonSafe<BaseManager>.Instance.sfxRescueBirds.flying.Length - 1 : birdIndex - 1;
        if (WelrinorSingletonSafe<BaseManager>.Instance.sfxRescueBirds.flying.Length != 0)
            audioSource.Play(WelrinorSingletonSafe<BaseManager>.Instance.sfxRescueBirds.flying[flyingClipIndex], audioSource.volume, true);

        Vector2 targetPosition = GetTarget();
        Vector2 manipulationPos = Vector2.zero;
        if (babybirdType == BabyBirdType.Landing_Bird)
        {
            // Landing birds bend their path left, up or not at all, scaled by 1–3 units.
            manipulationPos = WelrinorRandom.pickRandom(Vector2.left, Vector2.up, Vector2.zero) * UnityEngine.Random.Range(1f, 3f);
        }
        else if (babybirdType == BabyBirdType.Fly_Away_Bird)
        {
            // Bends down and away from the direction of travel. For a target to the right, the
            // offset is (-1, -1) times a value from 1 to 5.
            manipulationPos = (Vector2.down + (targetPosition.x > transform.position.x ? Vector2.left : Vector2.right)) * UnityEngine.Random.Range(1f, 5f);
        }
        else if (babybirdType == BabyBirdType.Attacking_Bird)
        {
            manipulationPos = WelrinorRandom.pickRandom(Vector2.left, Vector2.zero) * UnityEngine.Random.Range(2f, 4f);
        }

        if (babybirdType != BabyBirdType.Attacking_Bird)
        {
            float flightDuration = FlyMe(targetPosition, FlyDuration, 0f, manipulationPos, LeanTweenType.easeInBack, null, () =>
            {
                ChangeState(RescuedBirdState.Landed);
            });
            // Starts the "Transition" clip 0.16 s before arrival; its completion moves the bird on
            // to Idle, Walk or a deferred state.
            DelayCall(flightDuration - 0.16f, () => { PlayAnim("Transition", false); });
        }
        else
        {
            // Attacking birds fly to the first dragon waypoint with flyCurve easing, then chain
            // into the second leg.
            FlyMe(GetTarget(), FlyDuration, 0f, manipulateVec, LeanTweenType.animationCurve, flyCurve, () =>
            {
                // Reads FlyDuration again, so this delay and the following tween each get their
                // own random duration.
                DelayCall(FlyDuration * 0.35f, () =>
                {
                    PlayAnim(AnimName.AttackingBirdAnimation.Attack);
                });
                // Turns the bird half a turn about z over 0.45 s as it heads along the path.
                StartCoroutine(Rotate(0.45f, -180));
                var tweenPos = GetComponent<_TweenPosition>();
                tweenPos.enabled = true;
                // Tweens through the current position and the second and third dragon points.
                // Reaching index 2 triggers Landed, and the bird is destroyed 0.55 s after the
                // tween finishes.
                tweenPos.Tween(new System.Collections.Generic.List<Vector3>() { transform.position, GetSecondTarget(), GetThirdTarget() }, false, FlyDuration, (currentpoint) =>
                {
                    if (currentpoint == 2)
                    {
                        ChangeState(RescuedBirdState.Landed);
                    }
                }, () =>
                {
                    Destroy(gameObject, 0.55f);
                });
            });
        }

        // Fly-away birds report landing as soon as they start flying rather than on arrival.
        if (babybirdType == BabyBirdType.Fly_Away_Bird)
        {
            WelrinorSingletonScene<GameplayAnimReporter>.Instance.BirdLanded();
        }
    }

    private void OnLanded()
    {
        if (babybirdType == BabyBirdType.Landing_Bird)
        {
            // Copies local y into z, matching how OnWalk sets its targets.
            transform.localPosition = new Vector3(this.transform.localPosition.x, transform.localPosition.y, this.transform.localPosition.y);
            audioSource.Play(WelrinorSingletonSafe<BaseManager>.Instance.sfxRescueBirds.landed, 1f);
            WelrinorSingletonScene<GameplayAnimReporter>.Instance.BirdLanded();
        }
        else if (babybirdType == BabyBirdType.Fly_Away_Bird)
        {
            // Removed one second after reaching its off-screen point.
            Destroy(gameObject, 1f);
        }
        else if (babybirdType == BabyBirdType.Attacking_Bird)
        {
            StartCoroutine(OnAttackingBirdLanded());
            WelrinorSingletonScene<GameplayAnimReporter>.Instance.BirdLanded();
        }

    }

    private void OnAttack()
    {
    }

    private void OnIdle()
    {
        // Picks one of the idle clips at random and loops it.
        string idleAnim = WelrinorRandom.pickRandom(AnimName.BirdAnimation.Idle);
        PlayAnim(idleAnim, true);
        idleDuration = UnityEngine.Random.Range(2f, 6f);
    }

    private void OnWalk()
    {
        // Wider screens use walkAreaExtended; all others use walkArea.
        if (WelrinorUILib.IsIphoneX() || WelrinorUILib.ScreenAspectRatio == WelrinorUILib.ARRange.MORE_IPHONE)
        {
            newLocation = new Vector3(
                UnityEngine.Random.Range(walkAreaExtended.x + minimumWalkDistance, walkAreaExtended.y - minimumWalkDistance),
                UnityEngine.Random.Range(walkAreaExtended.z + minimumWalkDistance, walkAreaExtended.w - minimumWalkDistance),
                0f);
        }
        else
        {
            // Example: walkArea (-2, 2, -1, 0) with a zero inset gives x in [-2, 2] and y in [-1,
            // 0].
            newLocation = new Vector3(
                    UnityEngine.Random.Range(walkArea.x + minimumWalkDistance, walkArea.y - minimumWalkDistance),
                    UnityEngine.Random.Range(walkArea.z + minimumWalkDistance, walkArea.w - minimumWalkDistance),
                    0f);
        }
        // Shifts x by the inset again. With an inset of 0.5 over (-2, 2), the range [-1.5, 1.5]
        // becomes [-1, 2].
        newLocation.x += minimumWalkDistance;
        newLocation.z = newLocation.y;

        // Turns the local target into a world point by adding the local offset to the world
        // position.
        FlipForTarget(transform.position + (newLocation - transform.localPosition));
        PlayAnim(AnimName.BirdAnimation.Walk, true);
    }

    private void OnHappy()
    {
        PlayAnim("Happy rescued", false);
    }


    private void OnContinue()
    {
        PlayAnim("Continue", true);
    }

    private void OnGameEnd(bool win)
    {
        // Queues the Win or GameOver loop after the current clip, with a random 1–2 s delay;
        // lastPlayedAnimation is not updated.
        AddAnim(win ? "Win" : "GameOver", true, 1f, UnityEngine.Random.Range(1f, 2f));
    }

    private IEnumerator OnAttackingBirdLanded()
    {
        // Places the hit text at the dragon path's second point, where the attack leg ends.
        this.hitText.transform.position = GetSecondTarget();
        hitText.gameObject.SetActive(true);
        audioSource.Play(WelrinorSingletonSafe<BaseManager>.Instance.sfxRescueBirds.attack, audioSource.volume, false);

        yield return new WaitForSeconds(0.75f);
        hitText.GetComponent<TweenMeNonUI>().CloseDisable();
        yield return null;
    }

    /// <summary>
    /// Lerp clamps t / duration at 1, so the final frame lands exactly on the end angle even when t
    /// overshoots.
    /// </summary>
    private IEnumerator Rotate(float duration, float angle = -180)
    {
        float startRotation = transform.eulerAngles.z;
        float endRotation = startRotation + angle;
        float t = 0.0f;
        while (t < duration)
        {
            t += Time.deltaTime;
            float zRotation = Mathf.Lerp(startRotation, endRotation, t / duration);
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, zRotation);
            yield return null;
        }
    }

    void FlipForTarget(Vector2 targetPosition)
    {
        // Both styles compare against world x; the walk hands its local target over in world space.
        if (flipStyle == FaceDirection.LEFT)
            Flip(targetPosition.x > transform.position.x ? 180f : 0f);

        else if (flipStyle == FaceDirection.RIGHT)
            Flip(targetPosition.x < transform.position.x ? 180f : 0f);
    }

    void Flip(float finalY)
    {
        // A zero-duration tween sets the Y rotation at once.
        LeanTween.rotateY(gameObject, finalY, 0f);
    }


    private Vector2 GetTarget()
    {
        if (babybirdType == BabyBirdType.Attacking_Bird)
        {
            return dragonPath[0].position;
        }
        else if (babybirdType == BabyBirdType.Fly_Away_Bird)
        {
            return WelrinorRandom.pickRandom(flyAwayBirdScreenOutPoint).position;
        }
        else
        {
            // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so corners[0]
            // to corners[2] spans x and corners[0] to corners[1] spans y.
            Vector3[] corners = new Vector3[4];
            WelrinorRandom.pickRandom(landingAreas).GetComponent<RectTransform>().GetWorldCorners(corners);
            if (TEST_LANDING)
            {
                Debug.LogError("-- TEST LANDING bird at corner");
                return WelrinorRandom.pickRandom(corners);
            }
            float xposition = UnityEngine.Random.Range(corners[0].x, corners[2].x);
            float yposition = UnityEngine.Random.Range(corners[0].y, corners[1].y);
            return new Vector2(xposition, yposition);
        }
    }

    private Vector2 GetSecondTarget()
    {
        if (babybirdType == BabyBirdType.Attacking_Bird)
        {
            return dragonPath[1].position;
        }
        else
        {
            // Non-attacking birds log and fall back to their first target.
            WelrinorLog.Error("2nd target does not exist");
            return GetTarget();
        }
    }

    private Vector2 GetThirdTarget()
    {
        if (babybirdType == BabyBirdType.Attacking_Bird)
        {
            // Ends half a unit up and to the right of the third waypoint.
            return dragonPath[2].position + new Vector3(.5f, .5f, 0);
        }
        else
        {
            WelrinorLog.Error("2nd target does not exist");
            return GetTarget();
        }
    }

    /// <summary>
    /// Builds one cubic bezier from the current position to destination, bent toward destination +
    /// manipulate; a zero offset gives a nearly straight path. Returns delay plus flight time so
    /// callers can time steps around arrival.
    /// </summary>
    private float FlyMe(Vector2 destination, float flyTime, float delay, Vector2 manipulate, LeanTweenType leanTweenType = LeanTweenType.linear, AnimationCurve curve = null, Action onComplete = null)
    {
        FlipForTarget(destination);
        LTBezierPath bezierPath = new LTBezierPath(new Vector3[] { transform.position, destination, destination + manipulate, destination });
        LTDescr lTDescr = LeanTween.move(gameObject, bezierPath, flyTime).setDelay(delay).setOvershoot(.3f).setOnComplete(onComplete);

        // A custom curve is used only when the curve type is requested and a curve is given;
        // otherwise the named ease applies.
        if (leanTweenType == LeanTweenType.animationCurve && curve != null)
        {
            lTDescr.setEase(curve);
        }
        else
        {
            lTDescr.setEase(leanTweenType);
        }
        return delay + flyTime;
    }

    void IGameplayAnim.GameStarting()
    {
    }

    void IGameplayAnim.Throw()
    {
    }

    void IGameplayAnim.BirdLanded(bool final)
    {
        // The flag changes both the wandering in Update and the outcome of the next Transition.
        isFinalBirdLanded = final;
    }

    void IGameplayAnim.GameOver()
    {
        // Before landing (None through Flying), the request waits in nextState for the Transition
        // clip; after landing it applies at once.
        if (currentState < RescuedBirdState.Landed)
            nextState = RescuedBirdState.GameEnd;
        else
            ChangeState(RescuedBirdState.GameEnd);
    }

    void IGameplayAnim.Continue()
    {
        ((IGameplayAnim)this).Normal();
    }

    void IGameplayAnim.WinOver()
    {
    }

    void IGameplayAnim.Normal()
    {
        // Only post-landing states resume wandering: Idle when getRandomWeightageBool(60f) returns
        // true, Walk otherwise.
        if (currentState > RescuedBirdState.Landed)
            ChangeState(WelrinorRandom.getRandomWeightageBool(60f) ? RescuedBirdState.Idle : RescuedBirdState.Walk);
    }

    void IGameplayAnim.Lose()
    {
        // Same deferral as GameOver, but leading to Continue.
        if (currentState < RescuedBirdState.Landed)
            nextState = RescuedBirdState.Continue;
        else
            ChangeState(RescuedBirdState.Continue);
    }

    void IGameplayAnim.Win()
    {
        if (currentState < RescuedBirdState.Landed)
            nextState = RescuedBirdState.GameEnd;
        else
            ChangeState(RescuedBirdState.GameEnd);
    }

    void IGameplayAnim.Aim()
    {
    }

    void IGameplayAnim.Special(SpecialState specialState)
    {
        switch (specialState)
        {
            case SpecialState.Appear:
                {
                    // Only a wandering bird reacts, so Happy returns to Idle or Walk when it
                    // completes.
                    if (currentState == RescuedBirdState.Idle || currentState == RescuedBirdState.Walk)
                    {
                        ChangeState(RescuedBirdState.Happy);
                    }
                }
                break;
            case SpecialState.BeforeDisappear:
            case SpecialState.Disappear:
                break;
        }
    }

    #region Spine Animation

    private void SetAnimationState()
    {
        spineAnimationState = spineAnimation.AnimationState;
        if (spineAnimationState == null)
            return;
        // Removing before adding keeps a single subscription when this runs again from PlayAnim.
        spineAnimationState.Complete -= SpineAnimationState_Complete;
        spineAnimationState.Complete += SpineAnimationState_Complete;
    }

    /// <summary>
    /// Retries the Spine lookup lazily; an invalid name or a missing state only logs an error.
    /// </summary>
    private void PlayAnim(string animName, bool loop = false, float timeScale = 1)
    {
        if (spineAnimationState == null)
            SetAnimationState();

        if (spineAnimationState != null && AnimCtrl.IsValidAnimation(spineAnimation, animName))
        {
            lastPlayedAnimation = animName;
            spineAnimationState.SetAnimation(0, animName, loop);
            spineAnimationState.TimeScale = timeScale;
        }
        else
        {
            Debug.LogError($"Either Animation name {animName} is not valid or spineAnimationState is null");
        }
    }

    /// <summary>
    /// Unlike PlayAnim, this does not retry SetAnimationState.
    /// </summary>
    private void AddAnim(string animName, bool loop = false, float timeScale = 1, float delay = 0)
    {
        if (spineAnimationState != null && AnimCtrl.IsValidAnimation(spineAnimation, animName))
        {
            spineAnimationState.AddAnimation(0, animName, loop, delay);
            spineAnimationState.TimeScale = timeScale;
        }
        else
        {
            Debug.LogError($"Either Animation name {animName} is not valid or spineAnimationState is null");
        }
    }

    private void SpineAnimationState_Complete(Spine.TrackEntry trackEntry)
    {
        // Acts only when the most recently played clip finishes.
        if (trackEntry.animation.name != lastPlayedAnimation)
            return;
        if (trackEntry.animation.name == "Transition")
        {
            // Once the bird has landed, a deferred Continue or GameEnd (both above Landed) is
            // applied; the initial Release or a reset None goes to the random branch.
            if (nextState >= currentState)
                ChangeState(nextState);
            else
            {
                // A speech bubble with its sound appears when getRandomWeightageBool(25f) returns
                // true.
                if (WelrinorRandom.getRandomWeightageBool(25f))
                {
                    SpeechBubble speechBubble = Instantiate(speechBubblePrefab, transform, false);
                    audioSource.Play(WelrinorSingletonSafe<BaseManager>.Instance.sfxRescueBirds.speech, audioSource.volume);
                    speechBubble.Show();
                }

                if (!isFinalBirdLanded)
                {
                    ChangeState(WelrinorRandom.getRandomWeightageBool(60f) ? RescuedBirdState.Idle : RescuedBirdState.Walk);
                }
                else
                {
                    ChangeState(RescuedBirdState.GameEnd);
                }
            }
            // Cleared so a later Transition does not reapply the same request.
            nextState = RescuedBirdState.None;
        }
        else if (trackEntry.animation.name == "Happy rescued")
        {
            // ChangeState first records Happy as prevState, then enters the stored Idle or Walk.
            ChangeState(prevState);
        }
    }

    #endregion

    #region Delay Call

    private void DelayCall(float delay, System.Action callback)
    {
        // The delay runs as a coroutine, so StopAllCoroutines in OnDisable cancels the callback.
        StartCoroutine(_DelayCall(delay, callback));
    }

    private IEnumerator _DelayCall(float delay, System.Action callback)
    {
        yield return new WaitForSeconds(delay);
        callback();
    }

    #endregion
}
