/*
 * Gift canvas built on UIGiftBase. Closing closes CanvasAdvanceGift after the base handling, and
 * buying passes the base a callback that closes it too.
 */
using UnityEngine;

public class UIAdvanceGift : UIGiftBase {
	void Awake(){
		base.Awake ();
	}

	public override void OnCloseClick ()
	{
		base.OnCloseClick ();
		UIManager.Instance.CloseCanvas (CanvasName.CanvasAdvanceGift, true, true);
	}

	public override void UpdateMsg ()
	{
		base.UpdateMsg ();



	}

	public void OnClickBuy()
	{
		base.OnClickBuy (delegate {
			UIManager.Instance.CloseCanvas (CanvasName.CanvasAdvanceGift, true, true);
		});
	}
}
