// Stand-in for the NGUI interface kit: widgets keep the text, colour and sprite the game gives them,
// tweens run over their duration and Localization reads the game's Localization resource.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;

    public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIToggle : MonoBehaviour
{
    public bool value;
}

public class UIStretch : MonoBehaviour
{
    public Vector2 relativeSize = new Vector2(1, 1);
}

public static class Localization
{
    static Dictionary<string, string> texts;

    /// <summary>The text of key from the Localization resource (KEY=text a line), else the key.</summary>
    public static string Get(string key)
    {
        if (texts == null)
        {
            texts = new Dictionary<string, string>();
            foreach (var line in ((TextAsset)Resources.Load("Localization")).text.Split('\n'))
            {
                var at = line.IndexOf('=');
                if (at > 0)
                    texts[line.Substring(0, at).Trim()] = line.Substring(at + 1).TrimEnd('\r');
            }
        }
        return key != null && texts.TryGetValue(key, out var text) ? text : key;
    }
}
