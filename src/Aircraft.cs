using UnityEngine;

/// <summary>
/// The player's aircraft: it flies along its nose at Velocita while the game plays; its inputs ease
/// toward the *InputRef values by AutoForce when a magnetic pilot steers it.
/// </summary>
public class Aircraft : ReplayObject
{
    public float PitchInput;
    public float RollInput;
    public float YawInput;
    [HideInInspector]
    public float PitchInputRef;
    [HideInInspector]
    public float RollInputRef;
    [HideInInspector]
    public float YawInputRef;
    [HideInInspector]
    public float AutoForce;
    public float AirBrakes;
    public float Velocita;
    public eGearState LandingGearState;
    public bool HookEnabled;

    public float ThrottleInput
    {
        get { return InputManager.ActiveInputManager.Potenza; }
        set { InputManager.ActiveInputManager.Potenza = value; }
    }

    public bool Smoke
    {
        get { return InputManager.ActiveInputManager.Smoke; }
        set { InputManager.ActiveInputManager.Smoke = value; }
    }

    public void SetPositionAndSpeed(Vector3 position, Quaternion rotation, float speed)
    {
        transform.position = position;
        transform.rotation = rotation;
        Velocita = speed;
    }

    /// <summary>
    /// Shows the gear in LandingGearState: the "gear" pose 1 for DOWN, 0 for UP.
    /// </summary>
    public void UpdateLandingState()
    {
        foreach (Animation anim in GetComponentsInChildren<Animation>(true))
        {
            anim["gear"].normalizedTime = LandingGearState == eGearState.DOWN ? 1 : 0;
            anim["gear"].speed = 0;
            anim.Blend("gear");
        }
    }

    /// <summary>
    /// The flight is over: the aircraft stops flying by itself.
    /// </summary>
    public void End()
    {
        enabled = false;
    }

    void FixedUpdate()
    {
        if (Master.GameState == eGameState.PLAYING && !Master.Paused && !Master.Replay)
        {
            PitchInput = Mathf.Lerp(PitchInput, PitchInputRef, AutoForce);
            RollInput = Mathf.Lerp(RollInput, RollInputRef, AutoForce);
            YawInput = Mathf.Lerp(YawInput, YawInputRef, AutoForce);
            transform.position += transform.forward * Velocita * Time.deltaTime;
        }
    }
}
