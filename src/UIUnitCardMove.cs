/*
 * Shows a unit card image, and SetData swaps in the given sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// 单位卡牌的移动
/// </summary>
public class UIUnitCardMove : MonoBehaviour
{
    public Image imageUnit;

    public void SetData(Sprite _imageUnit)
    {
        imageUnit.sprite = _imageUnit;
    }
}
