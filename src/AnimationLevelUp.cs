/*
 * Slides the level-up element's local Y to 20 over 0.75 seconds, unaffected by time scale, then
 * closes the level-up canvas through UIManager.
 */
using UnityEngine;

public class AnimationLevelUp : MonoBehaviour
{
    public RectTransform component;
    public RectTransform fromTransform;
    public RectTransform toTransform;

    private float tweenTime = 0.75f;

    void Start()
    {
        LeanTween.moveLocalY(component.gameObject, 20, tweenTime).setIgnoreTimeScale(true).setOnComplete(DestroyObject);
    }

    void DestroyObject()
    {
        UIManager.Instance.CloseCanvas(CanvasName.CanvasLevelUp, true, true);
    }
}
