/// <summary>
/// Holds a single Description string and has no behavior.
/// </summary>
public class AircraftItem
{
    public string Description;
}
