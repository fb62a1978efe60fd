/// <summary>
/// The kinds of character the player unlocks: heroes and mercenaries.
/// </summary>
public enum ArmyType
{
    Heroe,
    Mercenary
}
