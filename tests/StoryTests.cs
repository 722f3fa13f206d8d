/*
 * Plays the opening, the story pop-ups, the story texts and the level-up text through the host's
 * scene by tapping buttons and waiting. Each test checks the shown image or line, the music and
 * which screen is open at the end. The gallery cases change a flag or a button's arguments before
 * tapping, then check that closing returns to the gallery, and to a named page when one is given.
 */
using UnityEngine;
using Xunit;
using static GameTests;

/// <summary>
/// The stories played through the host's scene: the opening, the story pop-ups and texts.
/// </summary>
public class StoryTests {
	[Fact]
	public void OpeningFadesInPlaysEightSlidesAndEndsAtTheMainMenu() {
		Host.buildScene(640, 960);
		// The opening starts under a fully opaque fade, which is gone after 2.1 s.
		play("open StoryOp");
		Assert.Equal(1f, get<UISprite>("Fade(Clone)").alpha);
		Assert.Equal("BGM1", get<AudioSource>("Manager").clip.name);
		Assert.True(get<AudioSource>("rainBGM").isPlaying);
		Assert.Equal("1", get<UISprite>("Img1").spriteName);
		play("wait 2.1");
		Assert.Null(Host.find("Fade(Clone)"));

		// Each tap shows the next image after 0.6 s, and a further 0.6 s passes before the next
		// tap, so seven taps move the images from 1 to 8.
		for (int i = 1; i <= 7; i++) {
			play("tap NextBtn", "wait 0.6");
			Assert.Equal((i + 1).ToString(), get<UISprite>("Img1").spriteName);
			play("wait 0.6");
		}
		Assert.Equal("そして、こう言うのです", get<UILabel>("TextLabel").text.Split('\n')[0]);
		Assert.True(get<AudioSource>("rainBGM").volume < 0.5f);
		// The eighth tap hides the image, moves the text down to -25 and turns off the rain
		// object.
		play("tap NextBtn", "wait 1.2");
		Assert.False(Host.find("Img1").activeInHierarchy);
		Assert.Equal(-25f, Host.find("TextLabel").transform.localPosition.y);
		Assert.False(Host.find("rainBGM").activeSelf);

		// The last tap closes the opening: it is still there at 2.9 s and gone by 3.1 s.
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
		// The second tap comes while the Next collider is off, so touch reports false, and 2.4 s
		// later the image has moved on only once, to 2.
		Assert.False(UICamera.touch(Host.find("NextBtn")));
		play("wait 2.4");
		Assert.Equal("2", get<UISprite>("Img1").spriteName);
	}

	[Fact]
	public void StoryPopUpShowsFourLinesThenNextClosesIt() {
		Host.buildScene(640, 960);
		play("open StoryLv01_01");
		// Four taps show text01 to text04; Next then shows Button_No, and a fifth tap closes the
		// pop-up with the gallery still hidden.
		for (int i = 1; i <= 4; i++) {
			play("tap Next");
			Assert.Equal("text0" + i, get<UILabel>("TextBox/Text").text);
		}
		Assert.Equal("Button_No", get<UISprite>("Next").spriteName);
		play("tap Next");
		Assert.Null(Host.find("StoryLv01_01(Clone)"));
		Assert.False(Host.find("Gallery").activeSelf);
	}

	[Fact]
	public void StoryPopUpOpenedFromTheGalleryClosesBackToIt() {
		Host.buildScene(640, 960);
		// With the Close button's arguments set to Story and GalleryStoryClose, the same five taps
		// close the pop-up and open the gallery.
		play("open StoryLv01_01", "set Close BtnMng strArrArg Story,GalleryStoryClose");
		play("tap Next", "tap Next", "tap Next", "tap Next", "tap Next");
		Assert.Null(Host.find("StoryLv01_01(Clone)"));
		Assert.True(Host.find("Gallery").activeSelf);
	}

