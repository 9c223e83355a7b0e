/// <summary>
/// The air show scenarios, one panel each in playBoxScenarios order.
/// </summary>
public class MenuViewAirshow : MenuView
{
    public string[] playBoxScenarios;
}
