// The start: does Unity's part. It sets the app's folders, says what the scenes hold, loads the
// first scene (whose BaseManager starts the game), plays frames for the seconds given on the
// command line, quits and prints the log as it goes.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Welrinor;

public static class Program
{
    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 5f;
        Engine.Logged += Console.WriteLine;
        Engine.Reset(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WelrinorGame"));
        RegisterScenes();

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

    /// <summary>Says what the scenes that the code loads hold, as the game's scenes would.</summary>
    public static void RegisterScenes()
    {
        Func<GameObject> camera = () => new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        Engine.RegisterScene("Boot", () =>
        {
            camera();
            Transform boot = new GameObject("BaseManager").AddComponent<BaseManager>().transform;
            new GameObject("GameSceneLoader", typeof(GameSceneLoader)).transform.SetParent(boot);
            new GameObject("BgMusicManager", typeof(BgMusicManager)).transform.SetParent(boot);
            // The loading overlay, hidden until a level loads.
            var loading = new GameObject("WelrinorLoading");
            loading.SetActive(false);
            loading.AddComponent<WelrinorLoading>();
            loading.transform.SetParent(boot);
            // The colour-blind filter, applied again on each scene load; each mode's LUT is art, here
            // a blank placeholder.
            var colorBlind = new GameObject("ColorBlindController");
            colorBlind.SetActive(false);
            typeof(ColorBlindController).GetField("amplifyLutTextures", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(
                colorBlind.AddComponent<ColorBlindController>(),
                Enum.GetNames(typeof(ColorBlindMode)).Select(mode => (Texture)new Texture2D(1, 1) { name = mode + " LUT" }).ToArray());
            colorBlind.transform.SetParent(boot);
            colorBlind.SetActive(true);
        });
        Engine.RegisterScene("Map", () => camera());
        Engine.RegisterScene("Game", () => camera());
    }
}
