using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A level played in steps: each step's message shows when it begins, the next begins when it
/// completes, and the last one wins the level. Help briefings pause the game at their time.
/// </summary>
public class Level_Mission : Level
{
    public BriefingHelp[] briefings = new BriefingHelp[0];
    public eGearState StartCarrello = eGearState.UP;
    public float StartPotenza = 0.5f;
    public float randomStartRangeMin;
    public float randomStartRangeMax;

    public List<LevelStep> Steps = new List<LevelStep>();
    int currentStep = -1;
    int nextBriefing;
    float playTime;

    protected override void Awake()
    {
        base.Awake();
        ActiveAircraft.LandingGearState = StartCarrello;
        ActiveAircraft.UpdateLandingState();
        InputManager.ActiveInputManager.setPotenza(StartPotenza);
    }

    /// <summary>
    /// Adds a step that never completes.
    /// </summary>
    public void addFreeFlight()
    {
        Steps.Add(new LevelStep());
    }

    protected override void FixedUpdate()
    {
        if (Master.GameState == eGameState.PLAYING && !Master.Paused)
        {
            playTime += Time.deltaTime;
            if (nextBriefing < briefings.Length && playTime >= briefings[nextBriefing].time)
            {
                Master.Paused = true;
                Time.timeScale = 0;
                Gui.GetComponentInChildren<MenuViewBriefingHelp>(true).Show(briefings[nextBriefing++]);
            }
            else if (currentStep < 0 && Steps.Count > 0)
            {
                BeginStep(0);
            }
            else if (currentStep >= 0 && Steps[currentStep].IsCompleted(this))
            {
                if (currentStep + 1 < Steps.Count)
                    BeginStep(currentStep + 1);
                else
                    Win();
            }
        }
        base.FixedUpdate();
    }

    void BeginStep(int index)
    {
        currentStep = index;
        Steps[index].Begin(this);
    }
}
