/*
 * Loads UI windows from prefabs under "UIWindows/" in Resources, keeps track of them, and closes
 * them, all through one static instance that is set in Awake. OpenCanvas creates a window, places
 * it under uiRoot unless it goes to world space, registers it with the layer controller and stores
 * it by name; CloseCanvas undoes these steps using the stored object. After each open or close,
 * ChangeIsTouchingBackground listeners learn whether any layer is still open. The main
 * UIController canvas group is hidden when a layered window opens and shown again when the layer
 * index returns to zero. Item-lack notifications lead to either a gem gift offer or a video gift
 * window.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other components should use it from Start onward; a later instance
    /// overwrites it.
    /// </summary>
    public static UIManager Instance;

    /// <summary>
    /// Maps a window's CanvasName string to its object. Only the first object opened under a name
    /// is kept, so a second open of the same name stays untracked.
    /// </summary>
    private Dictionary<string, GameObject> dicCanvasObj = new Dictionary<string, GameObject>();

    public UILayersController uiLayersController;
    public Transform uiRoot;
    public CanvasScaler canvas;

    /// <summary>
    /// Called with true when the layer controller's current index is zero or below.
    /// </summary>
    public Action<bool> ChangeIsTouchingBackground;

    /// <summary>
    /// The single alert tip allowed at a time; while it is non-null, ShowAlertTips returns null
    /// without creating another.
    /// </summary>
    private GameObject alertTipsObj;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Subscribed here and removed in OnDestroy so that the static event stops calling a
        // destroyed manager; removal with a new delegate works because delegate equality compares
        // target and method.
        NotificationManager.ItemLack += new NotificationManager.ItemLackHandler(ItemLackCallback);
        //登陆奖励宝箱出现判定
        PlayerPrefsController.IsNextDay();
    }

    private void OnDestroy()
    {
        NotificationManager.ItemLack -= new NotificationManager.ItemLackHandler(ItemLackCallback);
    }

    public bool IsCanvasOpen(CanvasName canvasName)
    {
        bool isOpen = false;
        if (uiLayersController != null)
        {
            isOpen = uiLayersController.IsCanvasOpen(canvasName);
        }
        return isOpen;
    }

    public GameObject OpenCanvas(CanvasName canvasName, bool isLayer = true, bool toWorld = false)
    {
        try
        {
            Debug.Log(canvasName + " OpenCanvas");
            // The path comes from the enum name, e.g. CanvasName.CanvasVideoGift gives
            // "UIWindows/CanvasVideoGift"; if nothing loads, Instantiate throws and the catch
            // returns null.
            GameObject canvas = Instantiate(Resources.Load("UIWindows/" + canvasName)) as GameObject;
            canvas.name = canvasName.ToString();
            if (!toWorld)
            {
                // Screen-space windows are centred under uiRoot and scaled 1.4 on x and y; world
                // windows keep the prefab's transform.
                canvas.transform.SetParent(uiRoot);
                canvas.transform.localPosition = Vector3.zero;
                canvas.transform.localScale = new Vector3(1.4f, 1.4f, 1f);

            }
            if (uiLayersController != null)
            {
                // Registering before the listener call below means currentLayerIndex already
                // counts this window.
                uiLayersController.AddLayer(canvas, false, canvasName, isLayer);
            }
            if (!dicCanvasObj.ContainsKey(canvasName.ToString()))
            {
                dicCanvasObj.Add(canvasName.ToString(), canvas);
            }

            if (ChangeIsTouchingBackground != null)
            {
                ChangeIsTouchingBackground(uiLayersController.currentLayerIndex <= 0);
            }
            // Only layered windows hide the main UIController group.
            if (canvas != null && UIController.instance != null && isLayer)
            {
                UIController.instance.SetCanvasGroupVisable(false);
            }
            return canvas;
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.ToString());
            // Callers must handle this null return after any failure.
            return null;
        }
    }

    public void CloseCanvas(CanvasName canvasName, bool isLayer = true, bool destroy = true)
    {
        Debug.Log(canvasName + " CloseCanvas");
        string canvasNameKey = canvasName.ToString();
        // A name that was never tracked, or was already removed, does nothing here, not even a
        // listener call.
        if (dicCanvasObj.ContainsKey(canvasNameKey))
        {
            if (uiLayersController != null && uiLayersController.IsCanvasOpen(canvasName))
            {
                // The layer controller is asked to pop its last layer only if it reports this
                // canvas open.
                uiLayersController.CloseLastLayer(false, canvasName, isLayer);
            }
            GameObject canvas = dicCanvasObj[canvasNameKey];
            // With destroy false the object is only hidden, yet it is still removed below, so a
            // later OpenCanvas instantiates a fresh copy rather than reusing it.
            if (destroy)
            {
                Destroy(canvas);
            }
            else
            {
                canvas.SetActive(false);
            }
            dicCanvasObj.Remove(canvasNameKey);

            if (ChangeIsTouchingBackground != null)
            {
                ChangeIsTouchingBackground(uiLayersController.currentLayerIndex <= 0);
            }
            // The main UI comes back only when the index is exactly zero.
            if (uiLayersController.currentLayerIndex == 0 && UIController.instance != null)
            {
                UIController.instance.SetCanvasGroupVisable(true);
            }
        }
    }

    public void CloseAllCanvas(bool destroyLayerers = true)
    {
        if (uiLayersController != null)
        {
            uiLayersController.CloseAllLayers(destroyLayerers);
        }
        // No window stays tracked, so the next OpenCanvas of a name tracks the new copy.
        dicCanvasObj.Clear();

        if (ChangeIsTouchingBackground != null)
        {
            ChangeIsTouchingBackground(uiLayersController.currentLayerIndex <= 0);
        }
    }

    /// <summary>
    /// 获取最上层窗口名称
    /// </summary>
    /// <returns></returns>
    public CanvasName GetCurrentCanvas()
    {
        return uiLayersController.GetCurrentCanvas();
    }

    /// <summary>
    /// 道具不足提醒
    /// </summary>
    /// <param name="item"></param>
    /// <param name="amount"></param>
    /// <param name="reason"></param>
    public void ItemLackCallback(Items item, int amount, string reason)
    {
        //开始场景不显示观看视频功能
        bool isCutSceneShowAds = SceneManager.GetActiveScene().name != "BaseScene";
        // First branch: a gem lack, gift not bought, and no showing yet on today's local date
        // string; storing the date limits this branch to once per date.
        if (item == Items.Gem 
            && !PlayerPrefsController.GemGiftBought 
            && TimeManager.GetLocalTimeFormat() != PlayerPrefsController.GemGiftShowPrevDate)
        {
            IAPManager.Instance.OpenGift(GiftType.Gem, isCutSceneShowAds);
            PlayerPrefsController.GemGiftShowPrevDate = TimeManager.GetLocalTimeFormat();
        }
        else if (item == Items.Gem
            && !PlayerPrefsController.GemGiftBought
            && PlayerPrefs.GetInt("DiamondPackageNextDay", 1) == 0
            && TutorialController.Instance.GetActualIndex() >= 28)
        {
            IAPManager.Instance.OpenGift(GiftType.Gem, false);
            PlayerPrefs.SetInt("DiamondPackageNextDay", 1);
        }
        else if (UIVideoGift.Instance == null)
        {
            GameObject videoGiftWindow = UIManager.Instance.OpenCanvas(CanvasName.CanvasVideoGift, true, isCutSceneShowAds);

            var videoGift = videoGiftWindow.GetComponent<UIVideoGift>();

            if (videoGift != null)
            {
                videoGift.SetUp(item, amount);
            }
        }
    }

    /// <summary>
    /// 显示弹出提示
    /// </summary>
    /// <param name="content"></param>
    /// <returns></returns>
    public GameObject ShowAlertTips(string content, bool toWorld = true, float time = 1f)
    {
        if (alertTipsObj != null)
        {
            return null;
        }
        try
        {
            Debug.Log(CanvasName.CanvasTips + " OpenCanvas");
            alertTipsObj = Instantiate(Resources.Load("UIWindows/" + CanvasName.CanvasTips)) as GameObject;
            // Uses the same transform as OpenCanvas, but with the default toWorld true the tip
            // stays unparented; it is never registered with the layer controller or the
            // dictionary.
            if (!toWorld)
            {
                alertTipsObj.transform.SetParent(uiRoot);
                alertTipsObj.transform.localPosition = Vector3.zero;
                alertTipsObj.transform.localScale = new Vector3(1.4f, 1.4f, 1f);
            }
            UIAlertTips tips = alertTipsObj.GetComponent<UIAlertTips>();
            if(tips!=null)
                tips.SetUp(content,time);
            return alertTipsObj;
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.ToString());
            return null;
        }
    }

    /// <summary>
    /// 是否打开了新手引导弹窗
    /// </summary>
    public bool tutorialCanvasOpened
    {
        get
        {
            // True while either tutorial singleton exists.
            return (null != CanvasTutorial.instance || null != UIWindowTutorial.instance);
        }
    }

    /// <summary>
    /// 关闭等待界面
    /// </summary>
    public void CloseWaittingDialog()
    {
        Debug.LogError("关闭等待界面");
        // Uses the defaults isLayer true and destroy true.
        CloseCanvas(CanvasName.CanvasPayWaitting);
    }
    
    /// <summary>
    /// 打开等待界面
    /// </summary>
    public void OpenWaittingDialog()
    {
        Debug.LogError("打开等待界面");
        // Opens as a layered, screen-space window.
        OpenCanvas(CanvasName.CanvasPayWaitting,true,false);
    }
}
