/*
 * Flies trophy objects from a map level button to the Destination transform, using PlayerPrefs to
 * remember which level was queued. Update polls every frame. While Done is true, CheckForUpdate
 * compares the last played level with the queued one and, on a match, starts MakeStars. Once Done
 * is false, CheckfornewQueue records LevelSelectController.LastVisit as the queued level along
 * with its current stars. MakeStars waits for the static Beginanim flag set in Start, then hands
 * each trophy to Show, which moves it along a Bezier curve, spawns Vfx and destroys it.
 */
using Welrinor;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoveMeToTourney : MonoBehaviour 
{
    /// <summary>
    /// Trophies end at this transform's position, and Vfx is spawned at its position and rotation
    /// under its parent.
    /// </summary>
    public Transform Destination;
    /// <summary>
    /// Static, so all instances share the move duration and the start flag; Start sets TravelTime
    /// to 1.2 seconds on both branches.
    /// </summary>
    public static float TravelTime;
    public static bool Beginanim;
    /// <summary>
    /// Passed to setDelay, so each trophy's move starts this many seconds after Show is called.
    /// </summary>
    public float Delay;
    public GameObject ToSpawn;
    public GameObject Vfx;
    CanvasGroup CanvasGroup;
    AudioSource AudioSource;
   /// <summary>
   /// Added to the destination to form one Bezier control point; a zero vector leaves the path
   /// straight.
   /// </summary>
   public  Vector3 Manipulate;
    /// <summary>
    /// Arrival callback for the current move, run once and then cleared, or run from OnDisable if
    /// still set.
    /// </summary>
    Action OnReachDestination;

    public bool autoShow;

    float ShowTime = .1f;
    /// <summary>
    /// Length of the idle tween between arrival and destroying the trophy.
    /// </summary>
    float CloseTime = .1f;
    /// <summary>
    /// Selects the Update branch: true keeps polling CheckForUpdate, false switches to
    /// CheckfornewQueue.
    /// </summary>
    bool Done = true;

    void CheckForUpdate()
    {
        int lastPlayedLevel = -1;
        // With no saved key, PlayerPrefs.GetInt returns 0, so a missing value ends in the reset
        // branch below, just like the -1 written by CheckfornewQueue.
        if (PlayerPrefs.HasKey("PlayedLevel"))
        {
            lastPlayedLevel= PlayerPrefs.GetInt("PlayedLevel");
        }
        else
        {
            lastPlayedLevel = PlayerPrefs.GetInt("PlayedLevel");
        }
       
        if (lastPlayedLevel > 0)
        {
            if (PlayerPrefs.HasKey("QueuedLevel"))
            {
                int LevelQueued = PlayerPrefs.GetInt("QueuedLevel");
                // Trophies fly only when the level just played is the queued one; if no level
                // button is found, Done stays true and the check repeats next frame.
                if (lastPlayedLevel == LevelQueued)
                {
                    int LevelQueuedStars = PlayerPrefs.GetInt("QueuedLevelstars");
                    int LevelStars = LevelPlayerPrefs.GetStar(lastPlayedLevel);
                    int TotalStars = LevelStars - LevelQueuedStars;
                    SelectLevel button = MapWorldManager.Instance.GetLevelButton(lastPlayedLevel);
                    if (button != null)
                    {
                        Done = false;
                        List<GameObject> objs = button.StarContainer.SetTrophy(lastPlayedLevel, ToSpawn);
                        StartCoroutine(MakeStars(objs));
                    }
                }
                else
                {
                    Done = false;
                }
            }
            else
            {
                Done = false;
            }
        }
        else
        {
            // Clears any queued level when no level was played, then moves Update on to
            // CheckfornewQueue.
            PlayerPrefs.SetInt("QueuedLevel",-1) ;
            Done = false;
        }
    }
    // Use this for initialization
    void Start()
    {
        Done = true;
        if (PlayerPrefs.HasKey("PlayedLevel"))
        {
            int lastPlayedLevel = PlayerPrefs.GetInt("PlayedLevel");
                 // Beginanim is false when the level after the last played one is the newly
                 // unlocked level, and MakeStars keeps waiting while it stays false.
                 if (LevelSelectController.NewUnlockedLevel == lastPlayedLevel + 1)
            {
                TravelTime = 1.2f;
                Beginanim = false;
            }
            else
            {
                TravelTime = 1.2f;
                Beginanim = true;
            }
        }
    }
    void CheckfornewQueue()
    {
        // Runs every frame once Done is false; a positive LastVisit overwrites the queued level
        // and its stars and sets PlayedLevel to -1, so CheckForUpdate finds no match until a
        // played level is stored again.
        if (LevelSelectController.LastVisit > 0)
        {
            PlayerPrefs.SetInt("QueuedLevel", LevelSelectController.LastVisit);
            int LevelStars = LevelPlayerPrefs.GetStar(LevelSelectController.LastVisit);
            PlayerPrefs.SetInt("QueuedLevelstars", LevelStars);
            PlayerPrefs.SetInt("PlayedLevel", -1);
        }
        else
        {

        }
    }

    public void Update()
    {
        if (Done)
        {
            CheckForUpdate();
        }
        else
        {
            CheckfornewQueue();
        }
    }

    public IEnumerator MakeStars(List<GameObject> trophies)
    {
        // Polls every 0.1 seconds until Beginanim becomes true.
        while(!Beginanim)
        {
            yield return new WaitForSeconds(.1f);
        }
        for (int i=0;i<trophies.Count;i++)
        {
            // Show plays the AudioSource, so each trophy's own source is taken first.
            CanvasGroup = trophies[i].GetComponent<CanvasGroup>();
            AudioSource = trophies[i].GetComponent<AudioSource>();
            Show(trophies[i],Destination.position);
            // Launches are staggered, so four trophies start at 0, 0.2, 0.4 and 0.6 seconds.
            yield return new WaitForSeconds(.2f);
        }
        yield return new WaitForSeconds(1);
        for (int i=0;i< trophies.Count;i++)
        {
        }

        Done = false;
        yield return new WaitForSeconds(1);

    }

    void OnEnable()
    {
        if (autoShow)
        {
            Show();
        }
    }

    public void Show(Action onComplete = null)
    {
    }

    public void Show(GameObject what, Vector3 destinationPos, Action onComplete = null)
    {
        what.gameObject.SetActive(true);
        // A null onComplete keeps any earlier callback rather than clearing it.
        if (onComplete != null)
            OnReachDestination = onComplete;

        if (AudioSource != null)
            AudioSource.Play();
        // The curve starts at the trophy and ends at destinationPos; only Manipulate pulls it off
        // the straight line.
        LTBezierPath bezierPath = new LTBezierPath(new Vector3[] { what.transform.position, destinationPos, destinationPos + Manipulate, destinationPos });
        // Grows the trophy to five times this object's scale in a third of the travel time, which
        // is 0.4 seconds when TravelTime is 1.2.
        LeanTween.scale(what.gameObject.GetComponent<RectTransform>() , transform.GetComponent<RectTransform>().localScale * 5, TravelTime / 3.0f);
        LeanTween.move(what.gameObject, bezierPath, TravelTime).setOnComplete(() =>
        {

            GameObject vfx = Instantiate(Vfx, Destination.gameObject.transform.position, Destination.gameObject.transform.rotation, Destination.gameObject.transform.parent);
            vfx.AddComponent<SelfDestroy>().life = 0.3f;
            // This value tween only times the CloseTime pause before the destroy, and the destroy
            // is skipped if this component is already gone.
            LeanTween.value(what.gameObject, (float val) => { }, 1.0f, 0.0f, CloseTime).setOnComplete(() =>
            {
                if (this != null)
                    Destroy(what.gameObject);
            });

            if (OnReachDestination != null)
            {
                OnReachDestination();
                OnReachDestination = null;
            }
        }).setDelay(Delay);

        // Every call switches Update to CheckfornewQueue, even while MakeStars is still running.
        Done = false;
    }

    void OnDisable()
    {
        // Cancels only tweens whose target is this object; trophy tweens target the trophies.
        LeanTween.cancel(this.gameObject);

        if (OnReachDestination != null)
        {
            OnReachDestination();
        }
        // Disabling the component also destroys its GameObject.
        if (this.gameObject != null)
            Destroy(this.gameObject);
    }
}
