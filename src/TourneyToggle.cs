/*
 * Shows one of two panels at start, depending on whether DalmelixTourneyManager reports tourneys
 * as enabled; the choice is not updated later.
 */
using Welrinor.Dalmelix.API;
using UnityEngine;

public class TourneyToggle : MonoBehaviour
{
    public GameObject PanelWithTourney;
    public GameObject PanelWithOutTourney;

    // Start is called before the first frame update
    void Start()
    {
        PanelWithTourney.gameObject.SetActive(DalmelixTourneyManager.Instance.IsTourneyEnable);
        PanelWithOutTourney.gameObject.SetActive(!DalmelixTourneyManager.Instance.IsTourneyEnable);
    }
}
