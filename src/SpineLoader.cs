/*
 * Singleton that supplies Spine SkeletonDataAsset objects for four theme enums by mapping each
 * enum value to an array slot. Player and enemy assets are loaded lazily from Resources and cached
 * in their serialized arrays. Rescue bird and background animal assets come only from the
 * inspector.
 */
using Welrinor;
using Spine.Unity;
using UnityEngine;

public class SpineLoader : WelrinorSingletonSafe<SpineLoader>
{
    [SerializeField] private SkeletonDataAsset[] rescuableAnimalsData;
    [SerializeField] private SkeletonDataAsset[] playableCharacterData;
    [SerializeField] private SkeletonDataAsset[] enemyCharacterData;
    [SerializeField] private SkeletonDataAsset[] backgroundAnimalData;

    [SerializeField] private string rootpath = "Spines/";
    [SerializeField] private string[] resuableAnimalsDataPath;
    [SerializeField] private string[] playableCharacterDataPath;
    [SerializeField] private string[] enemyCharacterDataPath;
    [SerializeField] private string[] backgroundAnimalDataPath;

    private void Awake()
    {
        base.Awake();
    }

    private void Start()
    {
        // Warms the cache for the first playable character at startup.
        GetSkeletonData(CharacterTheme.PlrCharacter_1);
    }

    //ADD SPINE ASSETS HERE
    public SkeletonDataAsset GetSkeletonData(CharacterTheme theme)
    {
        // Enum values are offset by one, so value 0 gives index -1 and returns null. For example,
        // value 3 uses slot 2.
        var index = (int)theme - 1;
        if(index < 0 || index >= playableCharacterData.Length) return null;

        // A loaded asset is cached in the array slot. If Resources.Load finds nothing, the slot
        // stays null and loading is retried on the next call. The Christmas variant is chosen only
        // on the first load, and the cached asset is reused afterwards.
        if(playableCharacterData[index] == null)
        {
            var path = playableCharacterDataPath[index];

            // The stored path uses backslashes, which are rebuilt with forward slashes. During
            // Christmas, "Xmas/" is inserted before the last segment. For example, "A\\B" becomes
            // "A/B", or "A/Xmas/B", and then "Spines/A/Xmas/B" with the root prefix.
            var strs = path.Split('\\');
            path = string.Empty;
            for(var i = 0; i < strs.Length; i++)
            {
                if(i == strs.Length - 1 && SeasonalPackManager.Instance.IsChristmas)
                    path += "Xmas/";
                path += string.Format("{0}{1}", strs[i], (i != strs.Length - 1 ? "/" : string.Empty));
            }
            LoadSkeletonDataAsset(rootpath + path, out playableCharacterData[index]);
        }
        return playableCharacterData[index];
    }

    public SkeletonDataAsset GetSkeletonData(EnemyTheme theme)
    {
        var index = (int)theme - 1;
        if(index < 0 || index >= enemyCharacterData.Length) return null;

        // Enemy paths are used as stored, with only the root prefix added and no seasonal variant.
        if(enemyCharacterData[index] == null)
            LoadSkeletonDataAsset(rootpath + enemyCharacterDataPath[index],
                                  out enemyCharacterData[index]);
        return enemyCharacterData[index];
    }

    public SkeletonDataAsset GetSkeletonData(RescueBirdTheme theme)
    {
        var index = (int)theme - 1;
        if(index < 0 || index >= rescuableAnimalsData.Length) return null;

        // No lazy loading here: an empty inspector slot returns null.
        return rescuableAnimalsData[index];
    }

    public SkeletonDataAsset GetSkeletonData(Animals theme)
    {
        var index = (int)theme - 1;
        if(index < 0 || index >= backgroundAnimalData.Length) return null;

        return backgroundAnimalData[index];
    }

    private void LoadSkeletonDataAsset(string path, out SkeletonDataAsset skeletonDataAsset)
    {
        skeletonDataAsset = Resources.Load<SkeletonDataAsset>(path);
    }

}
