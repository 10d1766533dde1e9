/*
 * Chooses which help screen to show when a level starts, and usually pauses gameplay while it is
 * up. Check selects by current level: levels 1, 2 and 4 get fixed tutorials. Other levels get a
 * tutorial for the boost that UnlockManager unlocks there, or the rebound tutorial on level 5.
 * Failing those, a new-ball panel is filled from a matching NewBall entry, and the helper destroys
 * itself if none matches. Tutorial prefabs are loaded by resource path and animated once their
 * PlaneTweener has shown. Close paths end in UnPauseGame, which resumes play and destroys the
 * helper, and OnDestroy then runs the ShowLevelHelp callback.
 */
using rowIds = Google2u.Localization.rowIds;
using Welrinor;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pairs a level number with a bubble type; Check shows that type's panel when Level equals the
/// current level.
/// </summary>
[Serializable]
public class NewBall
{
    public int Level;
    public BubbleType bubbleType;

    /// <summary>
    /// Leaves Level at 0 and bubbleType at the enum default.
    /// </summary>
    public NewBall()
    {

    }

    public NewBall(int level, BubbleType bubble)
    {
        Level = level;
        bubbleType = bubble;
    }
}

public class NewBallHelper : MonoBehaviour
{
    #region Constants
    /// <summary>
    /// Resource paths passed to ResourceLoader.GetObj; SpawnTutorial also compares against them to
    /// find a tutorial's boost.
    /// </summary>
    public class PrefabNames
    {
        private const string PATH = "Tutorials/";
        public const string AIM = PATH + "Tutorial-Aim";
        public const string BIRDS = PATH + "Tutorial-Rescue-Birds";
        public const string SWAP = PATH + "Tutorial-Swap";
        public const string MAGIC = PATH + "Tutorial-Powerup-Rainbow";
        public const string BOMB = PATH + "Tutorial-Powerup-Bomb";
        public const string PEEK = PATH + "Tutorial-Powerup-Peek";        
        public const string FIREBALL = PATH + "Tutorial-Powerup-Fireball";        
        public const string SNAKE = PATH + "Tutorial-Powerup-Snake";   
        public const string REBOUND = PATH + "Tutorial-Rebound-Shot";   
        public const string SPLASH = PATH + "Tutorial-Splash";   
    }

    /// <summary>
    /// Animator parameters are set only after the tutorial panel finishes showing.
    /// </summary>
    private const string AnimPlayBool = "Play_Tutorial";
    private const string AnimTutorialIndex = "Tutorial_Index";

    #endregion

    #region Variables
    private Animator animController;

    public PlaneTweener content;
    public Image icon;
    public WelrinorText title, description;
    public GameObject tutorialParent;

    public NewBall[] newBalls;
    /// <summary>
    /// Run from OnDestroy, or for Splash run early and cleared so it does not run twice.
    /// </summary>
    Action callbackOnDestroy;
    #endregion

