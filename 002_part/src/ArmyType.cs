/// <summary>
/// The kind of character the unlock popup announces.
/// </summary>
public enum ArmyType
{
    Heroe,
    Mercenary
}
