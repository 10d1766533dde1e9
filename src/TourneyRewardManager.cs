using Welrinor;
using System.Collections.Generic;
using UnityEngine;

public class TourneyRewardManager : WelrinorSingletonScene<TourneyRewardManager>
{
    public const float GET_GAP_DELTA = 250.0f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void GiveReward(List<GiftManager.GiftReward> giftRewards, Vector3? initialPosition, System.Action OnAwarded)
    {
    }

    private List<Vector3> GetRewardPositions(int count)
    {
        List<Vector3> rewardPositions = new List<Vector3>(count);

        // If count>4 && count<7. then the col count will be 3 so that the last row is not left blank. same for count=8
        int colCount = Mathf.Min((count > 4 && count < 7) ? 3 : 4, count);
        // The row count is rounded up, so a short last row still gets its row. For example, 5 items
        // with 3 columns give 2 rows.
        int rowCount = (count + colCount - 1) / colCount;
        float colStep = 1.0f;
        float rowStep = 1.0f;
        // This centres the rows on zero in grid units. For example, 2 rows start at -0.5 and then
        // move to 0.5.
        float yPos = -(rowCount / 2) + ((rowCount % 2 == 0) ? 0.5f : 0.0f);
        for (int row = 0; row < rowCount; row++)
        {
            // Columns are centred the same way. For example, 3 columns give -1, 0 and 1, which
            // become -250, 0 and 250 once scaled by GET_GAP_DELTA.
            float xPos = -(colCount / 2) + ((colCount % 2 == 0) ? 0.5f : 0.0f);
            for (int col = 0; col < colCount; col++)
            {
                rewardPositions.Add(new Vector3(xPos * GET_GAP_DELTA, yPos * GET_GAP_DELTA, 0.0f));
                xPos += colStep;
            }
            // The next row's width is the items left after one row, capped at the current width.
            colCount = ((count - colCount) > colCount) ? colCount : (count - colCount);
            yPos = yPos + rowStep;
        }
        return rewardPositions;
    }
}
