/*
 * Drives the tourney popup's six-tab carousel. The horizontal scroll position snaps toward
 * SnapPosition, which holds one of six steps of 0.2. Swipes by mouse or the first touch are read
 * every LateUpdate. A left or right swipe moves one tab and tells TourneyPopup which tab is shown.
 * Any tab change also plays a sound, moves the button highlight, swaps button sprites and switches
 * between the normal and premium themes. A tourney-end event reveals the reward info until
 * CollectReward opens the reward popup.
 */
using System.Collections;
using System.Collections.Generic;
using Welrinor;
using UnityEngine;
using UnityEngine.UI;

public class TourneyUITransitions : MonoBehaviour {
	public Image PopupBG;
	public Image HeaderBG;
	public Image Engrave;
	public GameObject NormalFlakes;
	public GameObject PremiumFlakes;
	public GameObject NormalTextInfo;
	public GameObject PremiumTextInfo;
	public GameObject RewardTextInfo;
	public GameObject PremiumHeaderText;
	public GameObject NormalHeaderText;
	public Sprite PopupNormalBg;
	public Sprite PopupPremiumBg;
	public Sprite HeaderNormalBg;
	public Sprite HeaderPremiumBg;
	public Sprite EngraveNormalBg;
	public Sprite EngravePremium;

	[Space, Header("Button Transform")]
	public Transform ProfileB;
	public Transform LeagueB;
	public Transform GlobalB;
	public Transform CountryB;
	public Transform PremiumB;
	public Transform LastSeasonB;

	public Image ProfileButton;
	public Image LeagueButton;
	public Image GlobalButton;
	public Image CountryButton;
	public Image PremiumButton;
	public Image LastSeasonButton;

	public Sprite SquareNormal;
	public Sprite SquarePressed;
	public Sprite RoundNormal;
	public Sprite RoundPressed;

	public enum Tab { Profile, League, Global, Country, Premium, LastSeason };

	[Space]
	public float TransitionTime;
	[Space]
	public MovingQueue TabMovingQ;
	[Space]
	public MovingQueue ButtonHighlightMovingQ;

	/// <summary>
	/// Normalized horizontal scroll target: Profile 0, League 0.2, Global 0.4, Country 0.6, Premium
	/// 0.8, LastSeason 1.
	/// </summary>
	private float SnapPosition;
	private bool IsPanelChanged;

	public GameObject ScrollableContent;
	public ScrollRect ScrollRectToSnap;

	[Space]
	private bool OverScrollRect;
	private bool SwipeLeft;
	private bool SwipeRight;

	private Vector2 StartTouch;
	private Vector2 SwipeDelta;

	private bool IsDragging;
	public float SwipeStartThreshold;
	public float SwipeThreshold = 10f;
	private Vector2 TouchPosition = Vector2.zero;
	public Transform ProfileIcon;
	public Transform LeagueIcon;
	public Transform GlobalIcon;
	public Transform CountryIcon;
	public Transform PremiumIcon;
	public Transform LastSeasonIcon;
	/// <summary>
	/// Fetched in Awake from this GameObject and used to play the tab swap sound.
	/// </summary>
	AudioSource AudioSource;
	BaseManager.SFXUI SfxUI;
	public TourneyPopup TourneyPopup;
	public TourneyRewardPopupView TourneyRewardPopupView;

    void Awake () {
		SnapPosition = 0;
		AudioSource = GetComponent<AudioSource>();
    }

	private void OnEnable() {
		// Removing before adding keeps the handler registered only once, even after repeated
		// enables.
		TourneyTimer.TourneyEnded -= OnTourneyEnd;
		TourneyTimer.TourneyEnded += OnTourneyEnd;
	}

	private void OnDisable() {
		TourneyTimer.TourneyEnded -= OnTourneyEnd;
	}

    void LateUpdate () {
		SwipeCheck();
    }
    
