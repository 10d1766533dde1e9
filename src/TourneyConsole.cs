/*
 * Debug console that turns UI input fields into tourney requests and prints each response as JSON.
 * Each button method clears the output, builds a fresh TourneyRequest named "WelrinorTest" with
 * one operation, and sends it through the DalmelixTourneyManager singleton. Results arrive through
 * the manager's static OnTourneyResponse event.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;
using Welrinor.Dalmelix;
using Welrinor.Dalmelix.API;

public class TourneyConsole : MonoBehaviour
{
    public InputField PlayerId;

    public InputField PlayerName;

    public InputField Level;

    public InputField Score;

    public InputField Skill;

    public InputField TourneyId;

    public InputField LeagueId;

    public InputField Country;

    public Text OutputText;

    private TourneyRequest tr;

    public void Start()
    {

    }

    /// <summary>
    /// The event is static and would keep this handler, so OnDisable removes it to stop a disabled
    /// console from receiving responses.
    /// </summary>
    public void OnEnable()
    {
        DalmelixTourneyManager.OnTourneyResponse += HandleResponse;
    }

    public void OnDisable()
    {
        DalmelixTourneyManager.OnTourneyResponse -= HandleResponse;
    }

    /// <summary>
    /// The parameter hides the tr field, so here tr is the response, not the last request.
    /// </summary>
    private void HandleResponse(TourneyResponse tr)
    {
        OutputText.text = tr.ToJson();
    }

    public void ClearText()
    {
        OutputText.text = string.Empty;
    }


    public void PostScore()
    {
        ClearText();
        tr = new TourneyRequest("WelrinorTest");
        // Premium is false, and the score entry uses the Level text as its key with a fixed value
        // of 3; the Score field is not read.
        TourneyInstanceForScore tourneyScore = new TourneyInstanceForScore(TourneyId.text, LeagueId.text, PlayerId.text, false, Country.text,
            new PlayerData(2, PlayerName.text), new ScoreFormat().AddScore(Level.text, 3));

        tr.AddTourneyScore(tourneyScore);

        WelrinorSingleton<DalmelixTourneyManager>.Instance.SendRequest(tr);
    }

    public void TourneyInfo()
    {
        ClearText();
        tr = new TourneyRequest("WelrinorTest");
        tr.AddTourneyInfo(new TourneyInfo(true));

        WelrinorSingleton<DalmelixTourneyManager>.Instance.SendRequest(tr);
    }

    public void GetLeague()
    {
        ClearText();
        tr = new TourneyRequest("WelrinorTest");
        tr.AddGetLeague(new TourneyAndPlayer(TourneyId.text, PlayerId.text));
        WelrinorSingleton<DalmelixTourneyManager>.Instance.SendRequest(tr);
    }

    public void SignUP()
    {
        ClearText();
        tr = new TourneyRequest("WelrinorTest");

        // int.Parse throws on an empty or non-numeric Skill field, after the output is cleared but
        // before anything is sent.
        tr.AddTourneySignupDetails(new TourneySignUpDetials(TourneyId.text, PlayerId.text, Country.text, new CustomSkill(int.Parse(Skill.text))));

        WelrinorSingleton<DalmelixTourneyManager>.Instance.SendRequest(tr);
    }
}