    #region Properties
    /// <summary>
    /// Looked up on every access, not cached.
    /// </summary>
    GameplayController gamePlayController
    {
        get
        {
            return WelrinorSingletonScene<GameplayController>.Instance;
        }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Unknown bubble types are logged and return an empty string.
    /// </summary>
    public static string GetBubbleHelp(BubbleType bubbleType)
    {
        switch (bubbleType)
        {
            case BubbleType.THUNDERBALL:
                {
                    return TextStrings.Get(rowIds.ID_THUNDER_BALL);
                }
            case BubbleType.BLACK_STONE:
                {
                    return TextStrings.Get(rowIds.ID_BLACK_STONE);
                }
            case BubbleType.FROST_BUBBLE:
                {
                    return TextStrings.Get(rowIds.ID_FROST_BUBBLE);
                }
            case BubbleType.STAR_BUBBLE:
                {
                    return TextStrings.Get(rowIds.ID_STAR_BUBBLE);
                }
            case BubbleType.SKELETON_BUBBLE:
            {
                return TextStrings.Get(rowIds.ID_SKELETON_BUBBLE);
            }
            case BubbleType.STONE_BUBBLE:
            {
                    return TextStrings.Get(rowIds.ID_STONE_BUBBLE);
                }
            case BubbleType.MUSHROOM:
                {
                    return TextStrings.Get(rowIds.ID_MUSHROOM);
                }
            case BubbleType.SMILEY_BUBBLE:
                {
                    return TextStrings.Get(rowIds.ID_SMILEY_BUBBLE);
                }
            default:
                {
                    WelrinorLog.Error("Unknown bubble type: " + bubbleType);
                    break;
                }
        }
        return string.Empty;
    }

    /// <summary>
    /// Covers the same bubble types as GetBubbleHelp; Set joins the two results as "name: help".
    /// </summary>
    public static string GetBubbleName(BubbleType bubbleType)
    {
        switch (bubbleType)
        {
            case BubbleType.THUNDERBALL:
                {
                    return TextStrings.Get(rowIds.ID_THUNDER_BUBBLE_NAME);
                }
            case BubbleType.BLACK_STONE:
                {
                    return TextStrings.Get(rowIds.ID_BLACK_STONE_NAME);
                }
            case BubbleType.FROST_BUBBLE:
                {
                    return TextStrings.Get(rowIds.ID_FROST_BUBBLE_NAME);
                }
            case BubbleType.STAR_BUBBLE:
                {
                    return TextStrings.Get(rowIds.ID_STAR_BUBBLE_NAME);
                }
            case BubbleType.SKELETON_BUBBLE:
                {
                    return TextStrings.Get(rowIds.ID_SKELETON_BUBBLE_NAME);
                }
            case BubbleType.STONE_BUBBLE:
                {
                    return TextStrings.Get(rowIds.ID_STONE_BUBBLE_NAME);
                }
            case BubbleType.MUSHROOM:
                {
                    return TextStrings.Get(rowIds.ID_MUSHROOM_NAME);
                }
            case BubbleType.SMILEY_BUBBLE:
            {
                    return TextStrings.Get(rowIds.ID_SMILEY_BUBBLE_NAME);
                }
            default:
                {
                    WelrinorLog.Error("Unknown bubble type: " + bubbleType);
                    break;
                }
        }
        return string.Empty;
    }
    #endregion

    #region Unity lifecycle
    /// <summary>
    /// Both panels start hidden until Check decides what to show.
    /// </summary>
    void Awake()
    {
        content.gameObject.SetActive(false);
        tutorialParent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fires on every destroy, whether from UnPauseGame or from Check when no NewBall matches.
    /// </summary>
    void OnDestroy()
    {
        if (callbackOnDestroy != null)
        {
            callbackOnDestroy();
        }
    }

    public void ShowLevelHelp(Action callback = null)
    {
        // Stored before Check, because Check may run it at once for Splash or destroy the object.
        callbackOnDestroy = callback;
        Check();
    }

    public void ShowLevelHelp_Stage( int stage)
    {
        // Caches the first Animator under tutorialParent; nothing happens while no tutorial has
        // been spawned there.
        if (animController == null && tutorialParent != null)
        {
            animController = tutorialParent.GetComponentInChildren<Animator>();   
        }

        if (animController != null)
        {
            animController.SetInteger("Tutorial_Stage", stage);
        }
    }
    #endregion

    #region Update levels
    GameObject SpawnTutorial(string toSpawn, float tutorialDuration)
    {
        GameObject tutorialP = Instantiate((GameObject)WelrinorSingleton<ResourceLoader>.Instance.GetObj(toSpawn));
        // worldPositionStays is false, so the prefab keeps its own local layout under
        // tutorialParent.
        tutorialP.transform.SetParent(tutorialParent.transform, false);
        tutorialParent.SetActive(true);

        // Only these four paths map to a boost; all others, PEEK and SPLASH included, give Invalid
        // and keep the prefab's layout.
        BoostType boostType = 
            (toSpawn == PrefabNames.BOMB) ? BoostType.Bomb :
            (toSpawn == PrefabNames.MAGIC) ? BoostType.Magic :
            (toSpawn == PrefabNames.FIREBALL) ? BoostType.Fireball :
            (toSpawn == PrefabNames.SNAKE) ? BoostType.Snake :
			BoostType.Invalid;
        
        if (boostType != BoostType.Invalid)
        {
            // Places the prefab's first child on the booster's on-screen position, with z forced
            // to 0.
            Vector2 boostPos = WelrinorSingletonScene<GameSceneController>.Instance.UnlockedBoosterPosition(boostType, tutorialP.transform);
            tutorialP.transform.GetChild(0).transform.position = new Vector3(boostPos.x, boostPos.y, 0);
        }

        ButtonEventBinder butEvent = tutorialP.GetComponent<ButtonEventBinder>();
        if (butEvent != null)
        {
            // Boost tutorials from Check pass a duration of 0 and the others MIN_TUTORIAL_TIME;
            // CloseTutorial is bound only when the prefab has a ButtonEventBinder.
            butEvent.BindEvent(CloseTutorial, tutorialDuration);
        }

        return tutorialP;
    }

    void PlayTutorialAnimation(string prefabName, int animTutorialIndex, bool play, float tutorialDuration = MIN_TUTORIAL_TIME)
    {
        GameObject prefab = SpawnTutorial(prefabName, tutorialDuration);
        PlayTutorialAnimation(prefab.GetComponent<Animator>(), animTutorialIndex, play);
    }

    /// <summary>
    /// Needs a PlaneTweener on the Animator's object; parameters are set inside the Show callback,
    /// so the animation starts after the panel appears.
    /// </summary>
    void PlayTutorialAnimation(Animator animController, int animTutorialIndex, bool play)
    {
        var planeTweener = animController.GetComponent<PlaneTweener>();
        animController.gameObject.SetActive(true);
        
        planeTweener.Show(() =>
        {
            // The object may be destroyed before Show completes, so Unity's null check guards the
            // calls.
            if (animController != null)
            {
                animController.SetInteger(AnimTutorialIndex, animTutorialIndex);
                animController.SetBool(AnimPlayBool, play);
                animController.enabled = true;
            }

            // Index 5 is the swap tutorial, whose first child is moved onto the loaded bubble.
            if (animTutorialIndex == 5)
            {
                RectTransform objTransform = animController.transform.GetChild(0).GetComponent<RectTransform>();
                objTransform.position = gamePlayController.GetLoadedBubblePos();
            }
        });
    }

    public void ChangeBubbleColorforLevels()
    {
    }

    public void Check()
    {
        if (content == null)
            return;

        content.gameObject.SetActive(false);

        // Order matters: levels 1, 2 and 4 always get their fixed tutorial, and level 5 shows
        // rebound only when no boost unlocks there.
        if (GlobalData.GetCurrentLevel() == 1)
        {
            gamePlayController.gamePaused = true;
            PlayTutorialAnimation(PrefabNames.AIM, 0, true, MIN_TUTORIAL_TIME);
        }
        else if (GlobalData.GetCurrentLevel() == 2)
        {
            gamePlayController.gamePaused = true;
            PlayTutorialAnimation(PrefabNames.BIRDS, 1, true, MIN_TUTORIAL_TIME);
        }
        else if (GlobalData.GetCurrentLevel() == 4)
        {
            gamePlayController.gamePaused = true;
            // The swap tutorial goes under this object, not tutorialParent, and gets no
            // ButtonEventBinder, so it ends through Update after a valid swap.
            GameObject tutorialP = Instantiate((GameObject)WelrinorSingleton<ResourceLoader>.Instance.GetObj(PrefabNames.SWAP));
            tutorialP.transform.SetParent(transform, false);
            
            PlayTutorialAnimation(tutorialP.GetComponent<Animator>(), 5, true);
        }
        else
        {
            BoostType unlockedBoost = WelrinorSingleton<UnlockManager>.Instance.ToUnlockBoost(GlobalData.GetCurrentLevel(), true);
            if (unlockedBoost == BoostType.Magic)
            {
                gamePlayController.gamePaused = true;
                PlayTutorialAnimation(PrefabNames.MAGIC, 3, true, 0);
            }
            else if (unlockedBoost == BoostType.Bomb)
            {
                gamePlayController.gamePaused = true;
                PlayTutorialAnimation(PrefabNames.BOMB, 2, true, 0);
            }
            else if (unlockedBoost == BoostType.PeekUp)
            {
                gamePlayController.gamePaused = true;
                PlayTutorialAnimation(PrefabNames.PEEK, 4, true, 0);
            }
            else if (unlockedBoost == BoostType.Fireball)
            {
                gamePlayController.gamePaused = true;
                PlayTutorialAnimation(PrefabNames.FIREBALL, 7, true, 0);
            }
            else if (unlockedBoost == BoostType.Snake)
            {
                gamePlayController.gamePaused = true;
                PlayTutorialAnimation(PrefabNames.SNAKE, 8, true, 0);
            }
            else if (unlockedBoost == BoostType.Splash)
            {
                // Splash leaves play running: the callback runs now and is cleared, so OnDestroy
                // will not call it again.
                gamePlayController.gamePaused = false;
                if (callbackOnDestroy != null)
                {
                    callbackOnDestroy();
                    callbackOnDestroy = null;
                }
                PlayTutorialAnimation(PrefabNames.SPLASH, 9, true, MIN_TUTORIAL_TIME);
            }
            else if (GlobalData.GetCurrentLevel() == 5)
            {
                gamePlayController.gamePaused = true;
                PlayTutorialAnimation(PrefabNames.REBOUND, 6, true, MIN_TUTORIAL_TIME);
            }
            else
            {
                // The first UnlockManager entry whose Level matches fills and shows the new-ball
                // panel.
                foreach (NewBall newBall in WelrinorSingleton<UnlockManager>.Instance.newBalls)
                {
                    if (newBall.Level == GlobalData.GetCurrentLevel())
                    {
                        Set(newBall);
                        Show();
                        return;
                    }
                }
                // No help exists for this level; destroying the object still runs the callback
                // through OnDestroy.
                Destroy(gameObject);

            }
        }
    }

    const float MIN_TUTORIAL_TIME = 2.5f;

    #endregion

    #region Functions
    void PauseGame()
    {
        gamePlayController.gamePaused = true;
    }

    public void UnPauseGame()
    {
        // Skips everything once the component is destroyed, e.g. when a tween callback arrives
        // late; otherwise it also restarts time and resets the aiming arrow.
        if (this != null)
        {
            gamePlayController.gamePaused = false;
            WelrinorSingleton<TimeScalor>.Instance.StartTime();
            WelrinorSingletonScene<GameplayController>.Instance.ResetArrow();
            Destroy(gameObject);
        }
    }

    void Set(NewBall newBall)
    {
        icon.sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.GetBubbleSprite(newBall.bubbleType);
        description.Set(GetBubbleName(newBall.bubbleType) + ": " + GetBubbleHelp(newBall.bubbleType));
        title.Set(TextStrings.Get(rowIds.ID_NEW_BALL));
    }

    void Set(EnemyTheme dragon)
    {
        icon.sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.GetDragonIcon(dragon);
        title.Set(TextStrings.Get(rowIds.ID_NEW_DRAGON));
        // The dragon's name is appended directly after the localized help text.
        description.Set(TextStrings.Get(rowIds.ID_DRAGON_LEVEL_HELP) + dragon.GetName());
    }

    void Show()
    {
        PauseGame();
        content.Show();
    }

    public void CloseTutorial()
    {
        // Plays the tutorial's close tween before unpausing when a PlaneTweener exists under
        // tutorialParent; otherwise it unpauses at once.
        PlaneTweener planeTweener = tutorialParent.GetComponentInChildren<PlaneTweener>();
        if (planeTweener != null)
        {
            planeTweener.Close(()=>
            {
                UnPauseGame();
            });
        }
        else
        {
            UnPauseGame();            
        }
    }

    public void Close()
    {
        if (this != null)
        {
            // With no content panel, nothing happens and the game stays paused.
            if (content != null)
            {
                content.Close(() =>
                {
                    UnPauseGame();
                });
            }
        }
    }

    void Update()
    {
        // Only on level 4: on release of the primary button or a touch, the world point is tested
        // for a 2D collider, which may be null, and CheckSwap decides whether the swap ends the
        // tutorial.
        if (Input.GetMouseButtonUp(0) && GlobalData.GetCurrentLevel() == 4)
        {
            Vector3 fingerPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D collider = Physics2D.OverlapPoint(fingerPos);

            if(WelrinorSingletonScene<GameplayController>.Instance.CheckSwap(collider))
            {
                UnPauseGame();
            }
        }
    }
    #endregion
}
