/*
 * These tests check SoundManager's music and effect handling in the Config scene, which is picked
 * because it starts no sound of its own. Source finds the first AudioSource holding a named clip
 * and throws if there is none. PlayingNow lists the clip names of the sources that are playing
 * now. Each test calls SoundManager methods directly and reads the sources back after a number of
 * frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests : EngineTest
{
	/// <summary>The sound manager of a scene that plays nothing by itself.</summary>
	static SoundManager Sound()
	{
		Start("Config");
		Frames(1);
		return SoundManager.Instance;
	}

	static AudioSource Source(string clip) { return Host.Components<AudioSource>().First(a => a.clip != null && a.clip.name == clip); }

	static string[] PlayingNow() { return Host.Components<AudioSource>().Where(a => a.isPlaying).Select(a => a.clip.name).ToArray(); }

	[Theory]
	[InlineData(5, new string[0])]	// the same track is not restarted: its fade-out goes on and stops it
	[InlineData(4, new[] { "BGM4" })]	// another track ends the fade and plays alone
	public void ANewTrackReplacesTheMusicAndItsFadeOut(int next, string[] playing)
	{
		SoundManager sound = Sound();
		sound.PlayBGM(5);
		sound.FadeOutBGM(0.5f);
		Frames(5);
		sound.PlayBGM(next);
		Frames(20);
		Assert.Equal(playing, PlayingNow());
		// Once the new track has ended the fade, it plays at full volume.
		if (playing.Length > 0) Assert.Equal(1, Source("BGM4").volume);
	}

	[Fact]
	public void VolumesApplyEachFrame()
	{
		SoundManager sound = Sound();
		sound.PlayBGM(1);
		sound.PlaySE(2, 0.5f, true);
		sound.volume.BGM = 0.4f;
		sound.volume.SE = 0.6f;
		Frames(1);
		Assert.Equal(0.4f, Source("BGM1").volume);
		// The effect was played at 0.5 and is scaled by the SE volume of 0.6, giving 0.3.
		Assert.Equal(0.3f, Source("SE2").volume, 3);
	}

	[Fact]
	public void PauseStopsWhatPlaysAndResumeRestartsOnlyThat()
	{
		SoundManager sound = Sound();
		sound.PlayBGM(1);
		sound.PlaySE(2, 1, true);
		// SE6 does not loop, and it is missing after resume: only BGM1 and the looping SE2 come
		// back.
		sound.PlaySE(6);
		Frames(20);
		sound.PauseBGM(true);
		Assert.Empty(PlayingNow());
		sound.PauseBGM(false);
		Assert.Equal(new[] { "BGM1", "SE2" }, PlayingNow());
	}

	[Fact]
	public void SoundEffectsWaitTheirDelayEndLoopFadeInAndFadeOutToAStop()
	{
		SoundManager sound = Sound();
		sound.PlaySE(4);
		sound.PlaySE(5, 0.5f, true, 1);
		sound.PlaySE(6, 1, false, 0, 1);
		Frames(40);
		// After 40 frames SE4 is gone, SE5 has passed its delay and loops, and SE6 is playing.
		Assert.Equal(new[] { "SE5", "SE6" }, PlayingNow());
		Assert.Equal(0.5f, Source("SE5").volume, 1);
		// SE5 fades to 0 over 0.5 and then stops; 20 frames later nothing plays at all.
		sound.SetSEVol(5, 0, 0.5f);
		Frames(20);
		Assert.Empty(PlayingNow());
	}

	[Fact]
	public void AFadeBlocksASecondLoadUntilItEnds()
	{
		Start("Title");
		Frames(1);
		Tap("OnConfig");
		// This tap comes during the fade that OnConfig started, so it is ignored and Config loads,
		// not SurferSelect.
		Tap("onFree");
		Frames(40);
		Assert.Equal("Config", Scene);
		Tap("OnBack");
		Frames(20);
		Assert.Equal("Title", Scene);
	}
}
