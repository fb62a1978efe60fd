using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controlador visual del panel de menú de ofertas.
/// </summary>
public class UIOfferMenuController : MonoBehaviour {

    // Texto que muestra el tiempo restante de la oferta
    public Text timerText;
    // Texto que muestra la cantidad de oro/XP a otorgar a modo de reclamo
    public Text goldXPText;
    // Texto que muestra la cantidad de gemas que se le otorgan al comprar la oferta.
    public Text gemText;
    // Texto que indica la proporción de descuento de la oferta
    public Text discountText;
    // La imagen de oro/XP en espera de ser actualizada por un script
    public Image offerGoldXPIcon;
    public Sprite[] offerIcons;
    // Botón de compra
    public Button purchaseButton;
    // Precio con descuento. Mediante script, se actualizará
    public Text newPrice;

    // Controlador de ofertas
    private OfferController offerController;
    // Controlador UI
    private UIController uiController;
    // Controlador SFX
    private SfxUIController sfxController;
    // Controlador de capas
    private UILayersController uiLayersController;
    // Pasarela de pagos
    private StationEngineIAP stationEngineIAP;

    void Awake()
    {
        // Fetched in Awake rather than Start so it is already set when Start reads the price.
        stationEngineIAP = StationInjector.the.InjectInstance<StationEngineIAP>();
    }

    // Use this for initialization
    void Start () {
        // Inicializa controladores y asigna valores estáticos

        uiController = StationInjector.the.InjectInstance<UIController>();
        sfxController = StationInjector.the.InjectInstance<SfxUIController>();
        uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
        offerController = StationInjector.the.InjectInstance<OfferController>();
        // offerToShow indexes offerIcons directly, so it must be within the array. 0 shows gold
        // and 1 shows XP. Any other value leaves goldXPText unchanged.
        offerGoldXPIcon.sprite = offerIcons[offerController.offerToShow];
        // The format groups thousands and always shows at least one digit, e.g. 1234567 ->
        // "1,234,567" and 0 -> "0". The separator follows the current culture.
        gemText.text = offerController.gemsToGive.ToString("###,###,##0");
        if(offerController.offerToShow == 0)
        {
            goldXPText.text = offerController.goldToGive.ToString("###,###,##0");
        }
        else if (offerController.offerToShow == 1)
        {
            goldXPText.text = offerController.xpToGive.ToString("###,###,##0");
        }
        // Uses the same "offerIndex" key as PurchaseButton, so the shown price matches the product
        // bought. GetInt returns 0 if the key is missing.
        newPrice.text = stationEngineIAP.GetPrice(PlayerPrefs.GetInt("offerIndex"), true);
        // offerRatio is shown as a negative percent, e.g. 30 -> "-30%".
        discountText.text = "-" + PlayerPrefsController.offerRatio.ToString() + "%";
        // Registers this window with the controller.
        offerController.offerMenu = this;
	}

    // Update is called once per frame
    void Update () {
        // Refrescamos el Timer
        timerText.text = offerController.FormatTimer();
        // Pulsar Esc cierra el panel
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CloseWindow();
        }
	}

    /// <summary>
    /// Cierra el diálogo de la oferta. Reproduce efectos de sonido.
    /// </summary>
    public void CloseButton()
    {
        sfxController.PlaySound(SfxUI.ClickClose);
        CloseWindow();
    }

    /// <summary>
    /// Cierra la ventana. Destruye el gameObject y regresa al fondo de tienda 
    /// </summary>
    public void CloseWindow()
    {
        // uiController is assigned in Start. The check skips the upgrade-window return if Start
        // has not run.
        if (uiController != null)
        {
            uiController.BackFromUpgradeWindow();
        }
        // The layer is closed before the object is destroyed.
        uiLayersController.CloseLastLayer(false);
        Destroy(gameObject);
    }

    /// <summary>
    /// Permite seleccionar una compra en la tienda estándar del videojuego (Google Play/Apple Store)
    /// </summary>
    public void PurchaseButton()
    {
        sfxController.PlaySound(SfxUI.ClickDefault);
        stationEngineIAP.PurchaseOffer(PlayerPrefs.GetInt("offerIndex"));
    }
}
