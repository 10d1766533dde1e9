using UnityEngine;
using Welrinor;

/// <summary>
/// The characters of the level: on a dragon level it spawns the dragon, which joins the game's
/// events; attacking birds fly along the dragon's path.
/// </summary>
public class LevelCharacterManager : WelrinorSingletonScene<LevelCharacterManager>
{
    public DragonItemSpawner dragonSpawner;

    public Transform[] dragonPath
    {
        get { return dragonSpawner.dragonPath; }
    }

    void Start()
    {
        if (GlobalData.IsDragonLevel(0))
            WelrinorSingletonScene<GameplayAnimReporter>.Instance.Add(dragonSpawner.Spawn());
    }
}
