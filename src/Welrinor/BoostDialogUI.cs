using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// The boost dialog: it tells about a boost (its name and what it does), and a boost given for
    /// free is added to the player's stock.
    /// </summary>
    public class BoostDialogUI : WelrinorSingletonSafe<BoostDialogUI>
    {
        public WelrinorText awardText;
        public PlaneTweener myTweener;
        public WelrinorText title;
        public WelrinorText description;

        public void BoostButtonPressed(BoostType boost, Transform button)
        {
            title.Set(boost.GetName());
            description.Set(boost.GetDescription());
            myTweener.Show();
        }

        public void AwardFreeBoost(BoostType boost, int count, ReasonLabel reason, bool showDialog)
        {
            BoostManager.Instance.Add(boost, count);
            Debug.Log("Free boost " + boost + " x" + count + " for " + reason);
            if (showDialog)
            {
                awardText.Set(boost + " x" + count);
                gameObject.SetActive(true);
            }
        }
    }
}
