/// <summary>
/// Whether an unlocked character is a hero or a mercenary.
/// </summary>
public enum ArmyType
{
    Heroe,
    Mercenary
}
