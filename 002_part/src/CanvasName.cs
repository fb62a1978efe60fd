/// <summary>
/// The windows UIManager opens; each name is also the prefab's path under Resources/UIWindows.
/// </summary>
public enum CanvasName
{
    None,
    CanvasStore,
    CanvasTrain,
    CanvasUnitsTree,
    CanvasHeroes,
    CanvasNewCharacter,
    CanvasChestReward,
    BronzeChest,
    SilverChest,
    GoldChest,
    CardsMix,
    CanvasVideoGift,
    CanvasMonthGift,
    CanvasGeneralGift,
    CanvasNewGift,
    CanvasGemGift,
    CanvasAdvanceGift,
    Canvasgivemegift,
    CanvasWin,
    CanvasLose,
    CanvasTips,
    CanvasPayWaitting,
    CanvasShowOffer,
    CanvasResetXP,
    CanvasMoneyForVideo,
    CanvasMoneyForRate,
    CanvasGemForVideo,
    CanvasLoadingInvasion,
    CanvasLevelUp,
    CanvasInfoBonusWeapon,
    CanvasCrystalReward,
    CanvasChallengePause,
    CanvasChallengeLose
}
