using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the game as Unity would: loads the first scene and runs frames.
/// Arguments: [seconds to run, default 5] [scene to start in, default the first scene].
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 5f;
        string scene = args.Length > 1 ? args[1] : GameScenes.FirstScene;

        GameScenes.Boot(Path.Combine(GameScenes.RepoRoot, ".prefs"));
        SceneManager.sceneLoaded += (loaded, mode) => System.Console.WriteLine("[host] scene loaded: " + loaded.name);
        SceneManager.LoadScene(scene);
        EngineHost.Run(seconds);
        EngineHost.Quit();
    }
}