	/// <summary>
	/// Shows the reward info when the tourney ends; CollectReward hides it again.
	/// </summary>
	private void OnTourneyEnd () {
		RewardTextInfo.SetActive(true);
	}

	public void CollectReward() {
		RewardTextInfo.SetActive(false);
		TourneyRewardPopupView.Show();
	}

    void Reset () {
		// Runs every frame while no drag is active, because SwipeCheck calls it then, so the
		// scroll eases in step by step. Example: with TransitionTime 0.2, each frame covers 20% of
		// the remaining gap to SnapPosition.
		ScrollRectToSnap.horizontalNormalizedPosition = Mathf.Lerp(ScrollRectToSnap.horizontalNormalizedPosition, SnapPosition, TransitionTime);
		// Clears the drag and direction state so a finished gesture cannot trigger a second tab
		// change.
		StartTouch = SwipeDelta = Vector2.zero;
		IsDragging = false;
		SwipeLeft = SwipeRight = false;
    }

	void MovePanelTo(float newPos) {
		SnapPosition = newPos;
	}

	/// <summary>
	/// A release is handled at the top of the frame, so ScrollOnSwipe reads direction flags set
	/// during earlier drag frames. After that, Reset clears them.
	/// </summary>
	void SwipeCheck() {
		if (Input.GetMouseButtonDown(0)) {  
			StartTouch = Input.mousePosition;
			IsDragging = true;
		} else if(Input.GetMouseButtonUp(0)) {
			ScrollOnSwipe ();
			Reset ();
		}

		if(Input.touches.Length > 0) {
			if ( Input.touches[0].phase == TouchPhase.Began ) {  
				StartTouch = Input.touches[0].position;
				IsDragging = true;
			} else if ( Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled ) {
				ScrollOnSwipe ();
				Reset ();
			}
		}

		if(IsDragging) {
			// When a touch is present, it overrides the mouse position for the delta.
			if(Input.touches.Length > 0)
				SwipeDelta = Input.touches[0].position - StartTouch;
			else if(Input.GetMouseButton(0))
				SwipeDelta = ((Vector2)Input.mousePosition) - StartTouch;
		} else 
			Reset ();

		// Example: delta (-40, 5) exceeds the threshold 10 and is mostly horizontal, so SwipeLeft
		// is set. A vertical delta such as (3, 50) sets neither flag.
		if (SwipeDelta.magnitude > SwipeThreshold) {
			float x = SwipeDelta.x;
			float y = SwipeDelta.y;

			if (Mathf.Abs (x) > Mathf.Abs (y)) {
				if (x < 0) 
					SwipeLeft = true;
				else
					SwipeRight = true;
			}
		}

	}

	/// <summary>
	/// A left swipe moves one tab toward LastSeason and a right swipe one tab toward Profile. At
	/// either end nothing changes. The exact float comparisons match because SnapPosition is only
	/// ever assigned these same literals.
	/// </summary>
	void ScrollOnSwipe() {
		if (SwipeLeft) {
			if (SnapPosition == 0 ) {
				SnapPosition = 0.2f;
				SetUIAccordingToTab (Tab.League);
				// Each step also notifies TourneyPopup of the newly shown tab.
				TourneyPopup.OnLeagueButtonClick();
			} else if (SnapPosition == 0.2f ) {
				SnapPosition = 0.4f;
				SetUIAccordingToTab (Tab.Global);
				TourneyPopup.OnGlobalButtonClick();
			} else if (SnapPosition == 0.4f ) {
				SnapPosition = 0.6f;
				SetUIAccordingToTab (Tab.Country);
				TourneyPopup.OnCountryButtonClick();
			} else if (SnapPosition == 0.6f ) {
				SnapPosition = 0.8f;
				SetUIAccordingToTab (Tab.Premium);
				TourneyPopup.OnPremiumButtonClick();
			} else if (SnapPosition == 0.8f ) {
				SnapPosition = 1f;
				SetUIAccordingToTab (Tab.LastSeason);
				TourneyPopup.OnLastSeasonClick();
			}
			// Clears the swipe flags so the same gesture is not applied again.
			Reset();
		}
		else if (SwipeRight) {
			if (SnapPosition == 1f ) {
				SnapPosition = 0.8f;
				SetUIAccordingToTab (Tab.Premium);
				TourneyPopup.OnPremiumButtonClick();
			} else if (SnapPosition == 0.8f ) {
				SnapPosition = 0.6f;
				SetUIAccordingToTab (Tab.Country);
				TourneyPopup.OnCountryButtonClick();
			} else if (SnapPosition == 0.6f ) {
				SnapPosition = 0.4f;
				SetUIAccordingToTab (Tab.Global);
				TourneyPopup.OnGlobalButtonClick();
			} else if (SnapPosition == 0.4f ) {
				SnapPosition = 0.2f;
				SetUIAccordingToTab (Tab.League);
				TourneyPopup.OnLeagueButtonClick();
			} else if (SnapPosition == 0.2f ) {
				SnapPosition = 0;
				SetUIAccordingToTab (Tab.Profile);
				TourneyPopup.OnPlayerProfileClick();
			}
			Reset();
		}
	}

