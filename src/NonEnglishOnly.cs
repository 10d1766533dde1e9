/*
 * Keeps the object active only while the language is not English, and rechecks on enable and on
 * LanguageChanged.
 */
using UnityEngine;

public class NonEnglishOnly : MonoBehaviour
{
	void Awake()
    {
        // Subscribed in Awake, not OnEnable, so the event can reactivate the object after it has
        // hidden itself.
        TextStrings.LanguageChanged += Refresh;
    }

    private void OnDestroy()
    {
        TextStrings.LanguageChanged -= Refresh;
    }

    void OnEnable()
	{
		Refresh();
	}

	public void Refresh()
	{
        if (TextStrings.HasInstance && this != null)
        {
            gameObject.SetActive(!TextStrings.Instance.IsEnglish());
        }
	}
}
