/*
 * Fills an item view with a sprite and count text, moves it under the given parent, activates it,
 * and leaves it at zero scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemInfo : MonoBehaviour
{
    public Image image;
    public Text number;
    public void SetData(RectTransform parent, Sprite image, string number)
    {
        gameObject.GetComponent<RectTransform>().localScale = new Vector3(0.24f, 0.24f, 0.24f);
        transform.SetParent(parent);
        this.image.sprite= image;
        this.number.text= number;
        if (!gameObject.activeSelf) gameObject.SetActive(true);
        // Zero scale keeps the item invisible.
        transform.localScale = Vector3.zero;
    }
}
