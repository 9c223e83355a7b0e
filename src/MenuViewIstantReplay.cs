/// <summary>
/// Plays the flight back from its first frame.
/// </summary>
public class MenuViewIstantReplay : MenuView
{
    public override void InitView()
    {
        base.InitView();
        Level.ActiveLevel.InitIstantReplay(0);
    }

    public void Skip()
    {
        Level.ActiveLevel.StopReplay();
    }
}
