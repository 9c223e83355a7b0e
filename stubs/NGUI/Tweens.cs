// Stand-in for NGUI's tweens: each moves its value from 'from' to 'to' over duration seconds of
// real time once played forward.
using UnityEngine;

/// <summary>
/// Unlike NGUI's UITweener, this stub has no delay, no looping or ping-pong style and no finished
/// callbacks. Each play runs once.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1;
    float factor;
    bool playing;

    public void ResetToBeginning()
    {
        factor = 0;
        Sample(0);
    }

    public void PlayForward()
    {
        enabled = true;
        playing = true;
    }

    void Update()
    {
        if (!playing)
            return;
        // The stub advances by scaled Time.deltaTime, so a tween freezes while Time.timeScale is
        // 0. NGUI's tweens ignore the time scale by default.
        factor = Mathf.Clamp01(factor + (duration > 0 ? Time.deltaTime / duration : 1));
        Sample(factor);
        if (factor >= 1)
        {
            playing = false;
            enabled = false;
        }
    }

    protected abstract void Sample(float t);
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;

    protected override void Sample(float t) { GetComponent<UIWidget>().color = Color.Lerp(from, to, t); }
}

public class TweenAlpha : UITweener
{
    public float from = 1, to = 1;

    protected override void Sample(float t) { GetComponent<UIWidget>().alpha = Mathf.Lerp(from, to, t); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    protected override void Sample(float t) { transform.localScale = Vector3.Lerp(from, to, t); }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void Sample(float t) { transform.localPosition = Vector3.Lerp(from, to, t); }
}
