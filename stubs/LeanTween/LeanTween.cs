// Replacement for the LeanTween tweening library, written for this project: tweens run on the engine stand-in's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeInElastic, easeInOutSine, easeOutBounce, easeOutElastic, easeOutSine, easeInOutBack }

/// <summary>One tween. Every setter returns the same object so calls can be chained.</summary>
public class LTDescr
{
    internal GameObject target;          // null for a delayed call
    internal bool hasTarget, paused, removed, ignoreTimeScale, forward = true;
    internal float time, delay, passed;
    internal int createdFrame, passesLeft = 1; // passes still to run (a ping-pong cycle is two); negative: forever
    internal bool pingPong;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal Func<Action<float>> begin;  // reads the start value when the tween starts, returns what applies an eased ratio
    Action<float> apply;
    internal Action onComplete;
    internal Action<float> onUpdateFloat;
    internal Action<Vector3> onUpdateVector3;
    internal Action<Color> onUpdateColor;

    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
    public LTDescr setEaseInOutBack() { return setEase(LeanTweenType.easeInOutBack); }
    public LTDescr setEaseLinear() { return setEase(LeanTweenType.linear); }
    public LTDescr setEaseOutElastic() { return setEase(LeanTweenType.easeOutElastic); }
    public LTDescr setIgnoreTimeScale(bool ignore) { ignoreTimeScale = ignore; return this; }
    /// <summary>
    /// Unlike LeanTween, where setLoopClamp and setLoopPingPong() leave a loop count set earlier by
    /// setRepeat in place, these two always make the tween loop forever, so
    /// setRepeat(3).setLoopClamp() never completes here. setRepeat has to come after them.
    /// </summary>
    public LTDescr setLoopClamp() { pingPong = false; passesLeft = -1; return this; }
    public LTDescr setLoopPingPong() { pingPong = true; passesLeft = -1; return this; }
    public LTDescr setLoopPingPong(int loops) { pingPong = true; passesLeft = loops <= 0 ? -1 : loops * 2; return this; }
    public LTDescr setRepeat(int loops) { passesLeft = loops <= 0 ? -1 : pingPong ? loops * 2 : loops; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { onUpdateFloat = onUpdate; return this; }
    public LTDescr setOnUpdate(Action<Vector3> onUpdate) { onUpdateVector3 = onUpdate; return this; }
    public LTDescr setOnUpdate(Action<Color> onUpdate) { onUpdateColor = onUpdate; return this; }

    const float Epsilon = 1e-5f;

    /// <summary>Advances by one frame; returns true once the tween is over.</summary>
    internal bool Advance()
    {
        if (hasTarget && target == null) return true;   // target destroyed: dropped silently
        if (paused || createdFrame == Time.frameCount) return false;
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > Epsilon) return false;
            dt = Mathf.Max(0f, -delay);
            delay = 0f;
        }
        if (apply == null) apply = begin != null ? begin() : (r => { });
        passed += dt;
        while (passed >= time - Epsilon)
        {
            if (passesLeft > 0 && --passesLeft == 0)
            {
                removed = true;
                apply(forward ? 1f : 0f);
                onComplete?.Invoke();
                return true;
            }
            if (pingPong) forward = !forward;
            if (time <= 0f) { passed = 0f; break; }
            passed = Mathf.Max(0f, passed - time);
        }
        float t = time > 0f ? Mathf.Clamp01(passed / time) : 1f;
        apply(Ease(ease, forward ? t : 1f - t));
        return false;
    }

    internal static float Ease(LeanTweenType type, float t)
    {
        if (t <= 0f) return 0f;
        if (t >= 1f) return 1f;
        const float c4 = 2f * Mathf.PI / 3f, c1 = 1.70158f, c2 = c1 * 1.525f;
        switch (type)
        {
            case LeanTweenType.easeInElastic: return -Mathf.Pow(2f, 10f * t - 10f) * Mathf.Sin((t * 10f - 10.75f) * c4);
            case LeanTweenType.easeOutElastic: return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * c4) + 1f;
            case LeanTweenType.easeInOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
            case LeanTweenType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
            case LeanTweenType.easeInOutBack:
                return t < 0.5f
                    ? (2f * t) * (2f * t) * ((c2 + 1f) * 2f * t - c2) / 2f
                    : ((2f * t - 2f) * (2f * t - 2f) * ((c2 + 1f) * (2f * t - 2f) + c2) + 2f) / 2f;
            case LeanTweenType.easeOutBounce:
                const float n1 = 7.5625f, d1 = 2.75f;
                if (t < 1f / d1) return n1 * t * t;
                if (t < 2f / d1) { t -= 1.5f / d1; return n1 * t * t + 0.75f; }
                if (t < 2.5f / d1) { t -= 2.25f / d1; return n1 * t * t + 0.9375f; }
                t -= 2.625f / d1; return n1 * t * t + 0.984375f;
            default: return t;
        }
    }
}

