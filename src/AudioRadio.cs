using UnityEngine;

/// <summary>
/// The radio of the level's GUI: reports and transmissions play on its AudioSource.
/// </summary>
public class AudioRadio : MonoBehaviour
{
    public void Stop()
    {
        GetComponent<AudioSource>().Stop();
    }
}
