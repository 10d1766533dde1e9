using System;
using System.Collections.Generic;
using Welrinor;

/// <summary>
/// Holds the gameplay scene's animated characters and passes each game event on to all of them.
/// It counts the rescued birds that land: the landing of the level's last one is the final one.
/// </summary>
public class GameplayAnimReporter : WelrinorSingletonScene<GameplayAnimReporter>
{
    public int birdsToRescue;

    readonly List<IGameplayAnim> anims = new List<IGameplayAnim>();
    int birdsLanded;

    public void Add(IGameplayAnim anim)
    {
        if (!anims.Contains(anim))
            anims.Add(anim);
    }

    public void BirdLanded()
    {
        birdsLanded++;
        bool final = birdsLanded >= birdsToRescue;
        Report(anim => anim.BirdLanded(final));
    }

    public void SpecialAnim(SpecialState specialState) { Report(anim => anim.Special(specialState)); }

    public void GameStarting() { Report(anim => anim.GameStarting()); }

    public void Throw() { Report(anim => anim.Throw()); }

    public void Aim() { Report(anim => anim.Aim()); }

    public void Normal() { Report(anim => anim.Normal()); }

    public void Lose() { Report(anim => anim.Lose()); }

    public void Continue() { Report(anim => anim.Continue()); }

    public void Win() { Report(anim => anim.Win()); }

    public void WinOver() { Report(anim => anim.WinOver()); }

    public void GameOver() { Report(anim => anim.GameOver()); }

    /// <summary>
    /// Characters destroyed since they were added are left out.
    /// </summary>
    void Report(Action<IGameplayAnim> send)
    {
        foreach (var anim in anims.ToArray())
        {
            if (!(anim is UnityEngine.Object unityObject) || unityObject != null)
                send(anim);
        }
    }
}
