using UnityEngine;

/// <summary>
/// The throttle slider; while AutoLocked the game moves it to InputManager's Potenza.
/// </summary>
public class GUI_ThrottleSlider_NGUI : MonoBehaviour
{
    [HideInInspector]
    public bool AutoLocked;
    public float value;

    public void setByCurrentState()
    {
        value = InputManager.ActiveInputManager.Potenza;
    }
}
