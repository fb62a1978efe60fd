/// <summary>
/// The UI's sound effects; each is a clip in SfxUIController.clips at this index.
/// </summary>
public enum SfxUI
{
    ClickDefault,
    ClickClose,
    ClickBuy,
    ComposeGold,
    AdventureAward,
    CharacterUnlock
}
