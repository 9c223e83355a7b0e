/*
 * Flies bots and a leader aircraft near the player in BL3, and checks engine pitch, camera shake,
 * the magnetic pull on the player and the near-clip log line.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class FlightTests
{
    [Fact]
    public void EngineSoundRisesWithPowerAndApproachAndShakesOncePerFiveSeconds()
    {
        Play.Load("BL3", "BL3");
        var still = Play.Bot(Play.State(0, new Vector3(300, 0, 500), throttle: 1), Play.State(20, new Vector3(300, 0, 500), throttle: 1));
        var fast = Play.Bot(Play.State(0, new Vector3(0, 0, 2000), throttle: 1), Play.State(5, new Vector3(0, 0, -2000), throttle: 1), Play.State(8, new Vector3(0, 0, 1000), throttle: 1));
        var camera = Level.ActiveLevel.CameraGroup.transform.GetChild(0);
        int shakes = 0;
        bool shaking = false;
        // shakes counts only the steps where the camera leaves zero after being at zero, so one
        // long shake counts once.
        for (int i = 0; i < 450; i++)
        {
            Engine.Step();
            if (i == 50)
                Assert.True(fast.GetComponent<AudioSource>().pitch > 1.8f);
            if (camera.localPosition != Vector3.zero && !shaking)
                shakes++;
            shaking = camera.localPosition != Vector3.zero;
        }

        // A bot standing still at full throttle settles at pitch 1.65, to two decimals.
        Assert.Equal(1.65f, still.GetComponent<AudioSource>().pitch, 2);
        Assert.Equal(1, shakes);
    }

    /// <summary>
    /// Both components are set up while the node is inactive, and they are switched on together at
    /// the end.
    /// </summary>
    static MagneticPilot Leader(Vector3 position)
    {
        var leader = Scenes.Node("leader", null, false);
        leader.transform.position = position;
        leader.With<ScriptPilot>(p => p.ThrottleInput = 0.9f);
        var pilot = leader.With<MagneticPilot>();
        leader.SetActive(true);
        return pilot;
    }

    [Fact]
    public void MagneticPilotPullsByControlModeAndLetsGoFarAway()
    {
        Play.Load("BL3", "BL3");
        var aircraft = Level.ActiveLevel.ActiveAircraft.transform;
        Play.Log(() =>
        {
            var pilot = Leader(new Vector3(0, 0, 10));
            Engine.Step();
            float quality = pilot.Quality;
            Engine.Run(1);
            Assert.True(aircraft.position.z > 5);
            Assert.True(pilot.Quality > quality);
            // In control mode 0 the leader's 0.9 throttle is copied to the input and to the
            // on-screen slider.
            Assert.Equal(0.9f, InputManager.ActiveInputManager.Potenza, 2);
            Assert.Equal(0.9f, Level.ActiveLevel.SingleControls["Throttle"].GetComponent<GUI_ThrottleSlider_NGUI>().value, 2);
            Object.Destroy(pilot.gameObject);

            // In control mode 2 there is no pull: the aircraft stays at the origin for a whole
            // second.
            StateManager.ActiveStateManager.ControlMode = 2;
            aircraft.position = Vector3.zero;
            pilot = Leader(new Vector3(0, 0, 10));
            Engine.Run(1);
            Assert.Equal(Vector3.zero, aircraft.position);
            Object.Destroy(pilot.gameObject);

            pilot = Leader(new Vector3(0, 0, -50));
            // The leader moves one unit further away on each of 50 steps, and the input throttle
            // must drop below 0.8.
            for (int i = 0; i < 50; i++)
            {
                pilot.transform.position += new Vector3(0, 0, -1);
                Engine.Step();
            }
            Assert.True(InputManager.ActiveInputManager.Potenza < 0.8f);
            Object.Destroy(pilot.gameObject);

            // A leader 400 units away switches its MagneticPilot off within 0.1 s.
            pilot = Leader(new Vector3(0, 0, 400));
            Engine.Run(0.1f);
            Assert.False(pilot.enabled);
        });
    }

    [Fact]
    public void NearClipChangeIsLoggedOnce()
    {
        Play.Load("BL3", "BL3");
        Camera.main.nearClipPlane = 1;
        var log = Play.Log(() => Engine.Run(0.2f));
        // The near plane goes from 0.3 to 1, and that change must be logged exactly once over 0.2
        // s.
        Assert.Single(Regex.Matches(log, "Change from 0.3 to 1"));
    }
}
