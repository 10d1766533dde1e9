using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// The boost award dialog: a boost given for free is added to the player's stock.
    /// </summary>
    public class BoostDialogUI : WelrinorSingletonSafe<BoostDialogUI>
    {
        public WelrinorText awardText;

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
