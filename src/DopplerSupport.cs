using UnityEngine;

/// <summary>
/// The Doppler effect of a moving sound source heard at Camera.main, from how fast the source's
/// distance to the listener shrinks between calls.
/// </summary>
public class DopplerSupport
{
    public float SpeedOfSound = 343f;

    float lastDistance = -1;
    float approachSpeed;

    /// <summary>
    /// Returns the relative pitch shift: 0 when still, above 0 coming closer, below 0 going away.
    /// </summary>
    public float Process(Vector3 position)
    {
        Camera listener = Camera.main;
        if (listener == null || Time.deltaTime <= 0)
            return 0;
        float distance = Vector3.Distance(position, listener.transform.position);
        approachSpeed = lastDistance < 0 ? 0 : (lastDistance - distance) / Time.deltaTime;
        lastDistance = distance;
        // The source is kept below the speed of sound, where the shift c / (c - v) - 1 is finite.
        float v = Mathf.Clamp(approachSpeed, -0.9f * SpeedOfSound, 0.9f * SpeedOfSound);
        return v / (SpeedOfSound - v);
    }

    /// <summary>
    /// The speed toward the listener over the speed of sound, within -1..1.
    /// </summary>
    public float Normalized()
    {
        return Mathf.Clamp(approachSpeed / SpeedOfSound, -1, 1);
    }
}
