using UnityEngine;

/// <summary>
/// A role of the mini briefing, e.g. "2" for the second aircraft of the diamond.
/// </summary>
public class BA_PlayAsButton : MonoBehaviour
{
    public string role;
}
