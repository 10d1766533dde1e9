/*
 * At start, shows or hides this object according to the user's animal setting.
 */
using UnityEngine;

public class AnimalSettingVisibility:MonoBehaviour
{

    // 初期化
    void Start()
    {
        gameObject.SetActive (Welrinor.WelrinorSingleton<Welrinor.WelrinorSetting>.Instance.userSetting.animalOn);
    }
}
