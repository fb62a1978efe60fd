/*
 * Moves Img to x ScreenX, keeping its own y and taking this object's z, only when the screen is
 * exactly 800 by 600 at Awake.
 */
using UnityEngine;

public class PanelShipei : MonoBehaviour
{
    public float ScreenX;
    public GameObject Img;
    private void Awake()
    {
        

        if (Screen.width == 800 && Screen.height == 600)
        {
            
            Img.gameObject.transform.position = new Vector3(ScreenX, Img.transform.position.y, transform.position.z);
        }
        
    }
}
