using UnityEngine;

/// <summary>
/// The window that offers money for watching a video; while it is open the layer below counts as the base.
/// </summary>
public class MoneyForVideo : MonoBehaviour
{
    public static MoneyForVideo instance;

    void Awake()
    {
        instance = this;
    }
}
