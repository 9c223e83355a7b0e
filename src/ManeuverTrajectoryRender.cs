/*
 * Draws two parallel ribbons that run ahead along a recorded Maneuver's path, and reports smoke,
 * yaw-input and gear changes on that path to InGamePoints. Start samples the first 4 seconds at
 * once, and Update then samples at a shifted clock. processTime sends notifications for every
 * sample but adds a cross-section only when the path has moved or turned enough, trimming the
 * oldest once the strip is long. Near the end of the maneuver the ribbons fade and the object is
 * deactivated.
 */
using UnityEngine;
using System.Collections.Generic;


public class ManeuverTrajectoryRender : MonoBehaviour {

    [Range(5, 50)]
    [Space(20)]
    [Tooltip("Distance in meter from points of strip and size of strip")]
    public float stepDistance=50;
    public float TrailerWidth = 25;
    [Range(5, 100)]
    public int cutStripAfterSteps = 10;
    public float rightWidth = 15;
    public float angleLimit = 5;
    [Tooltip("Late direction of object")]
    [Space(20)]
    Vector3 StripDirection = Vector3.up;
    public Maneuver maneuver;
    public Gradient colors;
    List<Vector3> vertices;    // vertex table
    List<Vector2> uv;	// uv table
    List<int>    triangles;	// triangle table
    MeshFilter filter;

   
    float sqrStepDistance; // variabile to optimize
	
    Vector3 lastPosition = Vector3.zero;

  

    void Awake () {
        sqrStepDistance = 2;
        filter = GetComponent<MeshFilter>();

        render = GetComponent<MeshRenderer>();
        render.enabled = false;

        Clear ();
    }

	void Start () {
        Clear ();
        player = new ManeuverPlayer(maneuver, ManeuverPlayer.LerpQuality.ForPlayer);
        lastPosition = player.StateAtBegin().position;
        // Seeded from the first sample so that gear is reported only on a change. Smoke and rudder
        // start at false and 0, so smoke on or yaw past 0.1 at the first sample is reported at
        // once.
        gear = player.StateAtBegin().gear== eGearState.DOWN;

        const float Advance = 4;

        currentTrajectoryTime = 0;
		  while( currentTrajectoryTime <=Advance)
        {
            processTime(currentTrajectoryTime);
            currentTrajectoryTime += 0.1f;
        }
        // Update resumes sampling where the prefill stopped, at about 4.1 s, keeping the times
        // passed to NextAt increasing.
        trajectoryStartTime = Time.time - currentTrajectoryTime;

        MagneticTrailer.startAircraftTime = Time.time;

        // BuildMesh also enables the renderer whenever the game is playing, whatever the control
        // mode.
        if (StateManager.ActiveStateManager.ControlMode< 2)
        render.enabled = true;

	}

    public void Clear ()
    {
        vertices = new List<Vector3>();
        uv = new List<Vector2>();
        triangles = new List<int>();
        BuildMesh();
    }
	
    public void AddLine(Vector3 position, Quaternion rotation)
    {

        // p1 and p2 lie TrailerWidth/2 either side of the position along the rotated
        // StripDirection, and each pair is placed rightWidth to the right and to the left, giving
        // four vertices.
        Vector3 pos = position;
        Vector3 dir = rotation * StripDirection;
        Vector3 right = rotation * Vector3.right * rightWidth;

        Vector3 p1 = pos + (dir * (TrailerWidth / 2));
        Vector3 p2 = pos + (dir * (TrailerWidth / -2));

        var start = vertices.Count;
        
        uv.Add(new Vector2(1, 1));
        uv.Add(new Vector2(1, 0));
        uv.Add(new Vector2(1, 1));
        uv.Add(new Vector2(1, 0));
       
        vertices.Add(p1+right);
        vertices.Add(p2+right);
        vertices.Add(p1 - right);
        vertices.Add(p2 - right);

        // From the second cross-section on, 12 indices join it to the previous one: the first two
        // triangles make the right ribbon and the last two the left ribbon, listed in reversed
        // vertex order.
        if (vertices.Count > 4)
        {
            triangles.Add(start - 4);  // triangle-1
            triangles.Add(start + 1 - 4);
            triangles.Add(start + 2 - 2);

            triangles.Add(start + 2 - 2);  // triangle-2
            triangles.Add(start + 1 - 4);
            triangles.Add(start + 3 - 2);

            triangles.Add(start + 2 ); // triangle-1
            triangles.Add(start + 1 - 2);
            triangles.Add(start - 2);

            triangles.Add(start + 3);// triangle-2
            triangles.Add(start + 1 - 2);
            triangles.Add(start + 2);
        }
    }


