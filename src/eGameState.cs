/// <summary>
/// INTRO lasts until the level's StartMission.
/// </summary>
public enum eGameState
{
    INTRO,
    PLAYING,
    WIN,
    GAMEOVER
}
