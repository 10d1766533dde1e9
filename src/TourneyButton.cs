/*
 * Map button that opens the TourneyPopup when the network is reachable and the tourney UI may be
 * shown, and opens the no-network popup otherwise. It tracks reachability through
 * WelrinorReachability events. It keeps itself active only while DalmelixTourneyManager allows the
 * tourney UI.
 */
using Welrinor;
using Welrinor.Dalmelix.API;
using UnityEngine;

public class TourneyButton : MonoBehaviour
{
    public TourneyPopup TourneyPopup;
    public GameObject NoNetworkPopup;
    public GameObject Notification;
    bool IsNetworkAvailable;
    public void OnEnable()
    {
        CheckNetwork();
        // Each handler is removed before it is added, so repeated enables never leave duplicate
        // subscriptions on these static events.
        WelrinorReachability.InternetAvailable -= OnNetworkEnable;
        WelrinorReachability.InternetNotAvailable -= OnNetworkDisable;
        WelrinorReachability.InternetAvailable += OnNetworkEnable;
        WelrinorReachability.InternetNotAvailable += OnNetworkDisable;

        TourneyPopup.RankStatusChanged -= Notify;
        TourneyPopup.RankStatusChanged += Notify;

        TourneyTimer.TourneyEnded -= OnTourneyEnd;
        TourneyTimer.TourneyEnded += OnTourneyEnd;
        // Checked last: a button it hides drops the handlers above in its OnDisable.
        CheckTourneyStatus();
    }
    /// <summary>
    /// Unsubscribes from the static events, so a disabled button receives no callbacks.
    /// </summary>
    public void OnDisable()
    {
        WelrinorReachability.InternetAvailable -= OnNetworkEnable;
        WelrinorReachability.InternetNotAvailable -= OnNetworkDisable;
        TourneyPopup.RankStatusChanged -= Notify;
        TourneyTimer.TourneyEnded -= OnTourneyEnd;
    }
    public void OnTourneyEnd() {
        Notify(true);
    }
    public void Notify(bool active) {
    }

    private void CheckNetwork()
    {
        if (WelrinorReachability.Instance.IsReachable)
        {
            IsNetworkAvailable = true;
        }
        else
        {
            IsNetworkAvailable = false;
        }
    }

    public void OnNetworkEnable()
    {
        IsNetworkAvailable = true;
    }

    public void OnNetworkDisable()
    {
        IsNetworkAvailable = false;
    }
    public void CheckTourneyStatus()
    {

        // Toggles this button's own GameObject. While CanShowTourneyUI is false the button stays
        // hidden until something else re-activates it.
        gameObject.SetActive(Welrinor.Dalmelix.API.DalmelixTourneyManager.Instance.CanShowTourneyUI());
    }

    public void Open()
    {
        // Requires both the flag kept by the events and a live IsReachable check, and if either is
        // false the no-network popup opens. A reachable network with the tourney UI unavailable
        // does nothing.
        if (IsNetworkAvailable && WelrinorReachability.Instance.IsReachable)
        {
            if (Welrinor.Dalmelix.API.DalmelixTourneyManager.Instance.CanShowTourneyUI())
            {
                TourneyPopup.Show();
                WelrinorGoogleAnalytics.Instance.SendEventHit("Button", "MapButtonClicked", "Tourney");
                WelrinorFire.WelrinorFirebaseAnalytics.SendButtonHit("MapTourney", "MapButton");
                Notify(false);
            }
        }
        else { NoNetworkPopup.SetActive(true); }
    }
    public void Close()
    {
    }
}
