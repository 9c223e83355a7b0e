/// <summary>
/// Additive mode's choice before a run: record a new layer, fly one again, or clear them all.
/// </summary>
public class MenuViewAdditiveMode : MenuView
{
    public void NewRecording()
    {
        Level_BlueAdditiveMode.replaceRecording = -1;
        ((Level_BlueAdditiveMode)Level.ActiveLevel).RealInitMission();
    }

    public void ReplaceRecording(int index)
    {
        Level_BlueAdditiveMode.replaceRecording = index;
        ((Level_BlueAdditiveMode)Level.ActiveLevel).RealInitMission();
    }

    public void ResetRecordings()
    {
        Level_BlueAdditiveMode.Reset();
    }
}
