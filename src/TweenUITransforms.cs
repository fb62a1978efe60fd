/*
 * Animates a target UI element between two RectTransforms using LeanTween, forward or in reverse.
 * It can tween position, scale and the colour of listed Image or Text targets. Each run first
 * parents the target under the start transform. When the run finishes, it dispatches
 * onTweenCompleted and then re-parents the target under the end transform. The two public entry
 * points cancel the target's running tweens before starting, so a new request overrides one in
 * progress.
 */
using UnityEngine;
using UnityEngine.UI;


public class TweenUITransforms : MonoBehaviour
{
    public GameObject target;

    public RectTransform fromTransform;

    public RectTransform toTransform;

    public RectTransform[] alphaFadeTargets;

    public Color fromColor=new Color(1,1,1,1);

    public Color toColor=new Color(1,1,1,1);

    public float tweenFromToTime=1f;

    public float tweenToFromTime=1f;

    public LeanTweenType tweenFromToType;

    public LeanTweenType tweenToFromType;

    public bool tweenPosition=true;

    public bool tweenScale=true;

    public bool tweenAlpha;

    public  StationSignal onTweenCompleted=new StationSignal();

    /// <summary>
    /// The target is snapped to from's world position and re-parented with world position kept, so
    /// its tween starts at from's spot whatever its previous parent was.
    /// </summary>
    public void RunTween(RectTransform from, RectTransform to, float tweenTime, LeanTweenType tweenType)
    {
        LTDescr descr=null;
        var rect=target.GetComponent<RectTransform>();
        rect.position=from.position;
        target.transform.SetParent(from ,true);

        if (tweenPosition)
        {
            // Moves by the difference of the two anchored positions. This lands the target on to's
            // spot when from and to share a parent and anchoring.
            descr=LeanTween.move(rect, (to.anchoredPosition-from.anchoredPosition), tweenTime).setEase(tweenType).setIgnoreTimeScale(true);
        }
        if (tweenScale)
        {
            descr=LeanTween.scale(rect, to.localScale, tweenTime).setEase(tweenType).setIgnoreTimeScale(true);
        }

        // Each Image or Text is first set to fromColor so the fade always starts from the same
        // colour, even if an earlier run stopped midway.
        if (tweenAlpha)
        {
            if (alphaFadeTargets.Length>0)
            {
                for (int i = 0; i < alphaFadeTargets.Length; i++)
                {
                    var img=alphaFadeTargets[i].GetComponent<Image>();
                    var text=alphaFadeTargets[i].GetComponent<Text>();

                    if (img!=null)
                    {
                        img.color=fromColor;
                        descr=LeanTween.color(img.rectTransform, toColor, tweenTime).setEase(tweenType).setIgnoreTimeScale(true);
                    }

                    if (text!=null)
                    {
                        text.color=fromColor;
                        descr = LeanTween.colorText(text.rectTransform, toColor, tweenTime).setEase(tweenType).setIgnoreTimeScale(true);
                    }
                }
            }
        }

        // descr holds only the last tween started, in the order position, scale, then fade
        // targets, so completion hangs on that one. With no tween started it stays null, and
        // neither the signal nor the re-parenting happens.
        descr?.setOnComplete(() => TweenCompleted(to));
    }

    public void TweenFromTo()
    {
        // Cancelling first stops a half-run opposite tween, so its completion callback does not
        // fire later.
        LeanTween.cancel(target);
        RunTween(fromTransform, toTransform, tweenFromToTime, tweenFromToType);
    }

    public void TweenToFrom()
    {
        LeanTween.cancel(target);
        RunTween(toTransform, fromTransform, tweenToFromTime, tweenToFromType);
    }

    private void TweenCompleted(RectTransform to)
    {
        // Listeners run while target is still parented under the start transform; then it joins
        // the transform it tweened to.
        onTweenCompleted.Dispatch();
        target.transform.SetParent(to ,true);
    }
}
