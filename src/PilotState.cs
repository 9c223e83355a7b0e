using UnityEngine;

/// <summary>
/// Snapshot of an aircraft at one moment. It is serializable so that Maneuver assets can store
/// arrays of them.
/// </summary>
[System.Serializable]
public class PilotState
{

    /// <summary>
    /// Used by the object initializers in Lerp and FastLerp.
    /// </summary>
    protected PilotState()  { }
    /// <summary>
    /// Captures the local transform, so positions are relative to the parent; AircraftBot applies
    /// them to localPosition.
    /// </summary>
    public PilotState(ScriptPilot pilot, float time)
    {
        this.time = time;
        this.position = pilot.transform.localPosition;
        this.rotation = pilot.transform.localRotation;

        // x is pitch, y is roll and z is yaw; the trajectory renders read z for the rudder.
        this.inputs = new Vector3(pilot.PitchInput, pilot.RollInput, pilot.YawInput);
        this.thottle = pilot.ThrottleInput;
        this.brake = pilot.AirBrakes;
        this.smoke = pilot.smoking;
        this.gear = pilot.LandingGearState;
        this.speed = pilot.Velocita;
        this.hook = pilot.hookState;

    }
    public PilotState(Aircraft pilot, float time)
    {
        this.time = time;
        this.position = pilot.transform.localPosition;
        this.rotation = pilot.transform.localRotation;

        this.inputs = new Vector3(pilot.PitchInput, pilot.RollInput, pilot.YawInput);
        this.thottle = pilot.ThrottleInput;
        this.brake = pilot.AirBrakes;
        // Smoke here comes from the active input manager, and hook only ever becomes 0 or 1.
        this.smoke = InputManager.ActiveInputManager.Smoke;
        this.gear = pilot.LandingGearState;
        this.speed = pilot.Velocita;
        this.hook = pilot.HookEnabled ? 1 : 0;
    }
     

    /// <summary>
    /// Interpolate state
    /// </summary>
    /// <param name="from">First point</param>
    /// <param name="to">Second point</param>
    /// <param name="t">clamped interpolation 0 point 1 is position of </param>
    /// <returns></returns>
    public static PilotState Lerp(PilotState from, PilotState to, float t)
    {
        // Clamping makes out-of-range progress return an endpoint. Discrete fields switch at
        // halfway: 0.49 keeps from, 0.5 takes to. Quaternion.Lerp is normalized linear, not
        // spherical.
        var tt = Mathf.Clamp01(t);
        return new PilotState {
            time = Mathf.Lerp(from.time,to.time, tt),
            position = Vector3.Lerp(from.position,to.position, tt),
            rotation = Quaternion.Lerp(from.rotation,to.rotation, tt),
            inputs = Vector3.Lerp(from.inputs,to.inputs, tt),
            thottle = Mathf.Lerp(from.thottle,to.thottle, tt),
            brake = Mathf.Lerp(from.brake,to.brake, tt),
            speed = Mathf.Lerp(from.speed,to.speed,tt),
            smoke = tt>= 0.5f?to.smoke:from.smoke ,
            gear = tt >= 0.5f ? to.gear : from.gear,
            hook = tt >= 0.5f ? to.hook : from.hook,
        };
    }

    /// <summary>
    /// Interpolate state in a bit faster way ( iteration can be more numerous)
    /// time.position.rotation are interpolated; inputs.thottle.brake and speed are not interpolated 
    /// smoke.gear and hook are set at arrival step
    /// </summary>
    /// <param name="from">First position</param>
    /// <param name="to">Last position</param>
    /// <param name="t">clamped interpolation 0 point 1 is position of </param>
    /// <returns></returns>
    public static PilotState FastLerp(PilotState from, PilotState to, float t)
    {
        // Smoke, gear and hook take the later sample's value even at t = 0, so a change shows at
        // the start of the segment rather than halfway as in Lerp.
        var tt = Mathf.Clamp01(t);
        return new PilotState
        {
            time = Mathf.Lerp(from.time, to.time, tt),
            position = Vector3.Lerp(from.position, to.position, tt),
            rotation = Quaternion.Lerp(from.rotation, to.rotation, tt),
            inputs = from.inputs,
            thottle = from.thottle,
            brake = from.brake,
            smoke = to.smoke,
            gear = to.gear,
            hook= to.hook,
            speed = from.speed
        };
    }

    /// <summary>
    /// Time in full script
    /// </summary>
    public float time;

    /// <summary>
    /// Position of aircraft
    /// </summary>
    public Vector3 position;

    /// <summary>
    /// Rotation of aircraft
    /// </summary>
    public Quaternion rotation;

    /// <summary>
    /// Pitch,Roll,Yaw  handle
    /// </summary>
    public Vector3 inputs;

    /// <summary>
    /// Trhottle handle
    /// </summary>
    public float thottle;

    /// <summary>
    /// Air brakes
    /// </summary>
    public float brake;

    /// <summary>
    /// True if smoke us active
    /// </summary>
    public bool smoke;

    /// <summary>
    /// State of LandingGear
    /// </summary>
    public eGearState gear;

    /// <summary>
    /// 0 hook up, 1 dow no, 2 brakingDown
    /// </summary>
    public int hook;

    /// <summary>
    /// Speed of the ship
    /// </summary>
    public float speed;
   
    
}
