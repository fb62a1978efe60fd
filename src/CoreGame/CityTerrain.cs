namespace CoreGame
{
    /// <summary>
    /// The ground a city stands on, handed to the battle with the city's set-up.
    /// </summary>
    public enum CityTerrain
    {
        Plains,
        Forest,
        Desert,
        Mountains
    }
}
