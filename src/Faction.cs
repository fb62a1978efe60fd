/// <summary>
/// Who an army, a wall or a city belongs to: the player's Romans (Human) or an enemy people.
/// </summary>
public enum Faction
{
    Human,
    Italian,
    Gallic,
    Iberian,
    Carthaginian
}
