/*
 * Stores save games as .sav files under the game's name and hands every stream, listing, existence
 * and delete call to PersistenceFileUtility. It supplies the file-name scheme the base class uses:
 * numbered names for ordinary saves, and per-user auto-save names with a .bak companion.
 */
using System.Collections.Generic;
using System;

using System.IO;

public class FileSystemGameData<T> : NamedStreamGameData<T> where T : class
{
	const string NAME = "FileSystemGameData";
	const string VERSION = "1.0";

	const string EXTENSION = ".sav";

	const string SEARCH_PATTERN = "*" + EXTENSION;

	/// <summary>
	/// For user "default_user" this gives "auto(default_user).sav", and the backup format gives
	/// "auto(default_user).sav.bak".
	/// </summary>
	const string AUTO_SAVE_FORMAT = "auto(" + "{0}" + ")" + EXTENSION;

	const string AUTO_SAVE_BACKUP_FORMAT = AUTO_SAVE_FORMAT + ".bak";

	public FileSystemGameData(string gameName, IDataFormatter formatter) 
		: base(gameName, formatter)
	{}

	#region implemented abstract members of NamedStreamGameData

	protected override bool TryGetSaveGameWriteStream(string identifier, out System.IO.Stream stream)
	{
		return PersistenceFileUtility.TryGetSaveGameWriteStream(gameName, identifier, out stream);
	}

	protected override bool TryGetSaveGameReadStream(string identifier, out System.IO.Stream stream)
	{
		return PersistenceFileUtility.TryGetSaveGameReadStream(gameName, identifier, out stream);
	}

	protected override bool TryGetSaveGameIdentifiers(out string[] identifiers)
	{
		return PersistenceFileUtility.TryGetSaveGameNames(gameName, SEARCH_PATTERN, out identifiers);
	}

	protected override bool DeleteSave(string identifier)
	{
		return PersistenceFileUtility.DeleteSave(gameName, identifier);
	}

	protected override bool Exists(string identifier)
	{
		return PersistenceFileUtility.SaveGameExists(gameName, identifier);
	}

	protected override string GetAutoSaveIdentifier(string user)
	{
		return string.Format(AUTO_SAVE_FORMAT, user);
	}

	protected override string GetAutoSaveBackupIdentifier(string user)
	{
		return string.Format(AUTO_SAVE_BACKUP_FORMAT, user);	
	}

	/// <summary>
	/// Picks the lowest free number padded to three digits: with 000.sav and 001.sav present it
	/// returns 002.sav, and past 999 the format just widens to 1000.sav.
	/// </summary>
	protected override string CreateIdentifier()
	{
		string[] existingSaves;

		if(!TryGetSaveGameIdentifiers(out existingSaves))
		{
			LogLoadFileNamesError();

			// If the existing names cannot be listed, falls back to a GUID plus .sav, which is not
			// checked against existing saves.
			return base.CreateIdentifier() + EXTENSION;
		}

		HashSet<string> existingSavesSet = new HashSet<string>(existingSaves);

		int attempt = 0;

		string identifier;

		do
		{
			identifier = string.Format("{0:000}{1}", attempt++, EXTENSION);
		}
		while(existingSavesSet.Contains(identifier));

		return identifier;
	}

	public override string Name { get { return NAME; } }
	public override string Version { get { return VERSION; } }

	#endregion
}
