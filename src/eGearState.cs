/// <summary>
/// These are landing gear positions, which steps and the trailer compare against required states.
/// </summary>
public enum eGearState
{
    UP,
    DOWN
}
