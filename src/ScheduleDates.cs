/*
 * A ScriptableObject asset holding the show calendar as an array of serializable Date entries.
 */
using System;
using UnityEngine;

/// <summary>
/// The team's show calendar.
/// </summary>
public class ScheduleDates : ScriptableObject
{
    [Serializable]
    public class Date
    {
        public int year;
        public int month;
        public string month_string;
        public int date;
        public string eventname;
        public string locationname;
    }

    public Date[] dates;
}
