using UnityEngine;
using Xunit;
using static GameTests;

/// <summary>
/// The story jobs played through the host's scene: the opening, the story pop-ups and texts.
/// </summary>
public class StoryTests {
	[Fact]
	public void OpeningFadesInPlaysEightSlidesAndEndsAtTheMainMenu() {
		Host.buildScene(640, 960);
		play("open StoryOp");
		Assert.Equal(1f, get<UISprite>("Fade(Clone)").alpha);
		Assert.Equal("BGM1", get<AudioSource>("Manager").clip.name);
		Assert.True(get<AudioSource>("rainBGM").isPlaying);
		Assert.Equal("1", get<UISprite>("Img1").spriteName);
		play("wait 2.1");
		Assert.Null(Host.find("Fade(Clone)"));

		for (int i = 1; i <= 7; i++) {
			play("tap NextBtn", "wait 0.6");
			Assert.Equal((i + 1).ToString(), get<UISprite>("Img1").spriteName);
			play("wait 0.6");
		}
		Assert.Equal("そして、こう言うのです", get<UILabel>("TextLabel").text.Split('\n')[0]);
		Assert.True(get<AudioSource>("rainBGM").volume < 0.5f);
		play("tap NextBtn", "wait 1.2");
		Assert.False(Host.find("Img1").activeInHierarchy);
		Assert.Equal(-25f, Host.find("TextLabel").transform.localPosition.y);
		Assert.False(Host.find("rainBGM").activeSelf);

		play("tap NextBtn", "wait 2.9");
		Assert.NotNull(Host.find("StoryOp(Clone)"));
		play("wait 0.2");
		Assert.Null(Host.find("StoryOp(Clone)"));
		Assert.Null(Host.find("Fade(Clone)"));
		Assert.True(Host.find("MainMenu").activeSelf);
		Assert.Equal("BGM4", get<AudioSource>("Manager").clip.name);
	}

	[Fact]
	public void ATapWhileTheColliderIsOffChangesNothing() {
		Host.buildScene(640, 960);
		play("open StoryOp", "wait 2.1", "tap NextBtn");
		Assert.False(UICamera.touch(Host.find("NextBtn")));
		play("wait 2.4");
		Assert.Equal("2", get<UISprite>("Img1").spriteName);
	}
}
