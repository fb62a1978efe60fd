/*
 * Error window for the GPG connection that either retries the connection or ends it, and in both
 * cases destroys its own game object afterwards.
 */
using UnityEngine;
public class UIGPGError : MonoBehaviour
{
    StationEngineGPG stationEngineGPG;

    void Start ()
    {
        stationEngineGPG = StationInjector.the.InjectInstance<StationEngineGPG>();
    }

    public void RetryConnection()
    {
        stationEngineGPG.RetryGPGConnection();

        CloseWindow();
    }

    public void ContinueGame()
    {
        stationEngineGPG.EndGPGConnection();
        CloseWindow();
    }

    private void CloseWindow()
    {
        Destroy(this.gameObject);
    }
}
