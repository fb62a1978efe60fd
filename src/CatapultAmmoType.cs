/// <summary>
/// The ammo a catapult throws; the train window's select buttons and UIController.spriteCatapultAmmo follow this order.
/// </summary>
public enum CatapultAmmoType
{
    SmallAmmo,
    BigAmmo
}
