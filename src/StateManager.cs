/// <summary>
/// Player settings; ControlMode is how hard the game pulls the aircraft onto the trajectory: 0
/// strong, 1 weak, 2 no pull.
/// </summary>
public class StateManager
{
    static StateManager active;

    public static StateManager ActiveStateManager { get { return active ?? (active = new StateManager()); } }

    public int ControlMode;
}
