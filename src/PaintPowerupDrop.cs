/*
 * Flies a paint drop along a curved path to a target bubble and repaints the bubble on arrival.
 * Setting ColorID selects the textures; Update moves the drop while isAlive. Within threshold, the
 * drop snaps to the bubble, swaps its first child for its second, schedules ApplyColor after 0.1
 * seconds and destroys itself after 0.3.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Welrinor;
public class PaintPowerupDrop : MonoBehaviour
{

    public bool isAlive;
    public Bubble target;
    [SerializeField] float speed = 2f, threshold = 0.01f, distSpeedFactor = 0.01f, curveFactor = 1;
    [SerializeField] int colorID;
    [SerializeField] WelrinorAudioSource audioSource;
    [SerializeField] Material dropMat;
    [SerializeField] Texture2D[] dropSprites;
    [SerializeField] Material splashMat;
    [SerializeField] Texture2D[] splashSprites;
    [SerializeField] Material splashDropMat;
    [SerializeField] Texture2D[] slpashDropSprites;


    float dist, offset;
    Vector3 targetPos, dir;

    /// <summary>
    /// The public value is 1-based, while colorID indexes the arrays from 0. Setting 3 stores 2 and
    /// reads back 3; setting 0 or a negative stores 6 and reads back 7, so each array needs at
    /// least seven entries.
    /// </summary>
    public int ColorID
    {
        get { return colorID + 1; }
        set
        {
            colorID = value > 0 ? value - 1 : 6;  
            // Writes to the referenced materials themselves, so every renderer sharing them
            // changes as well.
            dropMat.mainTexture = dropSprites[colorID];             splashMat.mainTexture = splashSprites[colorID];         splashDropMat.mainTexture = slpashDropSprites[colorID];
            transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = slpashDropSprites[colorID].ToSprite();
            // Random.value + 0.5 lies in 0.5 to 1.5. The sign of Random.Range(-10, 10) is -1 for
            // -10 to -1 and +1 for 0 to 9, so the curve bends left or right with equal odds.
            offset = (Random.value + 0.5f) * Mathf.Sign(Random.Range(-10, 10));
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!isAlive)
            return;

        // A destroyed bubble compares equal to null, so the drop is removed.
        if (target == null)
        {
            Destroy(gameObject, 0);
            return;
        }

        dir = (target.transform.position - transform.position).normalized;
        dist = Vector3.Distance(transform.position, target.transform.position);                                                               //Calculating distance
        // Aims at the midpoint pushed sideways by offset times distance; with offset 1,
        // curveFactor 1 and dist 4, the point sits 4 units right of the midpoint.
        targetPos = target.transform.position + Vector3.right * offset * dist * curveFactor - dir * dist / 2;                                  //Calculating middle
        // Step length scales with distance, so the drop slows as it nears: dist 5 with the
        // defaults gives 5 × 0.01 × 2 = 0.1 units per second.
        transform.position = Vector3.MoveTowards(transform.position, targetPos, dist * distSpeedFactor * speed * Time.deltaTime);                      //Moving towards target
        // Points up toward the spot one third of the way from the aim point to the bubble, so the
        // mesh follows the curve.
        transform.up = ((targetPos * 2 + target.transform.position) / 3 - transform.position).normalized;                                     //Setting Up direction for dynamic mesh
        
        if (dist < threshold)
        {
            isAlive = false;
            // The splash sound plays only when the weighted random check with 40 passes.
            if (WelrinorRandom.getRandomWeightageBool(40))
                audioSource.Play(WelrinorSingletonSafe<BaseManager>.Instance.sfxOther.paintSplash, 0.5f);

            transform.position = target.transform.position;
            transform.GetChild(1).gameObject.SetActive(true);
            transform.GetChild(0).gameObject.SetActive(false);

            Invoke("ApplyColor", 0.1f);
            Destroy(gameObject, 0.3f);
        }
    }

    void ApplyColor()
    {
        // Uses the bubble's originalId and the 1-based ColorID; if the returned id is unchanged,
        // the bubble is left alone.
        int newColorId = MapData.GetReplacedBubbleId(target.originalId, ColorID);
        if (newColorId == target.originalId)
            return;
        target.SetBubbleColor(newColorId, false);
    }
}
