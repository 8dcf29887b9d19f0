using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	// J1: start sizes the screen, then loads the title; the persistent objects live on.
	[Fact]
	public void BootSizesTheScreenAndOpensTheTitle()
	{
		Title title = Boot();
		Assert.Equal("title", Host.loadedScene);
		Assert.Equal(720, Screen.width);
		Assert.Equal(1280, Screen.height);
		Assert.Equal(Main.SCENE.TITLE, Main.currentScene);
		Assert.NotNull(Client.Instance);
		Assert.NotNull(AudioManager.Instance);
		Assert.Equal("NOW LOADING.", StartScreen.Instance.text.text);
		Assert.True(title.pageTouchStart.activeSelf);
		Assert.Null(Find<start>());
	}
}
