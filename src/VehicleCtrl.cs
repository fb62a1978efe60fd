/*
 * Shows the human or zombie driver object to match the faction, changing nothing unless both
 * references are set.
 */
using UnityEngine;

public class VehicleCtrl : MonoBehaviour
{
	public GameObject driverHuman;
    public GameObject driverZombies;

    public void SetDriver(bool humanFaction)
    {
        if (driverHuman != null && driverZombies != null)
        {
            driverHuman.gameObject.SetActive(humanFaction);
            driverZombies.gameObject.SetActive(!humanFaction);
        }
    }
}
