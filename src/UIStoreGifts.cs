/*
 * Fills the store's gift price labels from IAPManager and PaymentSDK, and opens a gift when its
 * button is clicked. Label and button index i both stand for the GiftType with that numeric value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIStoreGifts : MonoBehaviour
{
    public Text[] textGiftsPrice;

    void Start()
    {
        updateMsg();
    }

    private void updateMsg()
    {
        if (textGiftsPrice.Length != 0)
        {
            for (int i = 0; i < textGiftsPrice.Length; i++)
            {
                GiftData gift = IAPManager.Instance.GetGiftDataByType((GiftType)i);
                // If no gift data exists for a type, its label keeps whatever text it already had.
                if (gift != null)
                {
                    textGiftsPrice[i].text = PaymentSDK.Instance.GetPrice(gift.payId);
                }
            }
        }
    }

    public void OnGiftClick(int index)
    {
        // The second argument is true whenever the active scene is not "BaseScene".
        IAPManager.Instance.OpenGift((GiftType)index, SceneManager.GetActiveScene().name != "BaseScene");
    }
}
