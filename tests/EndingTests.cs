/*
 * Plays the pre-ending and the three endings by handing script lines to play, which passes each to
 * Host.run, and then reads the scene back through Host.find, get and PlayerPrefs. Each test builds
 * a 640 by 960 scene and opens a story prefab. It then taps and waits its way through the story
 * and checks saved keys, sprite names, music clips, ad flags and which objects are active.
 */
using UnityEngine;
using Xunit;
using static GameTests;

/// <summary>
/// The pre-ending and the three endings played through the host's scene.
/// </summary>
public class EndingTests {
	/// <summary>
	/// Each tap is followed by a one-second wait, so iTimes taps also move time on by iTimes
	/// seconds.
	/// </summary>
	static void tapNext(int iTimes) {
		for (int i = 0; i < iTimes; i++) play("tap Next", "wait 1");
	}

	[Fact]
	public void PreEndingSavesTheBallPlaysItsLinesAndShowsTheChoices() {
		Host.buildScene(640, 960);
		PPMng gcPP = get<PPMng>("Manager");
		// The pre-ending saves the story ball under this level, so the check below reads it back
		// for level 3, lap 1.
		gcPP.iNowlv = 3;
		// Both ad flags start true, so the assertion after opening shows that the story itself
		// turns them off.
		AdsManager.instance.bBannerShown = AdsManager.instance.bIconShown = true;
		play("open StoryPreED");
		Assert.False(AdsManager.instance.bBannerShown || AdsManager.instance.bIconShown);
		Assert.Equal(1, PlayerPrefs.GetInt("NowEND"));
		Assert.True(gcPP.getPPGetStoryBall(3, 1));
		// The default of 1 means a missing key fails this check; only a stored 0 passes.
		Assert.Equal(0, PlayerPrefs.GetInt("ScreenStoryBallNow", 1));
		Assert.Null(Host.find("StoryBall"));
		Assert.Equal("BGM5", get<AudioSource>("Manager").clip.name);
		Assert.Equal("フフフ・・", get<UILabel>("Text").text);

		// Six taps reach the last line with the ED03 image, and the seventh tap starts the fade
		// and hides Next.
		tapNext(6);
		Assert.Equal("さあ・・覚悟してね・・", get<UILabel>("Text").text);
		Assert.Equal("ED03", get<UISprite>("Img").spriteName);
		play("tap Next");
		Assert.NotNull(Host.find("FadeInOut(Clone)"));
		Assert.False(Host.find("Next").activeSelf);
		// The fade is gone after 1.2 s while the first music is still playing; the switch to
		// BGM5_a shows up only after a further 0.9 s.
		play("wait 1.2");
		Assert.Null(Host.find("FadeInOut(Clone)"));
		Assert.True(Host.find("ED2").activeInHierarchy);
		Assert.False(Host.find("ED3").activeSelf);
		Assert.Equal("BGM5", get<AudioSource>("Manager").clip.name);
		play("wait 0.9");
		Assert.Equal("BGM5_a", get<AudioSource>("Manager").clip.name);
	}

	[Fact]
	public void PreEndingKeepsASavedBallAndOffersTheThirdEndingWithAllBalls() {
		Host.buildScene(640, 960);
		// The ball for level 1, lap 1 is already saved, and the screen flag is 1; both the flag
		// and the third-ending choice are checked below.
		get<PPMng>("Manager").setPPGetStoryBall(1, 1);
		PlayerPrefs.SetInt("ScreenStoryBallNow", 1);
		play("open StoryPreED", "send StoryPreED(Clone) testSet");
		Assert.Equal(1, PlayerPrefs.GetInt("ScreenStoryBallNow"));
		Assert.Null(Host.find("StoryBall"));
		tapNext(7);
		play("wait 0.2");
		Assert.True(Host.find("ED3").activeInHierarchy);
		play("tap ED3");
		Assert.NotNull(Host.find("StoryED3(Clone)"));
	}

	/// <summary>
	/// Each row gives the ending number, its first image and the Manager's music; the empty string
	/// for ending 3 means the Manager is not playing.
	/// </summary>
	[Theory]
	[InlineData(1, "ED04", "BGM7")]
	[InlineData(2, "ED07", "BGM8")]
	[InlineData(3, "ED12", "")]
	public void EndingPlaysItsLinesIsSavedAndResetsToTheNextLap(int iEnd, string strFirstImg, string strBgm) {
		Host.buildScene(640, 960);
		AdsManager.instance.bBannerShown = AdsManager.instance.bIconShown = true;
		play("open StoryED" + iEnd);
		Assert.False(AdsManager.instance.bBannerShown || AdsManager.instance.bIconShown);
		Assert.Equal(strFirstImg, get<UISprite>("Img").spriteName);
		Assert.Equal(1, PlayerPrefs.GetInt("CompEnd0" + iEnd));
		Assert.Equal("StoryED" + iEnd + "Now", PlayerPrefs.GetString("EndingState"));
		Assert.Equal(strBgm, get<AudioSource>("Manager").isPlaying ? get<AudioSource>("Manager").clip.name : "");
		Assert.False(Host.find("CancelBtn").activeSelf);
		// Only ending 1 opens with the Next collider off; it is on again after 1.1 + 2 = 3.1 s.
		Assert.Equal(iEnd != 1, get<BoxCollider>("Next").enabled);
		if (iEnd == 1) {
			play("wait 1.1");
			Assert.True(Host.find("White").activeSelf);
			play("wait 2");
			Assert.True(get<BoxCollider>("Next").enabled);
		}
		if (iEnd == 3) {
			Assert.True(get<AudioSource>("ED3BGM").isPlaying);
		}

		// The loop taps at most 60 times, half a second apart, until Next turns into the reset
		// button, so a story that never gets there fails the asserts below instead of looping
		// forever.
		for (int i = 0; i < 60 && get<UISprite>("Next").spriteName != "button_reset"; i++) play("tap Next", "wait 0.5");
		Assert.True(Host.find("ED" + iEnd + "Last").activeSelf);
		Assert.False(Host.find("Text").activeSelf);
		if (iEnd == 2) {
			Assert.Equal("Red", get<UISprite>("StoryED2(Clone)").spriteName);
			Assert.False(Host.find("Img").activeSelf);
		}
		if (iEnd == 3) {
			Assert.False(Host.find("ED3BGM").activeSelf);
			Assert.Equal("BGM10", get<AudioSource>("Manager").clip.name);
		}

		// Pressing reset closes the ending, raises the lap from 1 to 2 and brings back the main
		// menu.
		play("wait 1", "tap Next");
		Assert.Null(Host.find("StoryED" + iEnd + "(Clone)"));
		Assert.Equal(2, get<PPMng>("Manager").getGameLaps());
		Assert.True(Host.find("MainMenu").activeSelf);
	}

	[Fact]
	public void EndingInTheGalleryClosesWithTheMainMusicBack() {
		Host.buildScene(640, 960);
		// The 3.1 s wait matches the time ending 1 keeps its Next collider off in the theory
		// above.
		play("set Manager GameMng bEDinGallery true", "open StoryED1", "wait 3.1");
		Assert.True(Host.find("CancelBtn").activeSelf);
		tapNext(7);
		// In the gallery the last button is Close rather than reset, and the lap stays at 1.
		Assert.Equal("button_Close_Large", get<UISprite>("Next").spriteName);
		play("tap Next");
		Assert.Null(Host.find("StoryED1(Clone)"));
		Assert.Equal("BGM4", get<AudioSource>("Manager").clip.name);
		Assert.Equal(1, get<PPMng>("Manager").getGameLaps());
	}
}