/// <summary>Starts, cancels and pauses tweens; a hidden object's Update advances them every frame.</summary>
public static class LeanTween
{
    class Updater : MonoBehaviour
    {
        void Update()
        {
            foreach (LTDescr d in tweens.ToArray())
            {
                if (d.removed) continue;
                bool done;
                try { done = d.Advance(); }
                catch (Exception e) { Debug.LogException(e); done = d.removed; }
                if (done) { d.removed = true; tweens.Remove(d); }
            }
        }
    }

    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static Updater updater;

    static LTDescr Add(GameObject target, float time, Func<Action<float>> begin)
    {
        if (updater == null)
        {
            tweens.Clear();   // the old updater was destroyed (engine reset): its tweens are gone with it
            var go = new GameObject("~LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(go);
            updater = go.AddComponent<Updater>();
        }
        var d = new LTDescr { target = target, hasTarget = target != null, time = time, begin = begin, createdFrame = Time.frameCount };
        tweens.Add(d);
        return d;
    }

    static float L(float a, float b, float r) { return r == 0f ? a : r == 1f ? b : a + (b - a) * r; }
    static Vector3 L(Vector3 a, Vector3 b, float r) { return r == 0f ? a : r == 1f ? b : a + (b - a) * r; }
    static Color L(Color a, Color b, float r)
    {
        return r == 0f ? a : r == 1f ? b : new Color(L(a.r, b.r, r), L(a.g, b.g, r), L(a.b, b.b, r), L(a.a, b.a, r));
    }

    // The start angle moved by whole turns to lie within 180 degrees of the target.
    static float Near(float from, float to) { float d = (from - to) % 360f; if (d > 180f) d -= 360f; else if (d < -180f) d += 360f; return to + d; }

    static void Each(GameObject go, Action<LTDescr> action)
    {
        foreach (LTDescr d in tweens.ToArray()) if (!d.removed && d.hasTarget && (object)d.target == go) action(d);
    }

    public static void cancel(GameObject go) { Each(go, d => { d.removed = true; tweens.Remove(d); }); }
    public static void pause(GameObject go) { Each(go, d => d.paused = true); }

    public static LTDescr delayedCall(float delay, Action callback)
    {
        return Add(null, delay, null).setOnComplete(callback);
    }

    public static LTDescr move(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        return Add(go, time, () => { Vector3 from = t.position; return r => t.position = L(from, to, r); });
    }

    public static LTDescr move(RectTransform rect, Vector3 to, float time)
    {
        return Add(rect.gameObject, time, () => { Vector3 from = rect.anchoredPosition3D; return r => rect.anchoredPosition3D = L(from, to, r); });
    }

    public static LTDescr move(RectTransform rect, Vector2 to, float time)
    {
        return Add(rect.gameObject, time, () =>
        {
            Vector2 from = rect.anchoredPosition;
            return r => rect.anchoredPosition = new Vector2(L(from.x, to.x, r), L(from.y, to.y, r));
        });
    }

    public static LTDescr moveLocal(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        return Add(go, time, () => { Vector3 from = t.localPosition; return r => t.localPosition = L(from, to, r); });
    }

    public static LTDescr moveLocalY(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        return Add(go, time, () =>
        {
            float from = t.localPosition.y;
            return r => { Vector3 p = t.localPosition; p.y = L(from, to, r); t.localPosition = p; };
        });
    }

    public static LTDescr scale(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        return Add(go, time, () => { Vector3 from = t.localScale; return r => t.localScale = L(from, to, r); });
    }

    public static LTDescr scale(RectTransform rect, Vector3 to, float time) { return scale(rect.gameObject, to, time); }

    public static LTDescr scaleY(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        return Add(go, time, () =>
        {
            float from = t.localScale.y;
            return r => { Vector3 s = t.localScale; s.y = L(from, to, r); t.localScale = s; };
        });
    }

    public static LTDescr rotateZ(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        return Add(go, time, () =>
        {
            Vector3 start = t.localEulerAngles;
            float from = Near(start.z, to);
            return r => t.localEulerAngles = new Vector3(start.x, start.y, L(from, to, r));
        });
    }

    public static LTDescr rotateLocal(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        return Add(go, time, () =>
        {
            Vector3 e = t.localEulerAngles;
            Vector3 from = new Vector3(Near(e.x, to.x), Near(e.y, to.y), Near(e.z, to.z));
            return r => t.localEulerAngles = L(from, to, r);
        });
    }

    public static LTDescr rotateAround(GameObject go, Vector3 axis, float degrees, float time)
    {
        Transform t = go.transform;
        return Add(go, time, () =>
        {
            Quaternion start = t.localRotation;
            return r => t.localRotation = start * Quaternion.AngleAxis(degrees * r, axis);
        });
    }

    public static LTDescr rotateAround(RectTransform rect, Vector3 axis, float degrees, float time) { return rotateAround(rect.gameObject, axis, degrees, time); }
    public static LTDescr rotateAroundLocal(RectTransform rect, Vector3 axis, float degrees, float time) { return rotateAround(rect.gameObject, axis, degrees, time); }

    /// <summary>Tweens the SpriteRenderer's color, else the Renderer's material color, else the UI Graphic's color.</summary>
    public static LTDescr color(GameObject go, Color to, float time)
    {
        return Add(go, time, () =>
        {
            var sprite = go.GetComponent<SpriteRenderer>();
            if (sprite != null) { Color from = sprite.color; return r => sprite.color = L(from, to, r); }
            var renderer = go.GetComponent<Renderer>();
            if (renderer != null) { Color from = renderer.material.color; return r => renderer.material.color = L(from, to, r); }
            var graphic = go.GetComponent<UnityEngine.UI.Graphic>();
            if (graphic != null) { Color from = graphic.color; return r => graphic.color = L(from, to, r); }
            return r => { };
        });
    }

    public static LTDescr color(RectTransform rect, Color to, float time) { return GraphicColor<UnityEngine.UI.Graphic>(rect, to, time); }
    public static LTDescr colorText(RectTransform rect, Color to, float time) { return GraphicColor<UnityEngine.UI.Text>(rect, to, time); }

    static LTDescr GraphicColor<T>(RectTransform rect, Color to, float time) where T : UnityEngine.UI.Graphic
    {
        return Add(rect.gameObject, time, () =>
        {
            T graphic = rect.GetComponent<T>();
            if (graphic == null) return r => { };
            Color from = graphic.color;
            return r => { if (graphic != null) graphic.color = L(from, to, r); };
        });
    }

    public static LTDescr value(GameObject go, float from, float to, float time)
    {
        LTDescr d = null;
        return d = Add(go, time, () => r => d.onUpdateFloat?.Invoke(L(from, to, r)));
    }

    public static LTDescr value(GameObject go, Vector3 from, Vector3 to, float time)
    {
        LTDescr d = null;
        return d = Add(go, time, () => r => d.onUpdateVector3?.Invoke(L(from, to, r)));
    }

    public static LTDescr value(GameObject go, Color from, Color to, float time)
    {
        LTDescr d = null;
        return d = Add(go, time, () => r => d.onUpdateColor?.Invoke(L(from, to, r)));
    }
}
