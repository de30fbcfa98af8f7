// The start: does Unity's part. It registers the root objects of the game's scenes, loads the
// first one and runs the frame loop for the simulated seconds given on the command line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Player
{
    /// <summary>Registers the root objects of each scene, as the scene files would hold them.</summary>
    public static void RegisterScenes()
    {
        EngineLoop.RegisterScene("Boot", () => new GameObject("Boot").AddComponent<AssetBundleFramework.Boot>());
        EngineLoop.RegisterScene("Game", () =>
        {
            GameObject client = new GameObject("Client");
            client.AddComponent<GS2GameLauncher>();
            client.AddComponent<HUDFPS>();
            GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.AddComponent<Camera>();
            camera.AddComponent<UnityStandardAssets.ImageEffects.DepthOfFieldDeprecated>();
            camera.AddComponent<FastMobileBloom>();
            new GameObject("role001_light");
            new GameObject("LoadingUI").AddComponent<LoadingUI>();
        });
        EngineLoop.RegisterScene("Editor", () =>
        {
            new GameObject("StartGS2Editor").AddComponent<StartGS2Editor>();
            new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            new GameObject("role001_light");
        });
    }

    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 5;
        string scene = args.Length > 1 ? args[1] : "Boot";
        RegisterScenes();
        EngineLoop.LoadFirstScene(scene);
        EngineLoop.Run(seconds);
        Console.WriteLine("Stopped after " + seconds + " s in scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + ", which holds:");
        // Each active root object, with its active children.
        foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
        {
            string[] shown = root.Cast<Transform>().Where(c => c.gameObject.activeSelf).Select(c => c.name).ToArray();
            Console.WriteLine("  " + root.name + (shown.Length > 0 ? ": " + string.Join(", ", shown) : ""));
        }
        return 0;
    }
}
