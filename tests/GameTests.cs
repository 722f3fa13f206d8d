using UnityEngine;
using MyNgui;
using Xunit;

// The engine stand-in keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The rules that the game rests on: the screen ratio, buttons and saved progress.
/// </summary>
public class GameTests {
	internal static void play(params string[] strArrLine) {
		foreach (string strLine in strArrLine) Host.run(strLine);
	}

	internal static T get<T>(string strPath) where T : Component {
		return Host.find(strPath).GetComponent<T>();
	}

	[Fact]
	public void ScreenRatioSetsTheOffsetAtStartAndShiftsAnchoredElements() {
		Scalable.fScalableDiffPos = 0f;
		Host.buildScene(640, 960);
		float fOffset = (640f / 960f - Scalable.fJudgeScaleDetailVertical) * 857.5318f;
		Assert.Equal(fOffset, Scalable.fScalableDiffPos, 3);

		Transform trBall = Host.find("StoryBall").transform;
		play("adjust StoryBall Top");
		Assert.Equal(-fOffset, trBall.localPosition.y, 3);
		play("adjust StoryBall Under", "adjust StoryBall Left");
		Assert.Equal(0f, trBall.localPosition.y, 3);
		Assert.Equal(fOffset, trBall.localPosition.x, 3);
		play("adjust StoryBall Right", "adjust StoryBall Middle");
		Assert.Equal(Vector3.zero.ToString(), trBall.localPosition.ToString());
	}

	[Theory]
	[InlineData(1080, 1920, 5f)]                          // rounds to 0.56: kept as it was
	[InlineData(700, 1000, (0.7f - 0.5633188f) * 916.0003f)] // in no range: the fallback
	[InlineData(540, 1000, 5f)]                           // below the lowest ratio: kept as it was
	[InlineData(1136, 852, (852f / 1136f - 0.5626535f) * 754.2636f)] // landscape
	public void ScreenRatioOffsetByRange(int iWidth, int iHeight, float fExpected) {
		Scalable.fScalableDiffPos = 5f;
		Host.buildScene(iWidth, iHeight);
		Assert.Equal(fExpected, Scalable.fScalableDiffPos, 3);
	}

	[Fact]
	public void StoryBallsAreKeptPerLevelAndLapAndTheLapRisesWithTheReset() {
		Host.buildScene(640, 960);
		PPMng gcPP = get<PPMng>("Manager");
		Assert.Equal(1, gcPP.getGameLaps());
		gcPP.setPPGetStoryBall(2, 1);
		gcPP.setCompEnd01();
		Assert.True(gcPP.getPPGetStoryBall(2, 1));
		Assert.False(gcPP.getPPGetStoryBall(2, 2));
		Assert.False(gcPP.getPPGetStoryBall(3, 1));

		gcPP.iNowlv = 5;
		play("send Manager resetGameData");
		Assert.Equal(2, gcPP.getGameLaps());
		Assert.Equal(1, gcPP.iNowlv);
		Assert.True(gcPP.getPPGetStoryBall(2, 1));
		Assert.Equal(1, PlayerPrefs.GetInt("CompEnd01"));
		Assert.True(Host.find("MainMenu").activeSelf);
	}
}
