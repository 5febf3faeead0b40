/*
 * Backs the configuration with Unity's PlayerPrefs and turns every PlayerPrefs exception into a
 * logged false. Strings, ints and floats use the matching native PlayerPrefs calls rather than the
 * base class's text conversion, so bools, which the base class stores as ints, are native ints
 * too. Initialize writes the version key when it is missing and only warns on a mismatch.
 */
using System;

using UnityEngine;

public class PlayerPrefsConfiguration : Configuration
{
	const string NAME = "PlayerPrefsConfiguration";
	const string VERSION = "1.0";
	const string VERSION_KEY = "PlayerPrefsConfigurationVersion";

	public PlayerPrefsConfiguration(IDataFormatter formatter) 
		: base(formatter)
	{
	}

	public override string Name { get { return NAME; } }
	public override string Version { get { return VERSION; } }

	public override bool TryGetString(string key, out string value)
	{
		value = null;

		try
		{
			if(HasKey(key))
			{
				value = PlayerPrefs.GetString(key, value);

				return value != null;
			}
		}
		catch(Exception)
		{
			LogRetrieveError<string>(key);
		}

		return false;
	}

	public override bool TryGetInt(string key, out int value)
	{
		value = 0;

		try
		{
			// Without the HasKey check a missing key would return the default 0 and look like a
			// stored 0.
			if(HasKey(key))
			{
				value = PlayerPrefs.GetInt(key, value);

				return true;
			}
		}
		catch(Exception)
		{
			LogRetrieveError<int>(key);
		}

		return false;
	}

	public override bool TryGetFloat(string key, out float value)
	{
		value = 0.0f;

		try
		{
			if(HasKey(key))
			{
				value = PlayerPrefs.GetFloat(key, value);

				return true;
			}
		}
		catch(Exception)
		{
			LogRetrieveError<float>(key);
		}

		return false;
	}

	public override bool SetString(string key, string value)
	{	
		try
		{
			PlayerPrefs.SetString(key, value);

			return true;
		}
		catch(Exception)
		{
			LogAssignError<string>(key, value);
		}

		return false;
	}

	public override bool SetInt(string key, int value)
	{
		try
		{
			PlayerPrefs.SetInt(key, value);

			return true;
		}
		catch(Exception)
		{
			LogAssignError<int>(key, value);
		}

		return false;
	}

	public override bool SetFloat(string key, float value)
	{
		try
		{
			PlayerPrefs.SetFloat(key, value);

			return true;
		}
		catch(Exception)
		{
			LogAssignError<float>(key, value);
		}

		return false;
	}

	public override bool Initialize()
	{
		// The result of CheckVersion is not used, so a version mismatch is only logged and
		// Initialize still returns true.
		CheckVersion();

		return true;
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
		try
		{
			PlayerPrefs.Save();

			return true;
		}
		catch(Exception)
		{
			LogSaveError();
		}

		return false;
	}

	public override bool DeleteAll()
	{
		try
		{
			// Removes every PlayerPrefs key, including the version key and any keys not written
			// through this class.
			PlayerPrefs.DeleteAll();

			return true;
		}
		catch(Exception)
		{
			LogDeleteAllError();
		}

		return false;
	}

	public override bool DeleteKey(string key)
	{
		bool success = true;

		try
		{
			PlayerPrefs.DeleteKey(key);
		}
		catch(Exception)
		{
			success = false;
		}

		// Deletion counts as successful only if no exception was thrown and the key is gone
		// afterwards.
		if(!success || HasKey(key))
		{
			LogDeleteKeyError(key);

			return false;
		}

		return true;
	}

	public override bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}
}
