using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Callback handler that InitSDK registers with GMGSDK. Most handlers only log.
/// </summary>
public class Impy_GMGSSDK : SDKCallback
{
    #region
    public void OnGotServerData (string data, List<GRewardItem> items)
	{
		Debug.LogError ("OnGotServerData:" + data);
		// items may be null; DooberReward checks for that.
		DooberReward (items);
	}

    private void DooberReward(List<GRewardItem> items)
    {
        if (items != null)
        {
            int count = items.Count;
        }
    }

	/// <summary>
	/// SDK change theme loading page ui.
	/// </summary>
	public void UseUIMode (int modeId)
	{
		Debug.LogError ("UseUIMode:" + modeId);
	}

	/// <summary>
	/// SDK Auto Sync UserData
	/// </summary>
	public string GetUserData ()
	{
        // Fixed string handed to the SDK's user-data sync, not built from game state.
        return "100_1_5,101_1_3,102_1_1,103_0_0,104_0_0";
    }

	/// <summary>
	/// On mail count changed.
	/// </summary>
	/// <param name="count">Count.</param>
	public void OnMailCountChanged (int count)
	{
    }

	/// <summary>
	/// Gets the game level.
	/// </summary>
	/// <param name="isMax">If set to <c>true</c> is max.</param>
	/// <returns>The game level.</returns>
	public int GetGameLevel (bool isMax)
	{
		if (isMax) {
			return 1;//非线性关卡以最大值为关卡
		}
		return 1;
    }

	/// <summary>
	/// Gets the max score.
	/// </summary>
	/// <returns>The max score.</returns>
	public int GetMaxScore ()
	{
		return 111;
	}

	/// <summary>
	/// Jumps the page.
	/// </summary>
	public void JumpPage (string data)
	{
		Debug.LogError ("JumpPage(有需求的时候才需要实现该接口):" + data);
	}

	/// <summary>
	/// Shows the tips.
	/// </summary>
	public void ShowTips (string tip)
	{
		Debug.LogError ("ShowTips:" + tip);
	}
    #endregion
}
