/*
 * Builds and runs an options screen. Awake picks the settings list, builds the localized value
 * strings, creates one row per setting and wires controller navigation. Start hides the screen
 * after its first frame. FadeIn reloads the live values and fades every child Text and Image in.
 * The back, save and controls events fade out and run an action once alpha reaches zero. Saving
 * pushes each row's selection to QualityManager, Screen, ControllerHandler or LocalizationManager
 * and persists the configuration.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OptionsMenu : MonoBehaviour {
	public MainMenuGUI mainMenu;
	public ControllerMenu controllerMenu;
	public float fadeTime;
	public GameObject optionsSettingPrefab;
	public GameObject mobileOptionsSettingPrefab;
	public GameObject optionsButtonPrefab;
	public GameObject subTextPrefab;
	public GameObject mobileSubTextPrefab;
	public GameObject verticalSpacePrefab;
	private Option[] optionsSettings;
	private Text requiresRestart;

	/// <summary>
	/// Row order: optionsSettings[i] belongs to SETTINGS[i], and LoadSettings and SaveSettings rely
	/// on that pairing. The first entry's row also supplies languageObject, the default selection.
	/// </summary>
	private Setting[] SETTINGS = {
		Setting.Language,
		Setting.ImageEffects,
		Setting.RestartAntialiasing,
		Setting.MobileResolution,
		Setting.VirtualController,
	};

	/// <summary>
	/// The single ImageEffects setting switches all of these on or off together.
	/// </summary>
	private ImageEffect[] IMAGE_EFFECTS = { ImageEffect.Vignette, ImageEffect.Bloom, ImageEffect.ColorCorrectionCurves };

	private static Resolution[] screenResolutions;
	private static string[] resolutions;
	private static string[] languages;
	/// <summary>
	/// Rows that are missing become flexible height on the spacer. Five settings give 0, and three
	/// would give 2, so the layout keeps its size.
	/// </summary>
	private const int MAX_SETTINGS = 5;

	private Transform optionsFields;

	private LinkedList<Fadeable> fadeables;
	private float currentAlpha = 0f, targetAlpha = 0f;
	private bool isFading = false;
	/// <summary>
	/// Runs once when a fade reaches its target and is then cleared.
	/// </summary>
	private Action fadeAction = null;

	private Button okButton, backButton;

	/// <summary>
	/// Every value string of every shown setting, flattened and handed to each row through
	/// SetAllowedValues.
	/// </summary>
	private string[] allowedValues;

	/// <summary>
	/// Indexed by the numeric value of Setting, like SETTING_LABELS, so both arrays must keep the
	/// enum's order.
	/// </summary>
	private static string[][] settingValues;
	private enum Setting {
		Antialiasing,
		RestartAntialiasing,
		ImageEffects,
		Resolution,
		MobileResolution,
		FullScreen,
		VerticalSync,
		VirtualController,
		ShowControls,
		Language
	}
	
	/// <summary>
	/// Both antialiasing variants share one label, and so do both resolution variants.
	/// </summary>
	private static readonly string[] SETTING_LABELS = { "MenuAntialiasing", "MenuAntialiasing", "MenuImageEffects", "MenuResolution", "MenuResolution", "MenuFullScreen", "MenuVSync", "MenuVirtualController", "MenuControls", "MenuLanguage" }; 
	
	private enum ImageEffect {
		Vignette,
		ColorCorrectionCurves,
		Bloom,
	}
	
	private GameObject languageObject;
	/// <summary>
	/// Wraps a Text or an Image so the fade can set alpha on either. If both are given, Transform
	/// comes from the image.
	/// </summary>
	private class Fadeable {
		private Text text;
		private Image image;
		
		public Fadeable(Text text) : this(text, null) { }
		public Fadeable(Image image) : this(null, image) { }
		
		public Fadeable(Text text, Image image) {
			this.text = text;
			this.image = image;
			
			if (text != null) Transform = text.transform;
			if (image != null) Transform = image.transform;
		}
		
		public Transform Transform { get; private set; }
		public void SetAlpha(float alpha) {
			if (text != null) text.color = text.color.ReplaceA(alpha);
			if (image != null) image.color = image.color.ReplaceA(alpha);
		}
	}
	
	void Awake() {
		if (GlobalVariables.isAndroidTV) {
			// Android TV shows the controls button in place of the virtual controller toggle.
			SETTINGS = new Setting[] { Setting.Language, Setting.ImageEffects, Setting.RestartAntialiasing, Setting.MobileResolution, Setting.ShowControls };
		}

		// These must be built before SetSettingsValues, which places the resolutions and languages
		// arrays into settingValues.
		languages = GetLanguages();
		screenResolutions = Screen.resolutions;
		resolutions = GetResolutions(screenResolutions);
		Transform container = GetComponent<Transform>();
		
		// Removed again in OnDestroy.
		LocalizationManager.OnLanguageChanged += LanguageChanged;
		
		optionsFields = container.Find("Options Container/Options Fields");
		okButton = container.Find("OKButton").GetComponent<Button>();
		backButton = container.Find("BackButton").GetComponent<Button>();

		// Order matters: values must exist before the rows are filled. SetFadeables must run after
		// AddOptions so the new rows' Text and Image parts fade too. The menu then starts fully
		// transparent.
		SetSettingsValues();
		allowedValues = GetAllValues();
		AddOptions();
		SetOptionsText();
		SetFadeables();
		SetAlpha(0f);
	}
	
	/// <summary>
	/// Rebuilds only the localized strings and relabels the existing rows. Selections stay as they
	/// are.
	/// </summary>
	private void LanguageChanged(int language) {
		SetSettingsValues();
		allowedValues = GetAllValues();
		SetOptionsText();
	}

	/// <summary>
	/// Hides the menu once its first frame has ended. It stays inactive until FadeIn turns it back
	/// on.
	/// </summary>
	private System.Collections.IEnumerator Start() {
		yield return new WaitForEndOfFrame();
		gameObject.SetActive(false);
	}
	
	private void SetFadeables() {
		fadeables = new LinkedList<Fadeable>();
		// Collects the components once, and GetComponentsInChildren skips inactive children by
		// default.
		Text[] texts = GetComponentsInChildren<Text>();
		foreach (Text text in texts) {
			fadeables.AddLast(new Fadeable(text));
		}
		Image[] images = GetComponentsInChildren<Image>();
		foreach (Image image in images) {
			fadeables.AddLast(new Fadeable(image));
		}
	}
	
	public void SetAlpha(float alpha) {
		foreach (Fadeable fadeable in fadeables) {
			fadeable.SetAlpha(alpha);
		}
		currentAlpha = alpha;
	}
	
	private void AddOptions() {
		optionsSettings = new Option[SETTINGS.Length];
		// Each setting gets a row followed by a sub-text element. The sub-text after
		// RestartAntialiasing is kept to show the restart warning.
		for (int i = 0; i < SETTINGS.Length; i++) {
			optionsSettings[i] = CreateSetting(SETTINGS[i]);
			Transform subContainer;
			if (GlobalVariables.isAndroidTV) {
				subContainer = ((GameObject) Instantiate(subTextPrefab)).GetComponent<Transform>();
			} else {
				subContainer = ((GameObject) Instantiate(mobileSubTextPrefab)).GetComponent<Transform>();
			}
			subContainer.SetParent(optionsFields, false);
			
			if (SETTINGS[i] == Setting.RestartAntialiasing) {
				requiresRestart = subContainer.Find("Label/Text").GetComponent<Text>();
			}
		}
		
		Transform spacing = ((GameObject) Instantiate(verticalSpacePrefab)).GetComponent<Transform>();
		spacing.SetParent(optionsFields, false);
		
		spacing.GetComponent<LayoutElement>().flexibleHeight = MAX_SETTINGS - SETTINGS.Length;
		
		// OK and Back move left and right to each other and up to the last row.
		if (optionsSettings.Length > 0) {
			Selectable lastSelectable = optionsSettings[optionsSettings.Length - 1].Selectable;
			
			okButton.navigation = new Navigation {
				mode = Navigation.Mode.Explicit,
				selectOnLeft = backButton,
				selectOnUp = lastSelectable,
			};
			backButton.navigation = new Navigation {
				mode = Navigation.Mode.Explicit,
				selectOnRight = okButton,
				selectOnUp = lastSelectable,
			};
		}
		
		// Assumes at least one row, and that the first is an OptionsSetting with a
		// "Value/ValueButton" child. Update falls back to selecting it.
		languageObject = optionsSettings[0].transform.FindChild("Value/ValueButton").gameObject;
	}
	
	private void SetSettingsValues() {
		string[] offOnValues = GetOffOn();
		string[] antialiasingValues = GetAntiAliasing();
		string[] lowMediumFull = GetLowMediumFull();
		
		// Entries follow the Setting enum: Antialiasing, RestartAntialiasing, ImageEffects,
		// Resolution, MobileResolution, FullScreen, VerticalSync, VirtualController, ShowControls,
		// Language. ShowControls has one entry, its button text.
		settingValues = new []{
			antialiasingValues,
			antialiasingValues,
			offOnValues,
			resolutions,
			lowMediumFull,
			offOnValues,
			offOnValues,
			offOnValues,
			new [] { LocalizationManager.GetStringResource("MenuShowControls") },
			languages,
		};
	}
	
	private void SetOptionsText() {
		for (int i = 0; i < optionsSettings.Length; i++) {
			// For example, Setting.Language is 9, which selects "MenuLanguage" and the languages
			// array.
			int index = (int) SETTINGS[i];
			Option option = optionsSettings[i];
			option.Label = LocalizationManager.GetStringResource(SETTING_LABELS[index]);
			option.Values = settingValues[index];
			option.SetAllowedValues(allowedValues);
		}
		
		if (requiresRestart != null) {
			requiresRestart.text = LocalizationManager.GetStringResource("MenuAAWarning");
		}
	}
	
	/// <summary>
	/// ShowControls becomes a button that opens the controller menu. Every other setting becomes a
	/// value selector set from the live value.
	/// </summary>
	private Option CreateSetting(Setting setting) {
		switch (setting) {
		case Setting.ShowControls:
			return CreateOptionsButton(setting);
			
		default:
			return CreateOptionsSetting(setting);
		}
	}
	
	private OptionsButton CreateOptionsButton(Setting setting) {
		GameObject instance = (Instantiate(optionsButtonPrefab)) as GameObject;
		Transform transform = instance.GetComponent<Transform>();
		transform.SetParent(optionsFields, false);
		OptionsButton button = instance.GetComponent<OptionsButton>();
		button.Event = ShowControlsEvent;
		return button;
	}
	
	private OptionsSetting CreateOptionsSetting(Setting setting) {
		GameObject instance;
		if (GlobalVariables.isAndroidTV) {
			instance = (Instantiate(optionsSettingPrefab)) as GameObject;
		} else {
			instance = (Instantiate(mobileOptionsSettingPrefab)) as GameObject;
		}
		Transform transform = instance.GetComponent<Transform>();
		transform.SetParent(optionsFields, false);
		OptionsSetting optionsSetting = instance.GetComponent<OptionsSetting>();
		optionsSetting.Selection = LoadSetting(setting);
		return optionsSetting;
	}
	
	/// <summary>
	/// Duplicates are kept. The default list gives the language names plus 2 image-effect, 4
	/// antialiasing, 3 resolution and 2 controller strings.
	/// </summary>
	private string[] GetAllValues() {
		List<string> values = new List<string>();
		for (int i = 0; i < SETTINGS.Length; i++) {
			string[] settingValue = settingValues[(int) SETTINGS[i]];
			for (int j = 0; j < settingValue.Length; j++) {
				values.Add(settingValue[j]);
			}
		}
		return values.ToArray();
	}
	
	/// <summary>
	/// Reloading here replaces any selections left unsaved from an earlier visit.
	/// </summary>
	public void FadeIn() {
		LoadSettings();
		SetAlpha(0f);
		gameObject.SetActive(true);
		targetAlpha = 1f;
		isFading = true;
	}
	
	/// <summary>
	/// Back fades out without saving; MainMenuSaveEvent saves once the fade ends.
	/// </summary>
	public void MainMenuEvent() {
		FadeOut(MainMenuAndDeactivate);
	}
	
	public void MainMenuSaveEvent() {
		FadeOut(MainMenuSaveAndDeactivate);
	}
	
	public void ShowControlsEvent() {
		FadeOut(ShowControlsAndDeactivate);
	}
	
	/// <summary>
	/// A fade started during another fade replaces its pending action.
	/// </summary>
	private void FadeOut(Action action) {
		targetAlpha = 0f;
		fadeAction = action;
		isFading = true;
	}
	
	private void ShowControlsAndDeactivate() {
		Deactivate();
		controllerMenu.FadeIn();
	}
	
	private void MainMenuAndDeactivate() {
		Deactivate();
		mainMenu.FadeIn();
	}
	
	private void MainMenuSaveAndDeactivate() {
		MainMenuAndDeactivate();
		// Settings are saved only after the menu is hidden and the main menu has started fading
		// in.
		SaveSettings();
	}
	
	private void Deactivate() {
		// Clears the selection so no hidden control stays selected.
		UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
		gameObject.SetActive(false);
	}
	
	void Update() {
		if (ControllerHandler.Instance.ControlMode == ControllerHandler.ControlType.Controller || ControllerHandler.Instance.ControlMode == ControllerHandler.ControlType.Keyboard) {
			// With a controller or keyboard, an empty selection falls back to the language row.
			if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == null) {
				UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
				UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(languageObject);
			}
		}
		
		// Escape or the controller back input acts like the back button, with no save.
		if (Input.GetKeyDown(KeyCode.Escape) || ControllerHandler.Instance.Back) {
			MainMenuEvent();
		}
		HandleFade();
	}
	
	private void HandleFade() {
		if (isFading) {
			// Moves alpha by deltaTime/fadeTime per frame, so a whole fade takes fadeTime seconds.
			// With fadeTime 0.5 at 60 frames per second, each step is about 0.033.
			float nextAlpha = Mathf.MoveTowards(currentAlpha, targetAlpha, 1f / fadeTime * Time.deltaTime);
			SetAlpha(nextAlpha);
			// Exact equality works because MoveTowards returns the target itself once it is within
			// one step.
			isFading = currentAlpha != targetAlpha;
			if (!isFading && fadeAction != null) {
				fadeAction();
				fadeAction = null;
			}
		}
	}

	private static string[] GetResolutions(Resolution[] resolutions) {
		string[] strings = new string[resolutions.Length];
		for (int i = 0; i < resolutions.Length; i++) {
			// Produces strings such as "1920x1080", in the order of screenResolutions.
			strings[i] = string.Format("{0}x{1}", resolutions[i].width, resolutions[i].height);
		}
		return strings;
	}

	private static string[] GetLowMediumFull() {
		return new [] {
			LocalizationManager.GetStringResource("Low"),
			LocalizationManager.GetStringResource("Medium"),
			LocalizationManager.GetStringResource("Full"),
		};
	}

	private static string[] GetOffOn() {
		return new [] {
			LocalizationManager.GetStringResource("Off"),
			LocalizationManager.GetStringResource("On"),
		};
	}
	
	private static string[] GetLanguages() {
		string[] languages = new string[LocalizationManager.LanguageCount];
		for (int i = 0; i < languages.Length; i++) {
			languages[i] = LocalizationManager.GetStringResource("Language", i);
		}
		return languages;
	}

	/// <summary>
	/// SaveSetting casts the index straight to QualityManager.AntiAliasingAmount, so this order
	/// must match that enum.
	/// </summary>
	private static string[] GetAntiAliasing() {
		return new [] {
			LocalizationManager.GetStringResource("Off"),
			"x2",
			"x4",
			"x8",
		};
	}
	
	private void SaveSettings() {
		// Writes every shown row and then persists QualityManager's settings and the
		// configuration.
		for (int i = 0; i < SETTINGS.Length; i++) {
			SaveSetting(SETTINGS[i], optionsSettings[i].Selection);
		}
		
		QualityManager.Instance.SaveSettings();
		PersistenceManager.Configuration.Save();
	}

	private void SaveSetting(Setting setting, int selected) {
		switch (setting) {
		case Setting.Antialiasing:
		case Setting.RestartAntialiasing:
			QualityManager.Instance.AntiAliasing = (QualityManager.AntiAliasingAmount) selected;
			break;
			
		case Setting.ImageEffects:
			SetImageEffectsEnabled(selected > 0);
			break;
			
		case Setting.Resolution:
			// The index points into the resolutions captured in Awake.
			Resolution resolution = screenResolutions[selected];
			bool fullScreen = GetFullScreen();
			Screen.SetResolution(resolution.width, resolution.height, fullScreen);
			break;

		case Setting.MobileResolution:
			QualityManager.Instance.AndroidResolution = (QualityManager.AndroidResolutionAmount) selected;
			break;
			
		case Setting.VerticalSync:
			// The selection is 0 or 1, taken directly as the vertical sync count.
			QualitySettings.vSyncCount = selected;
			break;
			
		case Setting.VirtualController:
			ControllerHandler.useVirtualJoystick = selected > 0;
			break;
		
		case Setting.Language:
			LocalizationManager.Language = selected;
			break;
		}
	}
	
	/// <summary>
	/// Uses the FullScreen row when it is shown. Otherwise it keeps the current mode, which applies
	/// to both settings lists here.
	/// </summary>
	private bool GetFullScreen() {
		int index = Array.IndexOf(SETTINGS, Setting.FullScreen);
		if (index < 0) return Screen.fullScreen;
		return optionsSettings[index].Selection > 0;
	}

	private void SetImageEffectsEnabled(bool enabled) {
		for (int i = 0; i < IMAGE_EFFECTS.Length; i++) {
			SetImageEffectEnabled(IMAGE_EFFECTS[i], enabled);
		}
	}

	private void SetImageEffectEnabled(ImageEffect effect, bool enabled) {
		switch (effect) {
		case ImageEffect.Vignette:
			QualityManager.Instance.HighQualityVignettingEnabled = enabled;
			break;
		case ImageEffect.ColorCorrectionCurves:
			QualityManager.Instance.ColorCorrectionCurvesEnabled = enabled;
			break;
		case ImageEffect.Bloom:
			QualityManager.Instance.Bloom = enabled;
			break;
		}
	}

	private void LoadSettings() {
		for (int i = 0; i < optionsSettings.Length; i++) {
			optionsSettings[i].Selection = LoadSetting(SETTINGS[i]);
		}
	}

	/// <summary>
	/// Maps each live value to the row index used by settingValues.
	/// </summary>
	private int LoadSetting(Setting setting) {
		switch (setting) {
		case Setting.Antialiasing:
		case Setting.RestartAntialiasing:
			return (int) QualityManager.Instance.AntiAliasing;

		case Setting.ImageEffects:
			return QualityManager.Instance.ImageEffectsEnabled ? 1 : 0;

		case Setting.Resolution:
			Resolution current = new Resolution();
			current.refreshRate = Screen.currentResolution.refreshRate;
			current.width = Screen.width;
			current.height = Screen.height;
			// Refresh rate is ignored by IndexOf. An unmatched size (-1) is clamped to 0, the
			// first listed resolution.
			return Mathf.Clamp(IndexOf(screenResolutions, current), 0, int.MaxValue);

		case Setting.MobileResolution:
			return (int) QualityManager.Instance.AndroidResolution;

		case Setting.FullScreen:
			return Screen.fullScreen ? 1 : 0;
			
		case Setting.VerticalSync:
			// A count of 2 also shows as On (1).
			return Mathf.Clamp(QualitySettings.vSyncCount, 0, 1);
			
		case Setting.VirtualController:
			return ControllerHandler.useVirtualJoystick ? 1 : 0;
		
		case Setting.Language:
			return LocalizationManager.Language;

		// ShowControls and any unlisted setting start at 0.
		default:
			return 0;
		}
	}

	/// <summary>
	/// Returns the first entry with the same width and height, or -1 if there is none.
	/// </summary>
	private int IndexOf(Resolution[] resolutions, Resolution resolution) {
		for (int i = 0; i < resolutions.Length; i++) {
			if (resolutions[i].width == resolution.width && resolutions[i].height == resolution.height) return i;
		}
		return -1;
	}
	
	void OnDestroy() {
		// The event is static, so without this it would keep calling the destroyed menu.
		LocalizationManager.OnLanguageChanged -= LanguageChanged;
	}
}
