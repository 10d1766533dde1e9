/*
 * Runs the tournament popup. On start and on each Show it fills the profile panel from the tourney
 * manager's current or previous season data, then asks the manager for all leaderboards. Results
 * come back through static refresh events that are subscribed while the component is enabled. Each
 * handler passes its rows to UpdateLeaderboard, which reuses or clones row views and styles each
 * row in SetLeaderboardItem. For the league board, the local player's row is copied into a
 * separate clamped item, and its rank is handed to the scroll clamp. Tab buttons change the
 * header, move the transition to that tab and send analytics events, while last season data is
 * pulled directly when its tab opens.
 */
using Welrinor;
using Welrinor.Dalmelix.API;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TourneyPopup : EverActivePopup
{
    /// <summary>
    /// Raised with true whenever any row's status is up or down. Its default empty handler means
    /// invoking it never meets a null delegate, even when nothing has subscribed.
    /// </summary>
    public static event Action<bool> RankStatusChanged = a => { };

    private enum CurrentPanel
    {
        Profile = 0,
        League = 1,
        Global = 2,
        Country = 3,
        Premium = 4,
        LastSeason = 5,
    }

    /// <summary>
    /// Receives the local player's league rank and is allowed to clamp once league rows arrive.
    /// </summary>
    public ScrollRectClamp LeagueLBClampRect;
    public WelrinorText TourneyHeader;
    public WelrinorText CurrentRank;
    public WelrinorText TotalStars;
    public WelrinorText BestRank;
    /// <summary>
    /// Separate row that mirrors the local player's league row, so the player's own name, rank,
    /// stars and icons can be shown apart from the list.
    /// </summary>
    public TourneyItemView ClampedItem;

    bool ToggleTest = false;
    /// <summary>
    /// Each item reference is a template row. New rows are cloned from it and placed under the same
    /// parent, so the template's parent is the list container.
    /// </summary>
    public TourneyItemView LeagueItemReference;
    public TourneyItemView GlobalItemReference;
    public TourneyItemView CountryItemReference;

    public TourneyItemView PremiumItemReference;
    public TourneyItemView LastSeasonItemReference;
    public GameObject RegisterForTourneyPopup;
    public GameObject NoLastSeasonDataPopup;

    public GameObject TourneyInfoUI;
    public ProfileChangeView PlayerAvtaarPopup;
    public NameChangeView PlayerNameChangePopup;
    public Sprite GoldMedal;
    public Sprite SilverMedal; 
    public Sprite BronzeMedal;
    public Sprite RankUp;
    public Sprite RankDown;
    public Sprite RankSame;
    public Sprite GoldChestBase;
    public Sprite SilverChestBase;
    public Sprite BronzeChestBase;
    public Sprite NormalChestBase;

    public WelrinorText PlayerName;
    public UnityEngine.UI.Image PlayerAvtaarImage;
    public UnityEngine.UI.Image PlayerProfileAvtaarImage;
    public UnityEngine.UI.Image PlayerProfileBGImage;
    public UnityEngine.UI.Image HueBG;
    public GameObject OfflinePopup;
    public GameObject LeagueParent;
    public GameObject GlobalParent;
    public GameObject CountryParent;
    public GameObject PremiumParent;
    public GameObject LastSeasonParent;

    /// <summary>
    /// Pools of row views, one per board. They grow as longer boards arrive and are never shrunk;
    /// surplus rows are only deactivated.
    /// </summary>
    List<TourneyItemView> LeagueLeaderboardView;
    List<TourneyItemView> GlobalLeaderboardView;
    List<TourneyItemView> CountryLeaderboardView;
    List<TourneyItemView> PremiumLeaderboardView;
    List<TourneyItemView> LastSeasonLeaderboardView;
    public TourneyUITransitions TourneyUITransitions;
    public TweenMe BottomBarTween;

    // Use this for initialization
    void Start()
    {
        if (DalmelixTourneyManager.Instance.IsTourneyEnable)
        {
            // The lists are created only when the tourney is enabled, and UpdateLeaderboard reads
            // them, so they must exist before any refresh event is handled.
            LeagueLeaderboardView = new List<TourneyItemView>();
            GlobalLeaderboardView = new List<TourneyItemView>();
            CountryLeaderboardView = new List<TourneyItemView>();
            PremiumLeaderboardView = new List<TourneyItemView>();
            LastSeasonLeaderboardView = new List<TourneyItemView>();
            SetProfile();
        }
    }

    /// <summary>
    /// Avatars are chosen in this order: the current data when its profile id was updated, then the
    /// previous season's data, then the first avatar in the list. Names follow a similar order and
    /// end with a random name.
    /// </summary>
    private void SetProfile()
    {
        if(DalmelixTourneyManager.Instance.LocalTourneyData.IsProfileIdUpdated)
        {
            ProfileChangeView.Avtaar avtaar = PlayerAvtaarPopup.GetAvtarFromId(DalmelixTourneyManager.Instance.LocalTourneyData.PlayerProfileId);
            PlayerAvtaarImage.sprite = avtaar.Sprite;
            PlayerProfileAvtaarImage.sprite = avtaar.Sprite;
            // The avatar colour is reused with alpha forced to 1, so the background is always
            // opaque whatever alpha the avatar stores.
            HueBG.color = new Color(avtaar.Color.r, avtaar.Color.g, avtaar.Color.b, 1.0f);
            PlayerProfileBGImage.color = new Color(avtaar.Color.r, avtaar.Color.g, avtaar.Color.b, 1.0f);
            PlayerAvtaarPopup.SetSelectionID(avtaar.Id);
        }
        else if(DalmelixTourneyManager.Instance.PreviousLocalTourneyData != null)
        {
            ProfileChangeView.Avtaar avtaar = PlayerAvtaarPopup.GetAvtarFromId(DalmelixTourneyManager.Instance.PreviousLocalTourneyData.PlayerProfileId);
            PlayerAvtaarImage.sprite = avtaar.Sprite;
            PlayerProfileAvtaarImage.sprite = avtaar.Sprite;
            HueBG.color = new Color(avtaar.Color.r, avtaar.Color.g, avtaar.Color.b, 1.0f);
            PlayerProfileBGImage.color = new Color(avtaar.Color.r, avtaar.Color.g, avtaar.Color.b, 1.0f);
            PlayerAvtaarPopup.SetSelectionID(avtaar.Id);
        }
        else
        {
            // In this fallback only the sprites change. The hue colours and the popup selection
            // keep whatever they held before.
            PlayerAvtaarImage.sprite = PlayerAvtaarPopup.PlayerProfileAvtaars[0].Sprite;
            PlayerProfileAvtaarImage.sprite = PlayerAvtaarImage.sprite;
        }
        
        if(DalmelixTourneyManager.Instance.LocalTourneyData.PlayerName != null)
        {
            PlayerName.Set(DalmelixTourneyManager.Instance.LocalTourneyData.PlayerName);
        }
        else if (DalmelixTourneyManager.Instance.PreviousLocalTourneyData != null && DalmelixTourneyManager.Instance.PreviousLocalTourneyData.PlayerName != null)
        {
            PlayerName.Set(DalmelixTourneyManager.Instance.PreviousLocalTourneyData.PlayerName);
        }
        else
        {
            PlayerName.Set(RandomNameUtil.GetRandomName());
        }
        // Writing the shown name back means the league rows and the clamped item later use the
        // same name, including a randomly generated one.
        DalmelixTourneyManager.Instance.LocalTourneyData.PlayerName = PlayerName.Get();

        if (DalmelixTourneyManager.Instance.LocalTourneyData != null)
        {
            CurrentRank.Set(DalmelixTourneyManager.Instance.LocalTourneyData.CurrenLeagueRank.ToString());
            BestRank.Set(DalmelixTourneyManager.Instance.LocalTourneyData.BestLeagueRank.ToString());
            TotalStars.Set(DalmelixTourneyManager.Instance.LocalTourneyData.TotalStar.ToString());
        }
        PlayerAvtaarPopup.Initialize();
    }

    /// <summary>
    /// Each handler is removed before it is added, so enabling the popup again never leaves a
    /// handler subscribed twice and boards are not rebuilt twice per event.
    /// </summary>
    void OnEnable()
    {
        DalmelixTourneyManager.CountryTourneyLeaderboardRefresh -= OnCountryLeaderboardRefresh;
        DalmelixTourneyManager.CountryTourneyLeaderboardRefresh += OnCountryLeaderboardRefresh;
        DalmelixTourneyManager.GlobalTourneyLeaderboardRefresh -= OnGlobalLeaderboardRefresh;
        DalmelixTourneyManager.GlobalTourneyLeaderboardRefresh += OnGlobalLeaderboardRefresh;
        DalmelixTourneyManager.LeagueLeaderboardRefresh -= OnLeagueLeaderboardRefresh;
        DalmelixTourneyManager.LeagueLeaderboardRefresh += OnLeagueLeaderboardRefresh;
        DalmelixTourneyManager.PremiumLeaderboardRefresh -= OnPremiumLeaderboardRefresh;
        DalmelixTourneyManager.PremiumLeaderboardRefresh += OnPremiumLeaderboardRefresh;
    }
    /// <summary>
    /// Unsubscribing while disabled means refreshes that arrive while the popup is off are not
    /// applied. They show up on the next Show, which requests all boards again.
    /// </summary>
    void OnDisable()
    {
        DalmelixTourneyManager.CountryTourneyLeaderboardRefresh -= OnCountryLeaderboardRefresh;
        DalmelixTourneyManager.GlobalTourneyLeaderboardRefresh -= OnGlobalLeaderboardRefresh;
        DalmelixTourneyManager.LeagueLeaderboardRefresh -= OnLeagueLeaderboardRefresh;
        DalmelixTourneyManager.PremiumLeaderboardRefresh -= OnPremiumLeaderboardRefresh;
    }

    /// <summary>
    /// League rows are shown only when the player has an ongoing league id. Otherwise the rows are
    /// ignored and the register prompt is shown instead.
    /// </summary>
    void OnLeagueLeaderboardRefresh(List<LeaderboardTuple> lt)
    {
        if (DalmelixTourneyManager.Instance.LocalTourneyData.OnGoingTourneyLeagueId != null)
        {
            UpdateLeaderboard(lt, LeagueLeaderboardView, LeagueItemReference, TourneyType.LEAGUE);
            LeagueLBClampRect.CanClamp = true;
            HideRegisterForTourneyPopup();
        }
        else
        {
            ShowRegisterForTourneyPopup();
        }
    }

    /// <summary>
    /// Unlike the other boards, last season data is read synchronously from the manager instead of
    /// arriving by event. A null list means there is nothing to show.
    /// </summary>
    void OnLastSeasonLeaderboardRefresh()
    {
        List<LeaderboardTuple> lt = DalmelixTourneyManager.Instance.GetLastSeasonLeaderboard();
        if (lt != null)
        {
            NoLastSeasonDataPopup.SetActive(false);
            // The LEAGUE type makes UpdateLeaderboard run its clamped-item step after filling the
            // last season rows.
            UpdateLeaderboard(lt, LastSeasonLeaderboardView, LastSeasonItemReference, TourneyType.LEAGUE);
        }
        else
        {
            NoLastSeasonDataPopup.SetActive(true);
        }
    }
    public void GetTestLastSeason()
    {
        List<LeaderboardTuple> lt = DalmelixTourneyManager.Instance.GetTestLastSeason();
        if (lt != null)
        {
            NoLastSeasonDataPopup.SetActive(false);
            UpdateLeaderboard(lt, LastSeasonLeaderboardView, LastSeasonItemReference, TourneyType.LEAGUE);
        }
        else
        {
            NoLastSeasonDataPopup.SetActive(true);
        }
    }
    void OnGlobalLeaderboardRefresh(List<LeaderboardTuple> lt)
    {
        UpdateLeaderboard(lt, GlobalLeaderboardView, GlobalItemReference, TourneyType.GLOBAL);
    }
    void OnCountryLeaderboardRefresh(List<LeaderboardTuple> lt)
    {
        UpdateLeaderboard(lt, CountryLeaderboardView, CountryItemReference, TourneyType.COUNTRY);
    }
    void OnPremiumLeaderboardRefresh(List<LeaderboardTuple> lt)
    {
        UpdateLeaderboard(lt, PremiumLeaderboardView, PremiumItemReference, TourneyType.PREMIUM);
    }

    /// <summary>
    /// Rows are filled in order from the tuples. Existing views are reused, missing ones are cloned
    /// from cloneReference, and leftover views are hidden. For example, 5 tuples with 3 pooled
    /// views reuse 3 and clone 2, while a later 2-tuple board hides views 2 to 4.
    /// </summary>
    public void UpdateLeaderboard(List<LeaderboardTuple> leaderboardTuples, List<TourneyItemView> leaderboardView, TourneyItemView cloneReference, TourneyType tourneyType)
    {
        int i = 0;

        // A null tuple list skips the loop and leaves i at 0, so the following loop hides every
        // pooled view.
        for (; leaderboardTuples != null && i < leaderboardTuples.Count; i++)
        {
            if (i < leaderboardView.Count)
            {
                SetLeaderboardItem(leaderboardTuples[i], leaderboardView[i], i);
            }
            else
            {
                TourneyItemView tmp = Instantiate(cloneReference);
                // Passing false to SetParent keeps the clone's local layout values instead of
                // preserving its world position under the new parent.
                tmp.transform.SetParent(cloneReference.transform.parent, false);
                leaderboardView.Add(tmp);
                SetLeaderboardItem(leaderboardTuples[i], tmp, i);
            }
        }
        for (int j = i; j < leaderboardView.Count; j++)
        {
            leaderboardView[j].gameObject.SetActive(false);
        }
        
        if (tourneyType == TourneyType.LEAGUE)
        {
            // The player's row is located by matching RankVal against the stored league rank, not
            // by player id. The search always runs over LeagueLeaderboardView.
            int clampedRank = DalmelixTourneyManager.Instance.LocalTourneyData.CurrenLeagueRank;
            LeagueLBClampRect.Rank = clampedRank;
            TourneyItemView foundItem = LeagueLeaderboardView.Find(x => x.RankVal == clampedRank);

            if (foundItem != null)
            {
                // Nothing in the clamped item is copied when no pooled row carries that rank, so
                // it keeps its previous contents.
                ClampedItem.Name.Set(DalmelixTourneyManager.Instance.LocalTourneyData.PlayerName);
                ClampedItem.Rank.Set(foundItem.RankVal.ToString());
                ClampedItem.Star.Set(foundItem.ScoreVal.ToString());
                ClampedItem.DisplayImage.sprite = foundItem.DisplayImage.sprite;
                ClampedItem.HueBG.color = foundItem.HueBG.color;
                ClampedItem.Country.sprite = foundItem.Country.sprite;
                ClampedItem.Medal.sprite = foundItem.Medal.sprite;
                // The medal's visibility is copied along with its sprite, so the clamped item
                // matches whether the found row shows a medal or a number.
                ClampedItem.Medal.gameObject.SetActive(foundItem.Medal.IsActive());
                ClampedItem.TreasureBase.sprite = foundItem.TreasureBase.sprite;
            }
        }           
    }

    /// <summary>
    /// The rank argument is the zero-based position in the list. Positions 0, 1 and 2 become gold,
    /// silver and bronze, and everything else shows position plus one.
    /// </summary>
    void SetLeaderboardItem(LeaderboardTuple data, TourneyItemView itemView, int rank)
    {
        // Any failure on a row is logged and the row is left unactivated, so one bad entry never
        // stops the rest of the list.
        try
        {
            // The display name falls back to the player id when there is no player data or no
            // name.
            itemView.SetAttributes(data.PlayerData !=null && data.PlayerData.Name != null ? data.PlayerData.Name : data.PlayerId, data.Score);
            // Medal rows show no number, but the player's row is still found by its rank.
            itemView.RankVal = rank + 1;

            if (rank == 0)
            {
                itemView.SetMedal(GoldMedal);
                itemView.TreasureBase.sprite = GoldChestBase;
                // The chest scale steps down from 1.3 to 1.2 to 1.1 across the three medal rows.
                // Other rows reset it to 1, which matters because pooled views keep their scale
                // from earlier boards.
                itemView.TreasureBase.transform.localScale = 1.3f * Vector3.one;
            }
            else if (rank == 1)
            {
                itemView.SetMedal(SilverMedal);
                itemView.TreasureBase.sprite = SilverChestBase;
                itemView.TreasureBase.transform.localScale = 1.2f * Vector3.one;
            }
            else if (rank == 2)
            {
                itemView.SetMedal(BronzeMedal);
                itemView.TreasureBase.sprite = BronzeChestBase;
                itemView.TreasureBase.transform.localScale = 1.1f * Vector3.one;
            }
            else
            {
                itemView.SetRank(rank + 1);
                itemView.TreasureBase.sprite = NormalChestBase;
                itemView.TreasureBase.transform.localScale = Vector3.one;
            }

            // The local player's row is drawn with a fully opaque background, and other rows are
            // drawn at 0.25 alpha. The stored name is also used for the local row, which overrides
            // the name set above.
            if (data.PlayerId == DalmelixTourneyManager.Instance.LocalTourneyData.PlayerId)
            {
                Color color = itemView.BGImage.color;
                itemView.BGImage.color = new Color(color.r, color.g, color.b, 1.0f);
                itemView.Name.Set(DalmelixTourneyManager.Instance.LocalTourneyData.PlayerName);
            }
            else
            {
                Color color = itemView.BGImage.color;
                itemView.BGImage.color = new Color(color.r, color.g, color.b, 0.25f);
            }

            // Flag sprites are loaded by the lowercased country code. A null country leaves only
            // the folder prefix, and any lookup that finds no sprite falls back to the generic
            // country flag.
            Sprite country = Resources.Load<Sprite>("Flags/" + data.Country?.ToLower());
            if (country != null)
            {
                itemView.Country.sprite = country;
            }
            else
            {
                itemView.Country.sprite = Resources.Load<Sprite>("Flags/Country");
            }

            // Without player data, the avatar image and hue keep whatever a pooled view showed
            // before.
            if (data.PlayerData != null)
            {
                ProfileChangeView.Avtaar avtarData = PlayerAvtaarPopup.GetAvtarFromId(data.PlayerData.AvtaarId);
                itemView.DisplayImage.sprite = avtarData.Sprite;
                itemView.HueBG.color = avtarData.Color;
            }


            if (data.PlayerId != null)
            {
                // The status is looked up using the item view's own tourney type, not the
                // tourneyType passed to UpdateLeaderboard.
                SetRankStatus(DalmelixTourneyManager.Instance.GetPlayerRankStatus(data.PlayerId, itemView.TourneyType), itemView.RankStatus);
                // The clamped item's status icon is the player's own row's.
                if (data.PlayerId == DalmelixTourneyManager.Instance.LocalTourneyData.PlayerId)
                {
                    ClampedItem.RankStatus.sprite = itemView.RankStatus.sprite;
                }
            }

            // A row is activated only after every step above succeeds, so a row that throws stays
            // in whatever active state it had.
            itemView.gameObject.SetActive(true);
        }
        catch (Exception ex)
        {
            Debug.LogError("Handled Error :" + ex.Message);
        }

    }

    /// <summary>
    /// Up and down statuses both raise RankStatusChanged(true) before the icon is set. No-change
    /// and unknown both show the same icon and raise nothing.
    /// </summary>
    void SetRankStatus(RankStatus rankStatus, UnityEngine.UI.Image rankStatusImage)
    {
        try
        {
            if (rankStatus!=RankStatus.NO_CHANGE && rankStatus != RankStatus.UNKNOWN)
            {
                RankStatusChanged(true);
            }

            switch (rankStatus)
            {
                case RankStatus.DOWN:
                    rankStatusImage.sprite = RankDown;
                    break;
                case RankStatus.UP:
                    rankStatusImage.sprite = RankUp;
                    break;
                case RankStatus.NO_CHANGE:
                    rankStatusImage.sprite = RankSame;
                    break;
                case RankStatus.UNKNOWN:
                    rankStatusImage.sprite = RankSame;
                    break;
            }
        }
        catch
        {
            Debug.LogWarning("no sprite found for rank status");
        }

    }

    /// <summary>
    /// These request methods only trigger fetches. Their results arrive through the refresh events
    /// subscribed in OnEnable.
    /// </summary>
    void GetGlobalLeaderboard()
    {
        DalmelixTourneyManager.Instance.GetTourneyLeaderboard();
    }

    void GetLeagueLeaderboard()
    {
        DalmelixTourneyManager.Instance.GetLeagueLeaderboard();
    }

    void GetCountryLeaderboard()
    {
        DalmelixTourneyManager.Instance.GetCountryLeaderboard();
    }

    void GetPremiumLeaderboard()
    {
        DalmelixTourneyManager.Instance.GetPremiumLeaderboard();
    }

    /// <summary>
    /// ResetDefaults hides the clamped item first. Only the league tab shows it again, and only
    /// when the player is in a league, where the register prompt is hidden as well.
    /// </summary>
    public void OnLeagueButtonClick()
    {
        ResetDefaults();
        if (DalmelixTourneyManager.Instance.LocalTourneyData.OnGoingTourneyLeagueId != null)
        {
            HideRegisterForTourneyPopup();
            this.ClampedItem.gameObject.SetActive(true);
        }
        else
        {
            ShowRegisterForTourneyPopup();
            this.ClampedItem.gameObject.SetActive(false);
        }
        TourneyHeader.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_TOURNEY_LEAGUE));
        LeagueParent.gameObject.SetActive(true);
        TourneyUITransitions.MoveUITo(TourneyUITransitions.Tab.League);
        WelrinorGoogleAnalytics.Instance.SendEventHit("TourneyButton", "TourneyLeague", string.Empty);
        WelrinorFire.WelrinorFirebaseAnalytics.SendButtonHit("TourneyLeague", "MapButton");
    }

    public void OnGlobalButtonClick()
    {

        ResetDefaults();
        TourneyHeader.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_TOURNEY_GLOBAL));
        GlobalParent.gameObject.SetActive(true);
        TourneyUITransitions.MoveUITo(TourneyUITransitions.Tab.Global);
        WelrinorGoogleAnalytics.Instance.SendEventHit("TourneyButton", "TourneyGlobal", string.Empty);
        WelrinorFire.WelrinorFirebaseAnalytics.SendButtonHit("TourneyGlobal", "MapButton");
    }

    public void OnCountryButtonClick()
    {

        ResetDefaults();
        TourneyHeader.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_TOURNEY_COUNTRY));
        TourneyUITransitions.MoveUITo(TourneyUITransitions.Tab.Country);
        WelrinorGoogleAnalytics.Instance.SendEventHit("TourneyButton", "TourneyCountry", string.Empty);
        WelrinorFire.WelrinorFirebaseAnalytics.SendButtonHit("TourneyCountry", "MapButton");
    }

    public void OnPremiumButtonClick()
    {

        ResetDefaults();
        TourneyHeader.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_TOURYEY_VIP));
        TourneyUITransitions.MoveUITo(TourneyUITransitions.Tab.Premium);
        WelrinorGoogleAnalytics.Instance.SendEventHit("TourneyButton", "TourneyPremium", string.Empty);
        WelrinorFire.WelrinorFirebaseAnalytics.SendButtonHit("TourneyPremium", "MapButton");
    }

    public void OnPlayerProfileClick()
    {
        ResetDefaults();
        TourneyHeader.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_TOURNEY_PROFILE));
        TourneyUITransitions.MoveUITo(TourneyUITransitions.Tab.Profile);
        WelrinorGoogleAnalytics.Instance.SendEventHit("TourneyButton", "TourneyProfile", string.Empty);
        WelrinorFire.WelrinorFirebaseAnalytics.SendButtonHit("TourneyProfile", "MapButton");
    }

    public void OnPlayerNameEditClick()
    {
        PlayerNameChangePopup.Show();
    }

    public void OnInfoClick()
    {
        TourneyInfoUI.SetActive(true);
        TourneyInfoUI.GetComponent<PlaneTweener>().Show();
    }
    public void OnInfoClose()
    {
        TourneyInfoUI.GetComponent<PlaneTweener>().CloseDisable();
    }

    /// <summary>
    /// The header and tab change before the data is read, so the no-data prompt appears over the
    /// last season tab.
    /// </summary>
    public void OnLastSeasonClick()
    {
        TourneyUITransitions.MoveUITo(TourneyUITransitions.Tab.LastSeason);
        TourneyHeader.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_TOURNEY_LAST_SEASON));
        OnLastSeasonLeaderboardRefresh();
    }

    void ShowRegisterForTourneyPopup()
    {
        RegisterForTourneyPopup.SetActive(true);
    }

    void HideRegisterForTourneyPopup()
    {
        RegisterForTourneyPopup.SetActive(false);
    }

    /// <summary>
    /// Every tab button except last season calls this, so the clamped item is visible only on the
    /// league tab.
    /// </summary>
    void ResetDefaults()
    {
        this.ClampedItem.gameObject.SetActive(false);
    }
    /// <summary>
    /// The base Show runs first, and then the profile is refreshed and all boards are requested.
    /// The register and offline prompts are only switched on here; the league handlers and the
    /// league button hide the register prompt again.
    /// </summary>
    public new void Show()
    {
        base.Show();
        SetProfile();
        GetAllLeaderboards();

        if (DalmelixTourneyManager.Instance.LocalTourneyData.OnGoingTourneyLeagueId == null)
        {
            ShowRegisterForTourneyPopup();
        }
        if (WelrinorReachability.Instance.IsOffline)
        {
            OfflinePopup.SetActive(true);
        }

        BottomBarTween.Show();
    }

    void GetAllLeaderboards()
    {
        DalmelixTourneyManager.Instance.GetAllLeaderboards();
    }

    /// <summary>
    /// The base popup hides first, then the bottom bar tween closes, mirroring the order in Show.
    /// </summary>
    public new void Hide()
    {
        base.Hide();
        BottomBarTween.Close();
    }

    /// <summary>
    /// The manager's stub flag is set from the negated ToggleTest, and the whole tourney is then
    /// refreshed.
    /// </summary>
    public void TestTourneyStub()
    {
        DalmelixTourneyManager.Instance.TestFromStub = !ToggleTest;
        DalmelixTourneyManager.Instance.RefreshTourney();
    }
}
