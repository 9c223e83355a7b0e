/*
 * Drives the additive mode through whole rounds: recording a flight, replaying earlier recordings
 * as bots while a new one is made, replacing or clearing recordings, and leaving through the next
 * box's briefing. Recordings live in the static Level_BlueAdditiveMode.Maneuvers, so each test
 * starts from Play.Load, and the rounds inside a test depend on running in order.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AdditiveTests
{
    /// <summary>
    /// Fails at once unless the additive menu is the current view.
    /// </summary>
    static MenuViewAdditiveMode Load()
    {
        Assert.Equal("AdditiveMode", Play.View);
        return Play.ViewOf<MenuViewAdditiveMode>("AdditiveMode");
    }

    /// <summary>
    /// Restarts from the win view and steps one frame before the next call.
    /// </summary>
    static void Restart()
    {
        Play.ViewOf<MenuViewWinFreeFlight>("WinAdditive").Restart();
        Engine.Step();
    }

    static bool HelpShown { get { return Level.ActiveLevel.Gui.GetComponentInChildren<MenuViewBriefingHelp>() != null; } }

    [Fact]
    public void RunsAreRecordedLayeredReplacedAndReset()
    {
        // firstLoad makes the help briefing due, and it shows after about two seconds. The second
        // round checks that it is not shown again.
        Play.Load("KW1", "KW1", firstLoad: true);
        Load().NewRecording();
        Engine.Run(2.1f);
        Assert.True(HelpShown);
        Level.ActiveLevel.Gui.GetComponentInChildren<MenuViewBriefingHelp>().Resume();
        Engine.Run(1);
        Play.ViewOf<MenuViewInGame>("InGame").EndRecording();

        Assert.Equal("WinAdditive", Play.View);
        var first = Level_BlueAdditiveMode.Maneuvers.Single();
        // The aircraft must end within 4 units of the last recorded sample.
        Assert.InRange(Vector3.Distance(Level.ActiveLevel.ActiveAircraft.transform.localPosition, first.recorded.Last().position), 0, 200 * 0.02f);
        // Compares each sample with the next one: z never decreases along the recording.
        Assert.True(first.recorded.Zip(first.recorded.Skip(1), (a, b) => b.position.z >= a.position.z).All(x => x));

        Restart();
        Load().NewRecording();
        Engine.Run(2.1f);
        Assert.False(HelpShown);
        var bot = Object.FindObjectOfType<AircraftBot>();
        // The bot flying the first recording sits exactly where a fresh player of that maneuver
        // puts it at the bot's own time.
        Assert.Equal(new ManeuverPlayer(first, ManeuverPlayer.LerpQuality.ForOtherFlyObject).SeekAt(bot.time()).position, bot.transform.localPosition);
        Engine.Run(1);
        Assert.Equal("WinAdditive", Play.View);
        Assert.Equal(2, Level_BlueAdditiveMode.Maneuvers.Count);

        Restart();
        Load().ReplaceRecording(0);
        Engine.Run(3.2f);
        Assert.Equal("WinAdditive", Play.View);
        Assert.Equal(2, Level_BlueAdditiveMode.Maneuvers.Count);
        // Replacing keeps the count at two but stores a new object in slot 0.
        Assert.NotSame(first, Level_BlueAdditiveMode.Maneuvers[0]);

        Restart();
        Load().ResetRecordings();
        Assert.Empty(Level_BlueAdditiveMode.Maneuvers);
    }

    [Fact]
    public void NextShowsTheNextBoxBriefingAndItsBackLeadsToMenuOrLevel()
    {
        Play.Load("KW1", "KW1");
        Load().NewRecording();
        Engine.Run(0.5f);
        Play.ViewOf<MenuViewInGame>("InGame").EndRecording();
        Play.ViewOf<MenuViewWinFreeFlight>("WinAdditive").Next();

        Assert.Equal("EL1", Master.SelectedPlayBox.ID);
        Assert.Equal("Briefing3D", Play.View);
        Assert.False(Level.ActiveLevel.gameObject.activeSelf);
        var briefing = Play.ViewOf<MenuViewBriefingInGame>("Briefing3D");
        Assert.Equal(2, briefing.Main.GetComponentsInChildren<AircraftBot>().Length);
        briefing.Back();
        Engine.Step();
        Assert.Equal(Master.SceneMenu, SceneManager.GetActiveScene().name);

        Play.Load("KW1", "KW1");
        // goToMenu is static and Play.Load does not reset it. It is set back right after Back,
        // before any assert, so a failure below cannot leave it false.
        MenuViewBriefingInGame.goToMenu = false;
        Master.SelectedPlayBox = PlayBox.PlayBoxes.First(b => b.ID == "EL1");
        MenuMaster.instance.LoadView("Briefing3D");
        Assert.False(Level.ActiveLevel.gameObject.activeSelf);
        briefing = Play.ViewOf<MenuViewBriefingInGame>("Briefing3D");
        briefing.Back();
        MenuViewBriefingInGame.goToMenu = true;

        Assert.Empty(briefing.Main.GetComponentsInChildren<AircraftBot>(true));

        Assert.True(Level.ActiveLevel.gameObject.activeSelf);
        Assert.True(Level.ActiveLevel.ActiveAircraft.gameObject.activeSelf);
        Assert.Equal("Start", Play.View);
    }
}
