/*
 * The level sets itself as ActiveLevel on Awake, loads the selected box's aircraft and indexes the
 * Gui controls. Its state goes to INTRO at Start and PLAYING in StartMission, then to WIN or
 * GAMEOVER, each step loading a MenuMaster view. While recording during play, every FixedUpdate
 * stores one frame per active ReplayObject. InitIstantReplay jumps to a frame, and FixedUpdate
 * then plays frames until they run out, when StopReplay shows the summary view.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Base of every level: the player's aircraft, the GUI controls, the views a level goes through and
/// the instant replay of its ReplayObjects.
/// </summary>
public class Level : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; Pilot, CameraSmooth and InputManager reach the level through it.
    /// </summary>
    public static Level ActiveLevel;

    public GameObject CameraGroup;
    public GameObject Gui;
    public GameObject Shadow;
    public GUI_MessageLabel GUIMessage;
    /// <summary>
    /// Win loads this view. The default, WinFreeFlight, is the view Program waits for.
    /// </summary>
    public string WinViewName = "WinFreeFlight";

    [HideInInspector]
    public Aircraft ActiveAircraft;
    public Dictionary<string, SingleControlManager> SingleControls;
    [HideInInspector]
    public int currentView;

    bool recording;
    int replayFrame;
    float shakeEnd;
    readonly List<ReplayObject> replayObjects = new List<ReplayObject>();
    /// <summary>
    /// Each entry is one recorded FixedUpdate, mapping every object active at that step to its
    /// frame.
    /// </summary>
    readonly List<Dictionary<ReplayObject, ObjectFrame>> frames = new List<Dictionary<ReplayObject, ObjectFrame>>();

    protected virtual void Awake()
    {
        ActiveLevel = this;
        // Master.SelectedPlayBox must be set before the level wakes.
        ActiveAircraft = ((GameObject)Instantiate(Resources.Load("Aircrafts/" + Master.SelectedPlayBox.aircraft))).GetComponent<Aircraft>();
        InstantiateControls();
    }

    /// <summary>
    /// Lists the Gui's controls by object name.
    /// </summary>
    protected virtual void InstantiateControls()
    {
        SingleControls = new Dictionary<string, SingleControlManager>();
        foreach (SingleControlManager control in Gui.GetComponentsInChildren<SingleControlManager>(true))
        {
            // Keyed by object name, so of two controls with the same name only the last one found
            // is kept.
            SingleControls[control.name] = control;
        }
    }

    void Start()
    {
        InitMission();
    }

    public virtual void InitMission()
    {
        Master.GameState = eGameState.INTRO;
        Master.Replay = false;
        Master.Paused = false;
        Time.timeScale = 1;
    }

    public void AddReplayObject(ReplayObject replayObject)
    {
        replayObjects.Add(replayObject);
    }

    public void SetView(int view)
    {
        currentView = view;
    }

    public void SetRecording(bool record)
    {
        recording = record;
    }

    public void SetGUIEnabled(bool guiEnabled)
    {
        foreach (SingleControlManager control in SingleControls.Values)
        {
            control.gameObject.SetActive(guiEnabled);
        }
    }

    /// <summary>
    /// Shakes the camera inside the CameraGroup for half a second.
    /// </summary>
    public void Shake()
    {
        // Until this time Update jitters the camera group's first child within ±0.3; after it, the
        // child goes back to zero and shakeEnd is cleared.
        shakeEnd = Time.time + 0.5f;
    }

    void Update()
    {
        if (shakeEnd > 0)
        {
            Transform view = CameraGroup.transform.GetChild(0);
            view.localPosition = Time.time < shakeEnd ? new Vector3(Random.Range(-0.3f, 0.3f), Random.Range(-0.3f, 0.3f), 0) : Vector3.zero;
            if (Time.time >= shakeEnd)
                shakeEnd = 0;
        }
    }

    public virtual void StartMission()
    {
        Master.GameState = eGameState.PLAYING;
        Master.Paused = false;
        Time.timeScale = 1;
        SetGUIEnabled(true);
        SetRecording(true);
        MenuMaster.instance.LoadView("InGame");
    }

    public virtual void Win()
    {
        Master.GameState = eGameState.WIN;
        ActiveAircraft.End();
        SetRecording(false);
        SetGUIEnabled(false);
        MenuMaster.instance.LoadView(WinViewName);
    }

    public virtual void GameOver(string Message)
    {
        Master.GameState = eGameState.GAMEOVER;
        ActiveAircraft.End();
        SetRecording(false);
        SetGUIEnabled(false);
        GUIMessage.DisplayMessage(Message, 5f, 1f);
        MenuMaster.instance.LoadView("End");
    }

    public virtual void ShowStart()
    {
        MenuMaster.instance.LoadView("Start");
    }

    public virtual void ShowGameOverSummary()
    {
        MenuMaster.instance.LoadView(Master.GameState == eGameState.GAMEOVER ? "End" : WinViewName);
    }

    /// <summary>
    /// Puts every recorded object back on its frame at index and plays on from there.
    /// </summary>
    public virtual void InitIstantReplay(int index)
    {
        Master.Replay = true;
        replayFrame = index;
        // An index at or past the end still turns replay on, and the next FixedUpdate then stops
        // it at once.
        if (index < frames.Count)
        {
            foreach (var frame in frames[index])
            {
                frame.Key.InitReplay(frame.Value);
            }
        }
    }

    public virtual void StopReplay()
    {
        Master.Replay = false;
        ShowGameOverSummary();
    }

    public virtual void LoadNextLevel()
    {
        MenuMaster.PlaySceneLevel(Master.SceneMenu);
    }

    /// <summary>
    /// Called when the help overlay closes: the game runs again.
    /// </summary>
    public void EndBriefingHelp()
    {
        Master.Paused = false;
        Time.timeScale = 1;
    }

    protected virtual void FixedUpdate()
    {
        if (Master.Replay)
        {
            if (replayFrame < frames.Count)
            {
                // Keys that now compare equal to null are skipped.
                foreach (var frame in frames[replayFrame].Where(f => f.Key != null))
                {
                    frame.Key.SetReplayFrame(frame.Value);
                }
                // Moves to the next frame; once every frame has been played, StopReplay shows the
                // summary view.
                replayFrame++;
            }
            else
            {
                StopReplay();
            }
        }
        else if (recording && Master.GameState == eGameState.PLAYING && !Master.Paused)
        {
            // Only objects that are non-null and active in the hierarchy get a frame at this step,
            // so objects can differ from frame to frame.
            frames.Add(replayObjects.Where(r => r != null && r.gameObject.activeInHierarchy).ToDictionary(r => r, r => r.RecordReplayFrame()));
        }
    }
}
