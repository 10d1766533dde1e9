using UnityEngine;


/// <summary>
/// Entering checks the tourney status, then opens the name-change popup and hides this welcome
/// popup.
/// </summary>
public class TourneyWelcomPopupView : EverActivePopup {
	public NameChangeView NameChangePopup;
	public TourneyButton TourneyButton;
	public void OnEnterClick () {
		TourneyButton.CheckTourneyStatus();
		ShowEnterNamePopup();
	}

	void ShowEnterNamePopup() {
		NameChangePopup.Show();
		Hide();
	}

}
