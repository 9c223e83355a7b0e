/*
 * Exercises the menu scene's views: the air show composer with its figure buttons, mini briefing
 * and scenario question, the 3D and PAN briefings, and the team, contents and exit views. Tests
 * start from Play.Load, which deletes PlayerPrefs, so any saved progress a test needs is written
 * afterwards.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Play.Load deletes all PlayerPrefs, so the played flags are set after it. The menu scene is
    /// then loaded again and stepped once before the composer view opens.
    /// </summary>
    static MenuViewComposeAirshow Composer(params int[] played)
    {
        Play.Load(Master.SceneMenu);
        foreach (var i in played)
            PlayerPrefs.SetInt(Scenes.Figures[i].name + "BA_PLAYED", 1);
        SceneManager.LoadScene(Master.SceneMenu);
        Engine.Step();
        MenuMaster.instance.LoadView("AirshowComposer");
        return Play.ViewOf<MenuViewComposeAirshow>("AirshowComposer");
    }

    static BA_AirshowManovraButton[] Buttons(MenuViewComposeAirshow composer) { return composer.Main.GetComponentsInChildren<BA_AirshowManovraButton>(); }

    /// <summary>
    /// Reads the label only after two seconds of game time have run.
    /// </summary>
    static string Text(MenuViewComposeAirshow composer)
    {
        Engine.Run(2);
        return composer.text.GetComponent<UILabel>().text;
    }

    /// <summary>
    /// First throws if no box has that ID.
    /// </summary>
    static PlayBox Box(string id) { return PlayBox.PlayBoxes.First(b => b.ID == id); }

    [Fact]
    public void ComposerIncludesPlayedFiguresAndLeadsToTheScenarioOfOthers()
    {
        var composer = Composer(0, 1);
        var buttons = Buttons(composer);
        // There are 13 buttons, though only figures 0 and 1 were marked played.
        Assert.Equal(13, buttons.Length);
        Assert.Equal(new Vector3(-250, 97, 0), buttons[12].transform.localPosition);

        buttons[0].SendMessage("OnClick");
        Assert.Equal(Localization.Get("AIRSHOWCOMPOSE_FIRST"), Text(composer));
        buttons[1].SendMessage("OnClick");
        Assert.True(buttons[0].IsIncluded && buttons[1].IsIncluded);
        Assert.Equal(string.Format(Localization.Get("AIRSHOWCOMPOSE_N"), 2), Text(composer));
        // All toggles. With both played figures included, the first call clears them and the
        // second includes both again.
        composer.All();
        Assert.Equal(0, composer.IncludedFiguresCount());
        composer.All();
        Assert.Equal(2, composer.IncludedFiguresCount());

        // Figure 2 was not marked played, so clicking it does not include it, and the label names
        // Key West.
        buttons[2].SendMessage("OnClick");
        Assert.False(buttons[2].IsIncluded);
        Assert.Equal(string.Format(Localization.Get("AIRSHOWCOMPOSE_NOAVAILABLE"), "Key West"), Text(composer));
        composer.GoToScenario();
        var question = Play.ViewOf<MenuViewQuestion>("Question");
        Assert.Equal(Localization.Get("AIRSHOW_LEAVE"), question.question.text);
        // No returns to the composer. The second GoToScenario uses the same question view, and Yes
        // goes to the scenario list.
        question.No();
        Assert.Equal("AirshowComposer", Play.View);
        composer.GoToScenario();
        question.Yes();
        Assert.Equal("AirShowList", Play.View);
        // Yes also stores the air show panel and the Key West box KW15.
        Assert.Equal(1, PlayerPrefs.GetInt("AIRSHOW_PANEL"));
        Assert.Equal("KW15", PlayerPrefs.GetString("BOXLIST_KeyWest"));
    }

    [Fact]
    public void StartMissionNeedsAFigureAndShufflesOnlyTheOrder()
    {
        var composer = Composer(0, 1);
        // With nothing included, StartMission stays on the composer.
        composer.StartMission();
        Assert.Equal("AirshowComposer", Play.View);

        composer.All();
        composer.shuffle.value = true;
        composer.StartMission();
        Assert.Equal("Briefing3D", Play.View);
        // Sorting the names before comparing ignores the shuffled order but still checks that the
        // same two figures remain.
        Assert.Equal(new[] { "Loop", "Roll" }, MenuViewComposeAirshow.includedFigures.Select(f => f.name).OrderBy(n => n));
    }

    [Fact]
    public void MiniBriefingPlaysAsTheChosenRole()
    {
        var composer = Composer(0);
        Buttons(composer)[0].SendMessage("OnClick");
        composer.Detail();
        var mini = Play.ViewOf<MenuViewBriefingMini>("MiniBriefing");
        Assert.Equal("MiniBriefing", Play.View);
        // Choosing role button 1 saves "2" and index 1 under keys built from the figure's name.
        mini.PlayAs(mini.buttons[1]);

        Assert.Equal("2", PlayerPrefs.GetString("Loop_default"));
        Assert.Equal(1, PlayerPrefs.GetInt("Loop_defaultindex"));
        // The chosen button turns green, the other one stays white, and button 2 is drawn at 0.25
        // alpha.
        Assert.Equal(Color.green, mini.buttons[1].GetComponent<UISprite>().color);
        Assert.Equal(Color.white, mini.buttons[0].GetComponent<UISprite>().color);
        Assert.Equal(0.25f, mini.buttons[2].GetComponent<UISprite>().alpha);
        Assert.Equal(2, mini.Main.GetComponentsInChildren<AircraftBot>().Length);
        // The camera rides the bot that flies figure 0's maneuver at index 1, the chosen role.
        Assert.Same(Scenes.Figures[0].Maneuvers[1], Camera.main.transform.parent.GetComponent<AircraftBot>().maneuver);
    }

    [Fact]
    public void BriefingPreviewsAFigureBoxAndPlaysItsLevel()
    {
        Play.Load(Master.SceneMenu, "BL1");
        MenuMaster.instance.LoadView("Briefing3D");
        var briefing = Play.ViewOf<MenuViewBriefing>("Briefing3D");
        // Box BL1 comes from Play.Load's second argument. Its briefing shows the not-implemented
        // panel in place of the start button.
        Assert.True(briefing.notImplemented.activeSelf);
        Assert.False(briefing.start.activeSelf);

        Master.SelectedPlayBox = Box("EL1");
        MenuMaster.instance.LoadView("Briefing3D");
        Assert.True(briefing.start.activeSelf);
        Assert.False(briefing.notImplemented.activeSelf);
        Assert.Equal("1. Elmendorf first flight", briefing.title.text);
        Assert.Equal(2, briefing.Main.GetComponentsInChildren<AircraftBot>().Length);
        briefing.Play();
        Engine.Step();
        Assert.Equal("EL1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PanBriefingShowsTheBoxManeuverAndWrapsAround()
    {
        Play.Load(Master.SceneMenu, "RN1");
        MenuMaster.instance.LoadView("BriefingPAN");
        var pan = Play.ViewOf<MenuViewBriefingPAN>("BriefingPAN");
        Func<string> shown = () => pan.Main.GetComponentsInChildren<ManovraBriefing>().Single().id;
        Assert.Equal("RN1", shown());
        pan.Prev();
        Assert.Equal("BL1", shown());
        Assert.Equal("Maneuver BL1", pan.LblTitle.text);
        pan.Next();
        Assert.Equal("RN1", shown());

        Master.SelectedPlayBox = Box("EC10");
        // EC10 with an aircraft item selected shows the aircraft menu and uses the item's
        // description as the title, with no maneuver shown.
        Master.SelectedAircraftItem = new AircraftItem { Description = "Jet trainer" };
        MenuMaster.instance.LoadView("BriefingPAN");
        Assert.Empty(pan.Main.GetComponentsInChildren<ManovraBriefing>());
        Assert.True(pan.AircraftMenu.activeSelf);
        Assert.Equal("Jet trainer", pan.LblTitle.text);
    }

    [Fact]
    public void PanInGameBriefingHidesTheLevelUntilBack()
    {
        Play.Load("BL3", "BL3");
        Master.SelectedPlayBox = Box("RN1");
        MenuMaster.instance.LoadView("BriefingPAN");
        var pan = Play.ViewOf<MenuViewBriefingInGamePAN>("BriefingPAN");
        // Opening the PAN briefing during a level hides the level and shows two bots.
        Assert.False(Level.ActiveLevel.gameObject.activeSelf);
        Assert.Equal(2, pan.Main.GetComponentsInChildren<AircraftBot>().Length);

        pan.Back();
        Assert.True(Level.ActiveLevel.gameObject.activeSelf);
        Assert.True(Level.ActiveLevel.ActiveAircraft.gameObject.activeSelf);
        // Back must remove the bots, inactive ones included, and bring back the level, its
        // aircraft and the InGame view.
        Assert.Empty(pan.Main.GetComponentsInChildren<AircraftBot>(true));
        Assert.Equal("InGame", Play.View);
    }

    [Fact]
    public void TeamMenuListsTheComingShowsAndOpensItsViews()
    {
        Play.Load(Master.SceneMenu);
        MenuMaster.instance.LoadView("Team");
        var team = Play.ViewOf<MenuViewBlueAngels>("Team");
        Func<int, string> show = i => team.schedulesLabel[i].transform.Find("event").GetComponent<UILabel>().text;
        // The expected titles are built from the current month at run time. The next two months
        // fill the first two labels, and the third label stays empty.
        Assert.Equal("Show " + DateTime.Now.AddMonths(1).ToString("yyyy-MM"), show(0));
        Assert.Equal("Show " + DateTime.Now.AddMonths(2).ToString("yyyy-MM"), show(1));
        Assert.Equal(string.Empty, show(2));

        // Each pair holds a team button's handler and the view name it must open.
        foreach (var open in new (Action, string)[] { (team.Home, "Home"), (team.Schedules, "Schedules"), (team.Officer, "Officer"), (team.Aircraft, "Hangar3D") })
        {
            open.Item1();
            Assert.Equal(open.Item2, Play.View);
        }
    }

    [Fact]
    public void ContentsRestoresNothingAndGoesBack()
    {
        Play.Load(Master.SceneMenu);
        MenuMaster.instance.LoadView("Home");
        MenuMaster.instance.LoadView("Contents");
        var contents = Play.ViewOf<MenuViewContents>("Contents");
        Assert.Contains("0 purchases restored", Play.Log(contents.Restore));
        contents.Back();
        // Back from Contents goes to Home, the view opened before it.
        Assert.Equal("Home", Play.View);
    }

    [Fact]
    public void ExitGoesHomeOrQuits()
    {
        Play.Load(Master.SceneMenu);
        MenuMaster.instance.LoadView("Exit");
        var exit = Play.ViewOf<MenuViewExit>("Exit");
        exit.Back();
        Assert.Equal("Home", Play.View);
        // Back returns Home without asking to quit. Only Exit sets Application.quitRequested.
        Assert.False(Application.quitRequested);
        exit.Exit();
        Assert.True(Application.quitRequested);
    }
}
