/*
 * Builds a dialog from a Resources prefab, sets its size and its text from a localization key, and
 * closes it on a timer, by button or by Escape. The closeable variant passes -1 as its time, which
 * turns off the timer and turns on Escape. The timed variant counts unscaled time, so it still
 * closes while the game is frozen. When freezeGame is set, Start freezes time and ButtonClose
 * unfreezes it, so every close needs to go through ButtonClose.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGenericDialog : MonoBehaviour {
    private const string DIALOG_PATH_CLOSEABLE = "UI/CanvasGenericDialogCloseable";
    private const string DIALOG_PATH_TIMED = "UI/CanvasGenericDialogTimed";

    public Text middleText;
    public RectTransform windowTransform;
    /// <summary>
    /// -1 means no timer; any other value is the number of seconds before Update closes the dialog.
    /// </summary>
    public float closeTime = -1;
    public StationSignal onCloseDialog = new StationSignal();

    private float closeCounter; // Counter for the close time
    private bool freezeGame;

    private TimeController timeController;
    private UILayersController uiLayersController;
    private UILayer layer;

    #region Dialog Creator
    public static UIGenericDialog CreateGenericDialogCloseable(string textLocalizationKey = "", float width = 350, float height = 200, bool freezeGame = false) {
        return CreateGenericDialog(DIALOG_PATH_CLOSEABLE, textLocalizationKey, -1, width, height, freezeGame);
    }

    public static UIGenericDialog CreateGenericDialogTimed(string textLocalizationKey = "", float time = 1f, float width = 500, float height = 100, bool freezeGame = false) {
        return CreateGenericDialog(DIALOG_PATH_TIMED, textLocalizationKey, time, width, height, freezeGame);
    }

    private static UIGenericDialog CreateGenericDialog(string path, string textLocalizationKey, float time, float width, float height, bool freezeGame) {
        // These fields are set right after Instantiate returns and before Start runs, so Start
        // already sees the requested freezeGame value.
        UIGenericDialog dialog = Instantiate(Resources.Load<GameObject>(path)).GetComponent<UIGenericDialog>();

        dialog.windowTransform.sizeDelta = new Vector2(width, height);
        dialog.middleText.text = I2.Loc.ScriptLocalization.Get(textLocalizationKey);
        dialog.closeTime = time;
        dialog.freezeGame = freezeGame;
        return dialog;
    }

    #endregion

    private void Awake() {
        timeController = StationInjector.the.InjectInstance <TimeController>();
        uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
    }

    private void Start() {
        // The layer on top when the dialog opens; the back key acts only while it stays on top.
        layer = uiLayersController.currentLayer;
        if (freezeGame) {
            timeController.FreezeGame();
        }
    }

    /// <summary>
    /// called from button at prefab
    /// </summary>
    public void ButtonClose() {
        onCloseDialog.Dispatch();
        if (freezeGame) {
            timeController.UnfreezeGame();
        }
        Destroy(gameObject);
    }

    private void Update() {
        if (closeTime != -1) {
            closeCounter += Time.unscaledDeltaTime;
            // The test is a strict greater-than. With closeTime 1, a counter of exactly 1.0 waits
            // one more frame, and a counter of 1.02 closes.
            if (closeCounter > closeTime) {
                ButtonClose();
            }
        }else if (Input.GetKeyDown(KeyCode.Escape) && uiLayersController.currentLayer == layer) {//Close Window with BACK
            ButtonClose();
        }
    }
    private void OnDestroy() {
        // Clears the listeners so that no callback stays attached to a signal owned by a destroyed
        // dialog.
        onCloseDialog.RemoveAllCallbacks();
    }

}
