/*
 * Records an additive airshow one maneuver at a time. The player flies a new maneuver while every
 * previously stored maneuver replays as an AircraftBot. The static Maneuvers, nextManeuver and
 * replaceRecording keep the recordings between level instances, and only Reset clears them.
 * InitMission just opens the "AdditiveMode" view; RealInitMission places the player, spawns the
 * bots and starts the mission. FixedUpdate samples the player's state on each unpaused step, and
 * Win stores those samples as a new maneuver or over the one at replaceRecording.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
/// <summary>
/// LEVEL SCRIPT AIRSHOW ADDITIVE MODE
/// </summary>
public class Level_BlueAdditiveMode : Level_Mission
{
    /// <summary>
    /// Because helpShown is static, the help briefing is installed only on the first Awake while it
    /// stays false. Later level loads skip it.
    /// </summary>
    static bool helpShown = false;

    protected override void Awake()
    {
        WinViewName = "WinAdditive";

        //reset variables
        nextManeuver = new Maneuver();
        Master.SelectedPlayBox.aircraft = "F18";

        randomStartRangeMin = 10000f;
        randomStartRangeMax = 20000f;

        if (!helpShown)
        {
            BriefingHelp helpcontrols = new BriefingHelp();
            helpcontrols.name = "generic";
            helpcontrols.time = 2.0f;
            helpcontrols.parameter = "BRIEFING_ADDITIVEMODE_HELP";
            helpcontrols.control = "EndRecording";
            briefings = new BriefingHelp[] { helpcontrols };
            helpShown = true;
        }
        // The briefing and range values are assigned before base.Awake runs; free flight is added
        // and the world is loaded after it.
        base.Awake();
        addFreeFlight();

        RW_Main.Init();
        RW_Airport airport = RW_Main.Airports.FirstOrDefault(a => a.Ident == Master.SelectedPlayBox.AirportIdent);
        RW_WorldManager.instance.LoadWorld(airport.Latitude, airport.Longitude);
    }

    /// <summary>
    /// Clears all recording state. A replaceRecording of -1 makes the next Win append rather than
    /// overwrite.
    /// </summary>
    public static void Reset()
    {
        replaceRecording = -1;
        Maneuvers = new List<Maneuver>();
        nextManeuver = new Maneuver();
    }
    /// <summary>
    /// //////////////////////////////////////////////////////////////////////// Scenario Variables
    /// </summary>
    public AerobaticFigure test;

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
    /// Holds the Time.time at the end of RealInitMission; each recorded PilotState time is measured
    /// from it.
    /// </summary>
    public float StartPlayTime;
    public GameObject FlyObject;

    /// <summary>
    /// The indices in this list become the bot GameObject names in RealInitMission.
    /// </summary>
    public static List<Maneuver> Maneuvers = new List<Maneuver>();
    public static Maneuver nextManeuver = new Maneuver();

    List<AircraftBot> others = new List<AircraftBot>();
    List<PilotState> pilotStates = new List<PilotState>();
    /// <summary>
    /// A value of -1 appends the next recording. Any other value is the index in Maneuvers that is
    /// left out of playback and then overwritten by Win.
    /// </summary>
    public static int replaceRecording = -1;

    public override void InitMission()
    {
        // Only opens the view; the actual setup is in RealInitMission.
        MenuMaster.instance.LoadView("AdditiveMode");
    }
    public void RealInitMission()
    {
        Debug.Log(" INIT MISSION -------------------------------------------------------- ");
        // save my current airport

        displayArea = TargetTag.AllTargetTags.Where(a => a.Name.Equals(Master.SelectedPlayBox.AirportIdent + "_DA")).FirstOrDefault();
        if (displayArea == null)
        {
            Debug.LogErrorFormat("THE AIRPORT {0} MUST CONTAIN TargetTag With NAME {0}_DA", Master.SelectedPlayBox.AirportIdent);
        }

        // The player starts at nextManeuver's StartPosition and orientation at speed 200.
        // StartRealMission sets the position again depending on the gear.
        ActiveAircraft.SetPositionAndSpeed(nextManeuver.StartPosition, Quaternion.Euler(nextManeuver.orientation), 200);

        others = new List<AircraftBot>();
        // For example, with three stored maneuvers and replaceRecording = 1, bots named "0" and
        // "2" are spawned. With -1, all three are spawned.
        for (int c = 0; c < Maneuvers.Count; c++)
        {
            // RECORD
            if (c != replaceRecording)
            {
                Maneuver maneuver = Maneuvers[c];


                GameObject figureFlyObject = GameObject.Instantiate(maneuver.FlyObject);
                // Copies are created inactive and are switched on in StartRealMission.
                figureFlyObject.SetActive(false);
                figureFlyObject.transform.parent = null;
                figureFlyObject.transform.localPosition = maneuver.StartPosition;
                figureFlyObject.transform.localEulerAngles = maneuver.orientation;
                figureFlyObject.transform.localScale = new Vector3(1f, 1f, 1f);
                figureFlyObject.name = c.ToString();

                AircraftBot bot = figureFlyObject.AddComponent<AircraftBot>();
                bot.maneuver = maneuver;
                // hooksGraphics is copied from ScriptPilot before that component is destroyed a
                // few lines below.
                bot.hooksGraphics = figureFlyObject.GetComponent<ScriptPilot>().hooksGraphics;
                others.Add(bot);
                // Unity's Object.Destroy is deferred to the end of the current frame. The
                // colliders, Rigidbody and ScriptPilot are therefore removed after this setup
                // finishes.
                Collider[] cs = figureFlyObject.GetComponentsInChildren<Collider>();
                foreach (Collider co in cs)
                {
                    GameObject.Destroy(co);
                }
                GameObject.Destroy(figureFlyObject.GetComponent<Rigidbody>());
                GameObject.Destroy(figureFlyObject.GetComponent<ScriptPilot>());
            }
            
        }
        // Order matters here: the bots exist first, then base.InitMission and StartMission run,
        // and only then is StartPlayTime taken.
        base.InitMission();
        // START MISSION
        // PANELS
        StartMission();

        // START PLAYBACK TIME
        StartPlayTime = Time.time;

    }

    protected override void FixedUpdate()
    {
        if (Master.GameState == eGameState.PLAYING)
        {
            if (!Master.Paused)
            {
                // One sample is taken per unpaused physics step while playing. For example, with
                // StartPlayTime 10 and Time.time 12.5, the sample's time is 2.5.
                pilotStates.Add(new PilotState(ActiveAircraft, Time.time - StartPlayTime));

                if (others != null)
                {
                    // Only others[0] is checked, with 0.125f. When no maneuvers are stored, others
                    // is empty and this check never calls Win.
                    if (others.Count>0 && others[0].isFinish(0.125f))
                    {
                        Win();
                    }
                }
            }
        }
        // The base FixedUpdate runs in every game state, after the sampling.
        base.FixedUpdate();
    }

    protected override void InstantiateControls()
    {
        base.InstantiateControls();
        // The in-game view's EndRecordingButton is registered in SingleControls under its
        // GameObject name, provided the view and the button exist.
        MenuViewInGame inGameView = MenuMaster.instance.Views.First(v => v is MenuViewInGame) as MenuViewInGame;
        if (inGameView != null)
        {
            GameObject endRecordingButton = inGameView.EndRecordingButton;
            if (endRecordingButton != null)
            {
                SingleControls.Add(endRecordingButton.name, endRecordingButton.GetComponentInChildren<SingleControlManager>(true));
            }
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
        // Point counting stops before the base summary is shown.
        InGamePoints.instance.stopped = true;
        base.ShowGameOverSummary();
    }

    public override void Win()
    {
        // The state guard makes repeated calls do nothing once the game is in WIN or GAMEOVER.
        // Paused is also set below, which stops FixedUpdate from sampling and calling Win again.
        if (Master.GameState != eGameState.WIN && Master.GameState != eGameState.GAMEOVER)
        {


            // The finished recording takes the FlyObject field and every PilotState gathered since
            // this level instance began.
            nextManeuver.FlyObject = FlyObject;
            nextManeuver.recorded = pilotStates.ToArray();

            // For example, with three stored maneuvers and replaceRecording = 1, the second entry
            // is overwritten and the count stays at three.
            if (replaceRecording == -1)
            {
                Maneuvers.Add(nextManeuver);
            }
            else
            {
                Maneuvers[replaceRecording] = nextManeuver;
            }


            Master.GameState = eGameState.WIN;

            ActiveAircraft.End();
            // DEACTIVATE INVOKERS
            CancelInvoke("ComputeStats");
            Master.Paused = true;
            SetGUIEnabled(false);

            // IF HE IS RECORDING, MOVE THE CAMERA TO OBSERVE PLANE
            if (currentView == 1)
            {
                // Only when currentView is 1: the camera group is moved 10 units along the
                // aircraft's up axis and given its rotation before view 0 is set.
                CameraGroup.transform.position = ActiveAircraft.transform.position + (ActiveAircraft.transform.up * 10f);
                CameraGroup.transform.rotation = ActiveAircraft.transform.rotation;
            }
            SetView(0);

            // TURN OFF CAMERA MOVEMENT
            CameraGroup.GetComponent<CameraSmooth>().enabled = false;
            // RotateAR2 is enabled in place of CameraSmooth.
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

            // Opens WinViewName, which Awake set to "WinAdditive".
            MenuMaster.instance.LoadViewImmediate(WinViewName);
        }
    }

    /// <summary>
    /// The started flag makes StartMission run StartRealMission only once per instance.
    /// </summary>
    bool started = false;
    // INVOKED FROM INTRO AT THE END OF ANIMATION
    public override void StartMission()
    {
        if (!started)
        {
            started = true;
            StartRealMission();
        }
    }
    public void StartRealMission()
    {
        // With StartCarrello UP, StartPotenza is 0.5 and the aircraft starts at speed 200.
        // Otherwise StartPotenza is 0, the gear state and input GUI are applied, and the speed is
        // 0.
        if (StartCarrello == eGearState.UP)
        {
            StartPotenza = 0.5f;
            InputManager.ActiveInputManager.setPotenza(StartPotenza);
            ActiveAircraft.SetPositionAndSpeed(nextManeuver.StartPosition, Quaternion.Euler(nextManeuver.orientation), 200);
        }
        else
        {
            StartPotenza = 0.0f;
            InputManager.ActiveInputManager.InitializeInputGUI((int)StartCarrello, StartPotenza);
            ActiveAircraft.LandingGearState = StartCarrello;
            ActiveAircraft.UpdateLandingState();
            ActiveAircraft.SetPositionAndSpeed(nextManeuver.StartPosition, Quaternion.Euler(nextManeuver.orientation), 0);
        }
        // Activates the bots that RealInitMission spawned inactive.
        foreach (AircraftBot other in others)
        {
            other.gameObject.SetActive(true);
        }
        base.StartMission();
        MenuViewInGame vi = MenuMaster.instance.GetView("InGame") as MenuViewInGame;
        // Hides BtnMap in this mode and stops the footer message.
        vi.BtnMap.gameObject.SetActive(false);//ACTIVEIN AIRSHOW MODE
        Manager.instance.FooterMessage.Stop();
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

    public override void LoadNextLevel()
    {
        // The next play box is found by matching its ID to the current nextID. If none matches,
        // nothing is loaded.
        PlayBox nextPlayBox = PlayBox.PlayBoxes.FirstOrDefault(a => a.ID == Master.SelectedPlayBox.nextID);
        if (nextPlayBox != null)
        {
            Master.SelectedPlayBox = nextPlayBox;
            MenuViewBriefingInGame.goToMenu = true;
            MenuMaster.instance.LoadView("Briefing3D");
        }
    }

    public float AdditiveTotalTime()
    {
        // Reads the total from the first bot only, using the same 0.125f as the finish check. This
        // needs at least one stored maneuver.
        return others[0].AdditiveTotalTime(0.125f);
    }
}
