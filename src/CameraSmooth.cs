using UnityEngine;

/// <summary>
/// Keeps the camera group behind and above the active aircraft, easing toward it.
/// </summary>
public class CameraSmooth : MonoBehaviour
{
    public float distance = 30;
    public float height = 5;
    public float smooth = 5;

    void Update()
    {
        Transform target = Level.ActiveLevel.ActiveAircraft.transform;
        transform.position = Vector3.Lerp(transform.position, target.position - target.forward * distance + target.up * height, Time.deltaTime * smooth);
        transform.rotation = Quaternion.Lerp(transform.rotation, target.rotation, Time.deltaTime * smooth);
    }
}
