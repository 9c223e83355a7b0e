/*
 * Builds in code the objects a running game loads from assets: a shared bot aircraft, thirteen
 * aerobatic figures with sampled maneuvers, schedule dates, the player aircraft, trajectory
 * renderers, intro sequences and one level prefab per box, all registered with Engine under
 * resource paths. Register also registers scene builders that run later, when a scene is loaded.
 * MenuScene and LevelScene compose their views through View and wire each view's fields to nodes
 * made with Node and With. Figures and Dates are static state that Register fills and the scene
 * builders read, so Register must run before any of these scenes load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the engine's part that scene files and prefabs do in the editor: composes the game's
/// prefabs and scenes and registers them. The example and the tests share these.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Filled by Register. The composer's official map, EL1 and RN1 reach the first three entries
    /// by index, so the order of those three matters.
    /// </summary>
    public static AerobaticFigure[] Figures;
    /// <summary>
    /// Set by Register and handed to the Team view in MenuScene; it stays null until Register runs.
    /// </summary>
    public static ScheduleDates Dates;

    /// <summary>
    /// Nodes built with active false are the hidden panels and the Main roots of views.
    /// </summary>
    public static GameObject Node(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// An extension that adds a T, lets set fill its fields, and returns the component rather than
    /// the GameObject, which is why builders hop back through .gameObject to chain further
    /// components.
    /// </summary>
    public static T With<T>(this GameObject go, Action<T> set = null) where T : Component
    {
        var c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    /// <summary>
    /// A child node with a UILabel, used for the text fields that the views reference.
    /// </summary>
    static UILabel Label(string name, GameObject parent) { return Node(name, parent).With<UILabel>(); }

    /// <summary>
    /// A maneuver of seconds: a loop of the given radius in the vertical plane (radius 0 flies
    /// straight and rolls), sampled every quarter second, starting at offset; the gear comes down
    /// at gearDownAt when that is not negative.
    /// </summary>
    public static Maneuver Maneuver(GameObject flyObject, Vector3 offset, float radius, float seconds, string roles, float gearDownAt = -1)
    {
        // Holds one PilotState per quarter-second sample.
        var states = new List<PilotState>();
        // A temporary pilot that is posed for each sample and destroyed once sampling is done.
        var pilot = Node("pilot").With<ScriptPilot>();
        // Samples run from 0 up to and including seconds, and the 0.001 slack keeps the last one
        // against float drift. For 12 seconds this gives 49 states: t = 0, 0.25, … 12.
        for (float t = 0; t <= seconds + 0.001f; t += 0.25f)
        {
            // The angle runs from 0 to 2π over the maneuver, so a loop closes exactly at t =
            // seconds; at t = 3 of 12 it is π/2.
            float angle = 2 * Mathf.PI * t / seconds;
            // With a radius the point traces a circle in the y–z plane that starts at offset. With
            // radius 60 it is offset + (0, 60, 60) at π/2 and offset + (0, 120, 0) at π. Without a
            // radius it moves 40 units per second along z.
            pilot.transform.localPosition = offset + (radius > 0
                ? new Vector3(0, radius - radius * Mathf.Cos(angle), radius * Mathf.Sin(angle))
                : new Vector3(0, 0, 40 * t));
            // Loops pitch by the angle so the nose follows the circle; straight passes make one
            // full roll about z over the maneuver.
            pilot.transform.localRotation = radius > 0 ? Quaternion.Euler(-angle * Mathf.Rad2Deg, 0, 0) : Quaternion.Euler(0, 0, angle * Mathf.Rad2Deg);
            // A constant yaw input is recorded only on straight passes.
            pilot.YawInput = radius > 0 ? 0 : 0.5f;
            pilot.ThrottleInput = 0.8f;
            pilot.Velocita = 40;
            // With a negative gearDownAt every sample has the gear UP. Otherwise it is DOWN from
            // that time on: gearDownAt 6 of 12 gives 24 UP samples, then 25 DOWN.
            pilot.LandingGearState = gearDownAt >= 0 && t >= gearDownAt ? eGearState.DOWN : eGearState.UP;
            // Each state is taken from the pilot as it is posed at time t.
            states.Add(new PilotState(pilot, t));
        }
        // The sampling pilot is no longer needed; the Maneuver keeps the states array, the start
        // offset and the prefab it flies.
        UnityEngine.Object.Destroy(pilot.gameObject);
        // The roles string goes into playAsCollection. BriefingOffset places the briefing camera 3
        // up and 15 behind the bot that AerobaticFigureBriefingPlayer.Build parents it to.
        return new Maneuver { StartPosition = offset, FlyObject = flyObject, recorded = states.ToArray(), playAsCollection = roles, Script = new TextAsset(string.Empty) { name = "script" }, BriefingOffset = new Vector3(0, 3, -15) };
    }

    /// <summary>
    /// The icon name is derived from the figure's name: "Loop" gets "icon_Loop".
    /// </summary>
    static AerobaticFigure Figure(string name, string title, params Maneuver[] maneuvers)
    {
        var figure = ScriptableObject.CreateInstance<AerobaticFigure>();
        figure.name = name;
        figure.title = title;
        figure.iconName = "icon_" + name;
        figure.Maneuvers = maneuvers;
        return figure;
    }

    /// <summary>
    /// A flying aircraft as the recordings and the bots use it: smoke, gear animation, engine sound.
    /// </summary>
    static GameObject FlyObject(string name)
    {
        var go = Node(name);
        // AerobaticFigureBriefingPlayer.Build takes hooksGraphics from this ScriptPilot and then
        // destroys it.
        go.With<ScriptPilot>();
        go.With<Collider>();
        go.With<Rigidbody>();
        Node("Smoke", go).With<ParticleSystem>();
        Node("gear", go).With<Animation>();
        var engine = go.With<AudioSource>();
        // The bot sound's single target plays through the engine AudioSource added just above, so
        // that source must exist first.
        go.With<AircraftBotSound>(s => s.targets = new[] { new AircraftBotSound.Target { source = engine } });
        return go;
    }

    public static void Register()
    {
        // Clears every saved preference, so no figure starts out marked as played; Program sets
        // its own marks after Register returns.
        PlayerPrefs.DeleteAll();
        // A single bot prefab serves every maneuver and the KW1 additive level.
        var bot = FlyObject("AircraftSolo");
        Engine.RegisterPrefab("FlyObjects/AircraftSolo", bot);

        // Three named figures plus ten generated ones, Figure4 to Figure13 with loop radii 40 to
        // 130, make thirteen in all. Each has two maneuvers, for roles 1 and 2, and the second one
        // starts offset from the first.
        Figures = new[]
        {
            Figure("Loop", "Diamond loop", Maneuver(bot, Vector3.zero, 60, 12, "1;"), Maneuver(bot, new Vector3(20, 0, -10), 60, 12, "2;")),
            Figure("Roll", "Barrel roll", Maneuver(bot, Vector3.zero, 0, 12, "1;", 6), Maneuver(bot, new Vector3(-20, 0, -10), 0, 12, "2;", 6)),
            Figure("Sneak", "Sneak pass", Maneuver(bot, Vector3.zero, 0, 12, "1;"), Maneuver(bot, new Vector3(0, 20, 0), 0, 12, "2;")),
        }.Concat(Enumerable.Range(4, 10).Select(i => Figure("Figure" + i, "Figure " + i, Maneuver(bot, Vector3.zero, 10 * i, 12, "1;"), Maneuver(bot, new Vector3(20, 0, -10), 10 * i, 12, "2;")))).ToArray();
        Dates = ScriptableObject.CreateInstance<ScheduleDates>();
        // Built from the current time so that the entries always fall around the run's date.
        var today = DateTime.Now;
        // Four entries, in the order two months before, two after, one before and one after, each
        // on day 15 of its month.
        Dates.dates = new[] { -2, 2, -1, 1 }.Select(m => today.AddMonths(m)).Select(d => new ScheduleDates.Date
        {
            year = d.Year, month = d.Month, month_string = d.ToString("MMM").ToUpper(), date = 15, eventname = "Show " + d.ToString("yyyy-MM"), locationname = "Base " + d.Month
        }).ToArray();

        // Level.Awake instantiates "Aircrafts/" plus the selected box's aircraft name, so that
        // name must match a prefab registered here.
        var aircraft = Node("F18");
        aircraft.With<Aircraft>();
        // Aircraft.UpdateLandingState poses the "gear" state on every Animation under the
        // aircraft, so both of these children are set together.
        Node("gear", aircraft).With<Animation>();
        Node("gearAnimation", aircraft).With<Animation>().gameObject.With<SetAnimation>();
        Engine.RegisterPrefab("Aircrafts/F18", aircraft);

        // Both the trajectory and its Rudder child get their own mesh, material and gradient.
        var trajectory = Node("TrajectoryRender");
        trajectory.With<MeshFilter>();
        trajectory.With<MeshRenderer>(r => r.sharedMaterial = new Material());
        trajectory.With<ManeuverTrajectoryRender>(r => r.colors = new Gradient());
        var rudder = Node("Rudder", trajectory);
        rudder.With<MeshFilter>();
        rudder.With<MeshRenderer>(r => r.sharedMaterial = new Material());
        rudder.With<ManeuverRudderTrajectoryRender>(r => r.colors = new Gradient());
        Engine.RegisterPrefab("TrajectoryRender", trajectory);
        Engine.RegisterPrefab("LinkHud", Node("LinkHud"));
        Engine.RegisterPrefab("LinkHudAircraft", Node("LinkHudAircraft"));
        // Registers one intro sequencer per airport ident, each with m_Length 3.
        foreach (var airport in new[] { "KNJK", "KNQX", "PAED", "KRTS", "KMTN" })
            Engine.RegisterPrefab("intros/" + airport, Node("intro_" + airport).With<RSequencerManager>(s => s.m_Length = 3).gameObject);

        // Says how each box's level prefab is composed: which Level subclass it uses and its
        // fields. EL1 flies Figures[0]; RN1 flies Figures[1] with playAs 1.
        var levels = new Dictionary<string, Action<GameObject>>
        {
            { "EC10", go => go.With<Level_BlueAirshow>() },
            { "KW15", go => go.With<Level_BlueAirshow>() },
            { "KW1", go => go.With<Level_BlueAdditiveMode>(l => l.FlyObject = bot) },
            { "BL3", go => go.With<Level_BL3>() },
            { "EL1", go => go.With<Level_BlueStandardManeuvre>(l => l.figure = Figures[0]) },
            { "RN1", go => go.With<Level_PanStandardManeuvre>(l => { l.figure = Figures[1]; l.playAs = 1; }) },
        };
        // Each key yields both a prefab under Levels/ and a scene of the same name, and LevelScene
        // instantiates that prefab, so the two stay in step.
        foreach (var level in levels)
        {
            var go = Node("Level_" + level.Key);
            level.Value(go);
            Engine.RegisterPrefab("Levels/" + level.Key, go);
            // In C# 5 and later a foreach variable is fresh on each pass, so every scene builder
            // captures its own key.
            Engine.RegisterScene(level.Key, () => LevelScene(level.Key));
        }
        // Program loads this scene by the name Master.SceneMenu, and so does Level.LoadNextLevel.
        Engine.RegisterScene(Master.SceneMenu, MenuScene);
    }

    /// <summary>
    /// Makes a node under master with an inactive child named name + "_Main", assigns it as the
    /// view's Main, and only then calls set, so content is built under that hidden root.
    /// </summary>
    static T View<T>(GameObject master, string name, Action<T, GameObject> set = null) where T : MenuView
    {
        var go = Node(name, master);
        var main = Node(name + "_Main", go, false);
        var view = go.With<T>(v => v.Main = main);
        set?.Invoke(view, main);
        return view;
    }

    /// <summary>
    /// Both the menu and the level scenes need a MenuMaster with an inactive LoadingBriefing child.
    /// </summary>
    static GameObject MenuMasterNode()
    {
        var master = Node("MenuMaster");
        var loading = Node("LoadingBriefing", master, false);
        master.With<MenuMaster>(m => m.LoadingBriefing = loading);
        return master;
    }

    /// <summary>
    /// Adds a briefing player to a view's Main that will carry the given camera onto the bot being
    /// flown.
    /// </summary>
    static AerobaticFigureBriefingPlayer Preview(GameObject main, Camera camera)
    {
        return main.With<AerobaticFigureBriefingPlayer>(p => p.mainCameraReference = camera);
    }

    static void MenuScene()
    {
        // This one camera is shared by the Briefing3D and MiniBriefing previews.
        var camera = Node("Camera").With<Camera>();
        Node("MenuMusic").With<AudioSource>().gameObject.With<MenuMusic>();
        var master = MenuMasterNode();
        View<MenuView>(master, "Home");
        View<MenuView>(master, "Hangar3D");
        View<MenuView>(master, "Schedules");
        View<MenuView>(master, "Officer");
        View<MenuViewContents>(master, "Contents");
        View<MenuViewExit>(master, "Exit");
        View<MenuViewQuestion>(master, "Question", (v, main) => v.question = Label("question", main));
        // Kept so that the composer's scenariMenu can point at it.
        var scenarios = View<MenuViewAirshow>(master, "AirShowList", (v, main) => v.playBoxScenarios = new[] { "ElCentro", "KeyWest", "Elmendorf", "Reno", "Baltimore" });
        View<MenuViewBlueAngels>(master, "Team", (v, main) =>
        {
            v.Dates = Dates;
            // Makes three schedule rows, each with date, event and location labels, while Dates
            // holds four entries.
            v.schedulesLabel = Enumerable.Range(0, 3).Select(i =>
            {
                var row = Node("schedule" + i, main);
                foreach (var part in new[] { "date", "event", "location" })
                    Label(part, row);
                return row;
            }).ToArray();
        });
        View<MenuViewBriefing>(master, "Briefing3D", (v, main) =>
        {
            Preview(main, camera);
            v.sprite = Node("sprite", main).With<UISprite>();
            v.title = Label("title", main);
            v.start = Node("start", main);
            v.notImplemented = Node("notImplemented", main);
        });
        // Declared before the composer because the mini briefing and the composer refer to each
        // other, so one link has to be set after both exist.
        MenuViewBriefingMini mini = null;
        var composer = View<MenuViewComposeAirshow>(master, "AirshowComposer", (v, main) =>
        {
            v.Header = Node("Header", main).With<UITexture>();
            v.firstClickTitle = Label("firstClickTitle", main);
            v.title = Label("title", main);
            v.text = Node("text", main).With<UILabel>().gameObject.With<UILabelWriter>();
            // The composer's button template sits inside a grid node, and buttonReference points
            // at it.
            var button = Node("button", Node("grid", main));
            button.With<BA_AirshowManovraButton>(b =>
            {
                b.icon = Node("icon", button).With<UISprite>();
                b.number = Label("number", button);
            });
            v.buttonReference = button;
            v.officialMap = ScriptableObject.CreateInstance<OfficialManeuversMap>();
            // Marks Figures[2] as an official maneuver for the box IDs listed in the string.
            v.officialMap.figures = new[] { new OfficialManeuversMap.OfficialManeuverMap { figure = Figures[2], playBoxID = "KW15;RN15;" } };
            v.figures = Figures;
            v.shuffle = Node("shuffle", main).With<UIToggle>();
            v.scenariMenu = scenarios;
        });
        View<MenuViewBriefingMini>(master, "MiniBriefing", (v, main) =>
        {
            mini = v;
            Preview(main, camera);
            v.header = Node("header", main).With<UITexture>();
            v.title = Label("title", main);
            // Adds four play-as buttons for roles "1" to "4", on nodes as1 to as4.
            v.buttons = new[] { "1", "2", "3", "4" }.Select(role => Node("as" + role, main).With<UISprite>().gameObject.With<BA_PlayAsButton>(b => b.role = role)).ToArray();
            v.airshowComposer = composer;
        });
        // Closes the link that could not be set while the composer was being built.
        composer.bmini = mini;
        View<MenuViewBriefingPAN>(master, "BriefingPAN", (v, main) =>
        {
            v.LblTitle = Label("title", main);
            v.AircraftMenu = Node("AircraftMenu", main, false);
            v.mainCamera = camera.gameObject;
            v.PANModel = Node("PANModel", main, false);
            // Adds a hidden ManovraBriefing for each of three maneuver IDs.
            foreach (var id in new[] { "RN1", "RN15", "BL1" })
                Node("manovra_" + id, main, false).With<ManovraBriefing>(m => { m.id = id; m.title = "Maneuver " + id; });
        });
    }

    /// <summary>
    /// A level scene: messages, views, HUD and controls, camera, targets, then the level of box id.
    /// </summary>
    static void LevelScene(string id)
    {
        // First throws if no box has this id. The box must be selected before the level prefab is
        // instantiated, since Level.Awake reads it to load the aircraft.
        var box = PlayBox.PlayBoxes.First(b => b.ID == id);
        Master.SelectedPlayBox = box;
        // maneuverText is the label that Program's Mission reads and that becomes the level's
        // GUIMessage.
        var manager = Node("Manager").With<Manager>(m =>
        {
            m.maneuverText = Node("maneuverText").With<UILabel>().gameObject.With<GUI_MessageLabel>();
            m.FooterMessage = Node("FooterMessage").With<UILabel>().gameObject.With<GUI_MessageLabel>();
        });
        Node("MenuMusic").With<AudioSource>().gameObject.With<MenuMusic>();
        // Main Camera must stay the group's first child, because Level.Update shakes
        // CameraGroup.transform.GetChild(0).
        var cameraGroup = Node("CameraGroup");
        cameraGroup.With<CameraSmooth>();
        cameraGroup.With<RotateAR2>(r => r.enabled = false);
        Node("Main Camera", cameraGroup).With<Camera>().gameObject.With<WhoChangeThis>();
        var terrain = Node("Terrain");
        var shadow = Node("Shadow");
        shadow.With<ShadowFollow>(s => s.BlobShadowHD = Node("BlobShadowHD", shadow));

        var master = MenuMasterNode();
        // Kept disabled; the two in-game briefing previews ride this camera.
        var briefingCamera = Node("BriefingCamera", master).With<Camera>(c => c.enabled = false);
        View<MenuViewInGame>(master, "InGame", (v, main) =>
        {
            v.EndRecordingButton = Node("EndRecording", main);
            v.EndRecordingButton.With<SingleControlManager>();
            v.BtnMap = Node("BtnMap", main);
        });
        View<MenuViewIstantReplay>(master, "IstantReplay");
        // The same view class is registered under two names, WinFreeFlight and WinAdditive.
        View<MenuViewWinFreeFlight>(master, "WinFreeFlight");
        View<MenuViewWinFreeFlight>(master, "WinAdditive");
        View<MenuViewEnd>(master, "End");
        View<MenuViewGameIntro>(master, "Start");
        View<MenuViewAdditiveMode>(master, "AdditiveMode");
        View<MenuViewBriefingInGame>(master, "Briefing3D", (v, main) =>
        {
            Preview(main, briefingCamera);
            v.sprite = Node("sprite", main).With<UISprite>();
            v.LblTitle = Label("title", main);
            v.LblSubtitle = Label("subtitle", main);
            v.terrain = terrain;
            v.cameraGroup = cameraGroup;
            v.start = Node("start", main);
            v.notImplemented = Node("notImplemented", main);
            v.skybox = new Material();
        });
        View<MenuViewBriefingInGamePAN>(master, "BriefingPAN", (v, main) =>
        {
            Preview(main, briefingCamera);
            v.LblTitle = Label("title", main);
            v.terrain = terrain;
            v.cameraGroup = cameraGroup;
            v.start = Node("start", main);
            v.notImplemented = Node("notImplemented", main);
        });

        // Level.InstantiateControls collects every SingleControlManager under Gui, here the
        // Throttle. EndRecording sits under the menu master instead, so SetGUIEnabled never
        // toggles it.
        var gui = Node("Gui");
        Node("Radio", gui).With<AudioSource>().gameObject.With<AudioRadio>();
        var throttle = Node("Throttle", gui);
        throttle.With<SingleControlManager>();
        throttle.With<GUI_ThrottleSlider_NGUI>();
        Node("sprite", throttle).With<UISprite>();
        // The help overlay and both of its briefings start inactive.
        var help = Node("BriefingHelp", gui, false);
        help.With<MenuViewBriefingHelp>(h =>
        {
            h.briefings = new[] { Node("generic", help, false), Node("controls", help, false) };
            h.genericLabel = Node("genericLabel", h.briefings[0]).With<UILabel>().gameObject.With<UILabelWriter>();
            h.ControlContainer = Node("ControlContainer", help);
        });
        Hud(gui);

        // Places the airport at the origin and its _DA point 200 above it. The three waypoints sit
        // at height 1000 on corners of a 5000-unit square.
        var positions = new Dictionary<string, Vector3> { { box.AirportIdent, Vector3.zero }, { box.AirportIdent + "_DA", new Vector3(0, 200, 0) }, { "WP1", new Vector3(0, 1000, 5000) }, { "WP2", new Vector3(5000, 1000, 5000) }, { "WP3", new Vector3(5000, 1000, 0) } };
        foreach (var target in positions)
            Node("Target_" + target.Key).With<TargetTag>(t => t.Name = target.Key).transform.position = target.Value;

        // The level prefab is instantiated last, after the GUI, cameras and targets exist, and its
        // scene references are assigned once Instantiate returns.
        var level = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Levels/" + id))).GetComponent<Level>();
        level.CameraGroup = cameraGroup;
        level.Gui = gui;
        level.Shadow = shadow;
        // GameOver messages therefore show on the same label that Mission prints from.
        level.GUIMessage = manager.maneuverText;
    }

    static void Hud(GameObject gui)
    {
        var hud = Node("Hud", gui);
        Node("timer", hud).With<TimerPoints>(t =>
        {
            // Makes five bar sprites, typed as UIWidget to fill barre.
            t.barre = Enumerable.Range(0, 5).Select(i => (UIWidget)Node("bar" + i, t.gameObject).With<UISprite>()).ToArray();
            t.title = Node("title", t.gameObject).With<UISprite>();
        });
        hud.With<AudioSource>();
        hud.With<InGamePoints>(p =>
        {
            p.multiplierFiller = Node("multiplierFiller", hud).With<UISprite>();
            p.multiplierLabel = Label("multiplierLabel", hud);
            p.multiplierLabel.gameObject.With<TweenColor>();
            p.multiplierLabel.gameObject.With<TweenScale>();
            p.pointsLabel = Label("points", hud);
            p.extraLabel = Label("extra", hud);
            p.colors = new Gradient();
            p.starsFiller = Node("stars", hud).With<UISprite>();
            p.starsFiller.gameObject.With<UIStretch>();
            p.progressBar = Node("progressBar", hud);
            p.progressBarStarsMode0 = Node("stars0", hud);
            p.progressBarStarsMode1 = Node("stars1", hud);
            p.progressBarStarsMode2 = Node("stars2", hud);
            // Finds the TimerPoints on the timer node, which is created above; built in the other
            // order, this would find nothing.
            p.otherTimer = hud.GetComponentInChildren<TimerPoints>();
            p.sumExtra = Label("sumExtra", hud);
            p.sumExtra.gameObject.With<TweenAlpha>();
            p.sumExtra.gameObject.With<TweenPosition>();
            p.labelTime = Label("time", hud);
        });
    }
}
