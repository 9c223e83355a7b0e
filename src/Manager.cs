using UnityEngine;

/// <summary>
/// The level scene's message labels.
/// </summary>
public class Manager : MonoBehaviour
{
    public static Manager instance;

    public GUI_MessageLabel maneuverText;
    public GUI_MessageLabel FooterMessage;

    void Awake()
    {
        instance = this;
    }
}
