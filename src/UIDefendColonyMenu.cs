/*
 * Shows a colony-defence popup with a city's star level, its crystal reward and a localized
 * difficulty label, and lets the player start the defence or close the popup. Initialize must run
 * before either button or Update is used, because it stores the controllers and records the UI
 * layer that is current when the popup opens. Update closes the popup on Escape only while that
 * recorded layer is still the current one.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class UIDefendColonyMenu : MonoBehaviour
{
   
    private UILayer layer;
    public bool isConquered;
    public Image imageStars;
    public Text textReward;
    public Text textDifficulty;
    public Sprite[] spriteStar;

    private SfxUIController sfxUIController;
    private UIMapController uiMapController;
    private MusicController musicController;
    private UILayersController uiLayersController;
    private CanvasName canvasName;

    public void Initialize(CityIcon cityIcon, UIMapController uiMapController, SfxUIController sfxUIController,CanvasName name)
    {
        this.canvasName = name;
        this.uiMapController = uiMapController;
        this.sfxUIController = sfxUIController;
        musicController = StationInjector.the.InjectInstance<MusicController>();
        uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
        // Recorded when the popup opens, so Escape closes this popup only if no other layer has
        // been opened above it.
        layer = uiLayersController.currentLayer;

        // When isConquered is true, the star image, reward text and difficulty text are left
        // unchanged.
        if (!isConquered)
        {
            // The city's star value indexes both spriteStar and colonyCrystalsReward, so it must
            // be within both arrays. For example, a value of 1 selects spriteStar[1] and
            // colonyCrystalsReward[1].
            imageStars.sprite = spriteStar[PlayerPrefsController.CitiesStars[cityIcon.CityIndex]];
            // This format adds group separators and always prints at least one digit, so 12500
            // becomes "12,500" and 0 becomes "0".
            textReward.text = ConfigPrefsController.colonyCrystalsReward[PlayerPrefsController.CitiesStars[cityIcon.CityIndex]].ToString("###,###,##0");

            // Star values other than 0, 1 or 2 leave the difficulty text unchanged.
            switch (PlayerPrefsController.CitiesStars[cityIcon.CityIndex])
            {
                case 0:
                    textDifficulty.text = ScriptLocalization.Get("DEFEND/level_easy");
                    break;
                case 1:
                    textDifficulty.text = ScriptLocalization.Get("DEFEND/level_medium");
                    break;
                case 2:
                    textDifficulty.text = ScriptLocalization.Get("DEFEND/level_hard");
                    break;
            }
        }
    }

    public void ButtonDefend()
    {
        sfxUIController.PlaySound(SfxUI.ClickDefault);
        MainController.worldScreen = WorldScreen.Defend;
        musicController.ChangeTrack(5);
        
        UIManager.Instance.OpenCanvas(CanvasName.CanvasLoadingInvasion);
    }

    public void ButtonClose()
    {
        sfxUIController.PlaySound(SfxUI.ClickClose);
        // The map's main menu is shown again before this canvas closes, using the canvas name
        // passed to Initialize.
        uiMapController.mainMenu.SetActive(true);
        UIManager.Instance.CloseCanvas(this.canvasName);
    }
    
    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape) && uiLayersController.currentLayer == layer)
        {
            ButtonClose();
        }
    }
}
