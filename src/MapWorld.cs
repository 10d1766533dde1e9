/*
 * Places one world of the level map and tracks which level numbers it holds. SetWorldId numbers
 * and scales its buttons, sets minLevel and maxLevel, and stacks the world vertically by its id.
 * Contains, GetLevel and IsWorth read that range, and SetVisibility toggles the content and
 * numbers the buttons on its first visible call.
 */
using System.Collections;
using Welrinor;
using UnityEngine;

public class MapWorld : MonoBehaviour
{
    public int WorldId { get; private set; }

    public int minLevel;
    public int maxLevel;

    public GameObject content;
    public SelectLevel[] levels;

    bool initialized;

    public void SetWorldId(int id, Transform parent)
    {
        WorldId = id;
        gameObject.name = "World_" + id;

        // Each world starts 20 levels after the one before it, so world 3 starts at 41, and with
        // 20 buttons maxLevel ends at 60.
        var start = (WorldId - 1) * 20 + 1;
        minLevel = start;

        var scl = WelrinorUILib.LerpResolution(0.9f, 1f) * Vector3.one;

        for (var i = 0; i < levels.Length; ++i)
        {
            levels[i].SetLevel(start++);
            levels[i].transform.localScale = scl;
        }

        // start was incremented once per button and ends one past the last number, so one is taken
        // back.
        maxLevel = start - 1;
        // Passing true includes inactive children, and the gate gets a zero-based index, so world
        // 1 gets 0.
        GetComponentInChildren<GateItem>(true).SetMyIndex(WorldId - 1);

        transform.SetParent(parent, false);
        transform.localPosition = Vector3.up * (WorldId - 1) * 15.36004f;
    }

    public bool Contains(int level)
    {
        return level >= minLevel && level <= maxLevel;
    }

    void CheckLevelInitialized()
    {
        if (levels == null || levels.Length == 0)
        {
            levels = GetComponentsInChildren<SelectLevel>(true);

            // Logs when the buttons found do not fill minLevel..maxLevel exactly, for example min
            // 41 and max 60 with only 19 buttons.
            if (levels.Length > 0 && minLevel + levels.Length - 1 != maxLevel)
            {
                WelrinorLog.Error(gameObject.name + " Min =" + minLevel + " , Max =" + maxLevel + " Buttons = " + levels.Length);
            }
        }
    }

    public SelectLevel GetLevel(int number)
    {
        CheckLevelInitialized();
        if (levels != null)
        {
            foreach (var lvl in levels)
            {
                if (lvl.ID == number)
                {
                    return lvl;
                }
            }
            WelrinorLog.Error("Level [ " + number + " is not initilized");
            // The fallback matches by name prefix, and the trailing dot keeps level 4 from
            // matching a button whose name starts with 41.
            var numstr = (number + ".");
            foreach (var lvl in levels)
            {
                if (lvl.name.StartsWith(numstr))
                {
                    return lvl;
                }
            }

        }

        WelrinorLog.Error(gameObject.name + " MapWorld: Cannot find level: " + number);
        return null;
    }

    public bool IsWorth()
    {
        if (LevelSelectController.NewUnlockedLevel > 0)
        {
            // The level before the new one is also accepted, so when 41 is newly unlocked the
            // world holding 21..40 counts too.
            return Contains(LevelSelectController.NewUnlockedLevel) || Contains(LevelSelectController.NewUnlockedLevel - 1);
        }

        if (WelrinorSingleton<UnlockManager>.HasInstance)
        {
            return Contains(WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked);
        }

        return false;
    }

    public void SetVisibility(bool isNearCamera)
    {
        InitializeLevels(isNearCamera);
    }

    void InitializeLevels(bool val)
    {
        if (content != null)
        {
            content.SetActive(val);
        }

        // Buttons are numbered only on the first visible call, and later calls only show or hide
        // the content.
        if (val && (!initialized))
        {
            for (var i = 0; i < levels.Length; ++i)
            {
                levels[i].SetLevel(minLevel + i);
            }

            initialized = true;
        }
    }

    IEnumerator InitLevelCor(bool val)
    {
        CheckLevelInitialized();
        for (int i = 0; i < levels.Length; i++)
        {
            // Waits 0.05 s of unscaled time before each group of five buttons (i = 0, 5, 10 and so
            // on), which spreads the numbering over several frames.
            if (i % 5 == 0)
            {
                yield return new WaitForSecondsRealtime(0.05f);
            }
            levels[i].SetLevel(minLevel + i);
        }
        initialized = true;
    }
}
