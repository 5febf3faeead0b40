/*
 * Maps config files and save games to files named by file name or identifier under
 * Application.persistentDataPath/gameName. File system exceptions become false results. Reads open
 * existing files read-only, and writes create the directory and replace any existing file. The
 * caller owns and must dispose any stream returned.
 */
using System;
using System.IO;
using System.Linq;

using UnityEngine;

public static class PersistenceFileUtility
{
	static string GetPath(string gameName, string fileName)
	{
		return Path.Combine(Path.Combine(Application.persistentDataPath, gameName), fileName);
	}

	static bool TryOpen(string path, FileMode mode, out Stream stream)
	{
		try
		{
			if(mode == FileMode.Create)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(path));
			}

			// Only Open and Create are passed here, so any mode other than Open gets write access.
			stream = new FileStream(path, mode, mode == FileMode.Open ? FileAccess.Read : FileAccess.Write);
			return true;
		}
		catch(Exception)
		{
			stream = null;
			return false;
		}
	}

	static bool TryDelete(string path)
	{
		try
		{
			File.Delete(path);
			return true;
		}
		catch(Exception)
		{
			return false;
		}
	}

	public static bool TryGetConfigReadStream(string gameName, string fileName, out Stream stream)
	{
		return TryOpen(GetPath(gameName, fileName), FileMode.Open, out stream);
	}

	public static bool WriteConfig(string gameName, string fileName, string text)
	{
		Stream stream;

		if(!TryOpen(GetPath(gameName, fileName), FileMode.Create, out stream))
		{
			return false;
		}

		// Disposing the writer also closes the file stream.
		using(StreamWriter writer = new StreamWriter(stream))
		{
			writer.Write(text);
		}

		return true;
	}

	public static bool DeleteConfig(string gameName, string fileName)
	{
		return TryDelete(GetPath(gameName, fileName));
	}

	public static bool TryGetSaveGameWriteStream(string gameName, string identifier, out Stream stream)
	{
		return TryOpen(GetPath(gameName, identifier), FileMode.Create, out stream);
	}

	public static bool TryGetSaveGameReadStream(string gameName, string identifier, out Stream stream)
	{
		return TryOpen(GetPath(gameName, identifier), FileMode.Open, out stream);
	}

	public static bool TryGetSaveGameNames(string gameName, string searchPattern, out string[] names)
	{
		// Combining with an empty file name yields the game directory itself.
		string directory = GetPath(gameName, string.Empty);

		try
		{
			// A missing directory is not a failure and gives an empty array; names are returned
			// without their directory.
			names = Directory.Exists(directory) ? Directory.GetFiles(directory, searchPattern).Select(Path.GetFileName).ToArray() : new string[0];
			return true;
		}
		catch(Exception)
		{
			names = null;
			return false;
		}
	}

	public static bool DeleteSave(string gameName, string identifier)
	{
		return TryDelete(GetPath(gameName, identifier));
	}

	public static bool SaveGameExists(string gameName, string identifier)
	{
		return File.Exists(GetPath(gameName, identifier));
	}
}
