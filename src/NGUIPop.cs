using UnityEngine;

/// <summary>
/// Draws attention to a widget: it pops up to 1.5 times its size and shrinks back.
/// </summary>
public static class NGUIPop
{
    public static void MakePop(UIWidget widget)
    {
        TweenScale tween = widget.GetComponent<TweenScale>() ?? widget.gameObject.AddComponent<TweenScale>();
        tween.from = Vector3.one * 1.5f;
        tween.to = Vector3.one;
        tween.duration = 0.2f;
        tween.ResetToBeginning();
        tween.PlayForward();
    }
}
