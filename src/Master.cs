/// <summary>
/// Game-wide state shared by the menus and the levels.
/// </summary>
public static class Master
{
    public static eGameState GameState = eGameState.INTRO;
    public static bool Paused;
    public static bool Replay;
    public static string SceneMenu = "Menu";
    public static PlayBox SelectedPlayBox;
    public static AircraftItem SelectedAircraftItem;
    public static int ManovraSelected;
    public static StoreManager StoreManager = new StoreManager();
}
