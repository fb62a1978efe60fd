/// <summary>
/// The ammunition a tower is armed with.
/// </summary>
public enum TowerAmmoType
{
    SmallAmmo,
    BigAmmo
}
