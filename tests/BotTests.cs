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

        Assert.Equal(50, bot.transform.position.z, 0.5);
        Assert.True(bot.transform.Find("Smoke").GetComponent<ParticleSystem>().isPlaying);
    }
}
