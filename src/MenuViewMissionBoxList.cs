/// <summary>
/// The list of a scenario's play boxes; PlayBoxScenarioName is the scenario it opens on.
/// </summary>
public class MenuViewMissionBoxList : MenuView
{
    public static string PlayBoxScenarioName;
}
