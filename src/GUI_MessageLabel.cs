using UnityEngine;

/// <summary>
/// Shows a message on this object's UILabel for a number of seconds, then fades it out.
/// </summary>
public class GUI_MessageLabel : MonoBehaviour
{
    float hideTime;
    float fadeTime;

    public void DisplayMessage(string text, float seconds, float fade)
    {
        UILabel label = GetComponent<UILabel>();
        label.text = text;
        label.alpha = 1;
        hideTime = Time.time + seconds;
        fadeTime = fade;
    }

    public void Stop()
    {
        hideTime = 0;
        GetComponent<UILabel>().alpha = 0;
    }

    void Update()
    {
        if (hideTime > 0 && Time.time > hideTime)
        {
            GetComponent<UILabel>().alpha = fadeTime > 0 ? Mathf.Clamp01(1 - (Time.time - hideTime) / fadeTime) : 0;
        }
    }
}
