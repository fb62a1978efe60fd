/*
 * Redeems a typed code. Empty input shows the failure tip immediately. Otherwise a result callback
 * is registered, a waiting dialog opens, and the code is sent to GameCenter.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIActivation : MonoBehaviour {
	public InputField inputField;

	public void OnConfirmClick()
	{
		string content = inputField.text;
		if (!string.IsNullOrEmpty (content)) {
			// The callback is assigned before ExchangeCDKey is called. It closes the waiting
			// dialog in both outcomes, then closes this canvas on success or shows the failure
			// tip.
			GameCenter.Instance.ExchangeCDkeyCallback = (success) =>
			{
				UIManager.Instance.CloseWaittingDialog();
				if (success){
					UIManager.Instance.CloseCanvas(CanvasName.Canvasgivemegift, true, true);
					return;
				}
				UIManager.Instance.ShowAlertTips (TranslationsManager.Instance.GetTranslationByKey ("Tips/CodeFail"), false, 1);
				return;
			};
			UIManager.Instance.OpenWaittingDialog ();
			GameCenter.Instance.ExchangeCDKey (content);
		} else {
			UIManager.Instance.ShowAlertTips (TranslationsManager.Instance.GetTranslationByKey ("Tips/CodeFail"), false, 1);
		}
	}

	public void OnCloseClick(){
		UIManager.Instance.CloseCanvas(CanvasName.Canvasgivemegift, true, true);
	}
}
