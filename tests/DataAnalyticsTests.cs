/*
 * Checks how errors reach Flurry and the string helpers they pass through. StartFlurryLogger loads
 * a scene, adds a FlurryLogger and runs one frame so it starts and sends its System event first.
 * Later events are read from the same list that FlurryAnalytics fills. DataEncoding is tested
 * directly on log lines and stack traces.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DataAnalyticsTests : GameTest
{
	static List<FlurryAnalytics.LoggedEvent> StartFlurryLogger()
	{
		Load(SceneManager.SERIAL_KEY_SCENE);
		new GameObject("Flurry", typeof(FlurryLogger));
		Host.Frame();
		// The returned list is live, so logs made after this call show up in it.
		return FlurryAnalytics.Instance().Events;
	}

	[Fact]
	public void FlurryLoggerReportsTheSystemAndLoggedErrors()
	{
		List<FlurryAnalytics.LoggedEvent> events = StartFlurryLogger();
		Assert.Equal("System", events[0].Id);
		Assert.Contains("OperatingSystem:Android OS 4.4.2 / API-19", events[0].Parameters);

		// An ordinary log is not sent, so the count of 2 is the System event plus the error, which
		// is sent once although it is logged twice.
		Debug.Log("[QualityManager] Saved");
		for (int i = 0; i < 2; i++)
			Debug.LogError("[QualityManager] Could not save: disk full");	// the same error is sent once
		Assert.Equal(2, events.Count);
		Assert.Equal("Error", events[1].Id);
		// The colon in the message comes back as '|', which keeps ':' free to separate each
		// parameter's name from its value.
		Assert.Equal(new[] { "Name:QualityManager", "ErrorClass:UnityError", "Scene:Serial Key", "Message:Could not save| disk full" },
			events[1].Parameters[0..4]);
		Assert.StartsWith("Stack:", events[1].Parameters[4]);
		Assert.Empty(Host.Exceptions);
	}

	// An exception is its own error class; after a hundred different logs nothing more is sent.
	[Fact]
	public void FlurryLoggerClassifiesExceptionsAndStopsAfterAHundredLogs()
	{
		List<FlurryAnalytics.LoggedEvent> events = StartFlurryLogger();
		Debug.LogException(new InvalidOperationException("No match found."));
		Assert.Equal(new[] { "Name:InvalidOperationException", "ErrorClass:UnityException" }, events[1].Parameters[0..2]);
		for (int i = 0; i < 120; i++)
			Debug.LogError("Error " + i);
		// 101 is the System event plus 100 errors: the exception and the first 99 of the 120
		// logged errors.
		Assert.Equal(101, events.Count);
	}

	[Theory]
	[InlineData("[INI] Could not parse \"x\"", "INI", "Could not parse \"x\"")]
	[InlineData("NullReferenceException: Object reference not set", "NullReferenceException", "Object reference not set")]
	[InlineData("Multiple Quality Managers in scene.", "Multiple Quality Managers in scene.", "")]
	[InlineData("[unclosed name", "[unclosed name", "")]
	public void LogLinesSplitIntoNameAndMessage(string log, string name, string message)
	{
		// A bracketed prefix or a "Type: message" line is split in two; a line with no such
		// prefix, or an unclosed bracket, is kept whole as the name with an empty message.
		Assert.Equal(new KeyValuePair<string, string>(name, message), DataEncoding.SplitLog(log));
	}

	[Fact]
	public void StackTracesKeepOneMethodPerFrameWithinFlurrysLimit()
	{
		// Each frame keeps only Type:Method; arguments and "(at …)" locations are dropped, and the
		// frames are joined with ';'.
		Assert.Equal("UnityEngine.Debug:LogError;QualityManager:WriteSave",
			DataEncoding.MinifyStackTrace("UnityEngine.Debug:LogError(Object)\nQualityManager:WriteSave() (at Assets/Scripts/QualityManager.cs:216)\n"));
		Assert.Equal(255, DataEncoding.MinifyStackTrace(new string('a', 300)).Length);
	}
}
