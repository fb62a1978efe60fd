/*
 * Shifts UI elements sideways on a fixed set of device models when the scene starts. The type
 * field picks the main-scene or map-scene layout. Each layout moves only the fields listed under
 * its header, so the other header's fields are not touched.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIAdapter : MonoBehaviour {

	public static UIAdapter instance;

	public enum Type{Main, Map};

	public Type type;

	[Header("Main Scene Objects")]
	public RectTransform battleOptions;
	[Header("Main Scene Objects")]
	public RectTransform gameOptions;
	public RectTransform moneyInvasion;
	public RectTransform moneyWaves;
	public RectTransform expObject;
	public RectTransform hpObject;
	public RectTransform panelTurn;
	public RectTransform panelUpgradeUnits;
	public RectTransform panelUpgradeBase;
	public RectTransform panelPowerButtons;
	public RectTransform panelUnitSpawn;
	public RectTransform panelCards;


	[Header("Map Scene Objects")]
	public RectTransform panelMoney;
	public RectTransform defendButton;
	public RectTransform invadeButton;
	public RectTransform empireBar;
	public RectTransform heroNotification;
	public RectTransform mercNotification;
	public RectTransform backButton;


	void Awake(){

		// Only the first instance is kept; later ones still adapt their own elements but do not
		// replace the static reference.
		if (instance == null) {
			instance = this;
		}

		if (IsIPhoneX ()) {

			switch (type) {
				case Type.Main:
					AdaptMain ();
					break;
				case Type.Map:
					AdaptMap ();
					break;
			}
		}
	}

	/// <summary>
	/// Exact string match against six fixed model identifiers; any other model, including the
	/// editor, returns false.
	/// </summary>
	public bool IsIPhoneX(){
		return SystemInfo.deviceModel == "iPhone10,3" ||
		SystemInfo.deviceModel == "iPhone10,6" ||
		SystemInfo.deviceModel == "iPhone11,8" ||
		SystemInfo.deviceModel == "iPhone11,2" ||
		SystemInfo.deviceModel == "iPhone11,6" ||
		SystemInfo.deviceModel == "iPhone11,4";
	}

	/// <summary>
	/// Unlike the Adapt methods, this sets both x and y. It does nothing on models outside the
	/// list.
	/// </summary>
	public void AdaptWindow(RectTransform window, float x, float y){

		if(IsIPhoneX()){
			window.anchoredPosition = new Vector2(x, y);
		}
	}

	/// <summary>
	/// Public and unguarded, so a direct call moves elements on any device. Each assignment keeps
	/// the element's y and replaces only x; for example, panelTurn at (0, 50) becomes (-17, 50).
	/// The five panels always move. Further elements depend on MainController.worldScreen as read
	/// at call time, and any other screen value moves only the panels.
	/// </summary>
	public void AdaptMain(){

		panelTurn.anchoredPosition = new Vector2(-17, panelTurn.anchoredPosition.y);
		panelUpgradeUnits.anchoredPosition = new Vector2(35, panelUpgradeUnits.anchoredPosition.y);
		panelUpgradeBase.anchoredPosition = new Vector2(-47, panelUpgradeBase.anchoredPosition.y);
		panelUnitSpawn.anchoredPosition = new Vector2(40, panelUnitSpawn.anchoredPosition.y);
		panelPowerButtons.anchoredPosition = new Vector2(-25, panelPowerButtons.anchoredPosition.y);
		if(MainController.worldScreen == WorldScreen.Default){
			hpObject.anchoredPosition = new Vector2(56, hpObject.anchoredPosition.y);
			expObject.anchoredPosition = new Vector2(56, expObject.anchoredPosition.y);
			moneyWaves.anchoredPosition = new Vector2(-30, moneyWaves.anchoredPosition.y);
			battleOptions.anchoredPosition = new Vector2(-30,battleOptions.anchoredPosition.y);
		}

		else if(MainController.worldScreen == WorldScreen.Attack || MainController.worldScreen == WorldScreen.Defend){
			hpObject.anchoredPosition = new Vector2(-35, hpObject.anchoredPosition.y);
			battleOptions.anchoredPosition = new Vector2(115,battleOptions.anchoredPosition.y);
			gameOptions.anchoredPosition = new Vector2(-135,gameOptions.anchoredPosition.y);
			moneyInvasion.anchoredPosition = new Vector2(30,moneyInvasion.anchoredPosition.y);
			// offsetMin sets the left edge to 12.5 and also forces the bottom edge to 0.
			panelCards.offsetMin = new Vector2(12.5f,0);

		}
	}

	/// <summary>
	/// Every assignment here replaces only x and keeps the current y.
	/// </summary>
	private void AdaptMap(){
		panelMoney.anchoredPosition = new Vector2(30, panelMoney.anchoredPosition.y);
		defendButton.anchoredPosition = new Vector2(-130, defendButton.anchoredPosition.y);
		invadeButton.anchoredPosition = new Vector2(-130, invadeButton.anchoredPosition.y);
		backButton.anchoredPosition = new Vector2(70, backButton.anchoredPosition.y);
		heroNotification.anchoredPosition = new Vector2(-40, heroNotification.anchoredPosition.y);
		mercNotification.anchoredPosition = new Vector2(-40, mercNotification.anchoredPosition.y);
		empireBar.anchoredPosition = new Vector2(-40, empireBar.anchoredPosition.y);
	}
}
