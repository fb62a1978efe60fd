/*
 * Hero selection menu that fills a horizontal list with one card per configured hero and closes
 * itself through the layer controller. Initialize must run first: it stores the slot and the
 * controllers, builds the cards, and registers this menu with the injector, which OnDestroy
 * undoes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHeroesMenu : MonoBehaviour {

    public RectTransform transform_main;
    public RectTransform transform_ContentList;
    public GameObject heroItemPrefab;

    public ConfigHeroesData configHeroesData;

    public GameObject[] heroSelectors;

    public GameObject viewportContent;

    private int heroSlotSelected;

    private SfxUIController sfxUIController;
    private UIController uiController;
    private UILayersController uiLayersController;

    #region menu_heroes Methods

    public void Initialize(int heroSlotSelected, UIController uiController, SfxUIController sfxUIController) {
        this.heroSlotSelected = heroSlotSelected;
        this.uiController = uiController;
        this.sfxUIController = sfxUIController;
        uiLayersController = StationInjector.the.InjectInstance<UILayersController>();


        // The array has one entry per configured hero, which matches the one card created per hero
        // below.
        heroSelectors = new GameObject[configHeroesData.heroes.Length];
        SetAvailableHeroes();

        StationInjector.the.SetObject<UIHeroesMenu>(this);
    }

    public void SetAvailableHeroes()
    {
        int numChild = 0;
        float widthContent = 0;
        float sizeX = 230;

        for (int i = 0; i < configHeroesData.heroes.Length; i++)
        {
            GameObject heroItem = Instantiate(heroItemPrefab, viewportContent.transform);

            UIHeroSelector uiHeroSelector = heroItem.GetComponent<UIHeroSelector>();
            // Assigning heroData draws the card at once, before the card's own Start runs.
            uiHeroSelector.heroData = configHeroesData.heroes[i];
            // Every card gets the same slot, so whichever hero is selected fills the slot this
            // menu was opened for.
            uiHeroSelector.heroSlotSelected = heroSlotSelected;

            heroSelectors[i] = heroItem;
            numChild++;
        }
        // The content width is the card count times 230, so 5 heroes give 1150 while the height is
        // kept.
        widthContent = numChild * sizeX;
        this.transform_ContentList.sizeDelta = new Vector2(widthContent, this.transform_ContentList.sizeDelta.y);
    }

    /// <summary>
    /// Closes the window.
    /// </summary>
    public void ButtonClose() {
        sfxUIController.PlaySound(SfxUI.ClickDefault);
        
        
        // The top layer is closed first, then the controller returns from the upgrade window, and
        // then the heroes canvas is closed.
        uiLayersController.CloseLastLayer();
        uiController.BackFromUpgradeWindow();
        UIManager.Instance.CloseCanvas(CanvasName.CanvasHeroes);
    }

    private void Update() {
        // Escape closes the menu only while it is the top layer and no layer closed this frame.
        if (Input.GetKeyDown(KeyCode.Escape) && !uiLayersController.layerClosedThisFrame && uiLayersController.GetCurrentCanvas() == CanvasName.CanvasHeroes) {
            ButtonClose();
        }
    }
    #endregion

    private void OnDestroy() {
        StationInjector.the.RemoveObject<UIHeroesMenu>();
    }
}
