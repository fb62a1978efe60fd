using GooglePlayGames;

/// <summary>
/// Google Play Games: sign-in and cloud save.
/// </summary>
public class StationEngineGPG : AbstractStationEngineComponent
{
    void Awake()
    {
        PlayGamesPlatform.Activate();
        StationInjector.the.SetObject<StationEngineGPG>(this);
    }

    void Start()
    {
        SetInitialized();
    }
}