	[Fact]
	public void StoryTextShowsItsRowsAndClosesAtTheEndRow() {
		Host.buildScene(640, 960);
		// An unknown key leaves the label empty rather than failing.
		play("open StoryLvText", "send StoryLvText(Clone) awakeSerif NoSuchKey");
		Assert.Equal("", get<UILabel>("StoryLvText(Clone)/Label").text);
		play("send StoryLvText(Clone) awakeSerif Lv01_02");
		Assert.Equal("魔女は森の奥で\nひっそりと暮らしていました", get<UILabel>("StoryLvText(Clone)/Label").text);
		Assert.True(get<TypewriterEffect>("StoryLvText(Clone)/Label").mActive);
		// finishTextTypeEffect stops the typing at once; the next two taps reach the next row, and
		// one more tap at the end row closes the text.
		play("send StoryLvText(Clone) finishTextTypeEffect");
		Assert.False(get<TypewriterEffect>("StoryLvText(Clone)/Label").mActive);
		play("tap StoryLvText(Clone)", "tap StoryLvText(Clone)");
		Assert.Equal("魔女はそれが\nうれしかったのです", get<UILabel>("StoryLvText(Clone)/Label").text);
		play("tap StoryLvText(Clone)");
		Assert.Null(Host.find("StoryLvText(Clone)"));
		Assert.False(Host.find("Gallery").activeSelf);
	}

	[Fact]
	public void StoryTextInTheGalleryClosesBackToItAndToTheNamedPage() {
		Host.buildScene(640, 960);
		play("set Manager GameMng bGalleryOn true");
		// Page1 is expected to open only when the Close button names it as its third argument;
		// with null, only the gallery opens.
		foreach (string strPage in new[] { null, "Page1" }) {
			play("open StoryLvText", "send StoryLvText(Clone) awakeSerif Lv02_02");
			get<BtnMng>("StoryLvText(Clone)/Close").strArrArg = new[] { "Story", "Close", strPage };
			play("tap StoryLvText(Clone)", "tap StoryLvText(Clone)");
			Assert.Null(Host.find("StoryLvText(Clone)"));
			Assert.True(Host.find("Gallery").activeSelf);
			Assert.Equal(strPage != null, Host.find("Page1").activeSelf);
		}
	}

	[Fact]
	public void LevelUpTextReadsItsOwnTableAndOpensHelpAtTheEnd() {
		Host.buildScene(640, 960);
		// The level-up text is part of the scene, not a copy, so it is addressed directly; at its
		// end it hides itself and opens a Help copy.
		play("send LvUpText awakeSerif Lv02", "tap LvUpText");
		Assert.Equal("コインを集めて\nもっと魔法を覚えましょう", get<UILabel>("LvUpText/Label").text);
		play("tap LvUpText", "tap LvUpText");
		Assert.False(Host.find("LvUpText").activeSelf);
		Assert.NotNull(Host.find("Help(Clone)"));
	}

	[Fact]
	public void LevelUpTextDuringHelpShowsTheArrowAndOpensNoHelp() {
		Host.buildScene(640, 960);
		// While iHelpState is 1, the end of the text hides it and shows the arrow and the
		// half-dark cover instead of Help.
		play("set Manager PPMng iHelpState 1", "send LvUpText awakeSerif Lv02", "tap LvUpText");
		Assert.False(Host.find("LvUpText").activeSelf);
		Assert.True(Host.find("Arrow1").activeSelf);
		Assert.True(Host.find("AllNoneActiveHalf").activeSelf);

		// The object is turned back on by hand because the earlier tap hid it; with iHelpState2
		// set to 1, the End text closes without opening Help.
		play("set Manager PPMng iHelpState2 1");
		Host.find("LvUpText").SetActive(true);
		play("send LvUpText awakeSerif End", "tap LvUpText");
		Assert.False(Host.find("LvUpText").activeSelf);
		Assert.Null(Host.find("Help(Clone)"));
	}
}
