/// <summary>
/// Level of one standard figure; the player flies its maneuver playAs.
/// </summary>
public class Level_BlueStandardManeuvre : Level_Mission
{
    public AerobaticFigure figure;
    public int playAs;
}
