/// <summary>
/// Keeps configuration in an in-memory INI map of global keys that is loaded lazily from the game's
/// Config.cfg file and written back only when Save is called. The first read or write runs
/// Initialize, which parses the file if it can be opened and then records or checks the Version
/// key.
/// </summary>
public class FileSystemConfiguration : Configuration
{
	const string NAME = "FileSystemConfiguration";
	const string VERSION = "1.0";
	const string VERSION_KEY = "Version";

	const string CONFIG_FILE_NAME = "Config.cfg";

	bool initialized;

	INI ini;

	string gameName;

	public FileSystemConfiguration(string gameName, IDataFormatter formatter) 
		: base(formatter)
	{
		this.gameName = gameName;

		ini = new INI();

		initialized = false;
	}

	public override string Name { get { return NAME; } }
	public override string Version { get { return VERSION; } }

	public override bool TryGetString(string key, out string value)
	{
		value = null;

		if(!Initialize())
		{
			return false;
		}

		return ini.TryGetValue(key, out value);
	}

	public override bool SetString(string key, string value)
	{
		if(!Initialize())
		{
			return false;
		}

		return ini.SetKey(key, value);
	}

	public override bool Initialize()
	{
		if(initialized)
		{
			return true;
		}

		try
		{
			System.IO.Stream stream;

			if(PersistenceFileUtility.TryGetConfigReadStream(gameName, CONFIG_FILE_NAME, out stream))
			{
				using(System.IO.StreamReader reader = new System.IO.StreamReader(stream))
				{
					ini.ParseINI(reader);
				}
			}
		}
		catch(System.Exception)
		{
			LogLoadError();
		}

		// Set before CheckVersion because CheckVersion calls HasKey, TryGetString and SetString,
		// and the last two call Initialize again; without this they would recurse. Load failures
		// are logged but still mark the store initialized.
		initialized = true;

		CheckVersion();

		return initialized;
	}

	bool CheckVersion()
	{
		string storedVersion;

		if(HasKey(VERSION_KEY) && TryGetString(VERSION_KEY, out storedVersion))
		{
			if(storedVersion != Version)
			{
				LogVersionWarning(storedVersion);
				return false;
			}
		}
		else
		{
			SetString(VERSION_KEY, Version);
		}

		return true;
	}

	public override bool Save()
	{
		return PersistenceFileUtility.WriteConfig(gameName, CONFIG_FILE_NAME, ini.ToINIString());
	}

	public override bool DeleteAll()
	{
		// Clears the in-memory map as well as the file, so later reads find no keys.
		ini = new INI();
		return PersistenceFileUtility.DeleteConfig(gameName, CONFIG_FILE_NAME);
	}

	public override bool DeleteKey(string key)
	{
		return ini.Delete(key);
	}

	public override bool HasKey(string key)
	{
		return ini.HasKey(key);
	}
}
