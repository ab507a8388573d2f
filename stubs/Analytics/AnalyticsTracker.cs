// Stand-in for the analytics service (not a real tracker): prints each hit.
using System;

public class AnalyticsTracker
{
	private static void Hit(string text) { Console.WriteLine("[Analytics] " + text); }

	public void StartSession() { Hit("session start"); }
	public void LogScreen(string screen) { Hit("screen " + screen); }
	public void LogEvent(string category, string action, string label, long value) { Hit("event " + category + "/" + action + "/" + label + " = " + value); }
}
