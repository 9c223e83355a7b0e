/*
 * Each physics step during play, this poses LinkHud on the recorded maneuver at the time since
 * startAircraftTime and scores the active aircraft's distance, angle, gear and smoke against that
 * pose. The scores go into the static quality fields. It also eases the aircraft toward the pose
 * at the strength set in Start, so Start must have run first.
 */
using UnityEngine;

/// <summary>
/// Flies the player's recorded maneuver as LinkHud, rates how closely the active aircraft follows
/// it and, by ControlMode, pulls the aircraft onto it. At the maneuver's end it sends TrajectoryEnd
/// to the level.
/// </summary>
public class MagneticTrailer : MonoBehaviour
{
    /// <summary>
    /// Quality runs from 1 when the aircraft sits on LinkHud down to 0 at the limits. StateQuality
    /// is 1 or 0.
    /// </summary>
    public static float Quality = 1f;
    public static float StateQuality = 1f;
    public static float CurrentQualityPoints = 1000f;
    public static float startAircraftTime;

    public Maneuver maneuver;
    public bool manageSmoke;
    public GameObject LinkHud;

    /// <summary>
    /// These are the distance and angle at which each half of Quality reaches its full penalty.
    /// </summary>
    public float QualityDistanceLimit = 30f;
    public float QualityAngleLimit = 20f;
    /// <summary>
    /// These cap how far and how many degrees per second the pull may move the aircraft.
    /// </summary>
    public float moveMaxDelta = 20;
    public float rotateMaxDelta = 10;

    ManeuverPlayer player;
    float pullFactor;
    bool ended;

    void Start()
    {
        player = new ManeuverPlayer(maneuver, ManeuverPlayer.LerpQuality.ForPlayer);
        // Mode 0 pulls fully, 1 at half strength, 2 not at all.
        pullFactor = new[] { 1f, 0.5f, 0f }[StateManager.ActiveStateManager.ControlMode];
    }

    void FixedUpdate()
    {
        // Nothing is posed, rated or pulled outside play, during a replay, or after the end.
        if (Master.GameState != eGameState.PLAYING || Master.Replay || ended)
            return;

        float time = Time.time - startAircraftTime;
        PilotState state = player.NextAt(time);
        // LinkHud is posed in its parent's local space, while the scores below use world positions
        // and rotations.
        LinkHud.transform.localPosition = state.position;
        LinkHud.transform.localRotation = state.rotation;

        Aircraft aircraft = Level.ActiveLevel.ActiveAircraft;
        Transform target = LinkHud.transform;
        float d = Vector3.Distance(aircraft.transform.position, target.position);
        float a = Quaternion.Angle(aircraft.transform.rotation, target.rotation);
        // Each term is scaled by its limit and the two are averaged. For example, d = 15 and a =
        // 10 give (0.5 + 0.5) / 2 = 0.5, so Quality is 0.5. d = 60 alone already clamps Quality to
        // 0.
        Quality = 1 - Mathf.Clamp01((d / QualityDistanceLimit + a / QualityAngleLimit) / 2);

        if (pullFactor > 0)
        {
            // The speed is the gap times pullFactor, per second, capped. For example, d = 10 at
            // half pull moves 5 units a second, while d = 100 at full pull is held to
            // moveMaxDelta.
            aircraft.transform.position = Vector3.MoveTowards(aircraft.transform.position, target.position, Time.deltaTime * Mathf.Min(d * pullFactor, moveMaxDelta));
            aircraft.transform.rotation = Quaternion.RotateTowards(aircraft.transform.rotation, target.rotation, Time.deltaTime * Mathf.Min(a * pullFactor, rotateMaxDelta));
        }
        if (manageSmoke)
            aircraft.Smoke = state.smoke;
        // The gear must match the state. The player's smoke must also match, unless the trailer
        // sets the smoke itself.
        StateQuality = aircraft.LandingGearState == state.gear && (manageSmoke || aircraft.Smoke == state.smoke) ? 1 : 0;
        InGamePoints.instance.stopped = false;

        if (time >= player.TotalTime)
        {
            // ended is set before the message goes out, so TrajectoryEnd is sent once and every
            // later step returns early.
            ended = true;
            Level.ActiveLevel.SendMessage("TrajectoryEnd");
        }
    }
}
