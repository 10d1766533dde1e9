/*
 * Counts down from the total given to StartTimer, using Time.time in Update. It shows whole
 * seconds as text and the fraction of the current second on the fill image, then hides itself and
 * calls the completion action when time runs out. Stop only halts counting; it neither hides the
 * object nor calls the action.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CountdownTimer : MonoBehaviour
{
    public Image fillImage;
    public TextMeshProUGUI timeText;
    
    private float totalTime;
    private Action onComplete;
    
    private bool isCountdownActive;
    private float timeStart;

    public void Stop()
    {
        isCountdownActive = false;
    }
    
    public void StartTimer(float totalTime, Action onComplete = null)
    {
        this.totalTime = totalTime;
        this.onComplete = onComplete;
        
        gameObject.SetActive(true);
        isCountdownActive = true;

        // Scaled game time, so a paused time scale also pauses the countdown.
        timeStart = Time.time;
    }

    private void Update()
    {
        if (isCountdownActive)
        {
            float remainingTime = totalTime - (Time.time - timeStart);

            int seconds = (int) remainingTime;
            float fraction = remainingTime - seconds;
            // On an exact whole second the fraction would be 0. Example: 3.0 seconds left shows 3
            // with a full fill instead of an empty one; at 0 the fill stays empty.
            if (fraction == 0 && seconds > 0)
            {
                fraction = 1;
            }
            
            timeText.text = seconds.getNumberString(true);
            if (fillImage != null)
            {
                fillImage.fillAmount = fraction;
            }

            // Timeout clears the active flag before calling back, so the action fires once even if
            // remainingTime stays negative.
            if (remainingTime <= 0)
            {
                Timeout();
            }
        }
    }

    private void Timeout()
    {
        // stop the timer 
        isCountdownActive = false;
        gameObject.SetActive(false);

        if (onComplete != null)
        {
            onComplete();
        }
    }
}
