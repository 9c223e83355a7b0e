/*
 * Sets up a free-flight route mission around the selected play box's airport. The world is loaded
 * at that airport's coordinates. Seven steps are appended to Steps in flying order: takeoff, three
 * waypoint legs with two message-only steps between them, and a landing back at the same airport.
 * InitMission runs the base setup and then starts the mission.
 */
using System.Linq;

public class Level_BL3 : Level_FlightSimulator
{
    protected override void Awake()
    {
        // SET VICTORY VIEW  
        WinViewName = "WinFreeFlight";
        base.Awake();

        GUIMessage = Manager.instance.maneuverText;

        // save my current airport
        string currentAirportIdent = Master.SelectedPlayBox.AirportIdent;

        // RW_Main.Init is called before Airports is read. The airport is matched by Ident against
        // the play box's AirportIdent, and its Latitude and Longitude centre the loaded world.
        RW_Main.Init();
        RW_Airport airport = RW_Main.Airports.FirstOrDefault(a => a.Ident == currentAirportIdent);
        RW_WorldManager.instance.LoadWorld(airport.Latitude, airport.Longitude);

        // TAKEOFF MANEUVER
        LevelStep_TakeOff step_takeoff1 = new LevelStep_TakeOff();
        // The takeoff targets the play box's AirportIdent, and the landing step targets
        // airport.Ident. Both come from the same ident, so the route starts and ends at one
        // airport.
        step_takeoff1.TargetName = Master.SelectedPlayBox.AirportIdent;
        step_takeoff1.MessageBriefing = Localization.Get("msg_takeoffairbase");
        step_takeoff1.Message = TextMessageEntity.CreateLocalized("msg_takeoffairbase", TextMessageEntity.Expression.Normal1, TextMessageEntity.MessageUrgency.Normal);
        // Every step except the landing sets Distance to 1000; the landing step leaves Distance at
        // its default.
        step_takeoff1.Distance = 1000;
        Steps.Add(step_takeoff1);

        // FLY TO WAYPOINT 1
        LevelStep_FlyTo step_flyto_wp1 = new LevelStep_FlyTo();
        step_flyto_wp1.TargetName = "WP1";
        step_flyto_wp1.MessageBriefing = Localization.Get("msg_bl3_wp1");
        step_flyto_wp1.Message = TextMessageEntity.CreateLocalized("msg_bl3_wp1", TextMessageEntity.Expression.Normal1, TextMessageEntity.MessageUrgency.Normal);
        step_flyto_wp1.Distance = 1000;
        Steps.Add(step_flyto_wp1);

        // CHANGE CRUISING SPEED MESSAGE
        LevelStep_Message step_speed1 = new LevelStep_Message();
        // Message-only steps have no TargetName and a null MessageBriefing, so they carry just an
        // in-flight message. This one reuses the "msg_bl3_wp2" key, while the following WP2 leg
        // uses "msg_bl3_wp2_a".
        step_speed1.MessageBriefing = null;
        step_speed1.Message = TextMessageEntity.CreateLocalized("msg_bl3_wp2", TextMessageEntity.Expression.Normal1, TextMessageEntity.MessageUrgency.Normal);
        step_speed1.Distance = 1000;
        Steps.Add(step_speed1);


        // FLY TO WAYPOINT 2
        LevelStep_FlyTo step_flyto_wp2 = new LevelStep_FlyTo();
        step_flyto_wp2.TargetName = "WP2";
        step_flyto_wp2.MessageBriefing = Localization.Get("msg_bl3_wp2_a");
        step_flyto_wp2.Message = TextMessageEntity.CreateLocalized("msg_bl3_wp2_a", TextMessageEntity.Expression.Normal1, TextMessageEntity.MessageUrgency.Normal);
        step_flyto_wp2.Distance = 1000;
        Steps.Add(step_flyto_wp2);

        // FLY TO WAYPOINT 3
        LevelStep_FlyTo step_flyto_wp3 = new LevelStep_FlyTo();
        step_flyto_wp3.TargetName = "WP3";
        step_flyto_wp3.MessageBriefing = Localization.Get("msg_bl3_wp3");
        step_flyto_wp3.Message = TextMessageEntity.CreateLocalized("msg_bl3_wp3", TextMessageEntity.Expression.Normal1, TextMessageEntity.MessageUrgency.Normal);
        step_flyto_wp3.Distance = 1000;
        Steps.Add(step_flyto_wp3);

        // MESSAGE
        LevelStep_Message step_message = new LevelStep_Message();
        step_message.MessageBriefing = null;
        step_message.Message = TextMessageEntity.CreateLocalized("msg_bl3_wp3_a", TextMessageEntity.Expression.Normal1, TextMessageEntity.MessageUrgency.Normal);
        step_message.Distance = 1000;
        Steps.Add(step_message);

        // LANDING
        LevelStep_LandingAirbase step_landingAB1 = new LevelStep_LandingAirbase();
        step_landingAB1.TargetName = airport.Ident;
        step_landingAB1.MessageBriefing = Localization.Get("msg_landonairbase");
        step_landingAB1.Message = TextMessageEntity.CreateLocalized("msg_landonairbase", TextMessageEntity.Expression.Normal1, TextMessageEntity.MessageUrgency.Normal);
        // The landing is the only step in this route that sets an AudioClipName.
        step_landingAB1.AudioClipName = "landairbase";
        Steps.Add(step_landingAB1);
    }

    /// <summary>
    /// INIT MISSION
    /// </summary>
    public override void InitMission()
    {
        // The base mission setup completes before StartMission runs.
        base.InitMission();

        // START MISSION
        StartMission();
    }
}
