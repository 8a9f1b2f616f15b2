// Stand-in for the analytics service (not this project's code): it logs and keeps the events.
using System.Collections.Generic;
using UnityEngine;

public class Amplitude
{
    public static readonly Amplitude Instance = new Amplitude();

    public readonly List<(string name, IDictionary<string, object> properties)> Events = new List<(string, IDictionary<string, object>)>();

    public void logEvent(string eventName, IDictionary<string, object> properties)
    {
        Events.Add((eventName, properties));
        Debug.Log("analytics: " + eventName + " " + string.Join(", ", properties));
    }
}
