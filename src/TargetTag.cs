using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A named place of the world (airport, waypoint, display area) that levels and steps aim at.
/// </summary>
public class TargetTag : MonoBehaviour
{
    public static List<TargetTag> AllTargetTags = new List<TargetTag>();

    public string Name;

    void Awake()
    {
        AllTargetTags.RemoveAll(t => t == null);
        AllTargetTags.Add(this);
    }
}
