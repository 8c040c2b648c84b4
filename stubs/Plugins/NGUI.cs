// Stand-in for the NGUI UI package: widgets and the tweens the game calls, tweening in Update.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualHeight;
}

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UISprite : UIWidget
{
}

public class UITiledSprite : UISprite
{
}

public class UILabel : UIWidget
{
    public string text = "";
}

/// <summary>Moves its value from `from` to `to` over `duration` seconds of game time, then disables itself.</summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseInOut, EaseOutBack }

    public Method method = Method.Linear;
    public float duration = 1f;
    float factor;

    protected abstract void OnUpdate(float f);

    public void Reset()
    {
        factor = 0f;
    }

    /// <summary>The game only plays forward.</summary>
    public void Play(bool forward)
    {
        enabled = true;
    }

    protected void Update()
    {
        factor = Mathf.Clamp01(factor + Time.deltaTime / duration);
        OnUpdate(Ease(factor));
        if (factor == 1f)
            enabled = false;
    }

    float Ease(float f)
    {
        if (method == Method.EaseInOut)
            return f * f * (3f - 2f * f);
        if (method == Method.EaseOutBack)
        {
            f -= 1f;
            return 1f + f * f * (2.70158f * f + 1.70158f);
        }
        return f;
    }

    /// <summary>Adds or reuses the tween on go, sets the duration, resets it and enables it.</summary>
    protected static T Prepare<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null)
            tween = go.AddComponent<T>();
        tween.duration = duration;
        tween.factor = 0f;
        tween.enabled = true;
        return tween;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    protected override void OnUpdate(float f)
    {
        transform.localScale = from + (to - from) * f;
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = Prepare<TweenScale>(go, duration);
        tween.from = go.transform.localScale;
        tween.to = scale;
        return tween;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void OnUpdate(float f)
    {
        transform.localPosition = from + (to - from) * f;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tween = Prepare<TweenPosition>(go, duration);
        tween.from = go.transform.localPosition;
        tween.to = pos;
        return tween;
    }
}

/// <summary>Tweens the color of the UIWidget on its object.</summary>
public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;

    protected override void OnUpdate(float f)
    {
        GetComponent<UIWidget>().color = Color.Lerp(from, to, f);
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor tween = Prepare<TweenColor>(go, duration);
        tween.from = go.GetComponent<UIWidget>().color;
        tween.to = color;
        return tween;
    }
}

/// <summary>Keeps the tweened alpha on itself (the objects it is used on have no widget).</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f, alpha = 1f;

    protected override void OnUpdate(float f)
    {
        alpha = from + (to - from) * f;
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = Prepare<TweenAlpha>(go, duration);
        tween.from = tween.alpha;
        tween.to = alpha;
        return tween;
    }
}
