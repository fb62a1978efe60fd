/*
 * A store panel for chests that can be bought with gems or earned by watching a video ad.
 * Initialize must be called first, because it supplies the store menu and sound controller that
 * both buttons use. Each frame, Update compares the current Unix time with the cooldown end time
 * saved for each video slot. It then switches that slot between its available look and a
 * countdown, and writes the result to ableVideo. ButtonVideoChest reads that flag to decide
 * whether an ad may start.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStoreChests : MonoBehaviour
{
    // Cofres que puedes comprar con gemas
    public Text[] textPriceChest;
    
    public Text[] textVideoDesc;
    public Text[] textVideoTime;
    public Image[] VideoIMG;
    /// <summary>
    /// Holds one entry per video slot, with room for three. It is rewritten every frame by Update,
    /// and ButtonVideoChest reads it by chest index.
    /// </summary>
    private bool[] ableVideo = new bool[3];

    private UIStoreMenu uiStoreMenu;
    private SfxUIController sfxUIController;

    private void Update()
    {
        for (int i = 0; i < textVideoTime.Length; i++)
        {
            long chestVideoCdEndTime = PlayerPrefsController.GetChestVideoCdEndTime(i);
            // The slot is available once the saved end time has been reached, so a slot with no
            // saved cooldown shows as available at once. Otherwise the remaining seconds are
            // shown, for example an end time 90 s ahead gives SecondsAsFormat(90).
            if (TimeManager.CurrentUnix() >= chestVideoCdEndTime)
            {
                textVideoDesc[i].gameObject.SetActive(true);
                textVideoTime[i].gameObject.SetActive(false);
                VideoIMG[i].gameObject.SetActive(true);
                ableVideo[i] = true;
            }
            else
            {
                VideoIMG[i].gameObject.SetActive(false);
                textVideoDesc[i].gameObject.SetActive(false);
                textVideoTime[i].gameObject.SetActive(true);
                textVideoTime[i].text = TimeManager.SecondsAsFormat((int)(chestVideoCdEndTime - TimeManager.CurrentUnix()));
                ableVideo[i] = false;
            }
        }
    }

    public void Initialize(UIStoreMenu uiStoreMenu, SfxUIController sfxUIController)
    {
        this.uiStoreMenu = uiStoreMenu;
        this.sfxUIController = sfxUIController;
        UpdatePanel();
    }

    /// <summary>
    /// Compra el cofre seleccionado
    /// </summary>
    /// <param name="chestIndex"></param>
    public void ButtonBuyChest(int chestIndex)
    {
        sfxUIController.PlaySound(SfxUI.ClickDefault);
        // Only checks the gem balance and the configured price. The purchase itself is handed to
        // the store menu, and a shortfall raises a lack notice carrying the full price.
        if (PlayerPrefsController.playerGems >= ConfigPrefsController.storePriceChest[chestIndex])
        {
            sfxUIController.PlaySound(SfxUI.ClickBuy);
            uiStoreMenu.BuyChest(chestIndex);
        }
        else
        {
            NotificationManager.RaiseItemLack(Items.Gem, ConfigPrefsController.storePriceChest[chestIndex]);
        }
    }

    public void ButtonVideoChest(int chestIndex)
    {
        if (ableVideo[chestIndex])
        {
            // Inside the ad callback, the chest is granted and a new cooldown end is stored as now
            // plus that chest's configured cooldown. Update then shows the countdown from the next
            // frame.
            ADMgr.ShowAdAndVideo(ADPos.Video_StoreChest, () => {
                uiStoreMenu.GetChestByVideo(chestIndex);
                PlayerPrefsController.SetChestVideoCdEndTime(chestIndex, TimeManager.CurrentUnix() + ConfigPrefsController.storeChestVideoCD[chestIndex]);
            });
        }
    }

    public void UpdatePanel()
    {
        for (int chestIndex = 0; chestIndex < textPriceChest.Length; chestIndex++)
        {
            // The format adds group separators, so 1500 becomes "1,500" and 0 becomes "0".
            textPriceChest[chestIndex].text = ConfigPrefsController.storePriceChest[chestIndex].ToString("###,###,##0");
        }
        // Both video labels are hidden here. Update shows the correct one again on the next frame.
        for (int i = 0; i < textVideoDesc.Length; i++)
        {
            textVideoDesc[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < textVideoTime.Length; i++)
        {
            textVideoTime[i].gameObject.SetActive(false);
        }
    }
}
