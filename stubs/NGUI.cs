// Stand-in for the NGUI interface library: UIButton, UILabel, UISprite, UIRoot, UIEventListener,
// EventDelegate and the tweens (UITweener, TweenPosition, TweenScale, TweenAlpha), which really
// move their value after the delay, over the duration in real time, then run onFinished.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public string normalSprite, hoverSprite, pressedSprite, disabledSprite;
}

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISprite : MonoBehaviour
{
    public float alpha = 1;
}

public class UIRoot : MonoBehaviour
{
    public int activeHeight = 640;
}

/// <summary>Hands the OnPress and OnDrag messages of its object to the delegates.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public BoolDelegate onPress;
    public VectorDelegate onDrag;

    void OnPress(bool isPressed)
    {
        if (onPress != null)
            onPress(gameObject, isPressed);
    }

    void OnDrag(Vector2 delta)
    {
        if (onDrag != null)
            onDrag(gameObject, delta);
    }

    public static UIEventListener Get(GameObject go)
    {
        return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
    }
}

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback callback;

    public EventDelegate(Callback callback) { this.callback = callback; }

    /// <summary>Replaces the list's callbacks with this one.</summary>
    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        list.Clear();
        list.Add(del);
    }

    /// <summary>Adds the callback unless an equal one is already in the list.</summary>
    public static void Add(List<EventDelegate> list, Callback callback)
    {
        if (!list.Exists(d => d.callback == callback))
            list.Add(new EventDelegate(callback));
    }

    public static void Execute(List<EventDelegate> list)
    {
        for (int i = 0; i < list.Count; i++)
            list[i].callback();
    }
}

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, BackIn, BackOut }

    public Method method;
    public float delay;
    public float duration = 1;
    public bool usingAnimationCurve = true;
    public float xFactor;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float elapsed;

    protected abstract void Sample(float factor);

    void Update()
    {
        elapsed += Time.unscaledDeltaTime;
        if (elapsed < delay)
            return;
        float t = duration > 0 ? Mathf.Clamp01((elapsed - delay) / duration) : 1;
        Sample(Ease(t));
        if (t >= 1)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    float Ease(float t)
    {
        const float s = 1.70158f;
        if (method == Method.BackIn)
            return t * t * ((s + 1) * t - s);
        if (method == Method.BackOut)
        {
            t = 1 - t;
            return 1 - t * t * ((s + 1) * t - s);
        }
        return t;
    }

    /// <summary>Restarts the object's tween of this kind, or adds one.</summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        // A zero duration still waits for the next Update to jump to the end and run onFinished;
        // NGUI's Begin samples the end at once and disables the tween.
        T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
        tween.duration = duration;
        tween.delay = 0;
        tween.elapsed = 0;
        tween.enabled = true;
        return tween;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void Sample(float factor) { transform.localPosition = from + (to - from) * factor; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tween = Begin<TweenPosition>(go, duration);
        tween.from = go.transform.localPosition;
        tween.to = pos;
        return tween;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from, to;

    protected override void Sample(float factor) { transform.localScale = from + (to - from) * factor; }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = Begin<TweenScale>(go, duration);
        tween.from = go.transform.localScale;
        tween.to = scale;
        return tween;
    }
}

public class TweenAlpha : UITweener
{
    public float from, to;

    /// <summary>
    /// Only a UISprite on the same object is faded; NGUI's TweenAlpha also drives labels, panels
    /// and other widgets.
    /// </summary>
    protected override void Sample(float factor) { GetComponent<UISprite>().alpha = from + (to - from) * factor; }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = Begin<TweenAlpha>(go, duration);
        tween.from = go.GetComponent<UISprite>().alpha;
        tween.to = alpha;
        return tween;
    }
}
