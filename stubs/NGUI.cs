// Stand-in for NGUI (outside UI asset, not shipped here): buttons, delegates, widgets, panels, progress bars and alpha/position tweens, without drawing.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;
    MonoBehaviour mTarget;
    string mMethodName;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    /// <summary>
    /// Runs the callback, or the named method of the target whatever its access (base classes included).
    /// </summary>
    public void Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return;
        }
        for (System.Type t = mTarget.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public
                | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
            if (m != null)
            {
                m.Invoke(m.IsStatic ? null : mTarget, null);
                return;
            }
        }
        Debug.LogError("EventDelegate: no method " + mMethodName + " on " + mTarget.GetType().Name);
    }

    /// <summary>
    /// Runs the delegates in order; stops early if one of them clears the list.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        for (int i = 0; i < list.Count; i++)
            list[i].Execute();
    }
}

public abstract class UIRect : MonoBehaviour
{
    public enum AnchorUpdate
    {
        OnStart,
        OnUpdate,
        OnEnable,
    }

    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

    public abstract float alpha { get; set; }

    // Anchors and geometry are not laid out here.
    public void Update()
    {
    }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UILabel : UIWidget
{
    public string text = "";

    // Anchors are not laid out here.
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
    }
}

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIPanel : UIRect
{
    float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = value; }
    }
}

public class UIProgressBar : MonoBehaviour
{
    /// <summary>
    /// This is a plain field: NGUI's value property clamps to 0..1 and redraws the bar, while this
    /// one keeps any number and draws nothing.
    /// </summary>
    public float value;
}

public class UIButton : MonoBehaviour
{
    /// <summary>
    /// This is a plain field: in NGUI, setting isEnabled also turns the button's collider and state
    /// color on or off, while here it only gates OnClick.
    /// </summary>
    public bool isEnabled = true;
    public Color defaultColor = Color.white;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        if (isEnabled && enabled)
            EventDelegate.Execute(onClick);
    }

    /// <summary>
    /// This does nothing here, where NGUI tweens the button toward its pressed color.
    /// </summary>
    void OnPress(bool isPressed)
    {
    }
}

/// <summary>
/// Moves a value from its start to its target over duration seconds of real time, after delay
/// seconds, then disables itself.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float delay;
    public float duration = 1f;

    float mElapsed;

    protected void Update()
    {
        mElapsed += Time.unscaledDeltaTime;
        if (mElapsed < delay)
            return;
        float factor = duration > 0f ? Mathf.Clamp01((mElapsed - delay) / duration) : 1f;
        OnUpdate(factor);
        if (factor >= 1f)
            enabled = false;
    }

    protected abstract void OnUpdate(float factor);

    public void PlayForward()
    {
        enabled = true;
    }

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
            comp = go.AddComponent<T>();
        comp.mElapsed = 0f;
        comp.delay = 0f;
        comp.duration = duration;
        comp.enabled = true;
        return comp;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    float value
    {
        get { UIRect r = GetComponent<UIRect>(); return r ? r.alpha : 1f; }
        set { UIRect r = GetComponent<UIRect>(); if (r) r.alpha = value; }
    }

    protected override void OnUpdate(float factor)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        return comp;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool worldSpace;

    Vector3 value
    {
        get { return worldSpace ? transform.position : transform.localPosition; }
        set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor)
    {
        value = Vector3.Lerp(from, to, factor);
    }

    // Keeps the worldSpace of an earlier Begin on the same object.
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = comp.value;
        comp.to = pos;
        return comp;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace)
    {
        Begin<TweenPosition>(go, duration).worldSpace = worldSpace;
        return Begin(go, duration, pos);
    }
}
