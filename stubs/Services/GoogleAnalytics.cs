// Stand-in for the analytics service (GoogleAnalytics): sends nothing; records and logs each event.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// LogEvent sends no hit, unlike the real client; Events keeps each call.
/// </summary>
public class GoogleAnalytics
{
    internal sealed record AnalyticsEvent(string Category, string Action, string Label, long Value);

    static GoogleAnalytics s_Instance;
    public static GoogleAnalytics Instance { get { return s_Instance ?? (s_Instance = new GoogleAnalytics()); } }

    internal readonly List<AnalyticsEvent> Events = new List<AnalyticsEvent>();

    public void LogEvent(string category, string action, string label, long value)
    {
        Events.Add(new AnalyticsEvent(category, action, label, value));
        Debug.Log("Analytics: " + category + " / " + action + " / " + label + " / " + value);
    }
    public override string ToString() { return "GoogleAnalytics (stand-in: " + Events.Count + " events recorded)"; }
}
