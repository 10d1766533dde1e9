/*
 * Shows a character theme preview as a Spine skeleton, hiding it in non-test builds if it must be
 * unlocked first. Validate finds the skeleton among the children or instantiates the theme's
 * prefab from Resources. Show then places the skeleton for either the theme screen or the unlock
 * screen, using inspector values, and plays a TweenMeNonUI scale-in.
 */
using Google2u;
using Spine.Unity;
using UnityEngine;

public class CharacterThemeDisplayItem : MonoBehaviour
{
    public CharacterTheme me;
    public bool unlockedOnly;
    public SkeletonAnimation item;
    
    [Header("Position and Scale for UnlockUI")]
    [SerializeField] Vector3 positionUnlockUI;
    [SerializeField] Vector3 scaleUnlockUI;

    [Header("Position and Scale for ThemeUI")]
    [SerializeField] Vector3 positionThemeUI;
    [SerializeField] Vector3 scaleThemeUI;

    private void OnEnable()
    {
        if(!AppConfig.TEST && unlockedOnly && !UnlockManager.Instance.IsUnlocked(me))
        {
            gameObject.SetActive(false);
            return;
        }

        Validate();
    }

    public string GetName()
    {
        return me.GetName();
    }

    /// <summary>
    /// Returns the unlock level stored for this theme. It returns 0 when no UnlockManager exists,
    /// its map is null, or the theme has no entry.
    /// </summary>
    public int GetMyUnlockLevel()
    {   
        if(UnlockManager.HasInstance && UnlockManager.Instance.characterThemeUnlockMap != null 
        && UnlockManager.Instance.characterThemeUnlockMap.ContainsKey(me))
            return UnlockManager.Instance.characterThemeUnlockMap[me];

        return 0;
    }

    public void Validate()
    {
        if(item == null)
            item = GetComponentInChildren<SkeletonAnimation>();

        // If no child skeleton exists, the prefab at GetPath is instantiated and parented with
        // worldPositionStays false, so it keeps its prefab-local transform.
        if(item == null)
        {
            var clone = GameObject.Instantiate(Resources.Load(GetPath())) as GameObject;
            clone.transform.SetParent(transform, false);
            item = clone.GetComponentInChildren<SkeletonAnimation>();
        }
    }

    public void SetCharacterPositionAndScale(bool isThemeUI)
    {
        Validate();
        // This moves the skeleton's parent, not the skeleton itself. When Validate instantiated
        // the prefab, that parent is the clone's root or an object inside it.
        item.transform.parent.localPosition = isThemeUI ? positionThemeUI : positionUnlockUI;
        item.transform.parent.localScale = isThemeUI ? scaleThemeUI : scaleUnlockUI;
    }

    /// <summary>
    /// Requires a TweenMeNonUI component on this same GameObject.
    /// </summary>
    public void Show(bool isThemeUI)
    {   
        // change position and scale accordingly
        SetCharacterPositionAndScale(isThemeUI);
        // play tween scale animation
        GetComponent<TweenMeNonUI>().Show();
    }

    string GetPath()
    {
        // The prefab path is built from the enum name. For example, PlrCharacter_1 loads
        // "CharacterUI/Players/PlrCharacter_1".
        return "CharacterUI/Players/" + me.ToString();
    }
}
