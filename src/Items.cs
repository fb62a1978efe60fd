/// <summary>
/// What the player owns, gains and can lack.
/// </summary>
public enum Items
{
    Coin,
    Gem,
    Hero,
    Mercenary,
    BronzeCard,
    SilverCard,
    GoldCard,
    Level,
    UpdateTheWard
}
