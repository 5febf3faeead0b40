/*
 * Drives the options menu of the main menu scene through its row buttons. It checks that OK
 * applies and stores each changed setting, that Back discards them, and that on Android TV the
 * controls button swaps the options menu for the controller screen and back. Each test opens the
 * menu and then the options, because the rows can only be found once the options menu is up.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuOptionsTests : MenuTest
{
	/// <summary>
	/// Finds the row by its label among all live OptionsSetting objects; First throws if no row has
	/// that label, so the options menu must already be open.
	/// </summary>
	static OptionsSetting Row(string label)
	{
		return Object.FindObjectsOfType<OptionsSetting>().First(row => row.Label == label);
	}

	/// <summary>
	/// Invokes the row's right or left click handler directly, moving its selection one step
	/// without any simulated input.
	/// </summary>
	static void Step(OptionsSetting row, bool forward)
	{
		(forward ? row.rightButton : row.leftButton).GetComponent<Button>().onClick.Invoke();
	}

	static void Press(string button)
	{
		GameObject.Find(button).GetComponent<Button>().onClick.Invoke();
		// Two seconds let the menus fade before the caller checks anything.
		Host.RunSeconds(2f);
	}

	[Fact]
	public void OkSavesTheChosenSettings()
	{
		OpenMenu();
		ClickOn("Options");
		OptionsSetting language = Row("Language"), effects = Row("Image effects"), antiAliasing = Row("Anti-aliasing");
		OptionsSetting resolution = Row("Resolution"), controller = Row("On-screen controller");
		// One step from each default: effects on, anti-aliasing to X2, resolution down to Medium,
		// controller on and language to 1, as the asserts below expect.
		Step(effects, true);
		Step(antiAliasing, true);
		Step(resolution, false);
		Step(controller, true);
		Step(language, true);
		Press("OKButton");
		QualityManager quality = QualityManager.Instance;
		Assert.True(quality.ImageEffectsEnabled);
		Assert.Equal(QualityManager.AntiAliasingAmount.X2, quality.AntiAliasing);
		Assert.Equal(QualityManager.AndroidResolutionAmount.Medium, quality.AndroidResolution);
		Assert.Equal(905, Screen.width);
		Assert.True(ControllerHandler.useVirtualJoystick);
		Assert.Equal(1, LocalizationManager.Language);
		Configuration configuration = PersistenceManager.Configuration;
		Assert.True(configuration.GetBool("ImageEffects", false));
		Assert.Equal(1, configuration.GetInt("Antialiasing", 0));
		Assert.Equal(1, configuration.GetInt("AndroidResolution", 2));
		Assert.Equal(1, configuration.GetInt("Language", 0));
		// With language 1 the menu draws "Spielen" where the default language draws "Play".
		Assert.True(Shows("Spielen"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void BackLeavesTheSettingsUnsaved()
	{
		OpenMenu();
		ClickOn("Options");
		Step(Row("Image effects"), true);
		Step(Row("On-screen controller"), true);
		Press("BackButton");
		Assert.False(QualityManager.Instance.ImageEffectsEnabled);
		Assert.False(ControllerHandler.useVirtualJoystick);
		Assert.False(PersistenceManager.Configuration.HasKey("ImageEffects"));
		Assert.True(Shows("Play"));
		ClickOn("Options");
		// The reopened row shows selection 0, so the stepped value did not survive Back.
		Assert.Equal(0, Row("Image effects").Selection);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ShowControlsOnAndroidTvOpensTheControllerMenuAndBack()
	{
		GlobalVariables.isAndroidTV = true;
		OpenMenu();
		ClickOn("Options");
		OptionsMenu options = Object.FindObjectOfType<OptionsMenu>();
		((Button)Object.FindObjectOfType<OptionsButton>().Selectable).onClick.Invoke();
		Host.RunSeconds(2f);
		Assert.False(options.gameObject.activeSelf);
		Assert.True(Shows("Show controls"));
		// Escape returns from the controller screen to the options instead of quitting, as the
		// QuitRequested check confirms.
		Press(KeyCode.Escape);
		Host.RunSeconds(2f);
		Assert.True(options.gameObject.activeSelf);
		Assert.False(Shows("Show controls"));
		Assert.False(Host.QuitRequested);
		Assert.Empty(Host.Exceptions);
	}
}
