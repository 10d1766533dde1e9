/*
 * Each time it is enabled, this animal icon hides itself if the animal is locked (for unlockedOnly
 * items outside test mode, and only when an UnlockManager exists) or if animals are switched off
 * in user settings. It then takes its sprite from the loaded animal icons.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimalItem : MonoBehaviour
{
    public Animals me;
    public bool unlockedOnly;
    public bool respectAnimalSetting = true;
    private Image img;

    private void Awake(){
        img = GetComponent<Image>();
        // None means the item was never assigned an animal; it is only logged and stays usable.
        if(me == Animals.None){
            WelrinorLog.Error(gameObject.name + " is wrong. ");
        }
    }

    void OnEnable(){
        if(!AppConfig.TEST &&
            unlockedOnly &&
            Welrinor.WelrinorSingleton<UnlockManager>.HasInstance &&
            !Welrinor.WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(me)){
            gameObject.SetActive(false);
        }
        if(respectAnimalSetting && Welrinor.WelrinorSetting.HasUserSetting && !Welrinor.WelrinorSetting.Instance.userSetting.animalOn){
            gameObject.SetActive(false);
        }

        // This still runs after a SetActive(false) above, so hidden items get their sprite as
        // well.
        if(img != null && Welrinor.WelrinorSingletonSafe<SpriteLoader>.HasInstance)
        {
            img.sprite = Welrinor.WelrinorSingletonSafe<SpriteLoader>.Instance.GetAnimalIcon(me);
        }        
    }
    
    public string GetName(){
        return me.GetName();
    }
}
