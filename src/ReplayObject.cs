using UnityEngine;

/// <summary>
/// An object the level records each physics step and puts back on its frames in the instant replay.
/// </summary>
public class ReplayObject : MonoBehaviour
{
    protected virtual void Start()
    {
        if (Level.ActiveLevel != null)
            Level.ActiveLevel.AddReplayObject(this);
    }

    public virtual ObjectFrame RecordReplayFrame()
    {
        return new ObjectFrame { Position = transform.position, EulerAngles = transform.eulerAngles };
    }

    public virtual void InitReplay(ObjectFrame Frame)
    {
        transform.position = Frame.Position;
        transform.eulerAngles = Frame.EulerAngles;
    }

    public virtual void SetReplayFrame(ObjectFrame Frame)
    {
        transform.position = Frame.Position;
        transform.eulerAngles = Frame.EulerAngles;
    }
}

public class ObjectFrame
{
    public Vector3 Position;
    public Vector3 EulerAngles;
}
