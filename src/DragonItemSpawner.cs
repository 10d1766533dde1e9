using UnityEngine;

/// <summary>
/// Loads and instantiates the enemy prefab once per theme and reuses it on later calls.
/// </summary>
public class DragonItemSpawner : MonoBehaviour
{
    public EnemyTheme me;
    public DragonItem item;
    public Transform[] dragonPath;

    public DragonItem Spawn()
    {
        if (item == null)
        {
            // Throws if no resource exists at the path, because the null result is dereferenced.
            GameObject dragon = Instantiate(Resources.Load(GetPath()))as GameObject;

            dragon.transform.SetParent(transform,false);            
            item = dragon.GetComponent<DragonItem>();
        }
        return item;
    }

    public void Free()
    {
        // item is cleared, so a Spawn after Free, even in the same frame, loads a new one instead
        // of returning the object pending destruction.
        if (item != null)
        {
            Destroy(item.gameObject);
            item = null;
        }
    }
    
    string GetPath()
    {
        return "Enemies/" + me.ToString();
    }
}
