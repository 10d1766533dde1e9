// The start: does Unity's part. It sets the app's folders, says what the scenes hold, loads the
// first scene (whose BaseManager starts the game), plays frames for the seconds given on the
// command line, quits and prints the log as it goes.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 5f;
        Engine.Logged += Console.WriteLine;
        Engine.Reset(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WelrinorGame"));

        Func<GameObject> camera = () => new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        Engine.RegisterScene("Boot", () =>
        {
            camera();
            Transform boot = new GameObject("BaseManager").AddComponent<BaseManager>().transform;
            new GameObject("GameSceneLoader", typeof(GameSceneLoader)).transform.SetParent(boot);
            new GameObject("BgMusicManager", typeof(BgMusicManager)).transform.SetParent(boot);
        });
        Engine.RegisterScene("Map", () => camera());
        Engine.RegisterScene("Game", () => camera());

        SceneManager.LoadScene(0);
        // Frames keep the pace of real time, as on a device, so that work on other threads keeps up.
        for (float t = 0; t < seconds - 1e-4f; t += 1f / 30f)
        {
            Engine.Step(1f / 30f);
            System.Threading.Thread.Sleep(33);
        }
        Engine.Quit();
        Console.WriteLine("Played " + Time.frameCount + " frames; now in scene " + SceneManager.GetActiveScene().name + ".");
    }
}
