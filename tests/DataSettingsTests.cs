/*
 * Checks settings across a simulated restart and on hand-edited files. Restart resets the host and
 * points it at the same data path, so a fresh configuration reads what the previous one saved. The
 * file-based and PlayerPrefs configurations are each written, restarted and read back. A
 * hand-edited Config.cfg is parsed for what can be read, and INI is round-tripped through its own
 * output.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class DataSettingsTests : GameTest
{
	const string GAME = "Game";	// PersistenceManager's game: the folder Config.cfg lives in

	// The engine starts over: a new process reads what the last one saved.
	static void Restart()
	{
		Host.Reset();
		// Without this the reset host would look for saved settings somewhere else.
		Application.SetPersistentDataPath(DataPath);
	}

	static SaveGameHeader Header()
	{
		return new SaveGameHeader("001.sav", "Night", GAME, "anna", "1.0", "World 2");
	}

	[Fact]
	public void SettingsSavedThroughTheGameAreReadBackAfterARestart()
	{
		// The language is remembered, so the finally block can put the game back as it was.
		int language = LocalizationManager.Language;
		try
		{
			// 1 - language always differs from the current value when that value is 0 or 1, so the
			// read-back cannot pass by chance.
			LocalizationManager.Language = 1 - language;
			PersistenceManager.Configuration.Set("LastSave", Header());
			Assert.True(PersistenceManager.Configuration.Save());
			Restart();

			Configuration restarted = new FileSystemConfiguration(GAME, new BinaryDataFormatter());
			Assert.True(restarted.Initialize());
			Assert.Equal(1 - language, restarted.GetInt("Language", -1));
			Assert.Equal("World 2", restarted.Get<SaveGameHeader>("LastSave").Description);
			// The test never sets Version, so its value comes from what
			// PersistenceManager.Configuration saved.
			Assert.Equal("1.0", restarted.GetString("Version"));
		}
		finally
		{
			LocalizationManager.Language = language;
			PersistenceManager.Configuration.DeleteKey("LastSave");
			PersistenceManager.Configuration.Save();
		}
	}

	[Fact]
	public void PlayerPrefsSettingsAreReadBackAfterARestart()
	{
		Configuration prefs = new PlayerPrefsConfiguration(new BinaryDataFormatter());
		// Clears prefs left by earlier runs before anything is read.
		Assert.True(prefs.DeleteAll());
		Assert.True(prefs.Initialize());
		prefs.SetFloat("Volume", -0.25f);
		prefs.SetBool(InitializeGame.AUDIO_KEY, false);
		prefs.SetString("ZoomOut", "page up");
		prefs.Set("LastSave", Header());
		Assert.True(prefs.Save());
		Restart();

		Configuration restarted = new PlayerPrefsConfiguration(new BinaryDataFormatter());
		Assert.True(restarted.Initialize());
		Assert.Equal(-0.25f, restarted.GetFloat("Volume"));
		Assert.False(restarted.GetBool(InitializeGame.AUDIO_KEY, true));
		Assert.Equal("page up", restarted.GetString("ZoomOut"));
		Assert.Equal("Night", restarted.Get<SaveGameHeader>("LastSave").Name);
		Assert.True(restarted.DeleteKey("ZoomOut"));
		// After DeleteKey the caller's default is returned.
		Assert.Equal("page down", restarted.GetString("ZoomOut", "page down"));
	}

	// Config.cfg is meant to be edited by hand: comments, sections and lines it cannot read are passed
	// over, damaged values fall back to the caller's default, and the game goes on.
	[Fact]
	public void AHandEditedOrDamagedConfigFileKeepsWhatItCanRead()
	{
		Directory.CreateDirectory(Path.Combine(DataPath, "Edited"));
		File.WriteAllText(Path.Combine(DataPath, "Edited", "Config.cfg"), "; edited by hand\n\n  Debug = 1   # logging\n" +
			"Up=page up\nPause = \"p\"\nLastSave = AAEAAAD/////AQAAAA==\n\u0001\u00ff junk\n[Keys]\nDown = x\n");

		Configuration config = new FileSystemConfiguration("Edited", new BinaryDataFormatter());
		Assert.True(config.Initialize());
		// "1" reads as true, and the trailing "# logging" and the spaces around it are not part of
		// the value.
		Assert.True(config.GetBool("Debug"));
		Assert.Equal("page up", config.GetString("Up"));
		// The quotes are kept as part of the value, not stripped.
		Assert.Equal("\"p\"", config.GetString("Pause", "p"));
		// Down sits under [Keys], so a lookup with no section falls back to the default.
		Assert.Equal("s", config.GetString("Down", "s"));
		// A value that does not deserialize as a header gives null rather than throwing.
		Assert.Null(config.Get<SaveGameHeader>("LastSave"));
		// A value holding a newline cannot be written on one line, so SetString refuses it.
		Assert.False(config.SetString("Up", "page\nup"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void IniWritesSectionsItReadsBack()
	{
		INI ini = new INI();
		// The spaces in "[ Pad ]" are trimmed, so the section reads back as Pad.
		ini.ParseINI("Volume = 0.5\n[Keys]\nUp = page up\n[ Pad ]\nJump = Action1\n");
		Assert.Equal("page up", ini.Get("Up", "Keys"));
		// Keys inside a section are not found without naming that section.
		Assert.Null(ini.Get("Up"));
		Assert.True(ini.SetKey("Down", "s", "Keys"));
		Assert.True(ini.SetKey("Player_2", "-1"));	// key names with digits and values of any first character
		// A key name containing a space is refused.
		Assert.False(ini.SetKey("Zoom In", "x"));

		INI reread = new INI();
		// Parsing ToINIString's output must give back every key, sections included.
		reread.ParseINI(ini.ToINIString());
		Assert.Equal("0.5", reread.Get("Volume"));
		Assert.Equal("s", reread.Get("Down", "Keys"));
		Assert.Equal("Action1", reread.Get("Jump", "Pad"));
		Assert.Equal("-1", reread.Get("Player_2"));
		Assert.True(reread.Delete("Volume"));
		Assert.False(reread.HasKey("Volume"));
	}
}
