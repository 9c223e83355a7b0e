/*
 * Draws a short ribbon that runs ahead along a recorded Maneuver's path and shows a panel on one
 * side while the yaw input is pushed that way. Start samples the first 4 seconds at once, and
 * Update then samples at a shifted clock. processTime adds a cross-section whenever the path has
 * moved or turned enough, and trims the oldest one once the strip is long. Near the end of the
 * maneuver the ribbon fades and its object is deactivated.
 */
using UnityEngine;
using System.Collections.Generic;


public class ManeuverRudderTrajectoryRender : MonoBehaviour {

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
    Vector3 StripDirection = Vector3.down;
    public Maneuver maneuver;
    public Gradient colors;

    List<Vector3> vertices;    // vertex table
    List<Vector2> uv;	// uv table
    List<int>    triangles;	// triangle table

    MeshFilter filter;


    float sqrStepDistance; // variabile to optimize



    Vector3 lastPosition = Vector3.zero;

  

    void Awake () {
        // A new cross-section needs a move of at least sqrt(2), about 1.41 units, unless the
        // heading has turned more than angleLimit degrees.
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

        const float Advance = 4;

        currentTrajectoryTime = 0;
		  // About 41 samples at 0.1 s steps cover 0 to 4 s, so the ribbon starts out already
		  // extended ahead.
		  while( currentTrajectoryTime <=Advance)
        {
            processTime(currentTrajectoryTime);
            currentTrajectoryTime += 0.1f;
        }
        // Update resumes sampling where this loop stopped, at about 4.1 s, which keeps the times
        // passed to NextAt increasing.
        trajectoryStartTime = Time.time - currentTrajectoryTime;
		render.enabled = true;

	}

    public void Clear ()
    {
        vertices = new List<Vector3>();
        uv = new List<Vector2>();
        triangles = new List<int>();
        BuildMesh();
    }
	
    public void AddLine(Vector3 position, Quaternion rotation, Vector3 i)
    {

        // The strip starts one unit below the aircraft along its local up and extends TrailerWidth
        // in the direction of StripDirection.
        var pos = position - (rotation * Vector3.up);
        var dir = rotation * StripDirection;
        // Each cross-section has four vertices: an outer and an inner one on the +right side, then
        // the same pair on the -right side, 2 × rightWidth apart.
        var right = rotation * Vector3.right * rightWidth;

        var start = vertices.Count;
        
        uv.Add(new Vector2(1, 1));
        uv.Add(new Vector2(1, 0));
        uv.Add(new Vector2(1, 1));
        uv.Add(new Vector2(1, 0));
       
        vertices.Add(pos+right+(dir*TrailerWidth));
        vertices.Add(pos+right);
        vertices.Add(pos - right+(dir*TrailerWidth));
        vertices.Add(pos - right);

       
        // The first cross-section has no predecessor, so it adds no triangles; every later one
        // adds exactly 12 indices whether visible or not, and processTime's 12-index trim relies
        // on that.
        if (vertices.Count > 4)
        {
            
            // Yaw input above 0.1 shows the +right panel back to the previous section; otherwise
            // all six indices repeat one vertex, making zero-area triangles that draw nothing.
            if (i.z > .1f)
            {
              
                triangles.Add(start - 4);  // triangle-1
                triangles.Add(start + 1 - 4);
                triangles.Add(start + 2 - 2);

                triangles.Add(start + 2 - 2);  // triangle-2
                triangles.Add(start + 1 - 4);
                triangles.Add(start + 3 - 2);
            }
            else
            {
                triangles.Add(start - 4);  // triangle-1
                triangles.Add(start - 4);
                triangles.Add(start - 4);

                triangles.Add(start - 4);  // triangle-2
                triangles.Add(start - 4);
                triangles.Add(start - 4);
            }
            // Likewise, the -right panel appears only when the yaw input is below -0.1, so at most
            // one side shows at a time.
            if (i.z < -.1f)
            {
              
                triangles.Add(start + 2 ); // triangle-1
                triangles.Add(start + 1 - 2);
                triangles.Add(start - 2);

                triangles.Add(start + 3);// triangle-2
                triangles.Add(start + 1 - 2);
                triangles.Add(start + 2);
            }
            else
            {
                triangles.Add(start + 2 ); // triangle-1
                triangles.Add(start + 2);
                triangles.Add(start + 2);

                triangles.Add(start + 2);// triangle-2
                triangles.Add(start + 2);
                triangles.Add(start + 2);
            }

        }
    }


    public void BuildMesh()
    {
        // Empty lists hide the renderer and leave the mesh untouched.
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



    MeshRenderer render;
   
    void Update()
    {
        if (Master.Replay) // In replay mode ships doesn't have a trajectory.
        {
            render.enabled = false;
            this.enabled = false;
        }
        currentTrajectoryTime = Time.time - trajectoryStartTime;
        Color c = colors.Evaluate(MagneticTrailer.Quality);

        // Sampling stops 5 s before the end, and alpha then falls from 1 to 0 over one second. For
        // example, with TotalTime 60 alpha is 0.5 at 55.5 s, and past 57 s the object is
        // deactivated.
        if (currentTrajectoryTime < player.TotalTime-5)
        {
             processTime(currentTrajectoryTime);
        }
        else
        {
            c.a= Mathf.Clamp01( player.TotalTime-4 - currentTrajectoryTime);

            if (currentTrajectoryTime > player.TotalTime-3)
                this.gameObject.SetActive(false);

        }

        // sharedMaterial is shared by every renderer using that material, so all of them take this
        // color.
        render.sharedMaterial.color = c;


    }


    Vector3 forwardPrev;

    void processTime(float time)
    {
        var state = player.NextAt(time);
        
        if ((state.position - lastPosition).sqrMagnitude >= sqrStepDistance || Vector3.Angle(forwardPrev, state.rotation * Vector3.forward) > angleLimit)
        {
            AddLine(state.position, state.rotation, state.inputs);
            // Past cutStripAfterSteps × 16 vertices, which is 160 with the default 10, the oldest
            // section's four vertices and first 12 indices are removed, and every remaining index
            // drops by 4 so it still points at the same vertex.
            if (vertices.Count > cutStripAfterSteps * 16)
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
    
}
