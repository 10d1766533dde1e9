/*
 * Button that instantiates a prefab from Resources under a parent on its first click, then
 * reactivates that same cached instance on later clicks.
 */
using UnityEngine;

public class SpawnResourceUI : Welrinor.WelrinorButtonInteractable
{
    public Transform parent;
    public string resourcePath;

    GameObject spawnedObj;

    protected override void OnClick()
    {
        base.OnClick();

        if (spawnedObj == null)
        {
            spawnedObj = Instantiate(Resources.Load(resourcePath)) as GameObject;
            spawnedObj.transform.SetParent(parent, false);
        }
        spawnedObj.SetActive(true);
    }

    void OnDestroy()
    {
        Resources.UnloadUnusedAssets();
    }
}
