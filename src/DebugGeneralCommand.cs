/*
 * General debug console commands for the running game: removing the debug commander, reloading the
 * scene, wiping local and cloud saves, restarting a timer and forcing heavy load or crashes.
 * Services come from StationInjector on each call, and the timer comes from a field on this asset.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

using Core.GameInitializer.Extensions;
using DG.Tweening;

/// <summary>
/// DebugGeneralCommand:
/// these are the most commons command for any game.
/// methods with the prefix "CMD_" are shown in console
/// </summary>
[CreateAssetMenu(menuName = "Debug/Commands/DebugGeneralCommand", fileName = "DebugGeneralCommand", order = 100)]
public class DebugGeneralCommand : AbstractCommanderHolder
{
    /// <summary>
    /// Set on the asset and used only by CMD_ResetTimer.
    /// </summary>
    public StationTimer timer;

    #region --------------------- INITIALIZATION ---------------------
    public override void Init()
    {

    }
    #endregion

    #region --------------------- SYSTEM ---------------------

    public void CMD_DestroyDebugCommander()
    {
        // Destroys the whole GameObject that holds the injected DebugCommanderBehaviour, not just
        // the component.
        GameObject.Destroy(StationInjector.the.InjectInstance<DebugCommanderBehaviour>().gameObject);
    }

    public void CMD_ResetScene()
    {
        // Reloads the active scene by its build index, so it restarts from a fresh load.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void CMD_ResetCloud()
    {
        // Local prefs are wiped first. After that, the data built by CloudSaveWrite is sent to the
        // cloud save through StationEngine.
        PlayerPrefs.DeleteAll();
        string preparedData = PlayerPrefsController.CloudSaveWrite();
        StationInjector.the.InjectInstance<StationEngine>().CloudSaveGame(preparedData);
    }

    public void CMD_ResetTimer()
    {
        timer.Restart();
    }

    public void CMD_ForceGC(int ammount)
    {
        // Each pass repeats the wall-upgrade flow. It charges the price of the current wall level
        // and picks a random level from 0 to 173 (Random.Range excludes its int upper bound). Then
        // it refreshes the structure and UI, fires onUpgradeWall, saves, and moves the tutorial on
        // when its step conditions hold.
        for (int c = 0; c < ammount; c++)
        {
            UIController uiController = StationInjector.the.InjectInstance<UIController>();
            UpgradesController upgradesController = StationInjector.the.InjectInstance<UpgradesController>();
            TutorialController tutorialController = StationInjector.the.InjectInstance<TutorialController>();
            StationEngineFirebase stationEngineFirebase = StationInjector.the.InjectInstance<StationEngineFirebase>();            

            PlayerPrefsController.playerMoney -= BalancePrefsController.price_Walls[PlayerPrefsController.WallLvl];
            PlayerPrefsController.WallLvl = UnityEngine.Random.Range(0, 174);

            upgradesController.SetInitialStructure(false);
            uiController.UpdateUIUpgrade();
            StationEventHandler.onUpgradeWall.Dispatch();
            PlayerPrefsController.SaveBoughtBuilding();
            uiController.UpdateExclamationUnits();
            switch(tutorialController.GetActualIndex())
            {
                // At tutorial step 5 the game moves to step 6 only once walls and archers are both
                // at level 1 or higher. Otherwise the glow is reset to target 2.
                case 5:
                    if(PlayerPrefsController.WallLvl>=1 && PlayerPrefsController.ArchersLvl >= 1)
                    {
                        stationEngineFirebase.SendUniqueAnalitic("TutorialStep_7", 1);
                        tutorialController.ActivateStep(6);
                    }
                    else
                    {
                        tutorialController.ClearGlow();
                        tutorialController.SetGlow(2);
                    }
                    break;
                case 15:
                    if (PlayerPrefsController.WallLvl >= 3)
                    {
                        stationEngineFirebase.SendUniqueAnalitic("TutorialStep_19", 1);
                        tutorialController.ActivateStep(16);
                    }
                    break;
            }
        }
    }

    public void CMD_ForceCrashGameObjects()
    {
        // Keeps creating GameObjects with no exit, so the call never returns.
        while (true)
        {
            GameObject go = new GameObject();
        }
    }

    public void CMD_ForceCrashRecursion(int crashType)
    {
        GameObject go = new GameObject();
        Crasher crasher=go.AddComponent<Crasher>();
        // The crash behaviour is left to Crasher, chosen by crashType.
        crasher.crashType = crashType;
    }

    #endregion
}
