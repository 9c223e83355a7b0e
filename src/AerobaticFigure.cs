using UnityEngine;

/// <summary>
/// A figure of the air show: one maneuver per aircraft; the player flies one, bots fly the others.
/// </summary>
public class AerobaticFigure : ScriptableObject
{
    public string title;
    public string iconName;
    public Maneuver[] Maneuvers;
    public int playAsDefault;
    public bool needTakeoffLand;
}
