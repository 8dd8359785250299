// Stands in for the analytics plug-in's FlurryHandler: events are only logged.
using UnityEngine;

public static class FlurryHandler {
	public static void LogEvent(string _event) {
		Debug.Log("analytics event: " + _event);
	}

	public static void LogEvent(string _event, string _param, string _value) {
		Debug.Log("analytics event: " + _event + " " + _param + "=" + _value);
	}
}
