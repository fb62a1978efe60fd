using System.Collections.Generic;

/// <summary>
/// What the game gives GMGSDK.Init: the SDK asks it for game values and tells it about server data, mail
/// and pages to open.
/// </summary>
public interface SDKCallback
{
    void OnGotServerData(string data, List<GRewardItem> items);
    void UseUIMode(int modeId);
    string GetUserData();
    void OnMailCountChanged(int count);
    int GetGameLevel(bool isMax);
    int GetMaxScore();
    void JumpPage(string data);
    void ShowTips(string tip);
}
