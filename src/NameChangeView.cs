/*
 * Lets the player pick a tournament name. Show prefills the field, and OnConfirmClick and Hide
 * check it through IsValidName. An accepted name is written to DalmelixTourneyManager's
 * LocalTourneyData and shown in PlayerName. The check reads BlockedWords, which Start loads from
 * the "Profane" text resource, so it depends on Start having run. Once a name is set, the avatar
 * popup opens while LocalTourneyData.IsProfileIdUpdated is false.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Welrinor.Dalmelix.API;
using Welrinor;
using System;

public class NameChangeView : EverActivePopup
{
    public WelrinorText PlayerName;
    public WelrinorText ErrorText;
    public TMP_InputField InputField;
    public GameObject AvtaarPopup;
    List<string> BlockedWords;
    // Start is called before the first frame update
    void Start()
    {
        ErrorText.gameObject.SetActive(false);
        ErrorText.Set("invalid name");
        // Expects the resource to hold a JSON array of strings; each entry is later matched as a
        // case-sensitive substring of the name.
        BlockedWords = WelrinorJsonConvert.Deserialize<List<string>>(Resources.Load<TextAsset>("Profane").ToString());
    }
   
    public void OnConfirmClick()
    {
        if (IsValidName(InputField.text)) {
            Debug.Log("Valid" + InputField.text);
            DalmelixTourneyManager.Instance.LocalTourneyData.PlayerName = InputField.text;
            PlayerName.Set(InputField.text);
            // Calls base.Hide rather than this class's Hide, so the random-name fallback in Hide
            // does not run on this path.
            base.Hide();
            if (!DalmelixTourneyManager.Instance.LocalTourneyData.IsProfileIdUpdated)
            {
                AvtaarPopup.SetActive(true);
            }
        }
        else {
            ErrorText.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Checks run in order, and the first failure sets ErrorText and returns: empty, contains a
    /// space, longer than 8 characters, then any blocked word. For example "ab cd" fails on the
    /// space before the length or word checks are reached.
    /// </summary>
    private bool IsValidName(string name)
    {
        if (name == string.Empty)
        {
            ErrorText.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_TOURNEY_ERROR_PROFANE));
            return false;
        }
        if (name.Contains(" "))
        {
            ErrorText.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_TOURNEY_ERROR_PROFANE));
            return false;
        }
        if (name.Length > 8)
        {
            ErrorText.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_TOURNEY_ERROR_LENGTH));          
            return false;
        }
        foreach (string word in BlockedWords)
        {
            if (name.Contains(word))
            {
                ErrorText.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_TOURNEY_ERROR_PROFANE)+" \"" + word+"\"");
                return false;
            }
        }

        return true;
    }

    public void OnRefreshNameClick()
    {
        InputField.text = RandomNameUtil.GetRandomName();
        ErrorText.gameObject.SetActive(false);
    }
    /// <summary>
    /// Declared with new, so this runs only when called through a NameChangeView reference; a call
    /// through an EverActivePopup reference reaches the base version.
    /// </summary>
    public new void Show() {
        base.Show();
        if (DalmelixTourneyManager.Instance.LocalTourneyData.PlayerName == null|| DalmelixTourneyManager.Instance.LocalTourneyData.PlayerName == string.Empty)
        {
            InputField.text = RandomNameUtil.GetRandomName();
            ErrorText.gameObject.SetActive(false);
        }
        else {
            InputField.text = DalmelixTourneyManager.Instance.LocalTourneyData.PlayerName;
        }
    }
    public new void Hide() {

        // Closing forces a name only when none is stored yet: the typed text if it is valid,
        // otherwise a fresh random name. Either way a name is stored before the avatar check
        // below.
        if (DalmelixTourneyManager.Instance.LocalTourneyData.PlayerName == null|| DalmelixTourneyManager.Instance.LocalTourneyData.PlayerName == string.Empty)
        {
            if (IsValidName(InputField.text))
            {
                Debug.Log("Valid" + InputField.text);
                DalmelixTourneyManager.Instance.LocalTourneyData.PlayerName = InputField.text;
                PlayerName.Set(InputField.text);
               
            }
            else
            {
                InputField.text = RandomNameUtil.GetRandomName();
                DalmelixTourneyManager.Instance.LocalTourneyData.PlayerName = InputField.text;
                PlayerName.Set(InputField.text);
                ErrorText.gameObject.SetActive(false);
            }
        }
        if (!DalmelixTourneyManager.Instance.LocalTourneyData.IsProfileIdUpdated)
        {
            AvtaarPopup.SetActive(true);
        }
        base.Hide();
    }
}
