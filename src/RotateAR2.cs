using UnityEngine;

/// <summary>
/// Turns the camera group slowly about the vertical, to look around the aircraft after a flight.
/// </summary>
public class RotateAR2 : MonoBehaviour
{
    public float degreesPerSecond = 10;

    void Update()
    {
        transform.rotation = Quaternion.Euler(0, degreesPerSecond * Time.deltaTime, 0) * transform.rotation;
    }
}
