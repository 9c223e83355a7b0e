/*
 * Loads airport records from the Airports text resource; Init replaces the whole list each time it
 * runs.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The airports of the world, read from the Airports resource: IDENT;latitude;longitude a line.
/// </summary>
public static class RW_Main
{
    public static List<RW_Airport> Airports = new List<RW_Airport>();

    public static void Init()
    {
        // Lines are trimmed, and lines without exactly three fields are skipped. Coordinates parse
        // with the invariant culture, so "." is the decimal point on any system. A bad number
        // throws before assignment, leaving Airports as it was.
        Airports = ((TextAsset)Resources.Load("Airports")).text.Split('\n')
            .Select(line => line.Trim().Split(';'))
            .Where(f => f.Length == 3)
            .Select(f => new RW_Airport { Ident = f[0], Latitude = double.Parse(f[1], CultureInfo.InvariantCulture), Longitude = double.Parse(f[2], CultureInfo.InvariantCulture) })
            .ToList();
    }
}

public class RW_Airport
{
    public string Ident;
    public double Latitude;
    public double Longitude;
}
