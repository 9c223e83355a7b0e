/*
 * Plays composed air shows of box EC10 and checks the points carried from one figure to the next,
 * the move to Key West, the gear timing bonus and the trajectory ribbon.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AirshowTests
{
    [Fact]
    public void TwoFiguresCarryTheirPointsIntoTheSummary()
    {
        Play.Airshow(0, 1);
        var firstLevel = Level.ActiveLevel;
        Level secondLevel = null;
        var log = Play.Log(() =>
        {
            // The loop stops at the summary view or after 5000 steps. The first step on a new
            // level records that level as the second figure's.
            for (int i = 0; i < 5000 && Play.View != "WinFreeFlight"; i++)
            {
                Engine.Step();
                if (Level.ActiveLevel != firstLevel && secondLevel == null)
                    secondLevel = Level.ActiveLevel;
                if (i == 500)
                    Assert.NotNull(Object.FindObjectOfType<AircraftBot>());
            }
        });

        Assert.Equal("WinFreeFlight", Play.View);
        Assert.Same(secondLevel, Level.ActiveLevel);
        // Reads the number after the first "Save points:" up to the next space, then expects the
        // restart line to quote the same total.
        int first = int.Parse(log.Split("Save points:")[1].Split(' ')[0]);
        Assert.True(first > 0);
        Assert.Contains("Restart from points:" + first + " ", log);
        Assert.True(InGamePoints.instance.points > first);
        Assert.Equal(100, Social.Progress["EC10"]);
    }

    [Fact]
    public void NextLevelAfterElCentroOpensKeyWest()
    {
        Play.Airshow(0);
        Level.ActiveLevel.LoadNextLevel();
        Engine.Step();

        Assert.Equal(1, PlayerPrefs.GetInt("AIRSHOW_PANEL"));
        Assert.Equal("KW1", PlayerPrefs.GetString("BOXLIST_KeyWest"));
        Assert.Equal("KeyWest", MenuViewMissionBoxList.PlayBoxScenarioName);
        Assert.Equal(Master.SceneMenu, SceneManager.GetActiveScene().name);
    }

    [Theory]
    [InlineData(0, 4000)]
    [InlineData(0.5f, 2500)]
    public void GearPressedOnTimeEarnsTheMostExtra(float late, int extra)
    {
        Play.Airshow(1);
        // Steps one frame at a time until that frame's log holds the gear prompt.
        while (!Play.Log(() => Engine.Step()).Contains("NOTIFY GEAR DOWN"))
        {
        }
        // Four seconds after the prompt counts as on time and should earn 4000. Half a second
        // later should earn 2500, in both cases within 10 below.
        Engine.Run(4 + late);

        InGamePoints.instance.GearPressed(true);
        Assert.InRange(InGamePoints.instance.extra, extra - 10, extra);
    }

    [Fact]
    public void RibbonGrowsThenSwitchesOffBeforeTheEnd()
    {
        Play.Airshow(0);
        Engine.Run(3.1f);
        var ribbon = Object.FindObjectOfType<ManeuverTrajectoryRender>();
        int vertices = ribbon.GetComponent<MeshFilter>().sharedMesh.vertices.Length;
        Engine.Run(1);
        Assert.True(ribbon.GetComponent<MeshFilter>().sharedMesh.vertices.Length > vertices);

        Engine.Run(4.5f);
        Assert.False(ribbon.gameObject.activeSelf);
    }
}
