using System;
using UnityEngine;

/// <summary>
/// Flies the active aircraft as a player would: straight to a point, a frame at a time.
/// </summary>
public static class Pilot
{
    public static void FlyTo(Vector3 target, Action everyFrame = null, float speed = 250)
    {
        var aircraft = Level.ActiveLevel.ActiveAircraft;
        while (aircraft.transform.position != target)
        {
            aircraft.transform.position = Vector3.MoveTowards(aircraft.transform.position, target, speed * 0.02f);
            Engine.Step();
            everyFrame?.Invoke();
        }
    }

    /// <summary>
    /// Lands at point: down to the runway, gear down, stopped.
    /// </summary>
    public static void Land(Vector3 point, Action everyFrame = null)
    {
        FlyTo(point, everyFrame);
        Level.ActiveLevel.ActiveAircraft.LandingGearState = eGearState.DOWN;
        Level.ActiveLevel.ActiveAircraft.UpdateLandingState();
        for (int i = 0; i < 5; i++)
        {
            Engine.Step();
            everyFrame?.Invoke();
        }
    }
}
