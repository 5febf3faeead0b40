/*
 * Checks the achievement code from outside, through the progress the host's Social records per
 * identifier. One test signs in through the init scene and retries a level, one seeds earlier
 * progress before connecting, one drives the logging platform, and one checks that achievement
 * types and identifiers map both ways.
 */
using System.Collections.Generic;
using Assets.Scripts.Achievements;
using UnityEngine;
using Xunit;

public class DataAchievementTests : GameTest
{
	/// <summary>
	/// Computed once, so every test reads ReportedProgress under the same key the game reports
	/// under.
	/// </summary>
	static readonly string NEVER_GIVE_UP = AchievementUtility.ToIdentifier(AchievementType.NeverGiveUp);

	[Fact]
	public void RetryingALevelRaisesNeverGiveUpOnTheSignedInService()
	{
		Load(Scenes.INIT_ACHIEVEMENTS);
		// Two frames let the init scene finish signing in before authenticated is checked.
		Host.Run(2);
		Assert.True(Social.localUser.authenticated);
		Load(SceneManager.Levels[0].Scene);

		Object.FindObjectOfType<IngameMenu>().Retry();	// the retry menu's Retry button
		Host.Run(2);
		Assert.Equal(SceneManager.Levels[0].Scene, Application.loadedLevelName);
		// A single retry reports 4.0; the next test's 50 becoming 54 shows each retry adds 4.
		Assert.Equal(4.0, Social.ReportedProgress[NEVER_GIVE_UP], 3);
		Assert.Empty(Host.Exceptions);
	}

	// Progress the service kept from earlier sessions is loaded at sign-in and counted on from; while
	// the sign-in is refused nothing reaches the service.
	[Theory]
	[InlineData(true, 54.0)]
	[InlineData(false, 50.0)]
	public void RetryProgressCountsOnFromTheServiceAtSignIn(bool signIn, double reported)
	{
		// Seeded before ConnectUser, so a connect that succeeds loads 50 and the retry gives 54; a
		// refused sign-in leaves the 50 untouched.
		Social.ReportedProgress[NEVER_GIVE_UP] = 50.0;
		Social.SignInAccepted = signIn;
		AchievementManager.Instance.ConnectUser();
		AchievementUnlocker.IncreaseRetryAmount();
		Assert.Equal(reported, Social.ReportedProgress[NEVER_GIVE_UP], 3);
		Assert.Equal(signIn, AchievementManager.Instance.IsConnected());
	}

	[Fact]
	public void TheLoggerPlatformLogsWhatItIsAsked()
	{
		List<string> logged = new List<string>();
		Application.RegisterLogCallback((log, stack, type) => logged.Add(log));
		IAchievementPlatform platform = new LogAchievements();
		bool granted = false;
		// Restored in the finally block, so a failing assert cannot leave later tests in a debug
		// build.
		Debug.isDebugBuild = true;	// Log.Debug writes in a debug build
		try
		{
			platform.Initialize();
			Assert.False(platform.IsConnected());
			platform.ConnectUser();
			platform.GrantAchievement(AchievementType.NoTimeToExplain, success => granted = success);
		}
		finally
		{
			Debug.isDebugBuild = false;
		}
		Assert.True(platform.IsConnected());
		Assert.True(granted);
		Assert.Contains("[LogAchievements] GrantAchievement NoTimeToExplain", logged);
	}

	[Theory]
	[InlineData(AchievementType.NoTimeToExplain)]
	[InlineData(AchievementType.NowYouAreThinkingWith)]
	[InlineData(AchievementType.NeverGiveUp)]
	public void AchievementIdentifiersMapBothWays(AchievementType type)
	{
		string identifier = AchievementUtility.ToIdentifier(type);
		Assert.Equal(type, AchievementUtility.ToAchievementType(identifier));
		// AchievementProgress keeps the identifier it was built with.
		Assert.Equal(identifier, new AchievementProgress(identifier, 20f).AchievementIdentifer);
	}
}
