/*
 * Draws a level's three star slots. Awake shows every slot as empty, and SetStars fills the child
 * image of the first N slots. SetTrophy compares the stars stored under "QueuedLevelstars" with
 * the level's current stars. It fills the stars already held, marks newly gained stars with the
 * tourney sprite and an inactive trophy each, and leaves any remaining slots empty. Each slot is
 * expected to have an Image as child 0.
 */
using System.Collections.Generic;
using Welrinor;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class LevelStars : MonoBehaviour
{
    [SerializeField]
    private Image[] stars;

    private void Awake()
    {
        // Sets the slot images themselves; the filled sprites go on each slot's child image.
        this.stars[0].sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.emptyStar;
        this.stars[1].sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.emptyStar;
        this.stars[2].sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.emptyStar;
    }

    public void SetStars(int star, int level)
    {
        // Star must not exceed the slot count. Slots beyond star are left as they were.
        for (int i = 0; i < star; i++)
        {
            Image star2 = this.stars[i].transform.GetChild(0).GetComponent<Image>();

            star2.sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.fillStar;
            star2.gameObject.SetActive(true);
            
        }
    }
   
    public List<GameObject> SetTrophy(int level,GameObject trophyprefab) 
    {
        List<GameObject> trophies=new List<GameObject>();
        // Read from plain PlayerPrefs, not ObscuredPrefs, with a default of 0.
        int oldlevelstars=PlayerPrefs.GetInt("QueuedLevelstars");
        int finalLevelstars = LevelPlayerPrefs.GetStar(level);
        int StartingPoint=0;
        // Example: with 1 old star and 3 final stars, StartingPoint is 1 and NewStars is 2. Slot 0
        // is filled, and slots 1 and 2 get tourney stars and trophies.
        int NewStars=finalLevelstars-oldlevelstars;

        // The stars held before fill the first slots; other values start the new stars at slot 0.
        if (oldlevelstars==1)
            StartingPoint=1;
        else if (oldlevelstars==2 || oldlevelstars==3)
            StartingPoint=oldlevelstars;
        else
            StartingPoint=0;
        Debug.Log("new stars ********* is "+NewStars);
        Debug.Log("starting point is "+StartingPoint);
        int n=0;
        for (; n < StartingPoint; n++)
        {
            Image happyStar=this.stars[n].transform.GetChild(0).GetComponent<Image>();

            happyStar.sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.fillStar;
            happyStar.gameObject.SetActive(true);
            
        }
        // Each trophy is created at its slot, parented to it and left inactive. The caller
        // receives the list and decides when to show them.
        for (;n < (StartingPoint+NewStars); n++)
        { 
            Image tourneyStar = this.stars[n].transform.GetChild(0).GetComponent<Image>();
       
            tourneyStar.sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.TourneyStar;
            tourneyStar.gameObject.SetActive(true);
            
            GameObject tp=GameObject.Instantiate(trophyprefab,this.stars[n].transform.position, this.stars[n].transform.rotation, stars[n].transform.parent);
            tp.transform.SetParent(this.stars[n].transform);
            tp.SetActive(false);
            trophies.Add(tp);
            
        }
        // Pads the rest of the three slots with empty stars.
        if (n <= 2)
        {
            for (; n < 3; n++)
            {
                Image star2 = this.stars[n].transform.GetChild(0).GetComponent<Image>();

                star2.sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.emptyStar;
                star2.gameObject.SetActive(true);
            }
        }
        return trophies;
    }
    
    /// <summary>
    /// Logs counts outside 0 to 3 and clamps them, then returns the level-specific sprite. A count
    /// of 0 gives zeroStar.
    /// </summary>
    private Sprite GetSprite(int star, int level)
    {
        if (star < 0 || star > 3)
        {
            WelrinorLog.Error("Invalid number of stars: " + star, null);
            star = Mathf.Clamp(star, 0, 3);
        }

        if (star == 1) return WelrinorSingletonSafe<SpriteLoader>.Instance.GetLevel(level).oneStar;
        if (star == 2) return WelrinorSingletonSafe<SpriteLoader>.Instance.GetLevel(level).twoStar;
        if (star == 3) return WelrinorSingletonSafe<SpriteLoader>.Instance.GetLevel(level).threeStar;
        return WelrinorSingletonSafe<SpriteLoader>.Instance.GetLevel(level).zeroStar;
    }
}
