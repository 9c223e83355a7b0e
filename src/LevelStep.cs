using System.Linq;
using UnityEngine;

/// <summary>
/// A step of a mission, aimed at the TargetTag named TargetName. The base step never completes.
/// </summary>
public class LevelStep
{
    public string TargetName;
    public string MessageBriefing;
    public TextMessageEntity Message;
    public float Distance = 1000;
    public string AudioClipName;

    protected float DistanceToTarget(Level level)
    {
        TargetTag target = TargetTag.AllTargetTags.First(t => t != null && t.Name == TargetName);
        return Vector3.Distance(level.ActiveAircraft.transform.position, target.transform.position);
    }

    public virtual void Begin(Level level)
    {
        if (Message != null)
            level.GUIMessage.DisplayMessage(Message.Text, 10f, 1f);
    }

    public virtual bool IsCompleted(Level level)
    {
        return false;
    }
}

/// <summary>
/// Completes once the aircraft is farther than Distance from the target.
/// </summary>
public class LevelStep_TakeOff : LevelStep
{
    public override bool IsCompleted(Level level)
    {
        return DistanceToTarget(level) > Distance;
    }
}

/// <summary>
/// Completes once the aircraft is within Distance of the target.
/// </summary>
public class LevelStep_FlyTo : LevelStep
{
    public override bool IsCompleted(Level level)
    {
        return DistanceToTarget(level) < Distance;
    }
}

/// <summary>
/// Completes once the aircraft has flown Distance since the step began.
/// </summary>
public class LevelStep_Message : LevelStep
{
    Vector3 lastPosition;
    float flown;

    public override void Begin(Level level)
    {
        base.Begin(level);
        lastPosition = level.ActiveAircraft.transform.position;
        flown = 0;
    }

    public override bool IsCompleted(Level level)
    {
        flown += Vector3.Distance(lastPosition, level.ActiveAircraft.transform.position);
        lastPosition = level.ActiveAircraft.transform.position;
        return flown >= Distance;
    }
}

/// <summary>
/// Completes once the aircraft stands within Distance of the target with the gear down.
/// </summary>
public class LevelStep_LandingAirbase : LevelStep
{
    public override bool IsCompleted(Level level)
    {
        return DistanceToTarget(level) < Distance && level.ActiveAircraft.LandingGearState == eGearState.DOWN && level.ActiveAircraft.Velocita < 1f;
    }
}
