using UnityEngine;

/// <summary>
/// Background music; PlayRandomClips plays one of the first count clips, picked at random.
/// </summary>
public class MenuMusic : MonoBehaviour
{
    public static MenuMusic instance;

    public AudioClip[] clips = new AudioClip[0];
    [HideInInspector]
    public bool GameMode;

    void Awake()
    {
        instance = this;
    }

    public void PlayRandomClips(int count)
    {
        if (clips.Length > 0)
        {
            AudioSource source = GetComponent<AudioSource>();
            source.clip = clips[Random.Range(0, Mathf.Min(count, clips.Length))];
            source.Play();
        }
    }
}
