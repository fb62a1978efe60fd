/*
 * Controls game speed by reading and setting Unity's global Time.timeScale, and registers itself
 * with StationInjector during Awake so other code can reach it. SetGameSpeed picks the speed from
 * the player's fast-forward preference and the current world screen. FreezeGame stores the running
 * scale before stopping time, and UnfreezeGame puts that stored value back.
 */
using UnityEngine;

public class TimeController : MonoBehaviour
{
    public bool gameFrezed { get { return Time.timeScale == 0; } }
    public bool gameRunning { get { return Time.timeScale != 0; } }

    /// <summary>
    /// Exact float comparison, so any scale other than speedFast reads as not fast.
    /// </summary>
    public bool gameFastSpeed { get { return Time.timeScale == ConfigPrefsController.speedFast; } }

    public float currentTimescale { get { return Time.timeScale; } }

    private float freezedTimescale;

    private void Awake()
    {
        StationInjector.the.SetObject<TimeController>(this);
    }

    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetGameSpeed()
    {
        if (PlayerPrefsController.isFastForward)
        {
            // With fast-forward on, the Game, Attack and Defend screens still run at normal speed,
            // and every other screen runs fast.
            if (MainController.worldScreen == WorldScreen.Game || MainController.worldScreen == WorldScreen.Attack || MainController.worldScreen == WorldScreen.Defend)
            {
                Time.timeScale = ConfigPrefsController.speedNormal;
            }
            else
            {
                Time.timeScale = ConfigPrefsController.speedFast;
            }
        }
        else
        {
            Time.timeScale = ConfigPrefsController.speedNormal;
        }
    }

    public void SetFastSpeed()
    {
        Time.timeScale = ConfigPrefsController.speedFast;
    }

    public void SetNormalSpeed()
    {
        Time.timeScale = ConfigPrefsController.speedNormal;
    }

    public void FreezeGame()
    {
        // Skipping an already frozen game keeps a second freeze from overwriting the saved scale
        // with 0.
        if (Time.timeScale != 0)
        {
            freezedTimescale = Time.timeScale;
            Time.timeScale = 0;
        }
    }

    public void UnfreezeGame()
    {
        // Before any freeze the field is still 0, so unfreezing then leaves time stopped.
        Time.timeScale = freezedTimescale;
    }
}
