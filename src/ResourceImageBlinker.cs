using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Blinks the Image through the sprites of a Resources folder: the first one shows for
/// blinkInterval seconds, then each other one for frameTime, and again.
/// </summary>
[RequireComponent(typeof(Image))]
public class ResourceImageBlinker : MonoBehaviour
{
    public string folderPath;
    public float blinkInterval = 3f;
    public float frameTime = 0.1f;

    protected virtual void OnEnable()
    {
        Sprite[] frames = Resources.LoadAll<Sprite>(folderPath);
        if (frames.Length > 0)
            StartCoroutine(Blink(GetComponent<Image>(), frames));
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator Blink(Image image, Sprite[] frames)
    {
        while (true)
        {
            image.sprite = frames[0];
            yield return new WaitForSeconds(blinkInterval);
            for (int i = 1; i < frames.Length; i++)
            {
                image.sprite = frames[i];
                yield return new WaitForSeconds(frameTime);
            }
        }
    }
}
