/// <summary>
/// Whether an ad is playing; ADMgr sets Playing when it starts one.
/// </summary>
public enum ADState
{
    Idle,
    Playing
}
