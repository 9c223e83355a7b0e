/// <summary>
/// Level of one PAN figure; the player flies its maneuver playAs.
/// </summary>
public class Level_PanStandardManeuvre : Level_Mission
{
    public AerobaticFigure figure;
    public int playAs;
}
