/*
 * Checks that a bot flown from recorded pilot states places itself between samples, takes smoke
 * and gear from the later state, and copies its state to another bot through a replay frame.
 */
using UnityEngine;
using Xunit;

public class BotTests
{
    [Fact]
    public void BotFliesBetweenTwoStatesWithTheLaterSmoke()
    {
        Play.Load(Master.SceneMenu);
        Master.GameState = eGameState.PLAYING;
        var bot = Play.Bot(Play.State(0, Vector3.zero), Play.State(1, new Vector3(0, 0, 100), smoke: true));
        Engine.Step();
        Engine.Run(0.5f);

        // Half a second into a one-second segment from z 0 to z 100 gives z 50, within 0.5.
        Assert.Equal(50, bot.transform.position.z, 0.5);
        Assert.True(bot.transform.Find("Smoke").GetComponent<ParticleSystem>().isPlaying);
    }
}

public class BotReplayTests
{
    [Fact]
    public void BotLowersItsGearHalfWayAndHandsItsFrameToAnotherBot()
    {
        Play.Load(Master.SceneMenu);
        Master.GameState = eGameState.PLAYING;
        var down = Play.State(2, new Vector3(0, 0, 200), smoke: true, gear: eGearState.DOWN);
        down.hook = 2;
        var bot = Play.Bot(Play.State(0, Vector3.zero), Play.State(1, new Vector3(0, 0, 100)), down);
        var other = Play.Bot(Play.State(0, new Vector3(50, 0, 0)), Play.State(1, new Vector3(50, 0, 0)));
        Engine.Step();
        Engine.Run(0.5f);
        // At 0.5 s the gear animation has not started yet.
        Assert.Equal(0, bot.transform.Find("gear").GetComponent<Animation>()["gear"].speed);
        Engine.Run(1);

        Assert.Equal(150, bot.transform.position.z, 0.5);
        var gear = bot.transform.Find("gear").GetComponent<Animation>()["gear"];
        Assert.Equal(-1, gear.speed);
        Assert.Equal(1, gear.normalizedTime);

        // Replay is switched on before the frame is applied.
        Master.Replay = true;
        other.SetReplayFrame(bot.RecordReplayFrame());
        Assert.Equal(bot.transform.position, other.transform.position);
        Assert.True(other.transform.Find("Smoke").GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(-1, other.transform.Find("gear").GetComponent<Animation>()["gear"].speed);
        // The hook value 2 set on the last state travels through the frame.
        Assert.Equal(2, ((AircraftBot.AircraftBotFrame)other.RecordReplayFrame()).hookState);
    }
}
