using UnityEngine;

/// <summary>
/// A cutscene of m_Length seconds; at its end it sends m_EventEndName to m_EventTarget.
/// </summary>
public class RSequencerManager : MonoBehaviour
{
    public float m_Length = 5;
    public GameObject m_EventTarget;
    public string m_EventEndName;

    float startTime;
    bool ended;

    void Start()
    {
        startTime = Time.time;
    }

    void Update()
    {
        if (!ended && Time.time - startTime >= m_Length)
        {
            ended = true;
            m_EventTarget.SendMessage(m_EventEndName);
        }
    }
}
