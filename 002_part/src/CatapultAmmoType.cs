/// <summary>
/// The ammunition a catapult is armed with.
/// </summary>
public enum CatapultAmmoType
{
    SmallAmmo,
    BigAmmo
}
