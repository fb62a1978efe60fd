using System.Linq;
using UnityEngine;

namespace CoreGame
{
    /// <summary>
    /// The world map: sets each city up from the saved conquests, levels and stars, and switches
    /// between invading and defending colonies.
    /// </summary>
    public class MapController : MonoBehaviour
    {
        public static MapMode mapMode = MapMode.Invasion;

        private CityIcon[] cities;

        void Awake()
        {
            StationInjector.the.SetObject<MapController>(this);
        }

        void Start()
        {
            SetCities();
        }

        /// <summary>
        /// City 0 is Rome, the player's own city. A city shows when it is held, is the first to
        /// take, or borders a held city.
        /// </summary>
        public void SetCities()
        {
            cities = MapAssistants.instance.GetComponentsInChildren<CityIcon>(true);
            for (int i = 0; i < cities.Length; i++)
            {
                cities[i].CityIndex = i;
                cities[i].isConquered = i == 0 || PlayerPrefsController.CitiesConquered[i];
            }
            foreach (CityIcon city in cities)
            {
                city.isVisible = city.CityIndex <= 1 || city.isConquered
                    || (city.citiesConnected != null && city.citiesConnected.Any(c => c.isConquered));
                city.Initialize();
                city.SetStatus();
            }
        }

        public void SetMapMode(MapMode mode)
        {
            mapMode = mode;
            SetCities();
            if (UIMapController.makeDefend != null)
            {
                UIMapController.makeDefend();
            }
        }
    }
}
