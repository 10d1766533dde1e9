/*
 * Shows an enemy theme preview as a Spine skeleton, loading its prefab from Resources when no
 * child skeleton exists. It toggles a lock marker from the unlock state. The static GetName maps
 * each enemy theme to localized display text.
 */
using Google2u;
using Spine.Unity;
using UnityEngine;

public class DragonThemeDisplayItem : MonoBehaviour
{
    public EnemyTheme me;
    public bool unlockedOnly;
    public GameObject lockOnlyObj;
    public SkeletonAnimation item;

    private void OnEnable()
    {
        // When the theme must be unlocked first and is still locked in a non-test build, the item
        // deactivates itself. Otherwise it ensures a skeleton is present.
        if(!AppConfig.TEST && unlockedOnly && !UnlockManager.Instance.IsUnlocked(me))
        {
            gameObject.SetActive(false);
        }
        else
        {
            Validate();
        }
        // The lock marker is updated whenever one is assigned, whichever branch ran above.
        if(lockOnlyObj != null)
        {
            lockOnlyObj.SetActive(!UnlockManager.Instance.IsUnlocked(me));
        }
    }

    void Validate()
    {
        if(item == null)
            item = GetComponentInChildren<SkeletonAnimation>();
        if(item == null)
        {
            var clone = GameObject.Instantiate(Resources.Load(GetPath())) as GameObject;
            clone.transform.SetParent(transform, false);
            // Here the skeleton is read from the clone's root object.
            item = clone.GetComponent<SkeletonAnimation>();
        }
    }

    string GetPath()
    {
        // For example, EnemyTheme.Boss resolves to "CharacterUI/Enemies/Boss".
        return "CharacterUI/Enemies/" + me.ToString();
    }

    /// <summary>
    /// Static, so callers can get a display name without an instance. Enum values not listed in the
    /// switch return an empty string.
    /// </summary>
    public static string GetName(EnemyTheme me)
    {
        switch (me)
        {
            case EnemyTheme.Minion_First:
                return TextStrings.Get(Localization.rowIds.ID_MINION1);
            case EnemyTheme.Minion_Second:
                return TextStrings.Get(Localization.rowIds.ID_MINION2);
            case EnemyTheme.Minion_Third:
                return TextStrings.Get(Localization.rowIds.ID_MINION3);
            case EnemyTheme.MiniBoss:
                return TextStrings.Get(Localization.rowIds.ID_MINI_BOSS);
            case EnemyTheme.Boss:
                return TextStrings.Get(Localization.rowIds.ID_DRAGON_BOSS);
            case EnemyTheme.Random:
                return TextStrings.Get(Localization.rowIds.ID_RANDOM);
            default:
                return string.Empty;
        }
    }
}
