// Stand-in for the NGUI UI library: widgets, labels, 2D sprites, tweens, EventDelegate and the few
// helpers the game calls. Our own small code, written from what the game calls; nothing is drawn.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100, height = 100;

    public float alpha
    {
        get => color.a;
        set => color.a = value;
    }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
    public int fontSize = 20;
    public Color effectColor = Color.white;
}

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;
}

public class UIDragScrollView : MonoBehaviour { }

public class UIRoot : MonoBehaviour
{
    public float pixelSizeAdjustment = 1f;
}

/// <summary>Moves its factor from 0 to 1 (forward) or back over duration seconds while enabled,
/// applies it, then turns itself off and runs onFinished.</summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    private float factor;
    private int direction = 1;

    public void PlayForward() { direction = 1; enabled = true; }
    public void PlayReverse() { direction = -1; enabled = true; }

    public void ResetToBeginning()
    {
        factor = direction > 0 ? 0 : 1;
        Sample(factor);
    }

    private void Update()
    {
        factor += direction * (duration > 0 ? Time.deltaTime / duration : 1f);
        if (factor > 0 && factor < 1)
        {
            Sample(factor);
            return;
        }
        factor = factor >= 1 ? 1 : 0;
        Sample(factor);
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    protected abstract void Sample(float f);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float f) { transform.localEulerAngles = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
    public Vector3 from, to = new Vector3(1, 1, 1);
    protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenAlpha : UITweener
{
    public float from, to = 1f;

    protected override void Sample(float f)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.alpha = Mathf.Lerp(from, to, f);
    }
}

/// <summary>A public method of a script, called by name; one that returns IEnumerator is started
/// as a coroutine on that script.</summary>
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray())
        {
            object result = d.target.GetType().GetMethod(d.methodName, new System.Type[0]).Invoke(d.target, null);
            if (result is IEnumerator routine) d.target.StartCoroutine(routine);
        }
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state) { go.SetActive(state); }
}
