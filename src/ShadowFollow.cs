using UnityEngine;

/// <summary>
/// The active aircraft's shadow on the ground plane.
/// </summary>
public class ShadowFollow : MonoBehaviour
{
    public GameObject BlobShadowHD;

    void Update()
    {
        Vector3 p = Level.ActiveLevel.ActiveAircraft.transform.position;
        transform.position = new Vector3(p.x, 0, p.z);
    }
}
