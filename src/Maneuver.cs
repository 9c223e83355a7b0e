using UnityEngine;





/// <summary>
/// recorded needs at least two states in ascending time order; ManeuverPlayer reads index + 1 and
/// divides by the time gap.
/// </summary>
[System.Serializable]
public class Maneuver  {

    
    /// <summary>
    /// Position at begin
    /// </summary>
    public Vector3 StartPosition;
    /// <summary>
    /// Orientation to apply to origin
    /// </summary>
	public Vector3 orientation;
    /// <summary>
    /// Text or video script to play at begin.
    /// </summary>
	public TextAsset Script;
    /// <summary>
    /// Type of animated object
    /// </summary>
	public GameObject FlyObject;


	public AerobaticFigureEditorCamera.CameraMode EditorCameraMode;

    /// <summary>
    /// Sizing of aircraft
    /// </summary>
	public Vector3 BriefingOffset= Vector3.zero;
    /// <summary>
    /// Recorded data
    /// </summary>
	public  PilotState[] recorded;
    /// <summary>
    /// Name of PlayBox KEY that unlock this maneuver.
    /// </summary>
    public string playAsCollection;
}

/// <summary>
/// Cursor over Maneuver.recorded. currentPosition lives in each instance, so every consumer needs
/// its own player.
/// </summary>
public class ManeuverPlayer
{
    public enum LerpQuality
    {
        ForPlayer,
        ForOtherFlyObject
    }

    public ManeuverPlayer(Maneuver _maneuver, LerpQuality _quality)
    {
        maneuver = _maneuver;
        quality = _quality;
        recorded = maneuver.recorded;
    }

    /// <summary>
    /// Total time of maneuver
    /// </summary>
    public float TotalTime
    {
        get
        {
            // This is the last sample's time, measured on the same clock callers pass to NextAt.
            return recorded[recorded.Length - 1].time;
        }
    }

    /// <summary>
    /// state of aircraft at start
    /// </summary>
    /// <returns></returns>
    public PilotState StateAtBegin()
    {
        return recorded[0];
    }


    /// <summary>
    /// State of aircraft at end.
    /// </summary>
    /// <returns></returns>
    public PilotState StateAtEnd()
    {
        return recorded[maneuver.recorded.Length - 1];
    }

    private Maneuver maneuver;

    private LerpQuality quality;

    private PilotState[] recorded;

    private int currentPosition;

    /// <summary>
    /// Jump to point at time give
    /// </summary>
    /// <param name="time">Time to seek</param>
    /// <returns>Pilot state at time (interpolated by quality)</returns>
    public PilotState SeekAt(float time)
    {
        currentPosition = 0;
        // The cursor stops at Length - 2 so that currentPosition + 1 always stays in range. Times
        // beyond the last sample clamp to the last state.
        while (currentPosition < recorded.Length - 2 && time > recorded[currentPosition + 1].time)
            currentPosition++;
        return Current(time);
    }


    /// <summary>
    ///Calculate pilot state at time. Time must be >= of last calculated time
    /// </summary>
    /// <param name="time">Global time from first point. Time must be =&gt; last calculated time</param>
    /// <returns>Pilot state at time (interpolated by quality)</returns>
    public PilotState NextAt(float time)
    {
        // Never moves back. An earlier time gives negative progress, which clamps to the segment
        // start; SeekAt rewinds.
        while (currentPosition < recorded.Length - 2 && time > recorded[currentPosition + 1].time)
            currentPosition++;
        return Current(time);
    }


    protected PilotState Current(float time)
    {
        // Example: samples at 2.0 and 2.5 with time 2.2 give 0.4. Two samples with equal times
        // divide by zero.
        var progress = (time - recorded[currentPosition].time) / (recorded[currentPosition + 1].time - recorded[currentPosition].time);
        if (quality == LerpQuality.ForPlayer)
            return PilotState.Lerp(recorded[currentPosition], recorded[currentPosition + 1], progress);
        else
            return PilotState.FastLerp(recorded[currentPosition], recorded[currentPosition + 1], progress);
    }
}
