using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a fresh engine with the example's scenes and records the game's log.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<string> log = new List<string>();
    protected readonly List<LogType> logTypes = new List<LogType>();

    protected GameTest()
    {
        EngineHost.EchoLog = false;
        NewProcess();
        // A returning player who has seen this version's What's New window; its own test clears this.
        PlayerPrefs.SetString("WhatsNewVersion", Application.version);
    }

    /// <summary>A fresh engine on the saves in prefsFolder (null: new saves in memory).</summary>
    protected void NewProcess(string prefsFolder = null)
    {
        GameScenes.Boot(prefsFolder);
        // The game's static state starts as in a fresh process (BaseScene sets the screen to Home).
        MainController.worldScreen = WorldScreen.Default;
        UIController.ISwinBox = false;
        UIStoreMercenaries.IsStore = false;
        UIMapController.ISexplore = false;
        UIVideoGift.Instance = null;
        Application.logMessageReceived += (message, stack, type) => { log.Add(message); logTypes.Add(type); };
    }

    protected void Load(string scene, float seconds = 0.1f)
    {
        SceneManager.LoadScene(scene);
        EngineHost.Run(seconds);
    }

    protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

    /// <summary>A tap on the scene's button of that name: as a touch, only an active, interactable button takes it.</summary>
    protected static void Click(string button)
    {
        GameObject go = GameObject.Find(button);
        Assert.True(go != null && go.GetComponent<UnityEngine.UI.Button>().interactable, button + " can't be tapped");
        go.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
    }

    public void Dispose() { EngineHost.Reset(); }
}
