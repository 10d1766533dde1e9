/*
 * Drives one enemy's Spine animation and sound through the IGameplayAnim callbacks. Awake hides
 * the object and picks the animation names and sound set for the boss, mini boss or minion theme.
 * GameStarting tweens it from startPosition to endPosition while the entry clip plays. Only when
 * that tween completes is the enemy marked entered and allowed to go back to idle. BirdLanded
 * plays a hit, or on the final landing the death clip. After a hit, either the Spine Complete
 * event or a one second timer in Update sends it back to idle.
 */
using System.Collections;
using Welrinor;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class DragonItem : MonoBehaviour, IGameplayAnim
{
    [SerializeField]
    private SkeletonAnimation spineAnimation;
    public EnemyTheme me;

    private Spine.AnimationState spineAnimationState;
    /// <summary>
    /// isHit and hitTime drive the fallback timer in Update. hitTime counts seconds since the last
    /// hit until it passes hitDuration.
    /// </summary>
    private bool isHit;
    /// <summary>
    /// Set only when the entry tween completes. Until then PlayNormal does nothing.
    /// </summary>
    private bool isEntered;
    /// <summary>
    /// Set by the latest BirdLanded. While true, the end of a Hit clip does not return the enemy to
    /// idle.
    /// </summary>
    private bool isDead;
    private float hitTime;
    public Vector3 startPosition = Vector3.zero;
    public Vector3 endPosition = Vector3.zero;
    private float totalMoveTime = 1.9f;
    private float hitDuration = 1.0f;
    /// <summary>
    /// Subtracted from the entry clip length to get the move time: a 2.9 s entry clip gives a 1.9 s
    /// tween.
    /// </summary>
    private float error = 1.0f;
    /// <summary>
    /// Wait before a hit or death reaction starts. It is zero for every theme as written.
    /// </summary>
    private float HitAnimDelay
    {
        get
        {
            switch (me)
            {
                case EnemyTheme.Boss:
                    return 0;
                case EnemyTheme.MiniBoss:
                    return 0;
                case EnemyTheme.Minion_Third:
                    return 0;
                case EnemyTheme.Minion_Second:
                    return 0;
                case EnemyTheme.Minion_First:
                    return 0;
                default:
                    return 0;
            }
        }
    }
    /// <summary>
    /// Boss and mini boss get 2 s. For a mini boss in a double boss level this sets both the pause
    /// before it is dragged out (half, so 1 s) and the drag length (2.2 s).
    /// </summary>
    private float DieAnimDelay
    {
        get
        {
            switch (me)
            {
                case EnemyTheme.Boss:
                    return 2;
                case EnemyTheme.MiniBoss:
                    return 2;
                case EnemyTheme.Minion_Third:
                    return 0;
                case EnemyTheme.Minion_Second:
                    return 0;
                case EnemyTheme.Minion_First:
                    return 0;
                default:
                    return 0;
            }
        }
    }

    private WelrinorAudioSource audioSource;
    /// <summary>
    /// Spine speed multipliers passed to PlayAnim. happyTimeScale is also used for the Lose,
    /// GameOver and Aim clips.
    /// </summary>
    public float idleTimeScale;
    public float hitTimeScale;
    public float sadTimeScale;
    public float happyTimeScale;

    private AnimName.EnemyAnimation enemyAnimation;
    private BaseManager.SFXEnemy enemyAudio;

    void Awake()
    {
        // A zero startPosition means none was set, so the placement from the scene is kept.
        if (startPosition != Vector3.zero)
        {
            transform.localPosition = startPosition;
        }
        audioSource = GetComponent<WelrinorAudioSource>();

        // Stays hidden until the entry tween starts; GameStarting's OnStart makes it visible.
        gameObject.SetActive(false);
        if (me == EnemyTheme.Boss)
        {
            enemyAnimation = new AnimName.BossAnimation();
            enemyAudio = WelrinorSingletonSafe<BaseManager>.Instance.sfxBoss;
        }
        else if (me == EnemyTheme.MiniBoss)
        {
            enemyAnimation = new AnimName.MiniBossAnimation();
            enemyAudio = WelrinorSingletonSafe<BaseManager>.Instance.sfxMiniBoss;
        }
        else
        {
            enemyAnimation = new AnimName.MinionAnimation();
            enemyAudio = WelrinorSingletonSafe<BaseManager>.Instance.sfxMinions;
        }
    }

    private void Start()
    {
        totalMoveTime = AnimCtrl.GetAnimationDuration(spineAnimation, enemyAnimation.Entry) - error;
    }

    private void Update()
    {
        FixingHitAnimation();
    }

    private void FixingHitAnimation()
    {
        if (!isHit)
        {
            return;
        }
        // Example: after a hit, hitTime adds up frame times from 0. On the first Update after it
        // goes past 1 s, the enemy goes back to idle and the timer stops.
        if (hitTime < hitDuration)
        {
            hitTime += Time.deltaTime;
        }
        else if (hitTime > hitDuration)
        {
            PlayNormal();
            isHit = false;
        }
    }

    private void DragTheBodyOut()
    {
        // Slides the enemy back to startPosition over DieAnimDelay plus 0.2 s, which is 2.2 s for
        // a mini boss.
        LeanTween.moveLocal(gameObject, startPosition, DieAnimDelay+ 0.2f);
    }

    protected void OnDestroy()
    {
        if (spineAnimationState != null)
        {
            spineAnimationState.Complete -= SpineAnimationState_Complete;
        }
        // Cancels the entry or drag tween so its callbacks do not run on a destroyed object.
        LeanTween.cancel(gameObject);
    }

    void IGameplayAnim.GameStarting()
    {
        // Awake keeps the enemy hidden, so Start has not run yet: the move time is taken from the
        // entry clip here.
        totalMoveTime = AnimCtrl.GetAnimationDuration(spineAnimation, enemyAnimation.Entry) - error;
        gameObject.transform.localPosition = startPosition;
        // The move waits 1.5 s. OnStart then starts the looping entry clip and its sound and shows
        // the object, so the enemy appears at startPosition as it starts moving.
        LeanTween.moveLocal(gameObject, endPosition, totalMoveTime)
        .setDelay(1.5f)
        .setOvershoot(0.5f)
        .setEase(LeanTweenType.easeOutQuart)
        .setOnStart(() =>
        {
            PlayAnim(enemyAnimation.Entry, true);
            audioSource.Play(enemyAudio.entry, 1f, true);
            gameObject.SetActive(true);
        })
        .setOnComplete(() =>
        {
            // Only here is isEntered set, so any request for idle before this point is ignored and
            // the entry clip keeps playing.
            audioSource.Stop();
            isEntered = true;
            PlayNormal();
        });
    }

    private void PlayNormal()
    {
        // this != null uses Unity's destroyed-object check, since the call can come from a tween,
        // the timer or a Spine event.
        if (this != null 
            && isEntered)
        {
            ((IGameplayAnim)this).Normal();
        } 
    }

    private void SpawnDeathPrefab()
    {
        // Parented with worldPositionStays false, so the effect keeps its prefab-local offset
        // relative to the enemy.
        GameObject effect = Instantiate(WelrinorSingletonSafe<SpriteLoader>.Instance.effects.DragonDeathEffect);
        effect.transform.SetParent(transform, false);
    }

    void IGameplayAnim.Throw()
    {

    }

    void IGameplayAnim.BirdLanded(bool final)
    {
        // Runs as a coroutine so the HitAnimDelay wait and the mini boss pause do not block the
        // caller.
        StartCoroutine(BirdLandedCor(final));
    }

    IEnumerator BirdLandedCor(bool final)
    {
        yield return new WaitForSeconds(HitAnimDelay);
        // A hit starts the fallback to idle; a final landing stops it, so it cannot cut the death
        // short.
        isHit = !final;
        hitTime = 0f;
        if (final)
        {
            PlayAnim(enemyAnimation.Die,false, hitTimeScale);
            WelrinorSingletonScene<GameplayController>.Instance.isBossDeathAnimationStart = true;
            WelrinorSingletonScene<GameplayAnimReporter>.Instance.SpecialAnim(SpecialState.EnemyHit);
            // Die_Ctd, when the theme defines one, is queued to loop right after Die.
            if (!string.IsNullOrEmpty(enemyAnimation.Die_Ctd))
            {
                AddAnim(enemyAnimation.Die_Ctd, true, 1, 0f);
            }
            audioSource.PlayOneShot(enemyAudio.die, 1f);
            // GlobalData.IsDragonDoubleBossLevel(0) decides whether the defeated mini boss is slid
            // back to startPosition after 1 s, half of its 2 s DieAnimDelay.
            if (me == EnemyTheme.MiniBoss && GlobalData.IsDragonDoubleBossLevel(0))
            {
                yield return new WaitForSeconds(DieAnimDelay / 2);
                DragTheBodyOut();
            }
        }
        else
        {
            PlayAnim(enemyAnimation.Hit,false, hitTimeScale);
            WelrinorSingletonScene<GameplayAnimReporter>.Instance.SpecialAnim(SpecialState.EnemyHit);
            audioSource.PlayOneShot(enemyAudio.hit, 1f);
        }
        // isDead is written last, so for the dragged mini boss it only turns true after the 1 s
        // pause.
        isDead = final;
    }

    void IGameplayAnim.Normal()
    {
        // Returns early when track 0 is already on Idle, so repeated calls neither restart the
        // loop nor stop the audio.
        TrackEntry current = spineAnimation.state.GetCurrent(0);
        if (current.animation.name == enemyAnimation.Idle)
        {
            return;
        }

        audioSource.Stop();
        PlayAnim(enemyAnimation.Idle,true, idleTimeScale);
    }

    void IGameplayAnim.Win()
    {

    }

    void IGameplayAnim.WinOver()
    {

    }

    void IGameplayAnim.Lose()
    {
        // Lose shows the Continue clip looping with the continue sound. Continue later sends the
        // enemy back to idle.
        PlayAnim(enemyAnimation.Continue, true, happyTimeScale);
        audioSource.Play(enemyAudio.gContinue, 1f, false);
    }

    void IGameplayAnim.Continue()
    {
        ((IGameplayAnim)this).Normal();
    }

    void IGameplayAnim.GameOver()
    {
        PlayAnim(enemyAnimation.Happy, true, happyTimeScale);
        audioSource.Play(enemyAudio.win, 1f, true);
    }

    void IGameplayAnim.Aim()
    {
        PlayAnim(enemyAnimation.Aim,true,happyTimeScale);
    }
    /// <summary>
    /// Only BubbleHit and BubbleMiss react. Their clips play once, and SpineAnimationState_Complete
    /// returns the enemy to idle afterwards.
    /// </summary>
    void IGameplayAnim.Special(SpecialState specialState)
    {
        switch (specialState)
        {
            case SpecialState.BubbleHit:
                PlayAnim(enemyAnimation.Bubble_Hit,false,1);
                break;
            case SpecialState.BubbleMiss:
                PlayAnim(enemyAnimation.Bubble_Miss, false, 1);
                audioSource.Play(enemyAudio.happy, 1f, true);
                break;
            default:
                break;
        }
    }
    void SetAnimationState()
    {
        spineAnimation.Initialize(false);
        spineAnimationState = spineAnimation.AnimationState;
        if (spineAnimationState != null)
        {
            // Unsubscribing first keeps a single Complete handler even if this runs again.
            spineAnimationState.Complete -= SpineAnimationState_Complete;
            spineAnimationState.Complete += SpineAnimationState_Complete;
        }
    }

    private void PlayAnim(string animName, bool loop = false, float timeScale = 1f)
    {
        // The Spine state is fetched lazily on the first play.
        if (spineAnimationState == null)
        {
            SetAnimationState();
        }

        if (spineAnimationState != null && AnimCtrl.IsValidAnimation(spineAnimation, animName))
        {
            spineAnimationState.SetAnimation(0, animName, loop);
            spineAnimationState.TimeScale = timeScale;
        }
        else
        {
            // An unknown clip name falls back to Idle, played once at speed 1 because the default
            // arguments are used.
            Debug.LogError(string.Format("Either Animation name {0} is not valid or spineAnimationState is null", animName));
            PlayAnim(enemyAnimation.Idle);
        }
    }

    private void AddAnim(string animName, bool loop = false, float timeScale = 1f, float delay = 0f)
    {
        // Unlike PlayAnim, this does not set up the Spine state. It only works after a PlayAnim
        // call, as in the death branch.
        if (spineAnimationState != null && AnimCtrl.IsValidAnimation(spineAnimation, animName))
        {
            spineAnimationState.AddAnimation(0, animName, loop, delay);
            spineAnimationState.TimeScale = timeScale;
        }
        else
        {
            Debug.LogError(string.Format("Either Animation name {0} is not valid or spineAnimationState is null", animName));
        }
    }

    /// <summary>
    /// Die has no case here, so after death the enemy stays on Die or its queued Die_Ctd.
    /// </summary>
    private void SpineAnimationState_Complete(Spine.TrackEntry trackEntry)
    {
        if (trackEntry.animation.name == enemyAnimation.Bubble_Hit
            || trackEntry.animation.name == enemyAnimation.Bubble_Miss)
        {
            PlayNormal();
        }
        else if (trackEntry.animation.name == enemyAnimation.Hit)
        {
            if (!isDead)
            {
                PlayNormal();
            }
        }
    }

    private string GetAnimName()
    {
        // Gives an empty string when no SkeletonAnimation is assigned.
        if(spineAnimation != null)
        {
            return spineAnimation.AnimationName;
        }
        return string.Empty;
    }
}
