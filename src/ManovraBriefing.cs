using UnityEngine;

/// <summary>
/// A maneuver shown by the PAN briefing; id is the play box ID it belongs to.
/// </summary>
public class ManovraBriefing : MonoBehaviour
{
    public string id;
    public string title;
}
