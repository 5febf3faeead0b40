/*
 * Drives FileSystemGameData with a binary formatter against real files under the data path.
 * SaveGames deletes the named folder first, so each test starts with no saves. One test covers
 * named saves per user, the latest one, loading, and deleting one or all of them. The other covers
 * the autosave and its backup.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class DataSaveTests : GameTest
{
	// Save games kept as files under persistentDataPath/name, started empty.
	static FileSystemGameData<string[]> SaveGames(string name)
	{
		// Files outlive a test run, so leftovers would add headers to the counts below.
		if (Directory.Exists(Path.Combine(DataPath, name)))
			Directory.Delete(Path.Combine(DataPath, name), true);
		FileSystemGameData<string[]> saves = new FileSystemGameData<string[]>(name, new BinaryDataFormatter());
		Assert.True(saves.Initialize());
		return saves;
	}

	[Fact]
	public void SavesAreListedPerUserAndTheLatestIsLoaded()
	{
		FileSystemGameData<string[]> saves = SaveGames("Saves");
		Assert.True(saves.Save("anna", "Morning", new[] { "W1 01" }));
		Assert.True(saves.Save("ben", "Dogs", new[] { "W3 03" }));
		Assert.True(saves.Save("anna", "Night", new[] { "W1 01", "W1 02" }));

		ISaveGameHeader[] anna = saves.GetHeaders("anna");
		Assert.Equal(2, anna.Length);
		// The latest header is the one saved last, here the second of this user's two saves.
		ISaveGameHeader latest = saves.GetLatestHeader("anna");
		Assert.Equal("Night", latest.Name);
		Assert.Equal(new[] { "W1 01", "W1 02" }, saves.GetLatestSave("anna"));

		string[] game;
		Assert.True(saves.TryLoad(anna[0], out game));
		// A successful TryLoad makes the loaded header the current one.
		Assert.Equal(anna[0].Name, saves.CurrentHeader.Name);
		Assert.True(saves.Delete(latest));
		Assert.False(saves.Exists(latest));
		Assert.False(saves.TryLoad(latest, out game));
		// Once the latest save is deleted, the earlier one becomes the latest.
		Assert.Equal("Morning", saves.GetLatestHeader("anna").Name);
		Assert.True(saves.DeleteAll("anna"));
		Assert.Empty(saves.GetHeaders("anna"));
		Assert.Null(saves.GetLatestSave("anna"));
		// DeleteAll removes only the given user's saves, and the other user's save stays.
		Assert.Single(saves.GetHeaders("ben"));
		Assert.Empty(Host.Exceptions);
	}

	// The autosave keeps the one before it as a backup, and loads from the backup when the autosave
	// itself cannot be read; a damaged file does not stop the list of saves.
	[Fact]
	public void ADamagedAutoSaveFallsBackToTheBackup()
	{
		FileSystemGameData<string[]> saves = SaveGames("AutoSaves");
		Assert.True(saves.AutoSave("anna", new[] { "W1 01" }));
		// The second autosave keeps the first as its backup.
		Assert.True(saves.AutoSave("anna", new[] { "W1 02" }));
		string[] game;
		Assert.True(saves.TryLoadAutoSave("anna", out game));
		Assert.Equal(new[] { "W1 02" }, game);

		// The autosave is overwritten with text the formatter cannot read, so loading has to fall
		// back to the backup's W1 01.
		File.WriteAllText(Path.Combine(DataPath, "AutoSaves", "auto(anna).sav"), "damaged");
		Assert.True(saves.TryLoadAutoSave("anna", out game));
		Assert.Equal(new[] { "W1 01" }, game);
		ISaveGameHeader header;
		Assert.True(saves.TryGetAutoSaveHeader("anna", out header));
		Assert.Equal("auto(anna).sav", header.Identifier);
		// Autosaves are not listed among the user's named saves.
		Assert.Empty(saves.GetHeaders("anna"));

		Assert.True(saves.DeleteAutoSave("anna"));
		// Loading fails after the delete, which shows the backup is gone too; otherwise it would
		// load W1 01.
		Assert.False(saves.TryLoadAutoSave("anna", out game));
		Assert.Empty(Host.Exceptions);
	}
}
