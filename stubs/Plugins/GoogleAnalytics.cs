// Stand-in for the analytics plug-in: logs each event and keeps it.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalytics : AVPlugin<GoogleAnalytics>
{
    /// <summary>Stand-in only: every event logged, as "category, action, label, value".</summary>
    public List<string> Events = new List<string>();

    public void LogEvent(string category, string action, string label, long value)
    {
        string line = category + ", " + action + ", " + label + ", " + value;
        Events.Add(line);
        Debug.Log("Analytics: " + line);
    }
}
