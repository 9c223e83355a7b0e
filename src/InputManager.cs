/// <summary>
/// The player's throttle (Potenza) and smoke switch.
/// </summary>
public class InputManager
{
    static InputManager active;

    public static InputManager ActiveInputManager { get { return active ?? (active = new InputManager()); } }

    public float Potenza;
    public bool Smoke;

    public void setPotenza(float potenza)
    {
        Potenza = potenza;
    }

    /// <summary>
    /// Starts the input GUI from a standing start: the given throttle and smoke off. The gear is
    /// set on the aircraft by the caller.
    /// </summary>
    public void InitializeInputGUI(int gear, float potenza)
    {
        setPotenza(potenza);
        Smoke = false;
    }

    public void ResetView(bool reset)
    {
        if (reset)
            Level.ActiveLevel.SetView(0);
    }
}
