// Stand-in for UnityEngine's Social API and the UnityEngine.SocialPlatforms interfaces it hands out
// (the Unity engine and the platform's game service are not available here). A plain in-memory
// service: sign-in succeeds unless the host says otherwise, and reported progress is kept for a test.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; }
		double percentCompleted { get; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		private class LocalUser : ILocalUser
		{
			public bool authenticated { get; set; }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = SignInAccepted;
				if (callback != null)
				{
					callback(authenticated);
				}
			}
		}

		private class Achievement : IAchievement
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }
		}

		private static LocalUser user = new LocalUser();

		static Social()
		{
			Host.Resetting += Reset;
		}

		// For the host: whether the service accepts a sign-in.
		public static bool SignInAccepted = true;
		// For a test: progress (percent) reported per achievement id, and how often the achievements UI was shown.
		public static readonly Dictionary<string, double> ReportedProgress = new Dictionary<string, double>();
		public static int AchievementsUIShown { get; private set; }

		public static ILocalUser localUser { get { return user; } }

		// Progress only rises, as on the service; fails while no user is signed in.
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool success = user.authenticated;
			if (success)
			{
				double old;
				ReportedProgress[achievementID] = ReportedProgress.TryGetValue(achievementID, out old) ? Math.Max(old, progress) : progress;
			}
			if (callback != null)
			{
				callback(success);
			}
		}

		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback(ReportedProgress.Select(p => (IAchievement)new Achievement { id = p.Key, percentCompleted = p.Value }).ToArray());
		}

		public static void ShowAchievementsUI() { AchievementsUIShown++; }

		private static void Reset()
		{
			user = new LocalUser();
			SignInAccepted = true;
			ReportedProgress.Clear();
			AchievementsUIShown = 0;
		}
	}
}