	/// <summary>
	/// Maps a tab to the button transform the highlight moves to.
	/// </summary>
	Transform GetHighlightTransform(Tab tab) {
		switch (tab) {
		case Tab.Profile:	return ProfileB;
		case Tab.League:	return LeagueB;
		case Tab.Global:	return GlobalB;
		case Tab.Country:	return CountryB;
		case Tab.Premium:	return PremiumB;
		case Tab.LastSeason: return LastSeasonB;
		// Only reached for values outside the six declared tabs.
		default:			return LeagueB;
		}
	}
		
	void MoveTab(Vector3 position) {
		// Logs an error on every call, pointing callers to SetSwipePosition.
		TabMovingQ.moveToLocal (position, TransitionTime);
		Debug.LogError("MoveTab(Vector3) is depricated, use SetSwipePosition(Tab) instead");
	}

	void MoveButtonHighlight(Vector3 position) {
		ButtonHighlightMovingQ.moveToLocal (position, TransitionTime);
	}

	void MoveButtonHighlight(Transform transform) {
		// Moves the highlight to the button's world position, unlike the Vector3 overload, which
		// moves it in local space.
		ButtonHighlightMovingQ.moveTo (transform.position, TransitionTime);
	}

	/// <summary>
	/// Public entry for changing tabs directly. Unlike ScrollOnSwipe, it does not call
	/// TourneyPopup.
	/// </summary>
	public void MoveUITo(Tab tab) {
		SetUIAccordingToTab (tab);
	}

	/// <summary>
	/// Shared by swipes and MoveUITo. The SnapPosition set here is the target that Reset lerps the
	/// scroll toward on later frames.
	/// </summary>
	void SetUIAccordingToTab(Tab tab) {
		AudioSource.PlayOneShot(WelrinorSingletonSafe<BaseManager>.Instance.ingameEffect.swap, 0.9f);
		MoveButtonHighlight(GetHighlightTransform(tab));
		SetSwipePosition(tab);
		SetButtonClickImage(tab);
		ChangePremiumUI(tab == Tab.Premium);
	}

	void SetButtonClickImage (Tab tab) {
		switch (tab) {
		case Tab.Profile:
			// Every case resets all buttons first, so only the chosen one shows a pressed sprite.
			// Profile and LastSeason use the round sprites; the rest use square ones.
			ResetAllButtons();
			ProfileButton.sprite = RoundPressed;
			break;
		case Tab.League:
		ResetAllButtons();
			LeagueButton.sprite = SquarePressed;

			break;
		case Tab.Global:
		ResetAllButtons();
			GlobalButton.sprite = SquarePressed;

			break;
		case Tab.Country:
		ResetAllButtons();
			CountryButton.sprite = SquarePressed;

			break;
		case Tab.Premium:
			ResetAllButtons();
			PremiumButton.sprite = SquarePressed;
			break;
		case Tab.LastSeason:
			ResetAllButtons();
			LastSeasonButton.sprite = RoundPressed;
			break;
		}
	}

