/// <summary>
/// Offensive cards are used in attacks, defensive ones in defence.
/// </summary>
public enum CardType
{
    Offensive,
    Defensive
}
