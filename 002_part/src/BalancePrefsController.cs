using System.Linq;

/// <summary>
/// The prices of the base's upgrades, by the level being bought.
/// </summary>
public static class BalancePrefsController
{
    // Wall levels 0..174: 100 gold for the first, 50 more for each next one.
    public static int[] price_Walls = Enumerable.Range(0, 175).Select(level => 100 + 50 * level).ToArray();
}
