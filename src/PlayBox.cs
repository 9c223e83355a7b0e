/*
 * Parses the PlayBoxes text asset into a shared list on first access and reuses it afterwards, and
 * reports the selected box to platform achievements.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One playable box of a scenario, read from the PlayBoxes resource:
/// ID;NumberAndTitle;Title;IconName;ScenarioName;AirportIdent;aircraft;nextID;playBoxType a line.
/// </summary>
public class PlayBox
{
    public enum PlayBoxType
    {
        Standard,
        MeasuredMile,
        Squadron
    }

    public string ID;
    public string NumberAndTitle;
    public string Title;
    public string IconName;
    public string ScenarioName;
    public string AirportIdent;
    public string aircraft;
    public string nextID;
    public PlayBoxType playBoxType;

    static List<PlayBox> playBoxes;

    public static List<PlayBox> PlayBoxes
    {
        get
        {
            if (playBoxes == null)
            {
                // Trimming drops any trailing '\r'. A line without exactly nine fields, such as a
                // blank one, is skipped silently. A ninth field that does not name a PlayBoxType
                // throws.
                playBoxes = ((TextAsset)Resources.Load("PlayBoxes")).text.Split('\n')
                    .Select(line => line.Trim().Split(';'))
                    .Where(f => f.Length == 9)
                    .Select(f => new PlayBox { ID = f[0], NumberAndTitle = f[1], Title = f[2], IconName = f[3], ScenarioName = f[4], AirportIdent = f[5], aircraft = f[6], nextID = f[7], playBoxType = (PlayBoxType)System.Enum.Parse(typeof(PlayBoxType), f[8]) })
                    .ToList();
            }
            return playBoxes;
        }
    }

    /// <summary>
    /// Reports the selected box as completed to the platform achievements.
    /// </summary>
    public static void CheckAchievements()
    {
        // The box ID doubles as the achievement ID, and 100 marks it complete. SelectedPlayBox
        // must be set before this is called.
        Social.ReportProgress(Master.SelectedPlayBox.ID, 100.0, null);
    }
}
