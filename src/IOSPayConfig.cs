/*
 * Supplies store product ids by index through the static Instance set in Awake.
 */
using UnityEngine;
public class IOSPayConfig : MonoBehaviour
{
    public static IOSPayConfig Instance;
    public string[] productIds;

    public void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Falls back to a fixed default id when the list is null or empty, the index is out of range,
    /// or the entry is empty.
    /// </summary>
    public string GetPayID(int index)
    {
        string id = "com.example.game.diamond1";
        if (productIds != null && productIds.Length > 0 && index >= 0 && index < productIds.Length) 
        {
            if (!string.IsNullOrEmpty(productIds [index])) 
            {
                id = productIds [index];
            }
        }
        return id;
    }
}
