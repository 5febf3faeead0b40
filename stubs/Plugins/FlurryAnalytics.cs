// Stand-in for the Flurry analytics plug-in (FlurryAnalytics). Nothing is sent: what the game reports
// is logged through Debug.Log and kept for a test.
using System.Collections.Generic;
using UnityEngine;

public class FlurryAnalytics
{
	public class LoggedEvent
	{
		public string Id;
		public string[] Parameters;
		public bool Timed;
	}

	private static FlurryAnalytics instance;

	static FlurryAnalytics()
	{
		Host.Resetting += () => instance = null;
	}

	public static FlurryAnalytics Instance() { return instance ?? (instance = new FlurryAnalytics()); }

	// For a test: what was reported.
	public string UserId { get; private set; }
	public int Pageviews { get; private set; }
	public readonly List<LoggedEvent> Events = new List<LoggedEvent>();

	public void SetUserId(string userId)
	{
		UserId = userId;
		Debug.Log("Flurry user id: " + userId);
	}

	public void LogPageview()
	{
		Pageviews++;
		Debug.Log("Flurry pageview");
	}

	public void LogEvent(string eventId, string[] parameters, bool timed)
	{
		Events.Add(new LoggedEvent { Id = eventId, Parameters = parameters, Timed = timed });
		Debug.Log("Flurry event: " + eventId + " " + string.Join(", ", parameters));
	}
}
