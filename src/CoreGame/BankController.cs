using UnityEngine;

namespace CoreGame
{
    /// <summary>
    /// The base's bank: its level raises the gold the colonies yield (ConfigPrefsController.bankMultiplier).
    /// </summary>
    public class BankController : MonoBehaviour
    {
        public static int bankLevel
        {
            get { return PlayerPrefs.GetInt("bankLevel", 0); }
            set { PlayerPrefs.SetInt("bankLevel", value); }
        }
    }
}
