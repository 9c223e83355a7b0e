/*
 * Replays a recorded Maneuver on a scene object. Each physics step, a ManeuverPlayer turns the
 * time since Start into an interpolated PilotState, and that state sets the local pose, smoke,
 * gear animations, hook graphics and AircraftBotSound power. In replay mode the same visuals
 * follow AircraftBotFrame values instead, which RecordReplayFrame produces and InitReplay and
 * SetReplayFrame apply. FixedUpdate does nothing until Start has set the time origin and the
 * started flag.
 */
using UnityEngine;

public class AircraftBot : ReplayObject
{

    public Maneuver maneuver;

    ManeuverPlayer player;

    ParticleSystem SmokeSystem;

    bool started;

    float startTime;

    AircraftBotSound soundManager;

    PilotState state;

    eGearState currentGearState;

    int hookState;
    public Transform[] hooksGraphics;

    void Awake()
    {
        // ForOtherFlyObject selects FastLerp, so only time, position and rotation blend between
        // samples; smoke, gear and hook take the next sample's value and throttle takes the
        // previous one's.
        player = new ManeuverPlayer( maneuver, ManeuverPlayer.LerpQuality.ForOtherFlyObject  );
        SmokeSystem = transform.Find ("Smoke").GetComponent<ParticleSystem>();
    }
	
    protected override void Start()
    {
        soundManager = GetComponent<AircraftBotSound> ();
        base.Start ();
        startTime = Time.time;
        started = true;
        state = player.NextAt (0);
        currentGearState = state.gear;
        var anims = GetComponentsInChildren<Animation> ();

        // Freezes each gear clip at the starting state without playing it: normalizedTime 1 for
        // DOWN, 0 otherwise, with speed 0.
        foreach (var anim in anims) {
            anim ["gear"].normalizedTime = state.gear == eGearState.DOWN ? 1 : 0;
            anim ["gear"].speed = 0;
            anim.Blend ("gear");
        }

        if (hookState!= state.hook) {
            hookState = state.hook;
        }
        // Hooks turn 60 degrees about local x per hook step, so hook 0, 1 and 2 give 0, 60 and 120
        // degrees; here they snap with no easing.
        foreach (var graph in hooksGraphics) {
             
           graph.localEulerAngles = Vector3.right* hookState*60;
        }

    }
    public void GearUp()
    {
        currentGearState = eGearState.UP;
        var anims = GetComponentsInChildren<Animation> ();
        // Each call rewinds the clip and plays it forward from 0, while GearDown plays it backward
        // from 1.
        foreach (var anim in anims) {
            anim ["gear"].normalizedTime = 0;
            anim ["gear"].speed = 1;
            anim.Blend ("gear");
        }
    }
    public void GearDown()
    {
        currentGearState = eGearState.DOWN;
        var anims = GetComponentsInChildren<Animation> ();
        foreach (var anim in anims) {
            anim ["gear"].normalizedTime = 1;
            anim ["gear"].speed = -1;
            anim.Blend ("gear");
        }
    }

    public float time()
    {
        return  Time.time - startTime;
    }
    public bool isFinish( float tolerance)
    {
        // Example: TotalTime 30 and tolerance 2 make this true once 28 s have passed since Start.
        return (Time.time - startTime) >=(player.TotalTime-tolerance);
    }
    public float AdditiveTotalTime(float tolerance)
    {
        return (player.TotalTime - tolerance);
    }
		
    void FixedUpdate()
    {
        if(Master.GameState == eGameState.PLAYING && !Master.Replay && started )
        {
            // NextAt only walks forward through the samples, so the elapsed time passed here must
            // never decrease between calls.
            state = player.NextAt(Time.time - startTime);
            transform.localPosition = state.position;
            transform.localRotation = state.rotation;
            ManageSmoke(state.smoke);
            if (currentGearState != state.gear) {
                if (state.gear == eGearState.DOWN) {
                    GearDown ();
                } else {
                    GearUp ();
                }
            }
            soundManager.power = state.thottle;

            hookState = state.hook;
            foreach (var graph in hooksGraphics) {

                // Each step moves the angles Time.deltaTime of the way to the target, about 2% at
                // a 0.02 s physics step, so the hook eases toward its pose instead of snapping.
                graph.localEulerAngles = Vector3.Lerp( graph.localEulerAngles, Vector3.right* hookState*60,Time.deltaTime);
            }
        }
    }

    public void ManageSmoke(bool smoking)
    {
        if (SmokeSystem.isPlaying != smoking) {
            if (smoking)
                SmokeSystem.Play ();
            else
                if (SmokeSystem.isPlaying)
                    SmokeSystem.Pause ();
        }
    }
    public override ObjectFrame RecordReplayFrame ()
    {
        // The pose comes from the transform in world space; the other fields come from the last
        // PilotState computed in Start or FixedUpdate.
        return new AircraftBotFrame { Airbrake = state.brake, EulerAngles = transform.eulerAngles, GearState = state.gear, hookState = hookState, Position = transform.position, Potenza = state.thottle, Smoke = state.smoke };
    }
    public override void InitReplay (ObjectFrame Frame)
    {
        var AIFrame = (AircraftBotFrame)Frame;
        base.InitReplay (AIFrame);
        // Unlike SetReplayFrame, this clears existing smoke particles and snaps gear and hook
        // straight to the frame's state instead of animating toward it.
        SmokeSystem.Clear ();
        ManageSmoke (AIFrame.Smoke);
        soundManager.power = AIFrame.Potenza;
        var anims = GetComponentsInChildren<Animation> ();
        foreach (var anim in anims) {
            anim ["gear"].normalizedTime = AIFrame.GearState == eGearState.DOWN ? 1 : 0;
            anim ["gear"].speed = 0;
            anim.Blend ("gear");
        }
        currentGearState = AIFrame.GearState;
        if (hookState!= AIFrame.hookState) {
            hookState = AIFrame.hookState;
        }
        foreach (var graph in hooksGraphics) {

            graph.localEulerAngles = Vector3.right* hookState*60;
        }
    }
    public override void SetReplayFrame (ObjectFrame Frame)
    {
        var AIFrame = (AircraftBotFrame)Frame;
        base.SetReplayFrame (AIFrame);
        ManageSmoke (AIFrame.Smoke);
        soundManager.power = AIFrame.Potenza;
        if (currentGearState != AIFrame.GearState) {
            if (AIFrame.GearState == eGearState.DOWN) {
                GearDown ();
            } else {
                GearUp ();
            }
        }
        hookState = AIFrame.hookState;
        foreach (var graph in hooksGraphics) {

            graph.localEulerAngles = Vector3.Lerp( graph.localEulerAngles, Vector3.right* hookState*60,Time.deltaTime);
        }
    }

    public class AircraftBotFrame : ObjectFrame
    {
        public float Potenza;

        public eGearState GearState;
        public bool Smoke;

        public int hookState;

        public float Airbrake;
    }

}
