// Stand-ins for outside services: the app store (StoreManager), analytics (RAnalytics), the
// terrain/world renderer (RW_WorldManager) and platform achievements (UnityEngine.Social).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The app store: nothing is bought unless a test itself adds a product.</summary>
public class StoreManager
{
    public readonly List<string> Purchased = new List<string>();

    public void Restore()
    {
        Debug.LogFormat("StoreManager: {0} purchases restored", Purchased.Count);
    }
}

/// <summary>Analytics: each design event is written to the log.</summary>
public static class RAnalytics
{
    public static void DesignEvents(params string[] values)
    {
        Debug.Log("RAnalytics " + string.Join(":", values));
    }
}

/// <summary>The terrain/world renderer: keeps the coordinates it was asked to load.</summary>
public class RW_WorldManager
{
    public static readonly RW_WorldManager instance = new RW_WorldManager();

    public double Latitude, Longitude;

    public void LoadWorld(double latitude, double longitude)
    {
        Latitude = latitude;
        Longitude = longitude;
    }
}

namespace UnityEngine
{
    /// <summary>Platform achievements: keeps the progress reported for each achievement.</summary>
    public static class Social
    {
        public static readonly Dictionary<string, double> Progress = new Dictionary<string, double>();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Progress[achievementID] = progress;
            callback?.Invoke(true);
        }
    }
}
