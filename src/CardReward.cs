using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One card slot of the chest reward window.
/// </summary>
[Serializable]
public class CardReward
{
    public RectTransform transformCard;
    public Image imageGlowCard;
    public Image imageBackgroundCard;
    public Vector2 finalPositionCard;
}
