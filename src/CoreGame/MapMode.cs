namespace CoreGame
{
    /// <summary>
    /// What a tap on a city does on the world map: invade or upgrade it, or defend a colony.
    /// </summary>
    public enum MapMode
    {
        Invasion,
        DefendColony
    }
}
