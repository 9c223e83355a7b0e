/*
 * Checks game rules one by one: blending pilot states, advancing a maneuver player, timer bars,
 * prompt bonuses, the score multiplier and saving an air show score.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void PilotStateSwitchesDiscreteFieldsHalfwayOrAtTheLaterSample()
    {
        var from = Play.State(0, Vector3.zero);
        var to = Play.State(1, new Vector3(0, 0, 10), smoke: true, gear: eGearState.DOWN, throttle: 1);

        // Discrete fields keep the earlier state below 0.5. Smoke is still off at 0.49, and gear
        // is already DOWN at 0.5.
        Assert.False(PilotState.Lerp(from, to, 0.49f).smoke);
        Assert.Equal(eGearState.DOWN, PilotState.Lerp(from, to, 0.5f).gear);
        // t = 2 gives z 10, the later state's position, and not the 20 that extending the line
        // would give.
        Assert.Equal(10, PilotState.Lerp(from, to, 2).position.z);
        // FastLerp takes smoke from the later state even at 0, yet at 0.9 it still reports the
        // earlier throttle of 0.5.
        Assert.True(PilotState.FastLerp(from, to, 0).smoke);
        Assert.Equal(0.5f, PilotState.FastLerp(from, to, 0.9f).thottle);
    }

    [Fact]
    public void ManeuverPlayerMovesOnOnlyAndClampsPastTheEnd()
    {
        // Samples at times 0, 1 and 2 with z = 10 * t, so z is 0, 10 and 20.
        var player = new ManeuverPlayer(new Maneuver { recorded = new[] { 0, 1, 2 }.Select(t => Play.State(t, new Vector3(0, 0, 10 * t))).ToArray() }, ManeuverPlayer.LerpQuality.ForPlayer);

        Assert.Equal(15, player.NextAt(1.5f).position.z, 3);
        // NextAt does not go back: after 1.5, asking for 0.5 gives 10 instead of 5. SeekAt(0.5)
        // does give 5.
        Assert.Equal(10, player.NextAt(0.5f).position.z, 3);
        Assert.Equal(5, player.SeekAt(0.5f).position.z, 3);
        // Past the last sample the position stays at 20, and TotalTime is the last sample's time.
        Assert.Equal(20, player.NextAt(5).position.z, 3);
        Assert.Equal(2, player.TotalTime);
    }

    [Fact]
    public void TimerBarsDimAtZeroAndLightTheLastOutOfRange()
    {
        Play.Load("BL3", "BL3");
        var timer = InGamePoints.instance.otherTimer;
        // At 0 every bar has alpha 0.2. A value of 0.5 lights bar 1 at 0.8, and a negative value
        // lights bar 4.
        timer.renderState(0);
        Assert.All(timer.barre, b => Assert.Equal(0.2f, b.alpha));
        timer.renderState(0.5f);
        Assert.Equal(0.8f, timer.barre[1].alpha);
        timer.renderState(-1);
        Assert.Equal(0.8f, timer.barre[4].alpha);
    }

    [Fact]
    public void WrongOrLateGearEarnsNoExtra()
    {
        Play.Load("BL3", "BL3");
        var points = InGamePoints.instance;
        points.NotifyAction(InGamePoints.ActionType.GearDown);
        Engine.Run(4);
        // A press with the wrong gear state earns nothing, and neither does the right one 5.5 s
        // after the prompt.
        points.GearPressed(false);
        Assert.Equal(0, points.extra);
        Engine.Run(1.5f);
        points.GearPressed(true);
        Assert.Equal(0, points.extra);
    }

    [Fact]
    public void EachPromptIsScoredOnce()
    {
        Play.Load("BL3", "BL3");
        var points = InGamePoints.instance;
        points.NotifyAction(InGamePoints.ActionType.GearDown);
        points.NotifyAction(InGamePoints.ActionType.RudderLeft);
        points.NotifyAction(InGamePoints.ActionType.SmokeOn);
        Engine.Run(4);
        points.GearPressed(true);
        points.RudderPressed(-1);
        points.SmokeButtonPressed(true);
        int extra = points.extra;
        Assert.True(extra > 0);
        // Pressing again after each prompt was scored, even off and then on, leaves extra
        // unchanged.
        points.GearPressed(false);
        points.GearPressed(true);
        points.RudderPressed(-1);
        points.SmokeButtonPressed(false);
        points.SmokeButtonPressed(true);
        Assert.Equal(extra, points.extra);
    }

    [Fact]
    public void MultiplierRisesAfterSixSecondsOfFullQualityAndDropsAtZero()
    {
        Play.Load("BL3", "BL3");
        var points = InGamePoints.instance;
        points.stopped = false;
        Engine.Run(5.9f);
        Assert.Equal("x1", points.multiplierLabel.text);
        Engine.Run(0.2f);
        // Full quality has now lasted 6.1 s, past six seconds, so the label reads x2.
        Assert.Equal("x2", points.multiplierLabel.text);

        MagneticTrailer.Quality = 0;
        Engine.Run(0.1f);
        // Quality is restored before the check, and the label is read without another step, so it
        // still shows the drop to x1.
        MagneticTrailer.Quality = 1;
        Assert.Equal("x1", points.multiplierLabel.text);
    }

    [Fact]
    public void AirshowFigureSavesItsScoreOnce()
    {
        Play.Airshow(0);
        Engine.Run(4);

        var log = Play.Log(() =>
        {
            Level.ActiveLevel.Win();
            Level.ActiveLevel.Win();
        });
        Assert.Single(Regex.Matches(log, "Save points"));
        Assert.Equal("IstantReplay", Play.View);
    }
}
