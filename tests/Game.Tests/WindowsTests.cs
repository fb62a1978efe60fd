/*
 * Drives the game's UI through full scene loads and checks the results after stepped frames. The
 * checks cover the currency counters, the layer stack behind windows and dialogs, the back key,
 * device-dependent layout, tweens, particle pooling and one-time or timed popups. Each test loads
 * a scene first, so singletons such as UIManager.Instance and the injected UILayersController
 * refer to that scene. Unity defers Destroy to the end of a frame, so a test calls EngineHost.Step
 * or Run before it checks that an object compares equal to null.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Load, Find and EngineHost come from outside this class. Every test loads a scene before it
/// touches any UI singleton.
/// </summary>
public class WindowsTests : GameTest
{
    /// <summary>
    /// Resolves the scene's layer controller on each call instead of caching it, so a later Load
    /// still gets the current instance.
    /// </summary>
    UILayersController Layers() { return StationInjector.the.InjectInstance<UILayersController>(); }

    /// <summary>
    /// Gives each test window a RectTransform, so the tween test can cast its transform to
    /// RectTransform.
    /// </summary>
    GameObject Window(string name) { return new GameObject(name, typeof(RectTransform)); }

    [Fact]
    public void MainUICountersShowTheSavedGemsAndCoinsAndFollowTheirChanges()
    {
        // The saved values are written before the scene loads, so the counters show them on their
        // first display.
        PlayerPrefs.SetInt("playerGems", 120);
        PlayerPrefs.SetFloat("playerMoney", 900);
        Load(GameScenes.FirstScene, 0.5f);
        Assert.Equal(("120", "900"), (UIController.instance.textGems.text, UIController.instance.textMoney.text));

        IAPManager.Instance.GetRewards(new System.Collections.Generic.List<RewardData>
        {
            new RewardData { item = Items.Gem, number = 230 },
            new RewardData { item = Items.Coin, number = 877 }
        });
        // 120 + 230 = 350 gems are shown as they are, while 900 + 877 = 1777 coins are shown in
        // the shortened form "1.8K".
        Assert.Equal(("350", "1.8K"), (UIController.instance.textGems.text, UIController.instance.textMoney.text));
    }

    [Fact]
    public void LayerStackClosesTheNamedLayerAndShiftsTheOnesAbove()
    {
        Load(GameScenes.FirstScene, 0.5f);
        // Index 0 already holds the main UIController layer, so store, train and tips land at
        // indexes 1, 2 and 3.
        UILayersController layers = Layers();
        GameObject store = Window("store"), train = Window("train"), tips = Window("tips");
        layers.AddLayer(store, false, CanvasName.CanvasStore);
        layers.AddLayer(train, false, CanvasName.CanvasTrain);
        layers.AddLayer(tips, false, CanvasName.CanvasTips);

        // Closing a canvas that is not on the stack returns false and changes nothing.
        Assert.False(layers.CloseLastLayer(false, CanvasName.CanvasWin));
        Assert.True(layers.CloseLastLayer(false, CanvasName.CanvasTrain));

        Assert.False(train.activeSelf);
        Assert.True(tips.activeSelf);
        // After train is removed from index 2, tips moves down from 3 to 2 and becomes the current
        // layer.
        Assert.Equal(2, layers.currentLayerIndex);
        Assert.Equal(CanvasName.CanvasTips, layers.GetCurrentCanvas());
        Assert.Equal(2, layers.currentLayer.index);
        Assert.False(layers.IsCanvasOpen(CanvasName.CanvasTrain));
        Assert.False(layers.currentLayer.Equals(null));

        // The windows are destroyed only when the frame ends, which is why the step comes before
        // the null checks. Only the base layer at index 0 remains.
        layers.CloseAllLayers(true);
        EngineHost.Step();
        Assert.Equal(0, layers.currentLayerIndex);
        Assert.True(store == null && tips == null);
        Assert.Equal("UIController", layers.currentLayer.instance.name);

        // The stack holds 16 layers: one more is not pushed.
        for (int i = 1; i < UILayersController.MAX_LAYER_COUNT; i++) layers.AddLayer(Window("layer" + i));
        // Indexes 1 to MAX_LAYER_COUNT - 1 are now full, so a further push returns a default
        // UILayer and the index stays at MAX_LAYER_COUNT - 1.
        Assert.Equal(new UILayer(), layers.AddLayer(Window("extra")));
        Assert.Equal(UILayersController.MAX_LAYER_COUNT - 1, layers.currentLayerIndex);
    }

    [Fact]
    public void WindowOpenedAgainAfterAllAreClosedClosesByItsName()
    {
        Load(GameScenes.FirstScene, 0.5f);
        // Opening the canvas, closing everything and opening it again checks that the new instance
        // can still be closed by its name.
        UIManager.Instance.OpenCanvas(CanvasName.CanvasLoadingInvasion);
        UIManager.Instance.CloseAllCanvas();
        GameObject again = UIManager.Instance.OpenCanvas(CanvasName.CanvasLoadingInvasion);
        UIManager.Instance.CloseCanvas(CanvasName.CanvasLoadingInvasion);
        EngineHost.Step();
        Assert.True(again == null);
        Assert.Equal(0, Layers().currentLayerIndex);
    }

    [Fact]
    public void DialogShowsLocalizedTextsAndAcceptCancelAndBackKeyCloseIt()
    {
        Load(GameScenes.FirstScene, 0.5f);
        // freezeGame sets Time.timeScale to 0 while the dialog is open, and accepting it brings
        // the value back to 1.
        var dialog = UIInteractableDialog.CreateGenericDialogInteractable("TAVERN/ui_reset", "TAVERN/ui_reset_confirm", "TAVERN/ui_reset", "NORMAL/cancel", freezeGame: true);
        int accepted = 0, cancelled = 0;
        dialog.onAcceptDialog.AddCallback(() => accepted++);
        dialog.onCancelDialog.AddCallback(() => cancelled++);
        EngineHost.Step();

        Assert.Equal("Restart the challenge?", dialog.middleText.text);
        Assert.Equal("Cancel", dialog.cancelText.text);
        Assert.Equal(0f, Time.timeScale);
        dialog.ButtonAccept();
        EngineHost.Step();
        Assert.Equal(1, accepted);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(dialog == null);

        var second = UIInteractableDialog.CreateGenericDialogInteractable("TAVERN/ui_back", "TAVERN/ui_exit_confirm", "TAVERN/ui_back", "NORMAL/cancel");
        second.onCancelDialog.AddCallback(() => cancelled++);
        EngineHost.Step();
        // A window pushed above the dialog takes the back key, so this Escape does not cancel the
        // dialog and cancelled stays 0.
        Layers().AddLayer(Window("store"), false, CanvasName.CanvasStore);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
        Assert.Equal(0, cancelled);

        // Once the store layer is gone, the dialog is on top again, and Escape runs its cancel
        // callback and destroys it.
        Layers().CloseLastLayer();
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
        Assert.Equal(1, cancelled);
        Assert.True(second == null);
    }

    [Fact]
    public void BaseMainUIAdaptsItsPanelsOnNotchedAndSmallScreensOnly()
    {
        // The device settings have to be in place before Load, because the adapters place the
        // panels when the scene starts. The first device gets the shifted offsets shown here.
        EngineHost.SetDevice(800, 600, "iPhone10,3");
        Load(GameScenes.FirstScene, 0.5f);
        var adapter = Find<UIAdapter>();
        Assert.Equal(-17f, adapter.panelTurn.anchoredPosition.x);
        Assert.Equal(0f, adapter.hpObject.anchoredPosition.x);
        Assert.Equal(-30f, Find<UIController>().textGems.rectTransform.anchoredPosition.x);
        Assert.Equal(40f, Find<PanelShipei>().Img.transform.position.x);
        Load(GameScenes.MapScene);
        Assert.Equal(-130f, Find<UIAdapter>().defendButton.anchoredPosition.x);

        // A large screen under another device name leaves every adapted offset at 0.
        EngineHost.SetDevice(1920, 1080, "Pixel");
        Load("BaseScene");
        Assert.Equal(0f, Find<UIAdapter>().panelTurn.anchoredPosition.x);
        Assert.Equal(0f, Find<UIController>().textGems.rectTransform.anchoredPosition.x);
        Assert.Equal(0f, Find<PanelShipei>().Img.transform.position.x);
    }

    [Fact]
    public void TweenHelpersReachTheirEndValuesAndFireCompletion()
    {
        Load(GameScenes.FirstScene, 0.5f);
        GameObject from = Window("from"), to = Window("to");
        to.transform.localScale = new Vector3(2, 2, 1);
        var tween = Window("tween").AddComponent<TweenUITransforms>();
        tween.target = Window("target");
        tween.fromTransform = (RectTransform)from.transform;
        tween.toTransform = (RectTransform)to.transform;
        tween.tweenPosition = false;
        int completed = 0;
        tween.onTweenCompleted.AddCallback(() => completed++);
        // Time is frozen here, yet the tween still finishes within 1.2 seconds, so its timing does
        // not depend on Time.timeScale.
        Time.timeScale = 0;
        tween.TweenFromTo();
        EngineHost.Run(1.2f);
        Assert.Equal(1, completed);
        // The target takes the world scale of `to` (2) and becomes a child of it. TweenToFrom then
        // moves it back under `from`.
        Assert.Equal(2f, tween.target.transform.lossyScale.x);
        Assert.Same(to.transform, tween.target.transform.parent);
        tween.TweenToFrom();
        EngineHost.Run(1.2f);
        Assert.Same(from.transform, tween.target.transform.parent);
        Time.timeScale = 1;

        GameObject iconParent = new GameObject("status");
        GameObject icon = new GameObject("icon");
        icon.transform.SetParent(iconParent.transform);
        icon.AddComponent<SpriteRenderer>();
        var status = icon.AddComponent<StatusEffectIcon>();
        // On its own the icon keeps a white colour. FadeOut ends by destroying the parent object,
        // not only the icon.
        EngineHost.Run(1.2f);
        Assert.Equal(Color.white, icon.GetComponent<SpriteRenderer>().color);
        status.FadeOut();
        EngineHost.Run(1.2f);
        Assert.True(iconParent == null);

        var crystal = GamePrefabs.Blanks(Window("victory").AddComponent<AnimationVictoryMap>());
        // Setting the gem count to 1500 shows "1.5K" once the victory animation has run for 1.5
        // seconds, and the object returned by Blanks is destroyed by then.
        PlayerPrefsController.playerGems = 1500;
        EngineHost.Run(1.5f);
        Assert.Equal("1.5K", StationInjector.the.InjectInstance<UIController>().textGems.text);
        Assert.True(crystal == null);
    }

    [Fact]
    public void ParticleManagerHandsOutEffectsAndReusesFinishedOnes()
    {
        Load(GameScenes.FirstScene, 0.5f);
        ParticleEffectManager particles = ParticleEffectManager.Instance;
        Assert.Equal("Explosion", particles.GetParticleEffectByType(ParticleEffectType.Explosion).prefab);

        ParticleEffectEntityController hit = particles.AddWorldEffect(ParticleEffectType.Hit, new Vector3(1, 2, 3), Quaternion.identity, 2f, 0.5f);
        Assert.True(hit.gameObject.activeSelf);
        Assert.Equal(new Vector3(1, 2, 3), hit.transform.position);
        Assert.Same(hit, particles.GetEffectEntityCtrlsByType(ParticleEffectType.Hit).Single());

        // While `hit` is still active, a request for the same type gets a different instance.
        Assert.NotSame(hit, particles.GetEffect(ParticleEffectType.Hit));
        EngineHost.Run(0.7f);
        Assert.False(hit.gameObject.activeSelf);
        // After 0.7 seconds `hit` is inactive, so the next request for Hit hands back that same
        // instance. The type None gives null.
        Assert.Same(hit, particles.GetEffect(ParticleEffectType.Hit));
        Assert.Null(particles.GetEffect(ParticleEffectType.None));

        // An instance that followed a parent stays where it is put when it comes back as a world effect.
        GameObject parent = new GameObject("parent");
        ParticleEffectEntityController follower = particles.AddParentEffect(ParticleEffectType.Hit, parent, Vector3.zero, Quaternion.identity, 1f, 0.5f);
        EngineHost.Run(0.7f);
        // The instance that followed `parent` is the one reused. After one step it stays at (5, 0,
        // 0) and no longer follows the parent.
        Assert.Same(follower, particles.AddWorldEffect(ParticleEffectType.Hit, new Vector3(5, 0, 0), Quaternion.identity, 1f, 0.5f));
        EngineHost.Step();
        Assert.Equal(new Vector3(5, 0, 0), follower.transform.position);
    }

    [Fact]
    public void WhatsNewWindowOpensOnceForTheShippedVersionAndClosesItsLayer()
    {
        // Removing the stored key makes the window count as not yet shown for this version.
        PlayerPrefs.DeleteKey("WhatsNewVersion");
        Load(GameScenes.FirstScene, 0.5f);
        var whatsNew = Find<UIWhatsNewWindow>();
        Assert.Equal(new[] { "The tavern has a new daily challenge.", "Compose three cards into a better one.", "Send mercenaries on adventures from the map." },
            whatsNew.textContainer.GetComponentsInChildren<Text>().Select(t => t.text));
        // The second text line sits at -100/3 ≈ -33.333, compared to three decimal places.
        Assert.Equal(-100f / 3, ((RectTransform)whatsNew.textContainer.transform.GetChild(1)).anchoredPosition.y, 3);
        // While open, the window holds layer 1 above the base layer, and closing it drops the
        // index back to 0.
        Assert.Equal(1, Layers().currentLayerIndex);

        whatsNew.CloseWindow();
        EngineHost.Step();
        Assert.True(whatsNew == null);
        Assert.Equal(0, Layers().currentLayerIndex);

        // The key saved by the first showing keeps the window from opening in the next scene.
        Load("BaseScene");
        Assert.Null(Find<UIWhatsNewWindow>());
    }

    [Fact]
    public void CloseableDialogClosesByButtonOrBackKeyAndTimedOneByItselfWhileFrozen()
    {
        Load(GameScenes.FirstScene, 0.5f);
        var closeable = UIGenericDialog.CreateGenericDialogCloseable("TAVERN/ui_exit_confirm", 300, 150);
        int closed = 0;
        closeable.onCloseDialog.AddCallback(() => closed++);
        EngineHost.Step();
        Assert.Equal("Leave the challenge?", closeable.middleText.text);
        Assert.Equal(new Vector2(300, 150), closeable.windowTransform.sizeDelta);
        // A closeable dialog has no timeout and is still open after 2 seconds. Escape closes it
        // and fires its callback once.
        EngineHost.Run(2f);
        Assert.False(closeable == null);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
        Assert.Equal(1, closed);
        Assert.True(closeable == null);

        // This second dialog has no callback registered, so closing it leaves `closed` at 1.
        UIGenericDialog.CreateGenericDialogCloseable("TAVERN/ui_back").ButtonClose();
        Assert.Equal(1, closed);

        var timed = UIGenericDialog.CreateGenericDialogTimed("TAVERN/ui_back", 1f, freezeGame: true);
        EngineHost.Step();
        Assert.Equal(0f, Time.timeScale);
        // A timed dialog ignores the back key. It closes after its 1 second even while the game is
        // frozen, and then restores timeScale to 1.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Run(0.5f);
        Assert.False(timed == null);
        EngineHost.Run(0.7f);
        Assert.True(timed == null);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void OpenCanvasStacksTheWindowOverTheHiddenMainUIAndClosingRestoresIt()
    {
        Load(GameScenes.FirstScene, 0.5f);
        UIManager ui = UIManager.Instance;
        UIController main = StationInjector.the.InjectInstance<UIController>();
        bool? touchingBackground = null;
        ui.ChangeIsTouchingBackground = touching => touchingBackground = touching;

        // The spinner stays open under the level-up window, which becomes the current canvas.
        GameObject spinner = ui.OpenCanvas(CanvasName.CanvasPayWaitting);
        GameObject levelUp = ui.OpenCanvas(CanvasName.CanvasLevelUp);
        Assert.Equal("CanvasLevelUp", levelUp.name);
        Assert.Same(ui.uiRoot, levelUp.transform.parent);
        Assert.Equal(1.4f, levelUp.transform.localScale.x);
        Assert.Equal(CanvasName.CanvasLevelUp, ui.GetCurrentCanvas());
        Assert.True(ui.IsCanvasOpen(CanvasName.CanvasPayWaitting));
        // While a canvas is stacked, the main UI is hidden by its canvas group alpha, and
        // background touch is reported as off.
        Assert.Equal(0f, main.canvasGroup.alpha);
        Assert.False(touchingBackground);
        Assert.Null(ui.OpenCanvas(CanvasName.None));

        // Closing a lower canvas by name leaves the top canvas current.
        ui.CloseCanvas(CanvasName.CanvasPayWaitting);
        EngineHost.Step();
        Assert.True(spinner == null);
        Assert.Equal(CanvasName.CanvasLevelUp, ui.GetCurrentCanvas());

        // Once the level-up window has closed itself, the main UI's alpha goes back to 1 and
        // background touch is reported as on again.
        EngineHost.Run(1f);
        Assert.True(levelUp == null, "the level-up window closes itself after its tween");
        Assert.False(ui.IsCanvasOpen(CanvasName.CanvasLevelUp));
        Assert.Equal(1f, main.canvasGroup.alpha);
        Assert.True(touchingBackground);

        ui.OpenCanvas(CanvasName.CanvasPayWaitting);
        ui.OpenCanvas(CanvasName.CanvasLevelUp, true, true);
        ui.CloseAllCanvas();
        Assert.Equal(CanvasName.None, ui.GetCurrentCanvas());
    }

    [Fact]
    public void AlertTipShowsOnceAndGoesAwayOnItsOwnAndTheSpinnerTurns()
    {
        Load(GameScenes.FirstScene, 0.5f);
        Time.timeScale = 0;
        GameObject tip = UIManager.Instance.ShowAlertTips("Saved", false, 1f);
        Assert.Equal("Saved", tip.GetComponent<UIAlertTips>().textTips.text);
        // A second tip requested while one is showing returns null, and the tip expires in
        // unscaled time, since timeScale is 0.
        Assert.Null(UIManager.Instance.ShowAlertTips("Again"));
        EngineHost.Run(1.2f);
        Assert.True(tip == null);
        Assert.NotNull(UIManager.Instance.ShowAlertTips("Again"));
        Time.timeScale = 1;

        UIManager.Instance.OpenWaittingDialog();
        EngineHost.Step();
        GameObject spinner = UIManager.Instance.uiRoot.Find("CanvasPayWaitting").gameObject;
        // One step after the waiting dialog opens, its z angle reads 330 degrees, compared to one
        // decimal place.
        Assert.Equal(330f, spinner.transform.localEulerAngles.z, 1);
        UIManager.Instance.CloseWaittingDialog();
        EngineHost.Step();
        Assert.True(spinner == null);
    }
}
