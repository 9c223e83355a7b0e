using System;
using UnityEngine;

/// <summary>
/// Puts text on this object's UILabel, at once or typed out over real time.
/// </summary>
public class UILabelWriter : MonoBehaviour
{
    public float charactersPerSecond = 60;

    string target = string.Empty;
    float startTime = -1;

    public void setText(string text, bool write)
    {
        target = text;
        startTime = write ? Time.realtimeSinceStartup : -1;
        GetComponent<UILabel>().text = write ? string.Empty : text;
    }

    void Update()
    {
        if (startTime >= 0)
        {
            int count = Math.Min(target.Length, (int)((Time.realtimeSinceStartup - startTime) * charactersPerSecond));
            GetComponent<UILabel>().text = target.Substring(0, count);
            if (count == target.Length)
                startTime = -1;
        }
    }
}
