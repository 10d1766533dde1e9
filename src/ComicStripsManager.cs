/*
 * Plays a comic intro by moving each panel in comicSprites, one at a time, to the matching
 * finalPos transform with a LeanTween move. The first move starts one second after Start. When a
 * panel arrives, OnComplete starts a 10 second wait that advances to the next panel, and the skip
 * button calls ShowNextFrame straight away. currentFrame indexes both arrays, so finalPos needs at
 * least as many entries as comicSprites. After the last panel, Show reveals the versus scene and,
 * 1.5 seconds later, the menu button; KillScene loads the menu scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Welrinor;
using UnityEngine;
using UnityEngine.UI;

public class ComicStripsManager : MonoBehaviour
{
    [SerializeField] private AnimationCurve animCurve;
    [SerializeField] private LeanTweenType leanTweenType;
    [SerializeField] private GameObject[] comicSprites;
    [SerializeField] private Transform[] finalPos;
    [SerializeField] private float speed;

    [SerializeField] private GameObject versusBG;
    [SerializeField] private GameObject goodGuys;
    [SerializeField] private GameObject badGuys;
    [SerializeField] private GameObject actionImage;
    [SerializeField] private GameObject rotatingBG;
    
    [SerializeField] private GameObject skipButton;
    [SerializeField] private GameObject goToMenuButton;
    
    /// <summary>
    /// Index of the panel now moving or on show, from 0 up to comicSprites.Length - 1.
    /// </summary>
    [SerializeField] private int currentFrame;
    
    /// <summary>
    /// Handle of the one pending 10 second DelayCall, kept so later steps can stop it.
    /// </summary>
    private Coroutine panelWait;
    // Start is called before the first frame update
    private void Start()
    {
        currentFrame = 0;
        LeanMoveComicStrip();
    }

    private void LeanMoveComicStrip()
    {
        // Each move takes one second, and only the first panel is delayed by one second. The skip
        // button is turned on when the tween actually starts, not when it is scheduled.
        LeanTween.move(comicSprites[currentFrame], finalPos[currentFrame].position, 1).setEase(leanTweenType)
            .setOnComplete(() =>
            {
                OnComplete();
            }).setDelay(currentFrame == 0 ? 1f : 0f).setOnStart(() =>
            {
                skipButton.SetActive(true);
            });
    }

    /// <summary>
    /// Moves the current panel by at most speed units per frame until it sits exactly on its
    /// target, then finishes the same way the tween does. MoveTowards never overshoots, so the
    /// equality check is met once the remaining distance is speed or less.
    /// </summary>
    private IEnumerator SnapComicStrip()
    {
        while (true)
        {
            comicSprites[currentFrame].transform.position = Vector3.MoveTowards(
                comicSprites[currentFrame].transform.position, finalPos[currentFrame].position, speed);
        
            if (comicSprites[currentFrame].transform.position == finalPos[currentFrame].position)
            {
                break;
            }

            yield return null;
        }
        
        OnComplete();
    }

    private void OnComplete()
    {
        // Keeps the handle so a skip can cancel this 10 second wait. Otherwise the wait would
        // advance a second panel later; an earlier panel's wait stops first for the same reason.
        if (panelWait != null)
        {
            StopCoroutine(panelWait);
        }
        panelWait = StartCoroutine(DelayCall
        (() =>
        {
            ShowNextFrame();
        }));
    }

    public void ShowNextFrame()
    {
        // With four panels, frames 0 to 3 each get a move; a call while on frame 3 hides the skip
        // button and starts the finale instead of moving further.
        if (currentFrame >= comicSprites.Length - 1)
        {
            skipButton.SetActive(false);
            StartCoroutine(Show());
        }
        else
        {
            // Stops the one pending wait, so it cannot advance a panel later.
            if (panelWait != null)
            {
                StopCoroutine(panelWait);
            }
            
            currentFrame++;
        
            LeanMoveComicStrip();     
        }
    }

    public void KillScene()
    {
        WelrinorSceneManager.LoadSceneAsync((int)SceneType.Menu);
    }

    public void BtnSkipDelay()
    {
        ShowNextFrame();
    }

    /// <summary>
    /// Turns on every finale object at once, then waits 1.5 seconds before swapping the skip button
    /// for the menu button.
    /// </summary>
    private IEnumerator Show()
    {
        versusBG.SetActive(true);
        rotatingBG.SetActive(true);

        goodGuys.SetActive(true);
        badGuys.SetActive(true);

        actionImage.SetActive(true);
        
        yield return new WaitForSeconds(1.5f);
        skipButton.SetActive(false);
        goToMenuButton.SetActive(true);
    }

    /// <summary>
    /// Runs callback once after 10 seconds of scaled time, unless the coroutine is stopped first.
    /// </summary>
    private IEnumerator DelayCall(Action callback)
    {
        yield return new WaitForSeconds(10f);
        
        callback();
    }
}
