using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a scene of the example's with the game's shared state as at start-up.
/// </summary>
static class Play
{
    static bool registered;

    /// <summary>firstLoad: the additive mode's help briefing has not been shown yet.</summary>
    public static void Load(string scene, string box = "EC10", bool firstLoad = false)
    {
        typeof(Level_BlueAdditiveMode).GetField("helpShown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, !firstLoad);
        Level_BlueAdditiveMode.Reset();
        if (!registered)
            Scenes.Register();
        registered = true;
        PlayerPrefs.DeleteAll();
        Master.GameState = eGameState.INTRO;
        Master.Replay = Master.Paused = false;
        Time.timeScale = 1;
        MagneticTrailer.Quality = MagneticTrailer.StateQuality = 1;
        StateManager.ActiveStateManager.ControlMode = 0;
        InputManager.ActiveInputManager.Potenza = 0;
        InputManager.ActiveInputManager.Smoke = false;
        Master.SelectedPlayBox = PlayBox.PlayBoxes.First(b => b.ID == box);
        SceneManager.LoadScene(scene);
        Engine.Step();
    }

    /// <summary>The air show of box EC10 with the example's figures at these indexes.</summary>
    public static void Airshow(params int[] figures)
    {
        Load(Master.SceneMenu);
        MenuViewComposeAirshow.includedFigures = figures.Select(i => Scenes.Figures[i]).ToList();
        MenuViewComposeAirshow.figureIndex = 0;
        Load("EC10");
    }

    public static string View { get { return MenuMaster.instance.CurrentView?.name; } }

    public static T ViewOf<T>(string name) where T : MenuView { return (T)MenuMaster.instance.GetView(name); }

    public static Vector3 Target(string name) { return TargetTag.AllTargetTags.First(t => t != null && t.Name == name).transform.position; }

    /// <summary>What the game writes to the log while act runs.</summary>
    public static string Log(System.Action act)
    {
        var log = new System.IO.StringWriter();
        var console = System.Console.Out;
        System.Console.SetOut(log);
        try
        {
            act();
        }
        finally
        {
            System.Console.SetOut(console);
        }
        return log.ToString();
    }

    public static PilotState State(float time, Vector3 position, bool smoke = false, eGearState gear = eGearState.UP, float throttle = 0.5f)
    {
        var pilot = Scenes.Node("pilot").With<ScriptPilot>(p => { p.smoking = smoke; p.LandingGearState = gear; p.ThrottleInput = throttle; });
        pilot.transform.position = position;
        var state = new PilotState(pilot, time);
        Object.Destroy(pilot.gameObject);
        return state;
    }

    /// <summary>A clone of the bot prefab flying maneuver, switched on as the levels do.</summary>
    public static AircraftBot Bot(params PilotState[] states)
    {
        var go = (GameObject)Object.Instantiate(Resources.Load("FlyObjects/AircraftSolo"));
        go.SetActive(false);
        var bot = go.AddComponent<AircraftBot>();
        bot.maneuver = new Maneuver { recorded = states };
        bot.hooksGraphics = go.GetComponent<ScriptPilot>().hooksGraphics;
        go.SetActive(true);
        return bot;
    }
}
