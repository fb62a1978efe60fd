// The enumerations the city set-up (CityConfigurationDefence) imports from this namespace are
// declared in the global namespace (TowerAmmoType, CatapultAmmoType, UnitType), where UITrain also reads them.
namespace CITY_Enumerators
{
}
