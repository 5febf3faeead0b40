using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FxSubtitleTests : GameTest
{
	static Text[] Layout(GameObject manager, string name, int lines)
	{
		GameObject layout = new GameObject(name, typeof(RectTransform));
		layout.transform.SetParent(manager.transform, false);
		RectTransform rt = (RectTransform)layout.transform;
		rt.anchorMin = Vector2.zero;
		rt.anchorMax = new Vector2(1f, 0.2f);
		rt.sizeDelta = Vector2.zero;
		Text[] texts = new Text[lines];
		for (int i = 0; i < lines; i++)
		{
			GameObject line = new GameObject("Line" + i);
			line.transform.SetParent(layout.transform, false);
			line.AddComponent<SubtitleRenderer>();
			texts[i] = line.GetComponent<Text>();
		}
		return texts;
	}

	// The prefab SubtitleManager loads from Resources: a top layout of two lines, a center one of one.
	static void RegisterPrefab()
	{
		GameObject prefab = Host.Prefab("SubtitleManager");
		Host.Build(() =>
		{
			prefab.AddComponent<SubtitleManager>();
			Layout(prefab, "TopSubtitleLayout", 2);
			Layout(prefab, "CenterSubtitleLayout", 1);
		});
		Resources.Register("Managers/SubtitleManager", prefab);
	}

	static Text Line(string layout, int i)
	{
		return GameObject.Find("SubtitleManager(Clone)").transform.Find(layout + "/Line" + i).GetComponent<Text>();
	}

	[Fact]
	public void SubtitlesShowAtTopAndCenterAndHide()
	{
		RegisterPrefab();
		Host.Frame();
		SubtitleManager.ShowTopSubtitle("Where am I?");
		Host.Frame();
		Text top = Line("TopSubtitleLayout", 0);
		Assert.True(top.enabled);
		Assert.Equal("Where am I?", top.text);
		Assert.InRange(top.fontSize, 1, 144);
		Assert.False(Line("CenterSubtitleLayout", 0).enabled);

		SubtitleManager.ShowCenterSubtitle("Sleep well");
		SubtitleManager.ShowTopSubtitle("Second line");
		Host.Frame();
		Assert.Equal("Sleep well", Line("CenterSubtitleLayout", 0).text);
		Assert.True(Line("CenterSubtitleLayout", 0).enabled);
		Assert.Equal("Second line", top.text);

		SubtitleManager.HideSubtitles();
		Host.Frame();
		Assert.False(top.enabled);
		Assert.False(Line("TopSubtitleLayout", 1).enabled);
		Assert.False(Line("CenterSubtitleLayout", 0).enabled);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AHiddenLineCanBeShownAgain()
	{
		RegisterPrefab();
		SubtitleManager.ShowCenterSubtitle("Zzz");
		Host.Frame();
		SubtitleManager.HideSubtitles();
		SubtitleManager.ShowCenterSubtitle("Zzz");
		Host.Frame();
		Assert.True(Line("CenterSubtitleLayout", 0).enabled);
	}
}
