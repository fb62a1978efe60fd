using UnityEngine;

public static class RectTransformExtensions
{
    /// <summary>
    /// Slides a UI element from one anchored position to another; UI moves even while the game is frozen.
    /// </summary>
    public static void MoveTo(this RectTransform rectTransform, Vector2 from, Vector2 to, float time)
    {
        LeanTween.cancel(rectTransform.gameObject);
        rectTransform.anchoredPosition = from;
        LeanTween.move(rectTransform, to, time).setIgnoreTimeScale(true);
    }
}
