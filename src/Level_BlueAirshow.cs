/*
 * Plays a composed airshow one figure per scene load. The static
 * MenuViewComposeAirshow.figureIndex picks the current figure. The player flies the maneuver at
 * playAs, and every other maneuver of that figure replays as an AircraftBot placed relative to the
 * airport's display area. Awake picks the aircraft, the starting gear and the intro. InitMission
 * builds the trajectory render, magnetic trailer, HUDs and bots, then plays the intro for the
 * first figure or starts at once. Static score fields carry the totals across reloads.
 * TrajectoryEnd advances figureIndex and schedules Win, and StopReplay either reloads the scene
 * for the next figure or defers to the base after the last one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// LEVEL SCRIPT AIRSHOW MODE
/// </summary>
public class Level_BlueAirshow : Level_Mission
{
    /// <summary>
    /// points, extra, totalAccuracy and timeAccuracy are static, so the running totals survive a
    /// scene reload. They are zeroed only when the figure index is 0.
    /// </summary>
    static int points = 0;
    protected override void Awake()
    {
        // Wraps the index around after the last figure. For example, with three figures an index
        // of 3 becomes 0, and the totals are then reset below.
        if (MenuViewComposeAirshow.figureIndex == MenuViewComposeAirshow.includedFigures.Count)
        {
            MenuViewComposeAirshow.figureIndex = 0;
        }
        if (MenuViewComposeAirshow.figureIndex == 0)
        {
            points = 0;
            extra = 0;
            totalAccuracy = 0f;
            timeAccuracy = 0f;
        }
        figure = MenuViewComposeAirshow.includedFigures[MenuViewComposeAirshow.figureIndex];

        // The played role is read from the PlayerPrefs key figure.name + "_defaultindex", falling
        // back to figure.playAsDefault.
        playAs = PlayerPrefs.GetInt(figure.name + "_defaultindex", figure.playAsDefault);
        // playAsCollection is split on ';' and its first entry is the fallback role. For example,
        // "1;2;3" gives "1". An empty collection gives an empty string.
        string playAsCollection = figure.Maneuvers[playAs].playAsCollection;
        string firstRole = string.Empty;
        if (!string.IsNullOrEmpty(playAsCollection))
        {
            firstRole = playAsCollection.Split(';')[0];
        }
        string defaultplayaswith = PlayerPrefs.GetString(figure.name + "_default", firstRole);

        // The aircraft is chosen by the played maneuver's FlyObject name. For the diamond, role
        // "2" or "3" picks a variant and any other role keeps "F18Diamond". Unlisted names leave
        // the aircraft unchanged.
        switch (figure.Maneuvers[playAs].FlyObject.name)
        {
            case "AircraftSolo":
                Master.SelectedPlayBox.aircraft = "F18";
                break;
            case "Aircraft_Squadron_Diamond":
                Master.SelectedPlayBox.aircraft = "F18Diamond";
                if (defaultplayaswith == "2") Master.SelectedPlayBox.aircraft = "F18Diamond_as2";
                if (defaultplayaswith == "3") Master.SelectedPlayBox.aircraft = "F18Diamond_as3";

                break;
            case "C130":
                Master.SelectedPlayBox.aircraft = "C130";
                break;
            default:
                break;
        }
        Debug.LogFormat("START AIRSHOW Figure:{0} - {1} PlayAs:{2}", MenuViewComposeAirshow.figureIndex, figure.name, playAs);

        randomStartRangeMin = 10000f;
        randomStartRangeMax = 20000f;

        // StartCarrello follows the gear of the first recorded sample, and any state other than UP
        // maps to DOWN. It is set before base.Awake.
        if (figure.Maneuvers[playAs].recorded[0].gear == eGearState.UP)
        {
            StartCarrello = eGearState.UP;
        }
        else
        {
            StartCarrello = eGearState.DOWN;
        }

        base.Awake();
        addFreeFlight();

        RW_Main.Init();
        airport = RW_Main.Airports.FirstOrDefault(a => a.Ident == Master.SelectedPlayBox.AirportIdent);
        RW_WorldManager.instance.LoadWorld(airport.Latitude, airport.Longitude);

        // CREATE INTRO
        if (string.IsNullOrEmpty(CustomIntro))
        {
            // Without a CustomIntro, the intro is named after the airport ident and loaded from
            // Resources under "intros/".
            CustomIntro = Master.SelectedPlayBox.AirportIdent;
        }
        introSequence = GameObject.Instantiate(Resources.Load("intros/" + CustomIntro)) as GameObject;
        // When the intro sequence ends, its sequencer calls StartMission on this GameObject.
        introSequence.GetComponent<RSequencerManager>().m_EventTarget = this.gameObject;
        introSequence.GetComponent<RSequencerManager>().m_EventEndName = "StartMission";
    }

    [Space(50)]
    AerobaticFigure figure;
    int playAs;
    /// <summary>
    /// //////////////////////////////////////////////////////////////////////// Scenario Variables
    /// </summary>
    [Space(20)]
    [Tooltip("Se non specificato viene preso il nome dell'aeroporto sotto Intros/")]
    public string CustomIntro = string.Empty;
    // INTRO - START CUTSCENE
    GameObject introSequence;

    // INSTANT REPLAY - START CUTSCENE
    public GameObject istantreplaySequence;

    // PLANE
    [Space(20)]
    bool SmokeManagedByUser = true;
    //  TEST
    TargetTag displayArea;
    /// <summary>
    /// These are created in InitMission and stay inactive until StartRealMission.
    /// </summary>
    MagneticTrailer magneticTrailer;
    ManeuverTrajectoryRender trajectoryRender;
    GameObject aligningHUD;

    List<AircraftBot> others = new List<AircraftBot>();
    RW_Airport airport;

    static int extra;
    static float totalAccuracy;
    static float timeAccuracy;

    public override void InitMission()
    {
        displayArea = null;
        // Figures that need takeoff and landing look first for "<ident>_DA_TAKEOFF" and fall back
        // to "<ident>_DA". Other figures use only "<ident>_DA".
        if (figure.needTakeoffLand)
        {
            displayArea = TargetTag.AllTargetTags.Where(a => a.Name.Equals(Master.SelectedPlayBox.AirportIdent + "_DA_TAKEOFF")).FirstOrDefault();
        }
        if (displayArea == null)
        {
            displayArea = TargetTag.AllTargetTags.Where(a => a.Name.Equals(Master.SelectedPlayBox.AirportIdent + "_DA")).FirstOrDefault();            
        }
        if (displayArea == null)
        {
            Debug.LogErrorFormat("THE AIRPORT {0} MUST CONTAIN TargetTag With NAME {0}_DA", Master.SelectedPlayBox.AirportIdent);
        }
        // The trajectory render sits at the display area's origin and is given the played
        // maneuver. Its first child's rudder render gets the same maneuver.
        GameObject tr = GameObject.Instantiate(Resources.Load("TrajectoryRender")) as GameObject;
        tr.SetActive(false);
        tr.transform.parent = displayArea.transform;
        tr.transform.localPosition = Vector3.zero;
        tr.transform.localEulerAngles = Vector3.zero;
        trajectoryRender = tr.GetComponent<ManeuverTrajectoryRender>();
        trajectoryRender.maneuver = figure.Maneuvers[playAs];

        tr.transform.GetChild(0).GetComponent<ManeuverRudderTrajectoryRender>().maneuver = figure.Maneuvers[playAs];

        GameObject magnetic = new GameObject();
        magnetic.name = "MagneticTrailer";
        magnetic.SetActive(false);
        magnetic.transform.parent = this.transform;
        tr.transform.localPosition = Vector3.zero;
        tr.transform.localEulerAngles = Vector3.zero;
        tr.transform.localScale = new Vector3(1f, 1f, 1f);
        // SmokeManagedByUser is true in this class, so the trailer's manageSmoke is false and
        // InGamePoints is set to manage smoke below.
        magneticTrailer = magnetic.AddComponent<MagneticTrailer>();
        magneticTrailer.maneuver = figure.Maneuvers[playAs];
        magneticTrailer.manageSmoke = !SmokeManagedByUser;

        // LinkHud is parented to the display area and aligningHUD to the player's aircraft. Both
        // are created inactive.
        magneticTrailer.LinkHud = GameObject.Instantiate(Resources.Load("LinkHud")) as GameObject;
        magneticTrailer.LinkHud.SetActive(false);
        magneticTrailer.LinkHud.transform.parent = displayArea.transform;
        magneticTrailer.LinkHud.transform.localPosition = Vector3.zero;
        magneticTrailer.LinkHud.transform.localEulerAngles = Vector3.zero;
        magneticTrailer.LinkHud.transform.localScale = new Vector3(1f, 1f, 1f);

        aligningHUD = GameObject.Instantiate(Resources.Load("LinkHudAircraft")) as GameObject;
        aligningHUD.SetActive(false);
        aligningHUD.transform.parent = ActiveAircraft.transform;
        aligningHUD.transform.localPosition = Vector3.zero;
        aligningHUD.transform.localEulerAngles = Vector3.zero;
        aligningHUD.transform.localScale = new Vector3(1f, 1f, 1f);

        // The recorded first position is converted from display-area local space to world space.
        // The start rotation is the display area's rotation times the recorded one, and the
        // recorded speed is used.
        ActiveAircraft.SetPositionAndSpeed(displayArea.transform.TransformPoint(figure.Maneuvers[playAs].recorded[0].position), displayArea.transform.rotation * figure.Maneuvers[playAs].recorded[0].rotation, figure.Maneuvers[playAs].recorded[0].speed);
        // IF CARRELLO IN START IS DOWN SET ANIMATIONS
        if (figure.Maneuvers[playAs].recorded[0].gear != eGearState.UP)
        {
            // For a gear state other than UP, each SetAnimation is reset to pos 0 and its Start is
            // run again.
            SetAnimation[] anims = ActiveAircraft.GetComponentsInChildren<SetAnimation>();
            foreach (SetAnimation anim in anims)
            {
                anim.pos = 0;
                anim.Start();
            }
        }

        others = new List<AircraftBot>();
        // Every maneuver except playAs becomes a bot parented to the display area, so its
        // StartPosition and orientation are local to that area. Each bot is named Script.name plus
        // its index.
        for (int c = 0; c < figure.Maneuvers.Length; c++)
        {
            // RECORD
            if (c != playAs)
            {
                Maneuver maneuver = figure.Maneuvers[c];


                GameObject figureFlyObject = GameObject.Instantiate(maneuver.FlyObject);
                figureFlyObject.SetActive(false);
                figureFlyObject.transform.parent = displayArea.transform;
                figureFlyObject.transform.localPosition = maneuver.StartPosition;
                figureFlyObject.transform.localEulerAngles = maneuver.orientation;
                figureFlyObject.transform.localScale = new Vector3(1f, 1f, 1f);
                figureFlyObject.name = maneuver.Script.name + c.ToString();

                AircraftBot bot = figureFlyObject.AddComponent<AircraftBot>();
                bot.maneuver = maneuver;
                bot.hooksGraphics = figureFlyObject.GetComponent<ScriptPilot>().hooksGraphics;
                others.Add(bot);
                Collider[] cs = figureFlyObject.GetComponentsInChildren<Collider>();
                foreach (Collider co in cs)
                {
                    GameObject.Destroy(co);
                }
                GameObject.Destroy(figureFlyObject.GetComponent<Rigidbody>());
                GameObject.Destroy(figureFlyObject.GetComponent<ScriptPilot>());
            }

        }
        base.InitMission();
        InGamePoints.instance.manageSmoke = SmokeManagedByUser;
        // The first figure shows the intro and a footer with the scenario name and the airport
        // coordinates to two decimals; for example, 45.127 shows as 45.13. Later figures start
        // straight away.
        if (MenuViewComposeAirshow.figureIndex==0)
            {
            introSequence.SetActive(true);
            Manager.instance.FooterMessage.DisplayMessage(string.Format(
                 "{0}\n{1:0.00} {2:0.00}"
                 , Localization.Get(Master.SelectedPlayBox.ScenarioName.ToUpper())
                 , airport.Latitude
                 , airport.Longitude), 20f, 1f);
        }
        else
        {
            StartMission();
        }
    }

    // INVOKED FROM INTRO AT THE END OF ANIMATION
    public override void ShowStart()
    {
        // INTRO IS PLAYED ALWAYS BEFORE SHOWING GUI
        base.ShowStart();
    }

    public override void ShowGameOverSummary()
    {
        // Scoring stops and the aligning HUD is hidden before the base summary.
        InGamePoints.instance.stopped = true;
        aligningHUD.SetActive(false);
        base.ShowGameOverSummary();
    }

    void TrajectoryEnd()
    {
        // The index is advanced before Win. For example, with three figures, index 1 becomes 2 and
        // Win runs after 0.5 s. Index 2 becomes 3 and Win runs after 2 s, and the next Awake wraps
        // 3 back to 0.
        MenuViewComposeAirshow.figureIndex++;
        if (MenuViewComposeAirshow.figureIndex < MenuViewComposeAirshow.includedFigures.Count)
        {
            InGamePoints.instance.stopped = true;
            aligningHUD.SetActive(false);
            Invoke("Win", 0.5f);
        }
        else
        {
            InGamePoints.instance.stopped = true;
            aligningHUD.SetActive(false);
            Invoke("Win", 2f);
        }
    }

    public override void Win()
    {
        if (Master.GameState != eGameState.WIN && Master.GameState != eGameState.GAMEOVER)
        {
            // The running totals are copied into the statics so that the next figure's
            // StartRealMission can restore them.
            points = InGamePoints.instance.points;
            extra = InGamePoints.instance.extra;
            totalAccuracy = InGamePoints.instance.totalAccuracy;
            timeAccuracy = InGamePoints.instance.timeAccuracy;
            Debug.LogFormat("Save points:{0} extra:{1}", points, extra);


            // This guard, like the paused state set below, stops repeated Win calls from running
            // the block again.
            Master.GameState = eGameState.WIN;

            ActiveAircraft.End();
            // DEACTIVATE INVOKERS
            CancelInvoke("ComputeStats");
            Master.Paused = true;
            SetGUIEnabled(false);

            // IF HE IS RECORDING, MOVE THE CAMERA TO OBSERVE PLANE
            if (currentView == 1)
            {
                CameraGroup.transform.position = ActiveAircraft.transform.position + (ActiveAircraft.transform.up * 10f);
                CameraGroup.transform.rotation = ActiveAircraft.transform.rotation;
            }
            SetView(0);

            // TURN OFF CAMERA MOVEMENT
            CameraGroup.GetComponent<CameraSmooth>().enabled = false;
            CameraGroup.GetComponent<RotateAR2>().enabled = true;

            SetRecording(false);
            InputManager.ActiveInputManager.ResetView(true);

            // ASK FOR STOP AND HIDE MESSAGES
            this.GUIMessage.Stop();

            // STOP REPORTS AND TRANSMISSIONS
            Gui.GetComponentInChildren<AudioRadio>().Stop();

            MenuMusic.instance.GameMode = true;
            MenuMusic.instance.PlayRandomClips(4);

            PlayBox.CheckAchievements();

            // Opens the "IstantReplay" view rather than WinViewName.
            MenuMaster.instance.LoadViewImmediate("IstantReplay");
        }
    }

    /// <summary>
    /// The started flag makes StartMission run StartRealMission only once, whether the call comes
    /// from the intro's end or from InitMission.
    /// </summary>
    bool started = false;
    // INVOKED FROM INTRO AT THE END OF ANIMATION
    public override void StartMission()
    {
        if (!started)
        {
            started = true;
            introSequence.SetActive(false);
            StartRealMission();
        }
    }
    public void StartRealMission()
    {
        // The aircraft is placed again at the recorded start, using the same transform as in
        // InitMission.
        ActiveAircraft.SetPositionAndSpeed(displayArea.transform.TransformPoint(figure.Maneuvers[playAs].recorded[0].position), displayArea.transform.rotation * figure.Maneuvers[playAs].recorded[0].rotation, figure.Maneuvers[playAs].recorded[0].speed);
        // ACTIVATE MAGNETIC
        trajectoryRender.gameObject.SetActive(true);
        magneticTrailer.gameObject.SetActive(true);
        magneticTrailer.LinkHud.SetActive(true);
        aligningHUD.SetActive(true);
        foreach (AircraftBot other in others)
        {
            other.gameObject.SetActive(true);
        }

        // The stored totals are written back into InGamePoints after base.StartMission, then the
        // figure title is shown.
        base.StartMission();
        MenuViewInGame vi = MenuMaster.instance.GetView("InGame") as MenuViewInGame;
        vi.BtnMap.gameObject.SetActive(false);//ACTIVEIN AIRSHOW MODE
        Manager.instance.FooterMessage.Stop();
        Debug.LogFormat("Restart from points:{0} extra:{1}", points, extra);
        InGamePoints.instance.points = points;
        InGamePoints.instance.extra = extra;
        InGamePoints.instance.totalAccuracy = totalAccuracy;
        InGamePoints.instance.timeAccuracy = timeAccuracy;
        Manager.instance.maneuverText.DisplayMessage(figure.title, 6f, 1f);
    }
    void smokeOn()
    {
        ActiveAircraft.Smoke = true;
    }

    public override void GameOver(string Message)
    {
        base.GameOver(Message);
    }

    public override void InitIstantReplay(int index)
    {
        if (istantreplaySequence != null)
        {
            istantreplaySequence.SetActive(true);
        }

        base.InitIstantReplay(index);
    }

    public override void StopReplay()
    {
        if (istantreplaySequence != null)
        {
            istantreplaySequence.SetActive(false);
        }
        // After the last included figure, the base replay stop runs. Otherwise the active scene is
        // reloaded, and its Awake picks up the already advanced figureIndex.
        if (MenuViewComposeAirshow.includedFigures.Last() == figure)
        {
            base.StopReplay();
        }
        else
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

    public override void LoadNextLevel()
    {
        // Only the play box IDs "EC10", "KW15", "EL15" and "RN15" set up the next scenario, its
        // panel and its first box before the menu scene loads. For example, "KW15" leads to
        // Elmendorf, panel 2 and "EL1". Any other ID just returns to the menu.
        if (Master.SelectedPlayBox.ID.Equals("EC10"))
        {
            MenuViewMissionBoxList.PlayBoxScenarioName = "KeyWest";
            PlayerPrefs.SetInt("AIRSHOW_PANEL", 1);
            PlayerPrefs.SetString("BOXLIST_KeyWest", "KW1");   // FORZA IL CORRETTO CARICAMENTO DEL BOXLIST
        }
        else if (Master.SelectedPlayBox.ID.Equals("KW15"))
        {
            MenuViewMissionBoxList.PlayBoxScenarioName = "Elmendorf";
            PlayerPrefs.SetInt("AIRSHOW_PANEL", 2);
            PlayerPrefs.SetString("BOXLIST_Elmendorf", "EL1");
        }
        else if (Master.SelectedPlayBox.ID.Equals("EL15"))
        {
            MenuViewMissionBoxList.PlayBoxScenarioName = "Reno";
            PlayerPrefs.SetInt("AIRSHOW_PANEL", 3);
            PlayerPrefs.SetString("BOXLIST_Reno", "RN1");
        }
        else if (Master.SelectedPlayBox.ID.Equals("RN15"))
        {
            MenuViewMissionBoxList.PlayBoxScenarioName = "Baltimore";
            PlayerPrefs.SetInt("AIRSHOW_PANEL", 4);
            PlayerPrefs.SetString("BOXLIST_Baltimore", "BL1");
        }
        MenuMaster.PlaySceneLevel(Master.SceneMenu);
    }
}
