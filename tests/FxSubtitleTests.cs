using UnityEngine;
using UnityEngine.UI;
using Xunit;

// SubtitleManager makes itself from the prefab the project's Resources hold: a top layout of two rows,
// a center one of one.
public class FxSubtitleTests : GameTest
{
	static Text Row(string layout, int i)
	{
		return GameObject.Find("SubtitleManager(Clone)").transform.Find(layout + "/Row" + i).GetComponent<Text>();
	}

	[Fact]
	public void SubtitlesShowAtTopAndCenterAndHide()
	{
		Host.Frame();
		SubtitleManager.ShowTopSubtitle("Where am I?");
		Host.Frame();
		Text top = Row("TopSubtitleLayout", 0);
		Assert.True(top.enabled);
		Assert.Equal("Where am I?", top.text);
		Assert.InRange(top.fontSize, 1, 144);
		Assert.False(Row("TopSubtitleLayout", 1).enabled);	// a line fills the first empty row only
		Assert.False(Row("CenterSubtitleLayout", 0).enabled);

		SubtitleManager.ShowCenterSubtitle("Sleep well");
		SubtitleManager.ShowTopSubtitle("Back to bed!");
		Host.Frame();
		Assert.Equal("Sleep well", Row("CenterSubtitleLayout", 0).text);
		Assert.True(Row("CenterSubtitleLayout", 0).enabled);
		Assert.Equal("Where am I?", top.text);
		Assert.Equal("Back to bed!", Row("TopSubtitleLayout", 1).text);

		SubtitleManager.ShowTopSubtitle("Third line");	// with every row taken, it replaces the first
		Host.Frame();
		Assert.Equal("Third line", top.text);
		Assert.Equal("Back to bed!", Row("TopSubtitleLayout", 1).text);

		SubtitleManager.HideSubtitles();
		Host.Frame();
		Assert.False(top.enabled);
		Assert.False(Row("TopSubtitleLayout", 1).enabled);
		Assert.False(Row("CenterSubtitleLayout", 0).enabled);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AHiddenLineCanBeShownAgain()
	{
		SubtitleManager.ShowCenterSubtitle("Zzz");
		Host.Frame();
		SubtitleManager.HideSubtitles();
		SubtitleManager.ShowCenterSubtitle("Zzz");
		Host.Frame();
		Assert.True(Row("CenterSubtitleLayout", 0).enabled);

		int size = Row("CenterSubtitleLayout", 0).fontSize;
		SubtitleManager.ShowCenterSubtitle("Zzz... where am I? This is not my bed!");	// a longer line in the shown row
		Host.Frame();
		Assert.True(Row("CenterSubtitleLayout", 0).fontSize < size);
	}
}
