/*
 * A pause menu that freezes time when it starts, shows the saved invert-input preference in a
 * toggle, and offers reset and back actions behind a confirmation dialog. Accepting either dialog
 * closes the menu, which restores speed and destroys it, then hands off to the game manager to
 * reload the challenge or return to the main scene. Cancelling destroys only the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeUIPause : MonoBehaviour
{
    private TimeController timeController;
    private UILayersController uiLayersController;
    private ChallengeGameManager challengeGameManager;
	private UIInteractableDialog confirmDialog;
    public Toggle invertToggle;

    private UILayer layer;

    private void Start()
    {
        timeController = StationInjector.the.InjectInstance<TimeController>();
        uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
        challengeGameManager = StationInjector.the.InjectInstance<ChallengeGameManager>();
        // The menu freezes the game on spawn; CloseWindow restores normal speed.
        timeController.FreezeGame();

        invertToggle.isOn = ChallengeGameManager.invertInput;
        layer = uiLayersController.currentLayer;
    }

    /// <summary>
    /// Writes straight to PlayerPrefs through the static property, and the getter reads PlayerPrefs
    /// each time, so the new choice applies on the next read.
    /// </summary>
    public void SetInvertInput(Toggle toggle)
    {
        ChallengeGameManager.invertInput = toggle.isOn;
    }

	public void ButtonResetPause()
	{
		// confirmDialog holds only the latest dialog, so CloseConfirmDialog destroys that one.
		confirmDialog = UIInteractableDialog.CreateGenericDialogInteractable("TAVERN/ui_reset", "TAVERN/ui_reset_confirm", "TAVERN/ui_reset", "NORMAL/cancel");
		// Single callbacks, so reopening the dialog cannot stack duplicate handlers.
		confirmDialog.onAcceptDialog.AddSingleCallback(ResetChallenge);
		confirmDialog.onCancelDialog.AddSingleCallback(CloseConfirmDialog);
	}

	public void ButtonBackPause()
	{
		confirmDialog = UIInteractableDialog.CreateGenericDialogInteractable("TAVERN/ui_back", "TAVERN/ui_exit_confirm", "TAVERN/ui_back", "NORMAL/cancel");
		confirmDialog.onAcceptDialog.AddSingleCallback(LoadMain);
		confirmDialog.onCancelDialog.AddSingleCallback(CloseConfirmDialog);
	}

	public void LoadMain()
    {
        CloseWindow();
        challengeGameManager.LoadMain();
    }

    public void ResetChallenge()
    {
        CloseWindow();
        challengeGameManager.ResetScene();
    }

    public void CloseConfirmDialog()
    {
        // Only the dialog goes; the pause menu stays open and the game stays frozen.
        Destroy(confirmDialog.gameObject);
    }

    public void CloseWindow()
    {
        uiLayersController.CloseLastLayer(false, CanvasName.None, true);
        // Normal speed is restored before the scene change or return to play.
        timeController.SetNormalSpeed();
        Destroy(gameObject);
    }


	private void Update()
	{
		// Escape closes the menu only when it is the top layer.
		if (Input.GetKeyDown(KeyCode.Escape) && uiLayersController.currentLayer == layer)
		{
			CloseWindow();
		}
	}
}