	void ResetAllButtons() {
		ProfileButton.sprite = RoundNormal;
		LeagueButton.sprite = SquareNormal;
		GlobalButton.sprite = SquareNormal;
		CountryButton.sprite = SquareNormal;
		PremiumButton.sprite = SquareNormal;
		LastSeasonButton.sprite = RoundNormal;
	}

	/// <summary>
	/// Uses the same tab-to-position mapping that ScrollOnSwipe steps through.
	/// </summary>
	void SetSwipePosition(Tab tab) {
		switch (tab) {
		case Tab.Profile:
			SnapPosition = 0f;
			break;
		case Tab.League:
			SnapPosition = 0.2f;
			break;
		case Tab.Global:
			SnapPosition = 0.4f;
			break;
		case Tab.Country:
			SnapPosition = 0.6f;
			break;
		case Tab.Premium:
			SnapPosition = 0.8f;
			break;
		case Tab.LastSeason:
			SnapPosition = 1f;
			break;
		}
	}
	void SetIconScale (Tab tab) {
		// Restores all icons to scale 1, then enlarges only the chosen tab's icon to 1.1.
		ResetIcons();
		switch (tab) {
		case Tab.Profile:
			ProfileIcon.localScale = 1.1f*Vector3.one;
			break;
		case Tab.League:
			LeagueIcon.localScale = 1.1f*Vector3.one;
			break;
		case Tab.Global:
			GlobalIcon.localScale = 1.1f*Vector3.one;
			break;
		case Tab.Country:
			CountryIcon.localScale = 1.1f*Vector3.one;
			break;
		case Tab.Premium:
			PremiumIcon.localScale = 1.1f*Vector3.one;
			break;
		case Tab.LastSeason:
			LastSeasonIcon.localScale = 1.1f*Vector3.one;
			break;
		}
	}

	IEnumerator ScaleTo(Transform transform, float scale) {
		yield return null;
		while (transform.localScale.x != scale)
		{
			transform.localScale = Mathf.Lerp(transform.localScale.x, scale, TransitionTime) * Vector3.one;
		}
	}

	void ResetIcons() {
		ProfileIcon.localScale = 1*Vector3.one;
		LeagueIcon.localScale = 1*Vector3.one;
		GlobalIcon.localScale = 1*Vector3.one;
		CountryIcon.localScale = 1*Vector3.one;
		PremiumIcon.localScale = 1*Vector3.one;
		LastSeasonIcon.localScale = 1*Vector3.one;
	}

	/// <summary>
	/// Changes the premium UI.
	/// </summary>
	/// <param name="on">If set to <c>true</c> on.</param>
	void ChangePremiumUI(bool on) {
		// Each branch activates one member of every normal/premium pair and deactivates the other,
		// and sets the three backgrounds to the matching theme.
		if(on) {
			PremiumTextInfo.gameObject.SetActive(true);
			NormalTextInfo.gameObject.SetActive(false);
			PopupBG.sprite = PopupPremiumBg;
			HeaderBG.sprite = HeaderPremiumBg;
			Engrave.sprite = EngravePremium;
			PremiumFlakes.SetActive(true);
			NormalFlakes.SetActive(false);
			PremiumHeaderText.SetActive(true);
			NormalHeaderText.SetActive(false);
		} else {
			PopupBG.sprite = PopupNormalBg;
			HeaderBG.sprite = HeaderNormalBg;
			Engrave.sprite = EngraveNormalBg;
			NormalFlakes.SetActive(true);
			PremiumFlakes.SetActive(false);
			PremiumTextInfo.gameObject.SetActive(false);
			PremiumHeaderText.SetActive(false);
			NormalHeaderText.SetActive(true);
			NormalTextInfo.gameObject.SetActive(true);
		}
	}
    
}
