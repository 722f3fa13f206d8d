/*
 * Plays the coin, fog, falling card and social pop-up prefabs through the host's scene and checks
 * their motion, timing, sounds and saved money. Randomised values are checked against ranges, not
 * exact numbers. The coin test sends Console.Out to a StringWriter for the one call that collects
 * the coin, then searches the captured text for the sound line.
 */
using UnityEngine;
using Xunit;
using static GameTests;

/// <summary>
/// Coin, fog, falling cards and the social pop-up played through the host's scene.
/// </summary>
public class SceneryTests {
	[Fact]
	public void CoinIsKickedSidewaysOnlyByAWall() {
		Host.buildScene(640, 960);
		// Touching the story ball leaves the sideways speed at 0; only the wall sets it, to
		// between 0.3 and 0.5 either way, with no vertical speed.
		play("open Money", "collide Money(Clone) StoryBall");
		Rigidbody rb = get<Rigidbody>("Money(Clone)");
		Assert.Equal(0f, rb.velocity.x);
		play("collide Money(Clone) Wall");
		Assert.InRange(System.Math.Abs(rb.velocity.x), 0.3f, 0.5f);
		Assert.Equal(0f, rb.velocity.y);
		Assert.Equal("coin_fall", get<AudioSource>("Money(Clone)").clip.name);
	}

	[Fact]
	public void CollectedCoinLeavesParticlesPaysOneCoinAndIsGone() {
		Host.buildScene(640, 960);
		// The coin is collected twice, once with a looping particle template and once without; the
		// auto-stop and auto-destruct components are expected on the copy only when the template
		// loops.
		foreach (bool bLoop in new[] { true, false }) {
			Host.find("CoinParticle").GetComponent<ParticleSystem>().loop = bLoop;
			play("open Money");
			// The coin is placed here so the particle copy's height can be checked as 20.
			Host.find("Money(Clone)").transform.localPosition = new Vector3(10, 20, 0);
			// The console writer is put back right after the send, so the asserts and later tests
			// write to the usual output.
			System.IO.TextWriter twOut = System.Console.Out;
			System.IO.StringWriter swLog = new System.IO.StringWriter();
			System.Console.SetOut(swLog);
			play("send Money(Clone) getMoney");
			System.Console.SetOut(twOut);
			Assert.Null(Host.find("Money(Clone)"));
			// The collect sound plays on the Manager, which outlives the coin.
			Assert.Contains("♪ Manager: one shot coin" + System.Environment.NewLine, swLog.ToString());
			GameObject goParticle = Host.find("Panel2/CoinParticle(Clone)");
			Assert.True(goParticle.activeInHierarchy);
			Assert.Equal(20f, goParticle.transform.localPosition.y);
			Assert.Equal("Under", goParticle.GetComponent<Renderer>().sortingLayerName);
			Assert.Equal(bLoop, goParticle.GetComponent<CFX_AutoStopLoopedEffect>() != null);
			Assert.Equal(bLoop, goParticle.GetComponent<CFX_AutoDestructShuriken>() != null);
			// Removing the copy makes the second pass find the new particle rather than the first
			// one.
			Object.Destroy(goParticle);
		}
		// Two collections leave 2 coins saved.
		Assert.Equal(1.3f, Host.find("Icons/Coin").transform.localScale.x);
		Assert.Equal(2f, PlayerPrefs.GetFloat("Money"));
	}

	[Fact]
	public void UncollectedCoinIsGoneAfter12Point4Seconds() {
		Host.buildScene(640, 960);
		// The coin is still there at 12.3 s and gone at 12.5 s.
		play("open Money", "wait 12.3");
		Assert.NotNull(Host.find("Money(Clone)"));
		play("wait 0.2");
		Assert.Null(Host.find("Money(Clone)"));
	}

	[Fact]
	public void FogDriftsAcrossAtARandomHeightAgainAndAgain() {
		Host.buildScene(640, 960);
		// After the wait, the fog tween runs from x -541 to 629 at one height between -416 and
		// 447, lasting 8 to 13 s.
		play("open Smog", "wait 10.05");
		TweenPosition twp = get<TweenPosition>("Smog(Clone)");
		Assert.Equal(-541f, twp.from.x);
		Assert.Equal(629f, twp.to.x);
		Assert.Equal(twp.from.y, twp.to.y);
		Assert.InRange(twp.from.y, -416f, 447f);
		Assert.InRange(twp.duration, 8f, 13f);
		Assert.InRange(twp.transform.localPosition.x, -541f, 629f);
		float fFirstY = twp.from.y;
		// This wait is longer than the longest 13 s crossing, so the fog has started again with a
		// new height.
		play("wait 13.1");
		Assert.NotEqual(fFirstY, twp.from.y);
	}

	[Fact]
	public void CardStartsAtARandomXAndFallsAfterItsDelay() {
		Host.buildScene(640, 960);
		// A card starts at y 650 and at a whole x from -320 to 319. It falls straight down to -650
		// after a whole-second delay of 0 to 9.
		play("open Trump");
		TweenPosition twp = get<TweenPosition>("Trump(Clone)");
		Vector3 v3Start = twp.transform.localPosition;
		Assert.Equal(650f, v3Start.y);
		Assert.InRange(v3Start.x, -320f, 319f);
		Assert.Equal(System.Math.Floor(v3Start.x), v3Start.x);
		Assert.Equal(new Vector3(v3Start.x, -650, 0).ToString(), twp.to.ToString());
		Assert.Equal(System.Math.Floor(twp.delay), twp.delay);
		Assert.InRange(twp.delay, 0f, 9f);
		Assert.InRange(get<UISpriteAnimation>("Trump(Clone)").framesPerSecond, 10, 19);
		// Stepping to 0.05 s before the delay, or to 0 when the delay is 0, shows the card has not
		// moved yet; stepping a further duration plus 0.1 s lands it at the bottom.
		EngineHost.step(System.Math.Max(0f, twp.delay - 0.05f));
		Assert.Equal(650f, twp.transform.localPosition.y);
		EngineHost.step(twp.duration + 0.1f);
		Assert.Equal(-650f, twp.transform.localPosition.y);

		// setTrumpData puts the card back at the top and turns the tween on again.
		play("send Trump(Clone) setTrumpData");
		Assert.Equal(650f, twp.transform.localPosition.y);
		Assert.True(twp.enabled);
	}

	[Fact]
	public void SocialPopUpClosesItself() {
		Host.buildScene(640, 960);
		play("open PopUpSocial", "tap PopUpSocial(Clone)/Close");
		Assert.Null(Host.find("PopUpSocial(Clone)"));
	}
}
