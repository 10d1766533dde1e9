/*
 * Debug OnGUI overlay with a column of buttons at the right screen edge. One button opens the
 * photo screen. The others ask the UnlockUI singleton to unlock a randomly picked character, baby
 * bird, dragon or background animal theme.
 */
using Welrinor;
using UnityEngine;

public class TestUnlockUI : MonoBehaviour
{
    void OnGUI()
    {
        // Buttons are 80 by 50 and placed 100 pixels from the right edge. They are spaced by
        // offset around half the screen height. For example, at a height of 1080, offsetY is 540,
        // which puts Animals at 340, Witches at 440, Photo at 540, BabyBird at 640 and Dragon at
        // 740.
        var offsetY = Screen.height / 2;
        var offset = 100;

        // GUI.Button returns true only for the GUI event of a click, so each click triggers one
        // action even though OnGUI runs several times per frame.
        if(GUI.Button(new Rect(Screen.width - 100, offsetY, 80, 50), "Photo"))
        {
            WelrinorSingletonSafe<PhotoUI>.Instance.Show(true);
        }

        if(GUI.Button(new Rect(Screen.width - 100, offsetY - offset, 80, 50), "Witches"))
        {
            // The candidate list includes CharacterTheme.Random alongside the numbered characters,
            // so the random pick can request it too.
            var toUnlock = WelrinorRandom.pickRandom(new CharacterTheme[]
            {
                CharacterTheme.Random,
                CharacterTheme.PlrCharacter_4,
                CharacterTheme.PlrCharacter_5,
                CharacterTheme.PlrCharacter_3,
                CharacterTheme.PlrCharacter_1,
                CharacterTheme.PlrCharacter_2,
                CharacterTheme.PlrCharacter_6,
            });

            Debug.Log("Unlocking character theme" + toUnlock);
            // Every unlock request here uses WelrinorPivot.Middle and passes false as the last
            // argument.
            WelrinorSingletonSafe<UnlockUI>.Instance.UnlockCharacterTheme(toUnlock, WelrinorPivot.Middle, false);
        }

        if(GUI.Button(new Rect(Screen.width - 100, offsetY + offset, 80, 50), "BabyBird"))
        {
            // The pool includes the theme values named Obsolete as well as the attacking birds.
            var toUnlock = WelrinorRandom.pickRandom(new RescueBirdTheme[]
            {
                RescueBirdTheme.FlyAway_Bird_Green,
                RescueBirdTheme.FlyAway_Bird_Pink,
                RescueBirdTheme.FlyAway_Bird_Purple,
                RescueBirdTheme.FlyAway_Bird_Red,
                RescueBirdTheme.FlyAway_Bird_Blue,
                RescueBirdTheme.Bird_DarkGreen_Obsolete,
                RescueBirdTheme.Bird_LightGreen_Obsolete,
                RescueBirdTheme.FlyAway_Bird_Yellow,
                RescueBirdTheme.Attacking_Bird_First,
                RescueBirdTheme.Attacking_Bird_Second,
            });

            Debug.Log("Unlocking flying bird: " + toUnlock);
            WelrinorSingletonSafe<UnlockUI>.Instance.UnlockBabyBirdTheme(toUnlock, WelrinorPivot.Middle, false);
        }

        if(GUI.Button(new Rect(Screen.width - 100, offsetY + 2 * offset, 80, 50), "Dragon"))
        {
            var toUnlock = WelrinorRandom.pickRandom(new EnemyTheme[]
            {
                EnemyTheme.Minion_First,
                EnemyTheme.Minion_Second,
                EnemyTheme.Minion_Third,
                EnemyTheme.MiniBoss,
                EnemyTheme.Boss,
            });
            Debug.Log("Unlocking Dragon: " + toUnlock);
            WelrinorSingletonSafe<UnlockUI>.Instance.UnlockDragonTheme(toUnlock, WelrinorPivot.Middle, false);
        }

        if(GUI.Button(new Rect(Screen.width - 100, offsetY - 2 * offset, 80, 50), "Animals"))
        {
            var toUnlock = WelrinorRandom.pickRandom(new Animals[]
            {
                Animals.Bg_Creature_2,
                Animals.Bg_Creature_1,
                Animals.Bg_Creature_4,
                Animals.Bg_Creature_3,
            });
            // This button logs nothing, unlike the three unlock buttons above.
            WelrinorSingletonSafe<UnlockUI>.Instance.UnlockAnimal(toUnlock, WelrinorPivot.Middle, false);
        }
    }
}
