/*
 * Walks one unlocked animal along a spline at random intervals. On enable it records which child
 * animals are unlocked and hides them all. It then picks the current level's unlockable animal if
 * that one is unlocked, otherwise a random unlocked one. The first walk starts 7–12 seconds later;
 * each walk picks a random direction, shows the animal, starts the mover and schedules the next
 * walk 40–60 seconds on, until GameOver is called. With animals off or none unlocked, the object
 * disables itself.
 */
using System.Collections.Generic;
using UnityEngine;
using SWS;

public class AnimalWalk : MonoBehaviour
{
    private bool isTest = false;
    private splineMove animalMover;
    public List<AnimalAnimator> unlockedAnims;
    public AnimalAnimator[] myAnimals;
    private bool isStraight;
    public AnimalAnimator animal;
    private bool isGameOver;

    /// <summary>
    /// The corner callbacks hide the mover depending on direction: LeftCorner keeps it visible only
    /// on a straight walk, RightCorner only on a reversed one.
    /// </summary>
    public void LeftCorner(){
        animalMover.gameObject.SetActive(isStraight);
    }

    public void RightCorner(){
        animalMover.gameObject.SetActive(!isStraight);
    }
    
    public void GameOver(){
        isGameOver = true;
    }

    /// <summary>
    /// Pauses the mover and the animal, then resumes both after delay seconds through a tween tied
    /// to this object, so OnDisable also cancels a pending resume.
    /// </summary>
    private void PauseAnim(float delay){
        animalMover.Pause(0);
        if(animal != null){
            animal.StopAnim();
        }
        LeanTween.delayedCall(gameObject, delay, ()=>{
            if(animal != null){
                animal.StartAnim();
            }
            animalMover.Resume();
        });
    }
    
    private void Awake()
    {
        animalMover = GetComponentInChildren<splineMove>();
        unlockedAnims = new List<AnimalAnimator>();
        myAnimals = GetComponentsInChildren<AnimalAnimator>(true);
    }

    private void OnEnable()
    {
        // Cancels LeanTween calls left from an earlier enable so that scheduled walks do not pile
        // up.
        OnDisable();
        unlockedAnims.Clear();
        foreach(AnimalAnimator anim in myAnimals){
            if(Welrinor.WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(anim.me)){
                unlockedAnims.Add(anim);
            }
            anim.gameObject.SetActive(false);
        }
        if(Welrinor.WelrinorSingleton<Welrinor.WelrinorSetting>.Instance.userSetting.animalOn 
          && unlockedAnims.Count > 0){
            EnableAnimal();
            SetAnimalForLevel();
              LeanTween.delayedCall(gameObject, isTest ? 1 : Random.Range(7f, 12f), ()=>{
                ShowAnimal();
              });
        } else {
            gameObject.SetActive(false);
        }
    }

    private void OnDisable()
    {
          LeanTween.cancel(gameObject);
    }

    private void SetAnimalForLevel(){
        Animals animalOfLevel = Welrinor.WelrinorSingleton<UnlockManager>.Instance.ToUnlockAnimal(GlobalData.GetCurrentLevel(), false);
        if(animalOfLevel != Animals.None){
            foreach(AnimalAnimator anim in unlockedAnims){
                if(anim.me == animalOfLevel){
                    animal = anim;
                    break;
                }
            }
        }
        
        // animal keeps its value across enables when the level has no matching unlocked animal, so
        // the random pick happens only while it is still null.
        if(animal == null){
            animal = Welrinor.WelrinorRandom.pickRandom(unlockedAnims);
        }
    }

    private void ShowAnimal(){
        if(isGameOver){
            return;
        }
        
        isStraight = Welrinor.WelrinorRandom.getRandomBool();
        EnableAnimal(animal);
        
        // A reversed walk runs the path backwards and the mover faces 0° about y instead of 180°.
        animalMover.reverse = !isStraight;
        animalMover.transform.rotation = Quaternion.Euler(new Vector3(0, isStraight ? 180 : 0, 0));
        animalMover.StartMove();
        
        LeanTween.delayedCall(gameObject, AnimalRepeatRate(), ()=>{
            ShowAnimal();
        });
    }

    private void EnableAnimal(AnimalAnimator toShow = null){
        foreach(AnimalAnimator anim in unlockedAnims){
            if(anim != null){
                anim.gameObject.SetActive(false);
            }
        }
        if(toShow != null){
            toShow.gameObject.SetActive(true);
            toShow.StartAnim();
        }
    }

    private float AnimalRepeatRate(){
        return isTest ? Random.Range(18f, 22f) : Random.Range(40f, 60f);
    }
}
