using UnityEngine.SceneManagement;

/// <summary>
/// Summary after a flight: go on, watch the replay, or fly the same level again.
/// </summary>
public class MenuViewWinFreeFlight : MenuView
{
    public void Next()
    {
        Level.ActiveLevel.LoadNextLevel();
    }

    public void Replay()
    {
        MenuMaster.instance.LoadView("IstantReplay");
    }

    public void Restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
