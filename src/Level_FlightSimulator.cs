/// <summary>
/// A mission level with no members beyond those of Level_Mission.
/// </summary>
public class Level_FlightSimulator : Level_Mission
{
}
