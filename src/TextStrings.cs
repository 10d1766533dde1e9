using System;
using System.Collections.Generic;
using System.Linq;
using Google2u;
using UnityEngine;
using Welrinor;
using rowIds = Google2u.Localization.rowIds;

/// <summary>
/// The game's texts in the player's language. It fills Localization.Instance.Rows from the
/// Resources file Localization and picks the language saved in the prefs, else the device's, else
/// English. A key with no text in that language falls back to English.
/// </summary>
public class TextStrings : WelrinorSingleton<TextStrings>
{
    private const string ENGLISH = "EN";
    private const string LANGUAGE_KEY = "Language";

    public static event Action LanguageChanged = delegate { };

    private string language = ENGLISH;

    /// <summary>
    /// The language code of the current column, e.g. "EN" or "AR".
    /// </summary>
    public string LanguageCode
    {
        get { return language; }
    }

    /// <summary>
    /// The language's own name, as shown to the player.
    /// </summary>
    public string LanguageValue
    {
        get { return Text(rowIds.HEADER_VALUE, language); }
    }

    public bool IsUnicode
    {
        get { return Text(rowIds.HEADER_VALUE_3, language) == "1"; }
    }

    public static bool IsRTL
    {
        get { return Instance.Text(rowIds.HEADER_VALUE_4, Instance.language) == "1"; }
    }

    protected override void Awake()
    {
        base.Awake();
        if (Instance != this)
        {
            return;
        }
        List<Dictionary<string, string>> rows = WelrinorJsonConvert.Deserialize<List<Dictionary<string, string>>>(Resources.Load<TextAsset>("Localization").text);
        Localization.Instance.Rows = rows.ConvertAll(row => new LocalizationRow(row));

        string device = Languages().FirstOrDefault(code => Text(rowIds.HEADER_UNITY_CODE, code) == Application.systemLanguage.ToString());
        string saved = PlayerPrefs.GetString(LANGUAGE_KEY, device ?? ENGLISH);
        language = Languages().Contains(saved) ? saved : ENGLISH;
    }

    public bool IsEnglish()
    {
        return language == ENGLISH;
    }

    /// <summary>
    /// The language codes that the sheet has columns for.
    /// </summary>
    private IEnumerable<string> Languages()
    {
        return Localization.Instance.GetRow(rowIds.HEADER_CODE).ColumnNames.Where(column => column != "Id");
    }

    /// <summary>
    /// Switches to a language the sheet has, saves the choice and tells every listener.
    /// </summary>
    public void SetLanguage(string code)
    {
        if (!Languages().Contains(code))
        {
            WelrinorLog.Error("Unknown language: " + code);
            return;
        }
        language = code;
        PlayerPrefs.SetString(LANGUAGE_KEY, code);
        LanguageChanged();
    }

    private string Text(rowIds id, string column)
    {
        return Localization.Instance.GetRow(id).GetStringData(column);
    }

    public static string Get(rowIds id)
    {
        string text = Instance.Text(id, Instance.language);
        if (string.IsNullOrEmpty(text))
        {
            text = Instance.Text(id, ENGLISH);
        }
        return string.IsNullOrEmpty(text) ? id.ToString() : text;
    }

    public static string GetFmt(rowIds id, params object[] args)
    {
        return string.Format(Get(id), args);
    }
}
