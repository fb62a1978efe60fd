using UnityEngine;
using UnityEngine.UI;

public class UIWindowStoreHero : MonoBehaviour
{
    // inspector
    public Image imageHero;
    public Text textHeroTitle;
    public Text textHeroPrice;
    public Text textHeroDescription;
    public Sprite[] spriteHero;
    public Text textStatsHp;
    public Text textStatsAttack;
    public Text textStatsDefence;

    private UIStoreMenu uiStoreMenu;
    private SfxUIController sfxUIController;
    private UILayersController uiLayersController;
    private int heroIndex;


    public void Initialize(UIStoreMenu uiStoreMenu, SfxUIController sfxUIController, int heroIndex)
    {
        this.uiStoreMenu = uiStoreMenu;
        this.sfxUIController = sfxUIController;
        this.uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
        this.heroIndex = heroIndex;

        if (ConfigPrefsController.storePriceHero[heroIndex] > 0)
		{
            textHeroPrice.text = ConfigPrefsController.storePriceHero[heroIndex].ToString("###,###,##0");
        }else{
            textHeroPrice.text = I2.Loc.ScriptLocalization.Get("BANK/free");
        }
        imageHero.sprite = spriteHero[heroIndex];
        textHeroTitle.text = I2.Loc.ScriptLocalization.Get("MAP/invasion_unit_hero" + heroIndex);

        // stats
        this.textStatsHp.text = ConfigPrefsController.GetUnitsRomanHeroHealth(uiStoreMenu.configHeroesData.heroes[heroIndex].baseHealthPoints, 1).ToString("###,###,##0");
        this.textStatsAttack.text = ConfigPrefsController.GetUnitsRomanHeroAttack(uiStoreMenu.configHeroesData.heroes[heroIndex].baseAttack, 1).ToString("###,###,##0");
        this.textStatsDefence.text = ConfigPrefsController.GetUnitsRomanHeroDefence(uiStoreMenu.configHeroesData.heroes[heroIndex].baseDefence, 1).ToString("###,###,##0");

        switch (heroIndex)
        {
            case 0: this.textHeroDescription.text = I2.Loc.ScriptLocalization.Get("HEROES/hero_description_romancommander"); break;
            case 1: this.textHeroDescription.text = I2.Loc.ScriptLocalization.Get("HEROES/hero_description_gladiator"); break;
            case 2: this.textHeroDescription.text = I2.Loc.ScriptLocalization.Get("HEROES/hero_description_arcani"); break;
            case 3: this.textHeroDescription.text = I2.Loc.ScriptLocalization.Get("HEROES/hero_description_barbariancommander"); break;
        }

        this.uiLayersController.AddLayer(gameObject, false, CanvasName.None, true);
    }

    void Update()
    {
        #if UNITY_ANDROID
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            ButtonCancel();
        }
        #endif
    }

    public void ButtonCancel()
    {
        this.sfxUIController.PlaySound(SfxUI.ClickClose);
        this.uiLayersController.CloseLastLayer(true, CanvasName.None, true);
    }

    public void ButtonOk()
    {
        StationEngine engine = StationInjector.the.InjectInstance<StationEngine>();
        if(heroIndex == 2)
        {
            UIStoreHeroes.IsUnlockingTutorial = false;
        }
        this.uiLayersController.CloseLastLayer(true, CanvasName.None, true);
        if(PlayerPrefsController.playerGems >= ConfigPrefsController.storePriceHero[heroIndex])
        {
            this.sfxUIController.PlaySound(SfxUI.ClickBuy);
            this.uiStoreMenu.BuyHero(heroIndex);
            engine.AutoSave();
        }else{
            NotificationManager.RaiseItemLack(Items.Gem, ConfigPrefsController.storePriceHero[heroIndex]);
        }
    }
}
