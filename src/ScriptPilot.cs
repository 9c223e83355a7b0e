using UnityEngine;

/// <summary>
/// The state of a scripted aircraft, as recorded into PilotState.
/// </summary>
public class ScriptPilot : MonoBehaviour
{
    public float PitchInput;
    public float RollInput;
    public float YawInput;
    public float ThrottleInput;
    public float AirBrakes;
    public bool smoking;
    public eGearState LandingGearState;
    public float Velocita;
    public int hookState;
    public Transform[] hooksGraphics = new Transform[0];
}
