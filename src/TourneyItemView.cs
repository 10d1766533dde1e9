/*
 * One leaderboard row. SetAttributes fills in the name and score, and SetRank shows a numeric rank
 * while SetMedal swaps it for a medal sprite, each hiding the other.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Welrinor.Dalmelix.API;

public class TourneyItemView : MonoBehaviour
{
    public WelrinorText Name;
    public WelrinorText Star;
    public Image Country;
    public Image RankStatus;
    public Image TreasureBase;
    public TourneyType TourneyType;
    public Image HueBG;
    public Image DisplayImage;
    public Image BGImage;
    public WelrinorText Rank;
    public Image Medal;
    [HideInInspector]
    public int RankVal;
    [HideInInspector]
    public int ScoreVal;
    [HideInInspector]
    public string NameVal;

    public void SetRank(int rank)
    {
        Rank.Set(rank.ToString());
        Medal.gameObject.SetActive(false);
        Rank.gameObject.SetActive(true);
        RankVal = rank;
    }
    /// <summary>
    /// Unlike SetRank, this leaves RankVal unchanged.
    /// </summary>
    public void SetMedal(Sprite medal)
    {
        Medal.sprite = medal;
        Medal.gameObject.SetActive(true);
        Rank.gameObject.SetActive(false);
    }

    /// <summary>
    /// The raw values are also kept in NameVal and ScoreVal, so they can be read without parsing
    /// the displayed text.
    /// </summary>
    internal void SetAttributes(string name, int score)
    {
        NameVal = name;
        ScoreVal = score;
        Name.Set(NameVal);
        Star.Set(ScoreVal.ToString());
    }
}
