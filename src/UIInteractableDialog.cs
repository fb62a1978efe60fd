/*
 * Two-button confirmation dialog built from a Resources prefab, with the title, body and both
 * button labels each looked up by localization key. Accept and Cancel each dispatch their own
 * signal, unfreeze time if the dialog froze it, and destroy the dialog. Escape acts as Cancel, but
 * only while the layer captured in Start is still current. OnDestroy clears the callbacks of both
 * signals, so listeners must be added after creation and before a button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInteractableDialog : MonoBehaviour {
    private const string DIALOG_PATH_INTERACTEABLE = "UI/CanvasGenericDialogInteracteable";

    public Text titleText;
    public Text middleText;
    public Text acceptText;
    public Text cancelText;
    public RectTransform windowTransform;
    public StationSignal onAcceptDialog = new StationSignal();
    public StationSignal onCancelDialog = new StationSignal();

    private bool freezeGame;

    private TimeController timeController;
    private UILayersController uiLayersController;
    private UILayer layer;

    #region Dialog Creator
    public static UIInteractableDialog CreateGenericDialogInteractable(string titleLocalizationKey = "", string bodyLocalizationKey = "", string acceptLocalizationKey = "", string cancelLocalizationKey = "", float width = 350, float height = 250, bool freezeGame = false) {
        UIInteractableDialog dialog = 
            Instantiate(Resources.Load<GameObject>(DIALOG_PATH_INTERACTEABLE)).GetComponent<UIInteractableDialog>();

        dialog.windowTransform.sizeDelta = new Vector2(width, height);
        dialog.titleText.text = I2.Loc.ScriptLocalization.Get(titleLocalizationKey);
        dialog.middleText.text = I2.Loc.ScriptLocalization.Get(bodyLocalizationKey);
        dialog.acceptText.text = I2.Loc.ScriptLocalization.Get(acceptLocalizationKey);
        dialog.cancelText.text = I2.Loc.ScriptLocalization.Get(cancelLocalizationKey);
        // This is set before Start runs, and Start is where the freeze is applied.
        dialog.freezeGame = freezeGame;
        return dialog;
    }
    #endregion

    private void Awake() {
        timeController = StationInjector.the.InjectInstance<TimeController>();
        uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
    }

    public void Start() {
        // The layer on top when the dialog opens; the back key acts only while it stays on top.
        layer = uiLayersController.currentLayer;
        if (freezeGame) {
            timeController.FreezeGame();
        }
    }

    /// <summary>
    /// called from button at prefab
    /// </summary>
    public void ButtonAccept() {
        // The signal is dispatched before time is restored and the dialog destroyed, so with
        // freezeGame set, listeners run while time is still frozen.
        onAcceptDialog.Dispatch();
        TryRestoreTimeScale();
        
        Destroy(gameObject);
    }

    public void ButtonCancel() {
        onCancelDialog.Dispatch();
        TryRestoreTimeScale();
        
        Destroy(gameObject);
    }

    /// <summary>
    /// Both buttons share this step, so time is restored whichever way the dialog closes.
    /// </summary>
    private void TryRestoreTimeScale() {
        if (freezeGame) {
            timeController.UnfreezeGame();
        }
    }
    private void Update() {
        // The back key maps to Cancel, never Accept, and this dialog has no timer.
        if (Input.GetKeyDown(KeyCode.Escape) && uiLayersController.currentLayer == layer) {//Close Window with BACK
            ButtonCancel();
        }
    }
    private void OnDestroy() {
        onAcceptDialog.RemoveAllCallbacks();
        onCancelDialog.RemoveAllCallbacks();
    }
}
