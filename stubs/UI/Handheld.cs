// Stand-in for UnityEngine's Handheld movie playback, FullScreenMovieControlMode and
// FullScreenMovieScalingMode (the Unity engine and a device's movie player are not available here).
// As on a device, a full-screen movie holds the game: the Host runs no game frames while it plays
// (Host.MoviePlaying), so real time passes and game time does not.
namespace UnityEngine
{
	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

	public static class Handheld
	{
		// For the host: how many seconds a movie plays before it ends or the player cancels it (no movie
		// files are here; 0: it ends at once).
		public static float MovieSeconds;
		// For the host: the last movie played and how many were played.
		public static string LastMovie { get; private set; }
		public static int MoviesPlayed { get; private set; }

		static Handheld()
		{
			Host.Resetting += () =>
			{
				MovieSeconds = 0f;
				LastMovie = null;
				MoviesPlayed = 0;
			};
		}

		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			LastMovie = path;
			MoviesPlayed++;
			Host.MoviePlaying = MovieSeconds;
			return true;
		}
	}
}
