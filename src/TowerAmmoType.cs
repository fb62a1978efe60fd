/// <summary>
/// The ammo a tower shoots; the train window's select buttons and UIController.spriteTowerAmmo follow this order.
/// </summary>
public enum TowerAmmoType
{
    SmallAmmo,
    BigAmmo
}
