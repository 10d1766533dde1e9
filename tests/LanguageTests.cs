/*
 * Checks the localization layer through TextStrings and the components that react to the language.
 * It covers row lookup with English fallback, rejection of unknown language codes and row keys,
 * the saved choice winning over the device language, objects and labels that switch with the
 * language, margin and colour rules for Arabic and unicode text, and the typing animation over a
 * list of rows. Most facts call SetLanguage and read the result with no Run in between, so they
 * expect the change to reach listeners at once.
 */
using System.Linq;
using Google2u;
using TMPro;
using UnityEngine;
using Xunit;
using rowIds = Google2u.Localization.rowIds;

public class LanguageTests : EngineTest
{
    [Fact]
    public void TextStringsReadsTheRowsInTheChosenLanguageAndFallsBackToEnglish()
    {
        Assert.Equal("Play", TextStrings.Get(rowIds.ID_PLAY));
        // GetFmt fills the row's format slot with its arguments, so the count 9 appears in the
        // finished sentence.
        Assert.Equal("Added 9 balls!", TextStrings.GetFmt(rowIds.ID_ADDED_BALLS, 9));
        Assert.False(TextStrings.IsRTL);

        // "AR" is the Arabic code in these tests; the right-to-left and unicode flags both follow
        // from it.
        TextStrings.Instance.SetLanguage("AR");
        Assert.Equal("AR", TextStrings.Instance.LanguageCode);
        Assert.True(TextStrings.IsRTL);
        Assert.True(TextStrings.Instance.IsUnicode);
        // No Arabic text in this row: the English one is shown.
        Assert.Equal("Play", TextStrings.Get(rowIds.ID_PLAY));
    }

    [Fact]
    public void UnknownLanguageAndUnknownKeyAreReportedAndChangeNothing()
    {
        // An unknown code is logged and leaves English in place instead of throwing.
        TextStrings.Instance.SetLanguage("XX");
        Assert.True(TextStrings.Instance.IsEnglish());
        Assert.Contains("Error: Unknown language: XX", Engine.Log);

        // GetGenRow gives null for a name that does not parse as a rowIds member, and logs the
        // name.
        Assert.Null(Localization.Instance.GetGenRow("ID_NOT_A_KEY"));
        Assert.Contains("Error: ID_NOT_A_KEY is not a member of the rowIds enumeration.", Engine.Log);
    }

    [Fact]
    public void LanguageComesFromTheSavedChoiceElseTheDevice()
    {
        Application.systemLanguage = SystemLanguage.Arabic;
        // With nothing saved yet, the code is taken from Application.systemLanguage.
        Assert.Equal("AR", TextStrings.Instance.LanguageCode);
        TextStrings.Instance.SetLanguage("EN");
        // Pausing writes PlayerPrefs to disk, so the EN choice is still there after the engine
        // reset below.
        Engine.Pause(true);

        Engine.Reset(dataPath);
        Application.systemLanguage = SystemLanguage.Arabic;
        // The device still reports Arabic, but the saved EN wins.
        Assert.Equal("EN", TextStrings.Instance.LanguageCode);
    }

    [Fact]
    public void LanguageGatedObjectsFollowTheLanguage()
    {
        TextStrings strings = TextStrings.Instance;
        GameObject english = Build<EnglishOnly>().gameObject;
        GameObject other = Build<NonEnglishOnly>().gameObject;
        // EnglishOnly objects are active only in English and NonEnglishOnly objects only in other
        // languages; both keep following later SetLanguage calls.
        Assert.True(english.activeSelf);
        Assert.False(other.activeSelf);

        strings.SetLanguage("AR");
        Assert.False(english.activeSelf);
        Assert.True(other.activeSelf);

        strings.SetLanguage("EN");
        Assert.True(english.activeSelf);
        Assert.False(other.activeSelf);
    }

    [Fact]
    public void CurrentLanguageLabelFollowsTheLanguage()
    {
        var label = Build<CurrentLanguage>();
        // One short frame lets the label write its first text before it is read.
        Run(0.05f);
        Assert.Equal("English", label.Get());

        TextStrings.Instance.SetLanguage("AR");
        Assert.Equal("العربية", label.Get());
    }

    [Fact]
    public void ArabicTextGetsATopMargin()
    {
        var go = new GameObject("label");
        // The object stays inactive until all three components are added, so their enable code
        // finds its neighbours.
        go.SetActive(false);
        var tmp = go.AddComponent<TextMeshProUGUI>();
        var text = go.AddComponent<WelrinorText>();
        go.AddComponent<TextPositionControl>();
        go.SetActive(true);
        Assert.Equal(Vector4.zero, tmp.margin);

        TextStrings.Instance.SetLanguage("AR");
        text.Set("مرحبا");
        // After text is set in Arabic, TextPositionControl moves the top margin by -28; in English
        // the margin returns to zero.
        Assert.Equal(new Vector4(0, -28, 0, 0), tmp.margin);

        TextStrings.Instance.SetLanguage("EN");
        text.Set("Hello");
        Assert.Equal(Vector4.zero, tmp.margin);
    }

    [Fact]
    public void UnicodeLanguagesGetTheirOwnTextColor()
    {
        // The language is set before the controller is enabled, and its colours are set while the
        // object is inactive, so its first update already sees Arabic.
        TextStrings.Instance.SetLanguage("AR");
        var go = new GameObject("label");
        go.SetActive(false);
        var tmp = go.AddComponent<TextMeshProUGUI>();
        var controller = go.AddComponent<UnicodeFontColorController>();
        Set(controller, "normalColor", Color.white);
        Set(controller, "unicodeColor", Color.red);
        go.SetActive(true);
        Run(0.05f);
        Assert.Equal(Color.red, tmp.color);
    }

    [Fact]
    public void AnimateG2UTextsTypesEachRowThenMovesToTheNext()
    {
        var texts = Build<AnimateG2UTexts>(("rowIds", new[] { rowIds.ID_PLAY, rowIds.ID_EXIT }));
        // The total leaves time for the first row to be typed in full, with 0.1 s to spare.
        Run(0.25f + 0.5f + 0.4f + 0.1f);
        Assert.Equal("Play", texts.Get());

        // Held for 2.5 s, erased in 0.5 s, then the next row is typed.
        Run(2.5f + 0.5f + 0.1f);
        // Partway into the second row only part of its text is shown.
        Assert.True(texts.Get().Length < TextStrings.Get(rowIds.ID_EXIT).Length);
        Run(2f);
        Assert.Equal(TextStrings.Get(rowIds.ID_EXIT), texts.Get());
        // The whole cycle must not log an error.
        Assert.Empty(Errors());
    }
}
