/*
 * These tests cover the Opening and Title scenes: skipping and finishing the demo, language and
 * hint, the mode buttons, the game services with no sign-in, the tap-count cheats and the Config
 * settings kept across a restart. Output captures what the game writes to Console.Out; dialogs and
 * connection messages are checked there. Host.Quit between two Starts stands for closing and
 * reopening the game, so what survives it must come from storage.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class TitleTests : EngineTest
{
	/// <summary>What the game prints to the console while act runs.</summary>
	static string Output(Action act)
	{
		TextWriter was = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		// Console.Out is put back in finally, so a failing act does not leave later output
		// captured.
		try { act(); } finally { Console.SetOut(was); }
		return log.ToString();
	}

	/// <summary>
	/// Splitting on part gives one more piece than there are matches: "a[dialog]b[dialog]" splits
	/// into 3 pieces, so it counts 2.
	/// </summary>
	static int Count(string text, string part) { return text.Split(part).Length - 1; }

	static void Taps(string method, int n) { for (int i = 0; i < n; i++) Tap(method); }

	static UILabel Label(string name) { return GameObject.Find(name).GetComponent<UILabel>(); }

	[Fact]
	public void OpeningClickFadesToTitleWithItsMusic()
	{
		Start("Opening");
		Frames(5);
		Assert.True(Playing("SE3"));
		Host.Click();
		Frames(120);
		Assert.Equal("Title", Scene);
		Assert.True(Playing("BGM5"));
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void OpeningDemoRidesTheWaveAndItsEndLoadsTheTitle()
	{
		Start("Opening");
		Frames(1);
		// The 3D UI appears only once the BCMEnd event has fired.
		Assert.Null(GameObject.Find("UI Root (3D)"));
		Tap("BCMEnd");
		Assert.NotNull(GameObject.Find("UI Root (3D)"));
		Transform surfer = GameObject.Find("Surfer").transform;
		Frames(100);
		// After 100 frames the demo surfer is between x 15 and 29, and the spray is off until it
		// starts within the next 80 frames.
		Assert.InRange(surfer.position.x, 15, 29);
		Assert.False(GameObject.Find("Blow").GetComponent<ParticleEmitter>().emit);
		Frames(80);
		Assert.True(GameObject.Find("Blow").GetComponent<ParticleEmitter>().emit);
		Assert.True(Playing("SE2"));
		Assert.False(Playing("SE3"));
		Tap("DemoFinishing");
		Frames(100);
		Assert.Equal("Title", Scene);
	}

	[Theory]
	[InlineData(SystemLanguage.English, 0, 0f)]
	[InlineData(SystemLanguage.Japanese, 1, 0.8f)]
	public void TitleSpeaksTheLanguageAndHintsOnceInJapanese(SystemLanguage language, int dialogs, float hint)
	{
		Host.Language = language;
		string log = Output(() => { Start("Title"); Frames(10); });
		// The title music is not playing after 10 frames, but it is after 20.
		Assert.False(Playing("BGM5"));
		Frames(10);
		Assert.True(Playing("BGM5"));
		Assert.Equal(language.ToString(), Localization.language);
		Assert.Contains("Connection failed with code", log);
		var comment = GameObject.Find("Comment").GetComponent<UISprite>();
		Tap("Show");
		Frames(12);
		// The hint reaches 0.8 alpha in Japanese and stays at 0 in English.
		Assert.Equal(hint, comment.alpha, 2);
		Tap("Hide");
		Frames(40);
		Assert.Equal(0, comment.alpha);
		Frames(120);
		Assert.True(Playing("SE2"));
		Assert.False(Playing("SE3"));
		Host.Quit();
		log += Output(() => { Start("Title"); Frames(1); });
		// Over two starts the Japanese dialog appears once in all, and the English title shows
		// none.
		Assert.Equal(dialogs, Count(log, "[dialog]"));
	}

	[Theory]
	[InlineData("onWorldTour", "SaveSlots", 0)]
	[InlineData("onScoreAttack", "SurferSelect", 1)]
	[InlineData("onFree", "SurferSelect", 2)]
	[InlineData("onTutorial", "TourRank", -1)]
	[InlineData("OnConfig", "Config", -1)]
	[InlineData("EndingTest", "Ending", -1)]
	public void TitleButtonLoadsItsScene(string button, string scene, int mode)
	{
		Global.GameMode = -1;
		Start("Title");
		Frames(1);
		Tap(button);
		Frames(60);
		Assert.Equal(scene, Scene);
		// The three mode buttons set GameMode 0, 1 or 2; the other buttons leave -1 as it was.
		Assert.Equal(mode, Global.GameMode);
	}

	[Theory]
	[InlineData("onShowLeaderboard")]
	[InlineData("onShowAchievements")]
	public void WithoutSignInTheServicesShowTheErrorAndReconnectUntilLeaving(string button)
	{
		Start("Title");
		Frames(1);
		string log = Output(() => Tap(button));
		Assert.Contains("[dialog] Connection Error: You have not logged in Game Service.", log);
		// Each tap shows the error dialog and tries to connect exactly once.
		Assert.Equal(1, Count(log, "Connection failed with code"));
		Tap("OnConfig");
		Frames(40);
		// Once the title is left, connecting prints nothing more.
		Assert.Equal("", Output(() => SA_Singleton<GooglePlayConnection>.instance.connect()));
	}

	[Theory]
	[InlineData("OnVELLELOR", 9, "bcmpresents", "white", "cheatNoGameOver", false)]
	[InlineData("OnVELLELOR", 10, "bcmpresents", "magenta", "cheatNoGameOver", true)]
	[InlineData("OnWST", 10, "WST", "cyan", "cheatUnlock", true)]
	[InlineData("OnWST", 29, "WST", "cyan", "cheatMirror", false)]
	[InlineData("OnWST", 30, "WST", "blue", "cheatMirror", true)]
	public void CheatsTurnOnAtExactTapCounts(string method, int taps, string sprite, string colour, string cheat, bool on)
	{
		Start("Title");
		Frames(1);
		Taps(method, taps);
		// The colour is looked up by name as a static Color property, such as Color.magenta.
		Assert.Equal(typeof(Color).GetProperty(colour).GetValue(null), GameObject.Find(sprite).GetComponent<UISprite>().color);
		// Nine VELLELOR taps do nothing and ten turn on cheatNoGameOver. Ten WST taps unlock the
		// spots, and thirty, but not twenty-nine, turn on the mirror.
		Assert.Equal(on, typeof(Global).GetField(cheat).GetValue(null));
	}

	[Theory]
	[InlineData(3, "Ending")]
	[InlineData(4, "Title")]
	public void TwentyVellelorTapsAfterExactlyThreeWstTapsOpenTheEnding(int wst, string scene)
	{
		Start("Title");
		Frames(1);
		// Only exactly three WST taps before the twenty VELLELOR taps lead to Ending; four leave
		// the title as it was.
		Taps("OnWST", wst);
		Taps("OnVELLELOR", 20);
		Frames(90);
		Assert.Equal(scene, Scene);
	}

	[Fact]
	public void SettingsAreSavedOnBackAndReadOnTheNextStart()
	{
		// The unlock cheat makes the low-detail toggle show, so it can be set.
		Global.cheatUnlock = true;
		Start("Config");
		Frames(1);
		Program.Run("slide Music/FaderGroup 0.3");
		Program.Run("slide SE/FaderGroup 0.6");
		Program.Run("slide LowLevel/Box 1");
		// OnButton switches the practice instructions from 1 to 0.
		Tap("OnButton");
		Assert.Equal((0.3f, 0.6f, 1, 0), (SoundManager.Instance.volume.BGM, SoundManager.Instance.volume.SE, Global.lowLevel, Global.showPractice));
		Tap("OnBack");
		Frames(20);
		Assert.Equal("Title", Scene);
		Host.Quit();
		// These globals are reset after the restart, so the check below passes only if the values
		// are read back from storage when Opening starts.
		Global.lowLevel = 0;
		Global.showPractice = 1;
		Start("Opening");
		Frames(1);
		Assert.Equal((0.3f, 0.6f, 1, 0), (SoundManager.Instance.volume.BGM, SoundManager.Instance.volume.SE, Global.lowLevel, Global.showPractice));
		Tap("DemoFinishing");
		Frames(120);
		Tap("OnConfig");
		Frames(40);
		// Config shows the stored values on its slider and toggle.
		Assert.Equal(0.3f, GameObject.Find("Music/FaderGroup").GetComponent<UISlider>().value);
		Assert.True(GameObject.Find("LowLevel/Box").GetComponent<UIToggle>().value);
	}

	[Fact]
	public void PracticeButtonTogglesTheInstructionsAndKeepsTheChoice()
	{
		Start("Config");
		Frames(1);
		Assert.Null(GameObject.Find("LowLevel"));	// no unlock cheat: no low-detail toggle
		Assert.Equal((1, true, false), (Global.showPractice, Label("ON").enabled, Label("OFF").enabled));
		Tap("OnButton");
		Assert.Equal((0, false, true), (Global.showPractice, Label("ON").enabled, Label("OFF").enabled));
		// The choice survives the restart even though showPractice is set back to 1 by hand.
		Host.Quit();
		Global.showPractice = 1;
		Start("Config");
		Frames(1);
		Assert.Equal((0, false, true), (Global.showPractice, Label("ON").enabled, Label("OFF").enabled));
	}
}