    public void BuildMesh()
    {
        if (vertices.Count == 0)
        {
            render.enabled = false;
            return;
        }

        if (filter.sharedMesh == null)
            filter.sharedMesh = new Mesh();

        var m = filter.sharedMesh;
        m.vertices = vertices.ToArray();
        m.uv = uv.ToArray();
        m.triangles = triangles.ToArray();
        filter.sharedMesh = m;

        if (Master.GameState == eGameState.PLAYING)
            render.enabled = true;

        filter.sharedMesh.RecalculateBounds();
        filter.sharedMesh.RecalculateNormals();

    }

    public void UpdateVertex()
    {
        filter.mesh.vertices = vertices.ToArray();
        filter.mesh.RecalculateBounds();
    }

    private ManeuverPlayer player;

    private float currentTrajectoryTime;

    private float trajectoryStartTime;

    bool gear;

    int rudder;


    MeshRenderer render;

    bool smoke;


    void Update()
    {
        if (Master.Replay)  // In replay mode ships doesn't have a trajectory.
        {
            render.enabled = false;
            this.enabled = false;
        }
        currentTrajectoryTime = Time.time - trajectoryStartTime;
        Color c = colors.Evaluate(MagneticTrailer.Quality);
        if (StateManager.ActiveStateManager.ControlMode > 0)
        {
            // With a control mode above 0, alpha follows MagneticTrailer.Quality instead: Quality
            // 0.1 or less gives 2, 0.5 gives 1, 0.9 gives 0 and 1 gives -0.25. The end fade below
            // can override it.
            c.a = (1 - Mathf.Clamp(MagneticTrailer.Quality - 0.1f, 0, 0.9f) / 0.8f) * 2;

        }

        // Sampling stops 5 s before TotalTime; alpha then drops from 1 to 0 over the next second,
        // and the object deactivates past TotalTime - 3.
        if (currentTrajectoryTime < player.TotalTime -5)
        {
             processTime(currentTrajectoryTime);
        }
        else
        {
            c.a=Mathf.Clamp01( player.TotalTime-4 - currentTrajectoryTime);
            if (currentTrajectoryTime > player.TotalTime-3)
                this.gameObject.SetActive(false);

        }

        render.sharedMaterial.color = c;

    }

    void _OnGUI()
    {
        GUILayout.Label(string.Format("smoke:{0}\ninput:{1}\ntime:{2}\nrudder:{3}",state.smoke, state.inputs,Time.time - trajectoryStartTime,rudder));
    }
    PilotState state;
    void processTime(float time)
    {
        state = player.NextAt(time);
        if (state.smoke != smoke )
        {
            InGamePoints.instance.NotifyAction(state.smoke?InGamePoints.ActionType.SmokeOn:InGamePoints.ActionType.SmokeOff);
            smoke = state.smoke;
        }
        // The yaw input, inputs.z, is reduced to -1, 0 or 1 with a ±0.1 dead zone, so a
        // notification fires only when it crosses that zone.
        var rudderCurrent =0;
        if (state.inputs.z < -.1f)
            rudderCurrent = -1;
        if (state.inputs.z > .1f)
            rudderCurrent = 1;
        if(rudderCurrent!=rudder )
        {
            if (rudderCurrent == 0)
                InGamePoints.instance.NotifyAction(InGamePoints.ActionType.RudderOff);
            else
                if( rudderCurrent==-1)
                InGamePoints.instance.NotifyAction(InGamePoints.ActionType.RudderLeft);
            else
                if (rudderCurrent == 1)
                InGamePoints.instance.NotifyAction(InGamePoints.ActionType.RudderRight);
            rudder = rudderCurrent;
        }

        var gearCurrent = state.gear == eGearState.DOWN;
        if (gearCurrent!=gear)
        {
            Debug.LogFormat("NOTIFY GEAR {0} at time {1}",state.gear,time);
            InGamePoints.instance.NotifyAction(gearCurrent?InGamePoints.ActionType.GearDown:InGamePoints.ActionType.GearUp);
            gear = gearCurrent;
        }

        if ((state.position - lastPosition).sqrMagnitude >= sqrStepDistance || Vector3.Angle(forwardPrev, state.rotation * Vector3.forward) > angleLimit)
        {
            AddLine(state.position, state.rotation);
            // The trim limit is cutStripAfterSteps × 32 vertices, which is 320 (80 cross-sections)
            // with the default 10. The oldest four vertices and 12 indices are removed, and the
            // remaining indices drop by 4.
            if (vertices.Count > cutStripAfterSteps * 32)
            {
                for (int i = 0; i < 4; i++)
                {
                    vertices.RemoveAt(0);
                    uv.RemoveAt(0);
                }

                for (int i = 0; i < 12; i++)
                    triangles.RemoveAt(0);


                for (int i = 0; i < triangles.Count; i++)
                    triangles[i] = triangles[i] - 4;
            }
            BuildMesh();
            lastPosition = state.position;
            forwardPrev = state.rotation * Vector3.forward;
        }
    }

    Vector3 forwardPrev;
    
}
