/*
 * Build instantiates each maneuver's FlyObject under this object, replaces its ScriptPilot with an
 * AircraftBot that flies the maneuver, and parents the camera to the bot at index playAs, using
 * that maneuver's BriefingOffset. Remove puts the camera back under its remembered parent and
 * destroys the bots.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a figure in the briefings: a bot for each maneuver under this object, the camera riding
/// on the one the player will fly.
/// </summary>
public class AerobaticFigureBriefingPlayer : MonoBehaviour
{
    public Camera mainCameraReference;

    readonly List<AircraftBot> bots = new List<AircraftBot>();
    Transform cameraParent;

    public void Build(AerobaticFigure figure, int playAs)
    {
        // The camera's parent is remembered only while no bots exist, so the original parent is
        // the one kept.
        if (bots.Count == 0)
            cameraParent = mainCameraReference.transform.parent;
        foreach (Maneuver maneuver in figure.Maneuvers)
        {
            GameObject flyObject = Instantiate(maneuver.FlyObject);
            // Kept inactive while it is being configured, and activated once its bot is set up.
            flyObject.SetActive(false);
            flyObject.transform.parent = transform;
            flyObject.transform.localPosition = maneuver.StartPosition;
            flyObject.transform.localEulerAngles = maneuver.orientation;
            AircraftBot bot = flyObject.AddComponent<AircraftBot>();
            bot.maneuver = maneuver;
            // The bot takes the graphics hooks before the ScriptPilot is destroyed.
            bot.hooksGraphics = flyObject.GetComponent<ScriptPilot>().hooksGraphics;
            Destroy(flyObject.GetComponent<ScriptPilot>());
            flyObject.SetActive(true);
            bots.Add(bot);
        }
        // playAs is a zero-based index into both bots and the figure's Maneuvers.
        mainCameraReference.transform.parent = bots[playAs].transform;
        mainCameraReference.transform.localPosition = figure.Maneuvers[playAs].BriefingOffset;
        mainCameraReference.transform.localRotation = Quaternion.identity;
    }

    public void Remove()
    {
        if (bots.Count == 0)
            return;
        mainCameraReference.transform.parent = cameraParent;
        foreach (AircraftBot bot in bots)
        {
            Destroy(bot.gameObject);
        }
        bots.Clear();
    }
}
