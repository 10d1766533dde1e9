/*
 * Keeps a set of bird, animal and path objects hidden except in the game scene, and stores per
 * level whether a bird was hit. On every scene load, OnSceneLoaded hides the set, switches the map
 * and game loader objects by Constants.Levels, and schedules SetPosition 0.2 seconds later.
 * SetPosition shows the set only if the active scene's build index is the game level. The hit map
 * lives in birdHit, is loaded once in Start, and is written back as a JSON string to ObscuredPrefs
 * on each BirdHit call.
 */
using Welrinor;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows birds and animals only in the game scene, and records per level whether a bird was hit.
/// </summary>
public class GameSceneLoader : WelrinorSingletonSafe<GameSceneLoader>
{

    [SerializeField]
    private GameObject[] birds;
    [SerializeField]
    private GameObject[] animals;
    [SerializeField]
    private GameObject[] flyPath;
    [SerializeField]
    private GameObject[] walkPath;
    [SerializeField]
    private GameObject[] mapLoaders;
    [SerializeField]
    private GameObject[] gameLoaders;


    /// <summary>
    /// Id of the pending delayed SetPosition call, kept so a later scene load can cancel it; null
    /// until the first scene load.
    /// </summary>
    private int? tween;

    private void Awake()
    {
        base.Awake();

        SetActive(false);

        // Removing the handler before adding it keeps a single subscription, even if Awake runs
        // again on the same object.
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    /// <summary>
    /// Maps level number to hit flag; levels never hit have no entry.
    /// </summary>
    private Dictionary<int, bool> birdHit = new Dictionary<int, bool>();
    private const string PP_BIRD_HIT_KEY = "LevelBirdHitKey";
    void Start()
    {
        // On first run, an empty map is saved so the key exists afterwards; later runs read it.
        if(!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(PP_BIRD_HIT_KEY))
        {
            birdHit = new Dictionary<int, bool>();
            SaveBirdHit();
        }
        else
        {
            ReadBirdHit();
        }
    }

    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Unity's overloaded == reports a destroyed component as null, so a destroyed loader
        // neither touches its objects nor schedules a call.
        if (this != null)
        {
            if (tween != null)
            {
                // Cancelling first means that two quick scene loads leave only one pending
                // SetPosition, the one for the newest scene.
                LeanTween.cancel(tween.Value);
            }
            SetActive(false);

            tween = LeanTween.delayedCall(0.2f, SetPosition).id;
        }

        if (mapLoaders != null)
        {
            foreach (GameObject obj in mapLoaders)
            {
                obj.SetActive(Constants.Levels.IsMap());
            }
        }

        if (gameLoaders != null)
        {
            foreach (GameObject obj in gameLoaders)
            {
                obj.SetActive(Constants.Levels.IsGame());
            }
        }

    }

    private void SetActive(GameObject[] obj, bool val)
    {
        if (this == null || obj == null || obj.Length == 0)
        {
            return;
        }
        foreach (var item in obj)
        {
            if (item != null)
            {
                item.SetActive(val);
            }
        }
    }

    private void SetActive(bool val)
    {
        if (this == null)
        {
            return;
        }
        SetActive(birds, val);
        SetActive(animals, val);
        SetActive(flyPath, val);
        SetActive(walkPath, val);
    }


    private void SetPosition()
    {
        if (this == null)
        {
            return;
        }

        Scene activeScene = SceneManager.GetActiveScene();
        if (activeScene.buildIndex == Constants.Levels.GAME)
        {
            // The loader is moved to the world origin before its children are shown.
            transform.position = Vector2.zero;
            SetActive(true);
        }
        else
        {
            SetActive(false);
        }
    }

    private void SaveBirdHit()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString(PP_BIRD_HIT_KEY, WelrinorJsonConvert.SerializeObject(birdHit));
    }

    public void BirdHit()
    {
        BirdHit(GlobalData.GetCurrentLevel());
    }

    public void BirdHit(int levelNum)
    {
        // The indexer adds or overwrites, so hitting the same level twice just keeps true; the
        // whole map is saved each time.
        birdHit[levelNum] = true;
        SaveBirdHit();
    }

    public bool IsBirdHit(int levelNum)
    {
        // Unknown levels report false, and so does every level before Start has loaded the map.
        if (birdHit.ContainsKey(levelNum))
        {
            return birdHit[levelNum];
        }
        return false;
    }

    private void ReadBirdHit()
    {
        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(PP_BIRD_HIT_KEY))
        {
            // Replaces the in-memory map wholesale with the saved one.
            birdHit = WelrinorJsonConvert.DeserializeObject<Dictionary<int, bool>>(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString(PP_BIRD_HIT_KEY));
        }
    }

}
