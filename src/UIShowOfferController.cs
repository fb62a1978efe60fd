using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controlador visual de la barra de ofertas.
/// </summary>
public class UIShowOfferController : MonoBehaviour {

    // Lista de sprites de cada tipo de oferta
    public Sprite[] offerTypeSprites;
    // Etiqueta con la imagen del tipo de oferta
    public Image offerIcon;
    // Etiqueta con el tiempo de la oferta
    public Text timerText;
    // Transform de la barra
    public RectTransform mainTransform;
    // Posición de la barra mostrada (abierta)
    Vector2 positionShown = new Vector2(0f, -152.5f);
    // Posición de la barra oculta (cerrada)
    Vector2 positionHidden = new Vector2(-210f, -152.5f);
    // Efecto blinking en el texto del tiempo de la oferta
    LTDescr blinkTween;
    // Identificador del efecto de animación al blinkear el tiempo de la oferta
    int blinkTweenID;
    // Controlador de ofertas
    private OfferController offerController;
    // Pasarela de pagos
    private StationEngineIAP stationEngineIAP;
    // Controlador de datos
    private StationEngineFirebase stationEngineFirebase;

    void Awake()
    {
        stationEngineIAP = StationInjector.the.InjectInstance<StationEngineIAP>();
        stationEngineFirebase = StationInjector.the.InjectInstance<StationEngineFirebase>();
        // Al iniciar, ocuta la barra
        mainTransform.anchoredPosition = positionHidden;
    }

	// Use this for initialization
	void Start () {
        offerController = StationInjector.the.InjectInstance<OfferController>();
        // If the player has an iPhoneX, then he has an address bar on the UI
        if (UIAdapter.instance.IsIPhoneX())
        {
            // Only the shown x moves, to 40, on iPhone X. The hidden position stays the same.
            positionShown = new Vector2(40f, -152.5f);
        }
    }

    // Update is called once per frame
    void Update () {
        // Muestra el tiempo restante de la oferta
        timerText.text = offerController.FormatTimer();
        // Si hay que avisar del fin de la oferta, el tiempo parpadea en rojo
        if(offerController.shouldWarnOffer && blinkTween == null)
        {
            blinkTween = LeanTween.colorText(timerText.rectTransform, Color.red, 0.5f).setLoopPingPong();
        }
    }

    void EndOffer()
    {
        // Runs when the hide tween completes. The canvas closes only if the offer has ended;
        // otherwise the bar just stays hidden.
        if(offerController.offerEnded)
        {
            UIManager.Instance.CloseCanvas(CanvasName.CanvasShowOffer);
        }
    }

    /// <summary>
    /// Inicializa la oferta
    /// </summary>
    /// <param name="typeOfOffer">Type of offer.</param>
    public void Initialize(int typeOfOffer)
    {
        // typeOfOffer must be a valid index into offerTypeSprites.
        offerIcon.sprite = offerTypeSprites[typeOfOffer];
        UnhideButton();
    }

    public void OpenOffer()
    {
        offerController.OpenOfferMenu();
    }

    /// <summary>
    /// Hide this instance.
    /// </summary>
    public void HideButton()
    {
        // Cancels any running move so a hide and a show never fight over the position.
        LeanTween.cancel(mainTransform.gameObject);
        // Oculta con un rebote
        LeanTween.move(mainTransform, positionHidden, 0.5f).setEase(LeanTweenType.easeOutBounce).setIgnoreTimeScale(true).setOnComplete(EndOffer);
    }

    /// <summary>
    /// Unhide this instance.
    /// </summary>
    public void UnhideButton()
    {
        LeanTween.cancel(mainTransform.gameObject);
        // Muestra con un rebote
        LeanTween.move(mainTransform, positionShown, 1.5f).setEase(LeanTweenType.easeOutBounce).setIgnoreTimeScale(true);
    }

    void OnDestroy()
    {
        // Resets the controller flags so the offer can be shown again after this bar is gone.
        offerController.isShowing = false;
        offerController.isShowingRate = false;
    }
}
