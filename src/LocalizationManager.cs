/*
 * Every text array is ordered by language index, and LanguageCount is the length of the Language
 * entry. The current language is read from the persisted configuration on each access rather than
 * cached. The system-language default applies until a value is stored. Setting the language stores
 * it and notifies listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts in every language it ships: English (0) and German (1). The chosen language is
/// kept in the configuration; it defaults to German on a German system, else English.
/// </summary>
public static class LocalizationManager {
	private const string LANGUAGE_KEY = "Language";

	/// <summary>
	/// Each array holds one text per language, in the same order as the Language entry. A lookup
	/// for a language past the end of a shorter array throws.
	/// </summary>
	private static readonly Dictionary<string, string[]> STRINGS = new Dictionary<string, string[]> {
		{ "Language", new [] { "English", "Deutsch" } },
		{ "MenuPlay", new [] { "Play", "Spielen" } },
		{ "MenuCredits", new [] { "Credits", "Mitwirkende" } },
		{ "MenuOptions", new [] { "Options", "Optionen" } },
		{ "MenuExit", new [] { "Exit", "Beenden" } },
		{ "MenuControlScheme", new [] { "Choose your controls", "Wähle deine Steuerung" } },
		{ "MenuIndexFingerControl", new [] { "Tap where you want to go", "Tippe dorthin, wo du hinwillst" } },
		{ "MenuOr", new [] { "or", "oder" } },
		{ "MenuOnscreenControl", new [] { "Use the on-screen controller", "Benutze den Bildschirm-Controller" } },
		{ "MenuControlSchemeChangeLater", new [] { "You can change this later in the options.", "Du kannst das später in den Optionen ändern." } },
		{ "MenuShowControls", new [] { "Show controls", "Steuerung anzeigen" } },
		{ "MenuControls", new [] { "Controls", "Steuerung" } },
		{ "MenuAntialiasing", new [] { "Anti-aliasing", "Kantenglättung" } },
		{ "MenuAAWarning", new [] { "Anti-aliasing changes take effect after a restart.", "Die Kantenglättung ändert sich nach einem Neustart." } },
		{ "MenuImageEffects", new [] { "Image effects", "Bildeffekte" } },
		{ "MenuResolution", new [] { "Resolution", "Auflösung" } },
		{ "MenuFullScreen", new [] { "Full screen", "Vollbild" } },
		{ "MenuVSync", new [] { "Vertical sync", "Vertikale Synchronisation" } },
		{ "MenuVirtualController", new [] { "On-screen controller", "Bildschirm-Controller" } },
		{ "MenuLanguage", new [] { "Language", "Sprache" } },
		{ "Low", new [] { "Low", "Niedrig" } },
		{ "Medium", new [] { "Medium", "Mittel" } },
		{ "Full", new [] { "Full", "Voll" } },
		{ "Off", new [] { "Off", "Aus" } },
		{ "On", new [] { "On", "An" } },
		{ "LoadSkip", new [] { "Skip", "Überspringen" } },
		{ "LoadRestart", new [] { "Restart", "Neu starten" } },
	};

	/// <summary>
	/// Raised with the new language index when the language changes.
	/// </summary>
	public static event Action<int> OnLanguageChanged;

	public static int LanguageCount {
		// Derived from the Language entry, so adding a language means adding a text to every
		// entry, starting with that one.
		get { return STRINGS["Language"].Length; }
	}

	public static int Language {
		// Nothing is written until the setter runs, so with no stored value a German system gets 1
		// and any other system gets 0.
		get { return PersistenceManager.Configuration.GetInt(LANGUAGE_KEY, Application.systemLanguage == SystemLanguage.German ? 1 : 0); }
		set {
			// Setting the current value, even the unstored default, writes nothing and raises no
			// event.
			if (value == Language) {
				return;
			}
			PersistenceManager.Configuration.SetInt(LANGUAGE_KEY, value);
			// The event is raised only after the value is stored, so handlers that read Language
			// see the new index.
			if (OnLanguageChanged != null) {
				OnLanguageChanged(value);
			}
		}
	}

	public static string GetStringResource(string key) {
		// Reads the configuration on every call, so texts follow a language change at once.
		return GetStringResource(key, Language);
	}

	/// <summary>
	/// A key without a text is returned as it is.
	/// </summary>
	public static string GetStringResource(string key, int languageIndex) {
		string[] texts;
		// A language index outside 0 to LanguageCount minus 1 throws IndexOutOfRangeException for
		// a known key.
		return STRINGS.TryGetValue(key, out texts) ? texts[languageIndex] : key;
	}
}
