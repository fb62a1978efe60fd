using System.Linq;

/// <summary>
/// The coin prices of the base's upgrades. Walls and archers are indexed by their level; towers,
/// catapults and ammo by their level - 1. A level at the end of its table is the top one.
/// </summary>
public static class BalancePrefsController
{
    // The wall has 174 levels (DebugGeneralCommand.CMD_ForceGC picks one of 0..173): 100, then 50 more a level.
    public static int[] price_Walls = Enumerable.Range(0, 174).Select(level => 100 + 50 * level).ToArray();
    public static int[] price_Archers = Progression(20, 150, 1.3f);
    public static int[] price_Towers = Progression(10, 2000, 1.5f);
    public static int[] price_Catapults = Progression(10, 20000, 1.5f);
    public static int[] price_TowerAmmoBig = Progression(10, 1500, 1.4f);
    public static int[] price_TowerAmmoSmall = Progression(8, 800, 1.4f);
    public static int[] price_CatapultAmmoBig = Progression(10, 15000, 1.4f);
    public static int[] price_CatapultAmmoSmall = Progression(8, 8000, 1.4f);

    /// <summary>
    /// count prices from first, each growth times the one before, rounded to tens.
    /// </summary>
    static int[] Progression(int count, int first, float growth)
    {
        int[] prices = new int[count];
        double price = first;
        for (int i = 0; i < count; i++)
        {
            prices[i] = (int)System.Math.Round(price / 10) * 10;
            price *= growth;
        }
        return prices;
    }
}
