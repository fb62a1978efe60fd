/*
 * Fills a container with one localized text line per changelog key, stacked top to bottom at equal
 * heights, and closes through the UI layers controller.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using GameAnalyticsSDK;

public class UIWhatsNewWindow : MonoBehaviour
{
    UILayersController uiLayersController;
    
    public GameObject textContainer;
    public GameObject whatsNewPrefab;
    /// <summary>
    /// Never reset, so a second SetChangelog call places its entries below those from the first.
    /// </summary>
    float lastPositionY;

    private void Start()
    {
        uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
    }

    public void SetChangelog(ChangelogData data)
    {
        RectTransform containerRect = textContainer.GetComponent<RectTransform>();
        float width = containerRect.rect.width;
        // The container height is split evenly. With a height of 300 and 3 keys, each line is 100
        // tall at Y 0, -100 and -200, starting from 0. With zero keys the loop never runs.
        float height = containerRect.rect.height / data.whatsNewKeys.Length;

        for(int i = 0; i < data.whatsNewKeys.Length; i++)
        {
            GameObject newWhatsNew = Instantiate(whatsNewPrefab, textContainer.transform);
            RectTransform newWhatsNewRect = newWhatsNew.GetComponent<RectTransform>();

            newWhatsNewRect.anchoredPosition = new Vector2(newWhatsNewRect.anchoredPosition.x, lastPositionY);

            string bulletText = ScriptLocalization.Get(data.whatsNewKeys[i]);
            newWhatsNew.GetComponent<Text>().text = bulletText;

            newWhatsNewRect.sizeDelta = new Vector2(width, height);
            lastPositionY -= height;
        }
    }

    public void CloseWindow()
    {
        // uiLayersController is assigned in Start, so closing relies on Start having run.
        uiLayersController.CloseLastLayer(true, CanvasName.None, true);
    }
}
