public static class PersistenceManager
{
	const string GAME_NAME = "Game";

	static Configuration configuration;

	public static Configuration Configuration
	{
		get
		{
			if(configuration == null)
			{
				// The file store: Log.Debug's "Debug" switch and the settings are meant to be edited by hand in Config.cfg.
				configuration = new FileSystemConfiguration(GAME_NAME, new BinaryDataFormatter());
				configuration.Initialize();
			}

			return configuration;
		}
	}
}
