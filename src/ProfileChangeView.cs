/*
 * Builds the avatar picker and applies the player's choice. Initialize clones AvtaarViewReference
 * once per PlayerProfileAvtaars entry under Holder. AvtaarViewReference first serves as the
 * template and then as the currently selected view, so SetSelectionID must run before Initialize
 * for the stored avatar to come up highlighted. OnAvtaarClick copies the picked sprite and colour
 * to the HUD and profile images, records the id in LocalTourneyData and the saved user data, then
 * closes the picker. On the first choice, closing the picker opens the TourneyPopup.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Welrinor;
using Welrinor.Dalmelix;
using Welrinor.Dalmelix.API;

[RequireComponent(typeof(CanvasGroup))]
public class ProfileChangeView : EverActivePopup
{
    [Serializable]
    public class Avtaar
    {
        public Sprite Sprite;
        public Color Color;
        public int Id;
    }

    public Image DPBottomHUDImage;
    public Image BGBottomHUDImage;
    public Image PlayerProfileImage;
    public Image PlayerProfileBGImage;

    public Transform Holder;
    public List<Avtaar> PlayerProfileAvtaars;
    public AvtaarView AvtaarViewReference;
    public List<AvtaarView> AvtaarViewList;
    public GameObject AvtaarSelectionPopup;

    /// <summary>
    /// Guards Initialize so the views are built only on the first call; later calls leave
    /// AvtaarViewList as it is.
    /// </summary>
    bool isInitialized = false;

    internal void Initialize()
    {
        if (!isInitialized)
        {
            AvtaarViewList = new List<AvtaarView>();
            foreach (Avtaar avtaar in PlayerProfileAvtaars)
            {
                AvtaarView instance = Instantiate(AvtaarViewReference);
                instance.transform.SetParent(Holder, false);
                instance.SetAvtaarImage(avtaar.Sprite, avtaar.Color, avtaar.Id);
                CheckSelection(instance);
                AvtaarViewList.Add(instance);
                instance.gameObject.SetActive(true);
            }
            this.isInitialized = true;
        }
    }
    internal void CheckSelection(AvtaarView instance)
    {
        if (instance.Id == AvtaarViewReference.Id)
        {
            SetSelection(instance);
        }
        else
        {
            instance.Selection.SetActive(false);
        }
    }
    /// <summary>
    /// Turns off the highlight on the previous reference before moving it, so the old choice stops
    /// showing Selection.
    /// </summary>
    private void SetSelection(AvtaarView view)
    {
        AvtaarViewReference.Selection.SetActive(false);
        this.AvtaarViewReference = view;
        this.AvtaarViewReference.Selection.SetActive(true);
    }
    internal void SetSelectionID(int id)
    {
        AvtaarViewReference.Id = id;
    }
    public void OnAvtaarClick(AvtaarView view)
    {
        DPBottomHUDImage.sprite = view.Avtaar.sprite;
        // Alpha is forced to 1 so the background stays opaque even when the view's colour is
        // translucent.
        BGBottomHUDImage.color = new Color(view.BG_Color.r, view.BG_Color.g, view.BG_Color.b, 1);

        PlayerProfileImage.sprite = view.Avtaar.sprite;
        PlayerProfileBGImage.color = new Color(view.BG_Color.r, view.BG_Color.g, view.BG_Color.b, 1);
        DalmelixTourneyManager.Instance.LocalTourneyData.PlayerProfileId = view.Id;

        // Rewrites PlayerAvtaar in the saved user data under the same ObscuredPrefs key. If
        // reading or writing throws, only a warning is logged, and the selection below still
        // happens.
        try
        {
            DalmelixUserData userData = WelrinorJsonConvert.DeserializeObscuredPrefs<DalmelixUserData>("DalmelixUserDataManager.LastSavedData");
            userData.PlayerAvtaar = view.Id;
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("DalmelixUserDataManager.LastSavedData", WelrinorJsonConvert.SerializeObject(userData));
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.Message);
        }
        SetSelection(view);
        OnAvtarSelectionClose();
    }

    public Avtaar GetAvtarFromId(int id)
    {
        Avtaar retValue = PlayerProfileAvtaars.Find((avtar) => avtar.Id == id);
        if (retValue!=null)
        {
            return retValue;
        }

        // Unknown ids fall back to the first avatar; with an empty list this index throws.
        return PlayerProfileAvtaars[0];
    }

    public void OnPlayerAvtarEditClick()
    {
        AvtaarSelectionPopup.SetActive(true);
    }
    public void OnAvtarSelectionClose() {
        AvtaarSelectionPopup.GetComponent<PlaneTweener>().CloseDisable();
        // IsProfileIdUpdated is set before the popup opens, so the tourney popup is shown only
        // after the first avatar choice.
        if (!DalmelixTourneyManager.Instance.LocalTourneyData.IsProfileIdUpdated)
        {
            DalmelixTourneyManager.Instance.LocalTourneyData.IsProfileIdUpdated = true;
            FindObjectOfType<TourneyPopup>().Show();
        }
    }

}
