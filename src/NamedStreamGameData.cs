/*
 * Keeps save games as named streams, each holding a serialized header followed by the game;
 * subclasses supply stream access, listing, deleting and the names of a user's autosave and its
 * backup. Write serializes the header and then the game, and TryRead reads them back in that
 * order, skipping the game for header-only lookups. An autosave first copies the current autosave
 * under the backup name and then overwrites it, and loading the autosave falls back to that
 * backup. A successful save or full load updates CurrentHeader and CurrentGame.
 */
using System.Collections.Generic;

using System.IO;

// Game data kept as named streams: each save is one stream holding its header, then the game.
public abstract class NamedStreamGameData<T> : GameData<T> where T : class
{
	public NamedStreamGameData(string gameName, IDataFormatter formatter)
		: base(gameName, formatter)
	{}

	protected abstract bool TryGetSaveGameWriteStream(string identifier, out Stream stream);
	protected abstract bool TryGetSaveGameReadStream(string identifier, out Stream stream);
	protected abstract bool TryGetSaveGameIdentifiers(out string[] identifiers);
	protected abstract bool DeleteSave(string identifier);
	protected abstract bool Exists(string identifier);
	protected abstract string GetAutoSaveIdentifier(string user);
	protected abstract string GetAutoSaveBackupIdentifier(string user);

	/// <summary>
	/// Only checks that the identifiers can be listed; the list itself is discarded.
	/// </summary>
	public override bool Initialize()
	{
		string[] identifiers;

		if(!TryGetSaveGameIdentifiers(out identifiers))
		{
			LogLoadFileNamesError();
			return false;
		}

		return true;
	}

	protected override bool SaveOverwrite(SaveGameHeader header, T game)
	{
		if(!Write(header.Identifier, header, game))
		{
			LogSaveError();
			return false;
		}

		CurrentHeader = header;
		CurrentGame = game;

		return true;
	}

	public override bool AutoSave(string user, string name, string description, T game)
	{
		string identifier = GetAutoSaveIdentifier(user);

		ISaveGameHeader previousHeader;
		T previousGame;

		// A failed backup write is only logged and the overwrite still goes ahead; with no
		// readable autosave, no copy is made and the older backup is kept.
		if(TryRead(identifier, identifier, true, out previousHeader, out previousGame) && !Write(GetAutoSaveBackupIdentifier(user), previousHeader, previousGame))
		{
			LogSaveError();
		}

		return SaveOverwrite(new SaveGameHeader(identifier, name, gameName, user, Version, description), game);
	}

	public override bool TryLoad(ISaveGameHeader header, out T value)
	{
		ISaveGameHeader loadedHeader;

		if(!TryRead(header.Identifier, header.Identifier, true, out loadedHeader, out value))
		{
			return false;
		}

		CurrentHeader = loadedHeader;
		CurrentGame = value;

		return true;
	}

	public override bool TryLoadAutoSave(string user, out T value)
	{
		string identifier = GetAutoSaveIdentifier(user);

		ISaveGameHeader header;

		// The backup holds a copy of the autosave's header, whose Identifier is the autosave name,
		// so that name is what the header is checked against.
		if(!TryRead(identifier, identifier, true, out header, out value) && !TryRead(GetAutoSaveBackupIdentifier(user), identifier, true, out header, out value))
		{
			LogLoadError(identifier);
			return false;
		}

		CurrentHeader = header;
		CurrentGame = value;

		return true;
	}

	public override bool TryGetAutoSaveHeader(string user, out ISaveGameHeader header)
	{
		string identifier = GetAutoSaveIdentifier(user);

		T game;

		// Reads the header only, so game stays null.
		if(!TryRead(identifier, identifier, false, out header, out game) && !TryRead(GetAutoSaveBackupIdentifier(user), identifier, false, out header, out game))
		{
			LogLoadHeaderError();
			return false;
		}

		return true;
	}

	public override ISaveGameHeader[] GetHeaders(string user)
	{
		List<ISaveGameHeader> headers = new List<ISaveGameHeader>();

		string[] identifiers;

		if(!TryGetSaveGameIdentifiers(out identifiers))
		{
			LogLoadFileNamesError();
			return headers.ToArray();
		}

		foreach(string identifier in identifiers)
		{
			ISaveGameHeader header;
			T game;

			// Unreadable entries are logged and skipped, and only headers whose User matches are
			// returned.
			if(!TryRead(identifier, identifier, false, out header, out game))
			{
				LogLoadHeaderError();
			}
			else if(header.User == user)
			{
				headers.Add(header);
			}
		}

		return headers.ToArray();
	}

	public override bool Exists(ISaveGameHeader header)
	{
		return Exists(header.Identifier);
	}

	public override bool Delete(ISaveGameHeader header)
	{
		return DeleteSave(header.Identifier);
	}

	public override bool DeleteAll(string user)
	{
		bool success = true;

		foreach(ISaveGameHeader header in GetHeaders(user))
		{
			// &= lets every delete be attempted after a failure, and success still records that
			// failure.
			success &= Delete(header);
		}

		// DeleteAutoSave is the left operand, so it runs even when an earlier delete failed.
		return DeleteAutoSave(user) && success;
	}

	public override bool DeleteAutoSave(string user)
	{
		bool success = true;

		foreach(string identifier in new string[] { GetAutoSaveIdentifier(user), GetAutoSaveBackupIdentifier(user) })
		{
			// A missing autosave or backup is skipped rather than counted as a failed delete.
			if(Exists(identifier))
			{
				success &= DeleteSave(identifier);
			}
		}

		return success;
	}

	bool Write(string identifier, ISaveGameHeader header, T game)
	{
		Stream stream;

		if(!TryGetSaveGameWriteStream(identifier, out stream))
		{
			return false;
		}

		// The stream is disposed even if serialization fails or throws.
		using(stream)
		{
			// If the header fails, the game is not written, and the stream may be left holding
			// only part of the data.
			return formatter.Serialize(stream, header) && formatter.Serialize(stream, game);
		}
	}

	// Reads the header (and the game if readGame) of the stream named name, which should hold the save identifier.
	bool TryRead(string name, string identifier, bool readGame, out ISaveGameHeader header, out T game)
	{
		header = null;
		game = null;

		Stream stream;

		if(!TryGetSaveGameReadStream(name, out stream))
		{
			return false;
		}

		using(stream)
		{
			if(!formatter.TryDeserialize(stream, out header) || (readGame && !formatter.TryDeserialize(stream, out game)))
			{
				return false;
			}
		}

		// A mismatch only logs a warning, and the data read is still returned.
		if(header.Identifier != identifier)
		{
			LogHeaderIdentifierMismatchWarning(identifier, header.Identifier);
		}

		if(header.Version != Version)
		{
			LogVersionWarning(header);
		}

		return true;
	}

	protected void LogLoadFileNamesError()
	{
		LogError("Could not load file names");
	}
}
