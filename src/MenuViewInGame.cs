using UnityEngine;

/// <summary>
/// The view shown while flying.
/// </summary>
public class MenuViewInGame : MenuView
{
    public GameObject EndRecordingButton;
    public GameObject BtnMap;

    /// <summary>
    /// Minutes, seconds and tenths, e.g. 75.3 gives "01:15.3".
    /// </summary>
    public static string formatTime(float seconds)
    {
        return string.Format("{0:00}:{1:00}.{2}", (int)seconds / 60, (int)seconds % 60, (int)(seconds * 10) % 10);
    }

    public void EndRecording()
    {
        Level.ActiveLevel.Win();
    }
}
