using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The reward window: one item line per reward, each popping in, then the window goes away.
/// </summary>
public class RewardAnimation : MonoBehaviour
{
    public new CanvasName name;

    public RectTransform itemsContainer;
    public ItemInfo itemTemplate;
    // One icon per Items value.
    public Sprite[] itemIcons;
    public float showTime = 2f;

    public void SetData(List<RewardData> datas)
    {
        foreach (RewardData data in datas)
        {
            ItemInfo item = Instantiate(itemTemplate.gameObject).GetComponent<ItemInfo>();
            item.SetData(itemsContainer, itemIcons[(int)data.item], "x" + data.number);
            LeanTween.scale(item.gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutElastic).setIgnoreTimeScale(true);
        }
        LeanTween.delayedCall(showTime, () => Destroy(gameObject)).setIgnoreTimeScale(true);
    }
}
