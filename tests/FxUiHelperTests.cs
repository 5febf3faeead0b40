/*
 * Checks the UI helpers that size, place and scale menu elements: preferred sizes on a row, the
 * sub menu's button placement, toggle images, the virtual-controller toggle, and the title and
 * mouse mapping across screen sizes. Tests build RectTransforms and objects by hand and set the
 * screen resolution and inputs. They then read the resulting layout widths, sprites and drawn GUI
 * rects.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FxUiHelperTests : GameTest
{
	/// <summary>
	/// Anchors run from the parent's corner to anchorMax with zero size delta, so (0, 1) gives zero
	/// width and the parent's full height, while Vector2.one fills the parent.
	/// </summary>
	static RectTransform Rect(string name, Transform parent, Vector2 anchorMax)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		RectTransform rt = (RectTransform)go.transform;
		rt.SetParent(parent, false);
		rt.anchorMin = Vector2.zero;
		rt.anchorMax = anchorMax;
		rt.sizeDelta = Vector2.zero;
		return rt;
	}

	// A row as the menus lay it out: a square-ish icon sized from the row's height, a label taking
	// half of what is left, both following a screen resize; RectTransformScale scales by two factors.
	[Fact]
	public void LayoutSizesFollowTheScreenAndScalesMultiply()
	{
		RectTransform row = Rect("Row", null, Vector2.one);
		RectTransform icon = Rect("Icon", row, new Vector2(0f, 1f));
		PreferredSize size = icon.gameObject.AddComponent<PreferredSize>();
		size.factor = 0.5f;
		RectTransform label = Rect("Label", row, new Vector2(0f, 1f));
		PreferredSizeFromParent fromParent = label.gameObject.AddComponent<PreferredSizeFromParent>();
		fromParent.parentScale = 1f;
		fromParent.scale = 0.5f;
		fromParent.neighbors = new[] { icon };
		Host.Run(2);
		// The numbers fit a 1280 by 720 screen: the icon is 0.5 of the 720 row height, 360, and
		// the label is 0.5 times the width left after the icon, 0.5 × (1280 − 360) = 460.
		Assert.Equal(360f, icon.GetComponent<LayoutElement>().preferredWidth);
		Assert.Equal(460f, label.GetComponent<LayoutElement>().preferredWidth);

		Screen.SetResolution(1024, 768, true);
		Host.Run(2);
		// At 1024 by 768 the icon is 0.5 × 768 = 384 and the label is 0.5 × (1024 − 384) = 320.
		Assert.Equal(384f, icon.GetComponent<LayoutElement>().preferredWidth);
		Assert.Equal(320f, label.GetComponent<LayoutElement>().preferredWidth);

		RectTransformScale scale = row.gameObject.AddComponent<RectTransformScale>();
		scale.ScaleA = 3f;
		scale.ScaleB = 0.5f;
		// 3 × 0.5 gives 1.5 on all three axes, applied as soon as the factors are set, without
		// running a frame.
		Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), row.localScale);
		Assert.Empty(Host.Exceptions);
	}

	// The main menu's sub menu puts the available buttons in their places; toggles show their state.
	[Fact]
	public void SubMenuPlacesItsButtonsAndTogglesShowTheirState()
	{
		GameObject menu = null;
		Host.Build(() =>
		{
			menu = new GameObject("SubMenu");
			Transform available = new GameObject("Available").transform;
			available.SetParent(menu.transform, false);
			foreach (string name in new[] { "Achievements", "Credits", "Exit", "Options", "Sound", "Space" })
				new GameObject(name).transform.SetParent(available, false);
			new GameObject("Center").transform.SetParent(menu.transform, false);
			new GameObject("Right").transform.SetParent(menu.transform, false);
			menu.AddComponent<SubMenuSetup>();
		});
		string[] Children(string place) => menu.transform.Find(place).Cast<Transform>().Select(t => t.name).ToArray();
		// SubMenuSetup must move Credits, a copy of Space and Exit to Center, and Sound, Options
		// and Achievements to Right, in that order; the original Space stays in Available.
		Assert.Equal(new[] { "Credits", "Space(Clone)", "Exit" }, Children("Center"));
		Assert.Equal(new[] { "Sound", "Options", "Achievements" }, Children("Right"));
		Assert.Equal(new[] { "Space" }, Children("Available"));

		Sprite[] sprites = Enumerable.Range(0, 4).Select(i => Sprite.Create(null, new Rect(), Vector2.zero)).ToArray();
		GameObject button = new GameObject("Fast", typeof(Image), typeof(ToggleImage));
		ToggleImage toggle = button.GetComponent<ToggleImage>();
		toggle.onSprites = new[] { sprites[0], sprites[1] };
		toggle.offSprites = new[] { sprites[2], sprites[3] };
		// State picks the index within the sprite arrays and On picks the array, so State 1 shows
		// onSprites[1], and On false then shows offSprites[1] at the same index.
		toggle.State = 1;
		Assert.Same(sprites[1], button.GetComponent<Image>().sprite);
		toggle.On = false;
		Assert.Same(sprites[3], button.GetComponent<Image>().sprite);

		foreach (bool on in new[] { true, false })
		{
			ControllerHandler.useVirtualJoystick = on;
			GameObject binding = new GameObject("Virtual", typeof(Toggle), typeof(VirtualControllerBinding));
			// The toggle starts opposite to the setting, so the first frame must set it from
			// useVirtualJoystick.
			binding.GetComponent<Toggle>().isOn = !on;
			Host.Frame();
			Assert.Equal(on, binding.GetComponent<Toggle>().isOn);
		}
		Assert.Empty(Host.Exceptions);
	}

	// The title is given in percent of the reference screen; GUIScaleUtility maps it, and the mouse,
	// onto any screen, picking the nearest supported aspect.
	[Theory]
	[InlineData(1280, 720, SupportedAspect.A16x10)]
	[InlineData(1024, 768, SupportedAspect.A4x3)]
	[InlineData(2560, 1600, SupportedAspect.A16x10)]
	public void TitleAndMouseScaleToTheScreen(int width, int height, SupportedAspect aspect)
	{
		Screen.SetResolution(width, height, true);
		Texture2D texture = new Texture2D(4, 4);
		TitleDisplay title = new GameObject("Title").AddComponent<TitleDisplay>();
		title.title = texture;
		title.style = new GUIStyle();
		// With y up, a mouse at half the width and a quarter of the height must read as (50, 75)
		// percent, so GetMousePercent measures y from the top.
		Input.SetMousePosition(new Vector3(width / 2f, height / 4f, 0f));
		Host.Frame();
		GUIDrawn drawn = GUI.LastFrame.Single(d => d.Texture == texture);
		// On every screen the title spans the full width and 30% of the height; 1280 by 720 and
		// 2560 by 1600 both resolve to A16x10.
		Assert.Equal(width, drawn.Rect.width, 1);
		Assert.Equal(height * 0.3f, drawn.Rect.height, 1);
		Assert.Equal(aspect, GUIScaleUtility.Aspect);
		Assert.True(Vector2.Distance(new Vector2(50f, 75f), GUIScaleUtility.GetMousePercent()) < 0.01f);

		title.showTitle = false;
		Host.Frame();
		Assert.Empty(GUI.LastFrame);
	}
}
