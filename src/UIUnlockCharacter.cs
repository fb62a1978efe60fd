/*
 * Shows a popup announcing a newly unlocked hero or mercenary and sends the player on from it.
 * Initialize must run first. It stores the character kind and index, fills the portrait and
 * localized texts, and records the unlock in PlayerPrefs. It then saves a checkpoint, plays a
 * sound and resolves the controllers that the button handlers use later. ButtonPressStore, reached
 * from the store button or the Escape key, closes the popup and opens the store on a tab chosen by
 * character kind, unless the character is a tavern hero, in which case it only closes.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class UIUnlockCharacter : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake, so it refers to whichever instance awoke most recently.
    /// </summary>
    public static UIUnlockCharacter Instance;

    public Image imageCharacter;
    public Text textTitle;
    public Text textName;
    public Text textDescription;
    public Image imageButtonStore;

    public Sprite[] spriteHeroes;
    public Sprite[] spriteMercenaries;
    public Sprite spriteButtonMercenaries;
    public Sprite spriteButtonHeroes;

    public GameObject buttonChest;
    public GameObject buttonClose;
    public GameObject tavernHeroObject;

    public ConfigHeroesData heroesData;

    private UIMapController uiMapController;
    private UIController uiController;
    private SfxUIController sfxUiController;
    private UILayersController uiLayersController;

    /// <summary>
    /// These three fields are filled by Initialize and read later by ButtonPressStore, so the
    /// buttons depend on Initialize having run.
    /// </summary>
    private ArmyType characterType;
    private int characterIndex;
    private bool isTavernHero;

    private void Awake()
    {
        Instance = this;
    }

    public void Initialize(ArmyType characterType, int characterIndex)
    {
        this.characterType = characterType;
        this.characterIndex = characterIndex;

        // Only hero indices of 4 and above count as tavern heroes: Heroe with index 5 gives true,
        // while Heroe with index 3 or Mercenary with index 5 gives false.
        isTavernHero = characterIndex >= 4 && characterType == ArmyType.Heroe;

        if (isTavernHero)
        {
            buttonChest.SetActive(false);
            buttonClose.SetActive(true);
            tavernHeroObject.SetActive(true);
            // The same characterIndex also indexes heroesData.heroes and spriteHeroes, so both
            // must reach that index.
            HeroUnitData heroData = heroesData.heroes[characterIndex];
            textDescription.text = heroData.powerDescription;
        }

        uiMapController = StationInjector.the.InjectInstance<UIMapController>();
        uiController = StationInjector.the.InjectInstance<UIController>();
        sfxUiController = StationInjector.the.InjectInstance<SfxUIController>();
        uiLayersController = StationInjector.the.InjectInstance<UILayersController>();

        if (this.characterType == ArmyType.Heroe)
        {
            imageCharacter.sprite = spriteHeroes[this.characterIndex];
            // The key is built from the index, so hero index 2 writes "tutorial_hero_2" as 1.
            PlayerPrefs.SetInt("tutorial_hero_"+characterIndex, 1);
            textTitle.text = ScriptLocalization.Get("MAP/title_unlock_hero");
            textName.text = ScriptLocalization.Get("MAP/invasion_unit_hero" + this.characterIndex);
        }
        else if (this.characterType == ArmyType.Mercenary)
        {
            imageCharacter.sprite = spriteMercenaries[this.characterIndex];
            PlayerPrefs.SetInt("tutorial_mercenary_"+characterIndex, 1);
            textTitle.text = ScriptLocalization.Get("MAP/title_unlock_mercenary");
            textName.text = ConfigPrefsController.GetMercenaryName(this.characterIndex);
        }

        // Runs after the PlayerPrefs flag above is set, so the checkpoint includes the unlock
        // record.
        PlayerPrefsController.CheckpointSave();

        sfxUiController.PlaySound(SfxUI.CharacterUnlock);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape takes the store path rather than the close path, so a tavern hero closes and
            // any other character opens the store.
            ButtonPressStore();
        }
    }

    public void ButtonPressClose()
    {
        sfxUiController.PlaySound(SfxUI.ClickClose);
        UIManager.Instance.CloseCanvas(CanvasName.CanvasNewCharacter, true, true);
    }

    public void ButtonPressStore()
    {
        // Stays 0 if characterType is neither Heroe nor Mercenary.
        int tabIndex = 0;

        if (isTavernHero)
        {
            ButtonPressClose();
            
            return;
        }
        
        if (characterType == ArmyType.Heroe)
        {
            tabIndex = 2;
            // The flag is true only for hero index 2 and is set before the store is opened.
            UIStoreHeroes.IsUnlockingTutorial = characterIndex == 2;
        }
        
        if (characterType == ArmyType.Mercenary)
        {
            tabIndex = 3;
        }

        UIManager.Instance.CloseCanvas(CanvasName.CanvasNewCharacter, true, true);

        // Prefers the map controller and falls back to the general UI controller. If Initialize
        // resolved neither, the popup closes and no store opens.
        if (uiMapController != null)
        {
            uiMapController.ButtonPressStore(tabIndex);
        }
        else if (uiController != null)
        {
            uiController.ButtonPressStore(tabIndex);
        }
    }
}
