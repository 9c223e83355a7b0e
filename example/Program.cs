using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the game as a player does: the menu, the air show composer, the briefing, then the air
/// show of the selected box, figure after figure, to its summary; then the BL3 navigation mission.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Master.SelectedPlayBox = PlayBox.PlayBoxes.First(b => b.ID == "EC10");
        foreach (var figure in Scenes.Figures.Take(2))
            PlayerPrefs.SetInt(figure.name + "BA_PLAYED", 1);
        SceneManager.LoadScene(Master.SceneMenu);
        Engine.Step();
        MenuMaster.instance.LoadView("AirshowComposer");
        Console.WriteLine("Shown: " + MenuMaster.instance.CurrentView.name);

        var composer = (MenuViewComposeAirshow)MenuMaster.instance.CurrentView;
        composer.All();
        composer.StartMission();
        Console.WriteLine("Shown: " + MenuMaster.instance.CurrentView.name);

        int figureIndex = -1;
        for (int frame = 0; frame < 20000; frame++)
        {
            Engine.Step();
            var view = MenuMaster.instance.CurrentView;
            if (view != null && view.name == "IstantReplay" && figureIndex != MenuViewComposeAirshow.figureIndex)
            {
                figureIndex = MenuViewComposeAirshow.figureIndex;
                var figure = MenuViewComposeAirshow.includedFigures[figureIndex - 1];
                Console.WriteLine("Figure {0}: {1}  points {2}  extra {3}", figureIndex, figure.title, InGamePoints.instance.points, InGamePoints.instance.extra);
            }
            if (view != null && view.name == "WinFreeFlight")
            {
                Console.WriteLine("Shown: " + view.name);
                Mission();
                return;
            }
        }
        Console.WriteLine("The air show did not end");
        Environment.Exit(1);
    }

    /// <summary>
    /// The BL3 navigation mission: away from the airport, to the three waypoints and back to land.
    /// </summary>
    static void Mission()
    {
        SceneManager.LoadScene("BL3");
        Engine.Step();
        string message = null;
        Action print = () =>
        {
            var text = Manager.instance.maneuverText.GetComponent<UILabel>().text;
            if (text != message)
                Console.WriteLine("Message: " + (message = text));
        };
        Pilot.FlyTo(new Vector3(0, 300, 1500), print);
        foreach (var waypoint in new[] { "WP1", "WP2", "WP3" })
        {
            Pilot.FlyTo(TargetTag.AllTargetTags.First(t => t != null && t.Name == waypoint).transform.position, print);
            Pilot.FlyTo(Level.ActiveLevel.ActiveAircraft.transform.position + new Vector3(-1200, 0, 0), print);
        }
        Pilot.Land(Vector3.zero, print);
        Console.WriteLine("Shown: " + MenuMaster.instance.CurrentView.name);
    }
}
