// Stand-in for the 2D Toolkit (tk2d) UI and sprite package: only the members the game calls.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    public event Action OnDown, OnClick;

    /// <summary>Stand-in only: a tap, raising OnDown, then OnClick.</summary>
    public void SimulateClick()
    {
        if (OnDown != null) OnDown();
        if (OnClick != null) OnClick();
    }
}

public class tk2dUIBaseItemControl : MonoBehaviour
{
    public tk2dUIItem uiItem;
}

/// <summary>A tap on its uiItem flips IsOn and raises OnToggle; IsOn and SetOn change it silently.</summary>
public class tk2dUIToggleButton : tk2dUIBaseItemControl
{
    public event Action<tk2dUIToggleButton> OnToggle;
    public bool IsOn { get; set; }

    public void SetOn(bool on)
    {
        IsOn = on;
    }

    void Start()
    {
        uiItem.OnClick += () =>
        {
            IsOn = !IsOn;
            if (OnToggle != null) OnToggle(this);
        };
    }
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public Vector3 scale = Vector3.one;

    /// <summary>One unit a character wide and one high, times the scale, centred on the origin.</summary>
    public Bounds GetEstimatedMeshBoundsForString(string str)
    {
        return new Bounds(Vector3.zero, new Vector3(str.Length * scale.x, scale.y, 0));
    }
}

public class tk2dSprite : MonoBehaviour
{
    public Vector3 scale = Vector3.one;
}

public class tk2dClippedSprite : MonoBehaviour
{
    public Rect ClipRect = new Rect(0, 0, 1, 1);
}

public class tk2dUIScrollableArea : MonoBehaviour
{
    public float ContentLength;
    public float VisibleAreaLength;
    float value;

    public float Value
    {
        get { return value; }
        set { this.value = Mathf.Clamp01(value); }
    }

    public void SetScrollPercentWithoutEvent(float percent)
    {
        Value = percent;
    }
}
