/*
 * Forwards session starts, screen views and events unchanged to one AnalyticsTracker that is
 * created with the component.
 */
using UnityEngine;

public class AnalyticsManager : MonoBehaviour {
	private AnalyticsTracker tracker = new AnalyticsTracker();
	
	public void StartSession()
	{
		tracker.StartSession();
	}
	
	public void LogScreen(string screen)
	{
		tracker.LogScreen(screen);
	}
	
	public void LogEvent(string category, string action, string label, long value)
	{
		tracker.LogEvent(category, action, label, value);
	}
}
