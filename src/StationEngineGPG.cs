using GooglePlayGames;
using UnityEngine;

/// <summary>
/// Google Play Games: sign-in and cloud save. It signs the player in at the start; when that fails it
/// shows the sign-in error window (UIGPGError), whose buttons retry or go on without the service.
/// </summary>
public class StationEngineGPG : AbstractStationEngineComponent
{
    public const string ERROR_WINDOW = "UIWindows/CanvasGPGError";

    public bool isSignedIn;

    void Awake()
    {
        PlayGamesPlatform.Activate();
        StationInjector.the.SetObject<StationEngineGPG>(this);
    }

    void Start()
    {
        SetInitialized();
        Connect();
    }

    private void Connect()
    {
        PlayGamesPlatform.Instance.Authenticate(OnAuthenticated);
    }

    private void OnAuthenticated(bool success)
    {
        isSignedIn = success;
        Debug.Log("Google Play Games sign-in " + (success ? "succeeded" : "failed"));
        if (!success)
        {
            // The window outlives the scene load that follows the start.
            GameObject window = Instantiate(Resources.Load<GameObject>(ERROR_WINDOW));
            DontDestroyOnLoad(window);
        }
    }

    public void RetryGPGConnection()
    {
        Debug.Log("Retrying the Google Play Games sign-in");
        Connect();
    }

    public void EndGPGConnection()
    {
        Debug.Log("Going on without Google Play Games");
    }
}
