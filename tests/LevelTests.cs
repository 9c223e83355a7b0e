/*
 * Plays whole levels and the views around them: winning BL3 by its targets, the additive help
 * pausing play, game over, the intro's start and the instant replay after a win.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void Bl3WinsOnlyAfterEveryTargetInOrder()
    {
        Play.Load("BL3", "BL3");
        // The first pass skips WP2, so the landing after it must leave the game running.
        Pilot.FlyTo(new Vector3(0, 300, 1500));
        Pilot.FlyTo(Play.Target("WP1"));
        Pilot.FlyTo(Play.Target("WP1") + new Vector3(-1200, 0, 0));
        Pilot.FlyTo(Play.Target("WP3"));
        Pilot.FlyTo(Play.Target("WP3") + new Vector3(-1200, 0, 0));
        Pilot.Land(Vector3.zero);
        Assert.Equal("InGame", Play.View);
        Assert.Equal(eGameState.PLAYING, Master.GameState);

        // Flying WP2 and then WP3 again completes the order, and only the landing after that wins.
        Pilot.FlyTo(Play.Target("WP2"));
        Pilot.FlyTo(Play.Target("WP3"));
        Pilot.FlyTo(Play.Target("WP3") + new Vector3(-1200, 0, 0));
        Assert.Equal("InGame", Play.View);
        Pilot.Land(Vector3.zero);

        Assert.Equal("WinFreeFlight", Play.View);
        Assert.Equal(eGameState.WIN, Master.GameState);
        Assert.Equal(Localization.Get("msg_landonairbase"), Manager.instance.maneuverText.GetComponent<UILabel>().text);
    }

    [Fact]
    public void BriefingHelpPausesTheGameUntilResume()
    {
        Play.Load("KW1", "KW1", firstLoad: true);
        Play.ViewOf<MenuViewAdditiveMode>("AdditiveMode").NewRecording();
        var help = Level.ActiveLevel.Gui.GetComponentInChildren<MenuViewBriefingHelp>(true);
        Engine.Run(1.9f);
        Assert.False(help.gameObject.activeSelf);

        Scenes.Node("icon", Level.ActiveLevel.SingleControls["EndRecording"].gameObject).With<UISprite>();
        Engine.Run(0.2f);
        // Time.time is taken once the help is due, and it must not move while the game is paused.
        float paused = Time.time;
        Engine.Run(3);
        Assert.True(help.gameObject.activeSelf);
        Assert.True(help.briefings.Single(b => b.activeSelf).name == "generic");
        Assert.Equal(Localization.Get("BRIEFING_ADDITIVEMODE_HELP").ToUpper(), help.genericLabel.GetComponent<UILabel>().text);
        Assert.True(Master.Paused);
        Assert.Equal(paused, Time.time);

        // GetComponentsInChildren includes the container itself. So 2 means one child while the
        // help shows, and after Resume only the container is left.
        Assert.Equal(2, help.ControlContainer.GetComponentsInChildren<Transform>(true).Length);

        help.Resume();
        Assert.Single(help.ControlContainer.GetComponentsInChildren<Transform>(true));
        Engine.Run(0.5f);
        Assert.False(help.gameObject.activeSelf);
        Assert.False(Master.Paused);
        Assert.True(Time.time > paused);
    }

    [Fact]
    public void GameOverShowsTheEndViewAndReportsTheFailure()
    {
        Play.Load("BL3", "BL3");
        var log = Play.Log(() => Level.ActiveLevel.GameOver("Crashed"));

        Assert.Equal("End", Play.View);
        Assert.Equal(eGameState.GAMEOVER, Master.GameState);
        // The failure is reported through an analytics line written to the log.
        Assert.Contains("RAnalytics PLAY:PlayFail:BL3_Fail:BL3:0", log);
    }

    [Fact]
    public void GameIntroStartsTheMission()
    {
        Play.Load("EL1", "EL1");
        // EL1 opens in the intro state and stays there until StartMission.
        Assert.Equal(eGameState.INTRO, Master.GameState);

        Play.ViewOf<MenuViewGameIntro>("Start").StartMission();

        Assert.Equal(eGameState.PLAYING, Master.GameState);
        Assert.Equal("InGame", Play.View);
    }

    [Fact]
    public void InstantReplayPutsTheAircraftBackOnItsPathAndEndsInTheSummary()
    {
        Play.Load("BL3", "BL3");
        var aircraft = Level.ActiveLevel.ActiveAircraft;
        var start = aircraft.transform.position;
        Pilot.FlyTo(new Vector3(0, 0, 300));
        Play.ViewOf<MenuViewInGame>("InGame").EndRecording();
        Assert.Equal("WinFreeFlight", Play.View);

        Play.ViewOf<MenuViewWinFreeFlight>("WinFreeFlight").Replay();
        Assert.Equal("IstantReplay", Play.View);
        // Replay first puts the aircraft back at its starting position.
        Assert.Equal(start, aircraft.transform.position);
        Engine.Run(0.62f);
        // At 0.62 s into the replay the aircraft is at z 150, half of the 300 flown.
        Assert.Equal(new Vector3(0, 0, 150), aircraft.transform.position);

        Engine.Run(1);
        // One more second ends the replay and leaves the aircraft where the flight ended.
        Assert.False(Master.Replay);
        Assert.Equal("WinFreeFlight", Play.View);
        Assert.Equal(new Vector3(0, 0, 300), aircraft.transform.position);
    }
}
