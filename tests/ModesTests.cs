/*
 * These tests cover the score-attack (GameMode 1) and free-ride (GameMode 2) paths entered from
 * AreaSelect, plus the pause menu, the per-spot high-score table and spot unlocking. Spot sets the
 * mode before AreaSelect loads and taps a spot handler until the expected scene is up. High scores
 * are stored as five-entry PlayerPrefsX int arrays named "hiscores" plus the spot number. Most
 * tests end by checking that Host logged no errors.
 */
using System;
using UnityEngine;
using Xunit;

public class ModesTests : EngineTest
{
	// The spot choice in a mode (1 score attack, 2 free ride), as Title and SurferSelect leave it.
	static void Spot(int mode, string handler = "onSnapper", string scene = "Snapper")
	{
		Global.GameMode = mode;
		Start("AreaSelect");
		Tap(handler);
		// When the spot stays locked, the expected scene is AreaSelect itself, so the wait ends at
		// once.
		Until(() => Scene == scene);
		Frames(2);
	}

	[Fact]
	public void AScoreAttackHeatAddsEachRideAndRanksTheTotalAmongTheFiveBest()
	{
		// Seeding Snapper's table, spot 0, means the run's total must pass 20 to take first place.
		PlayerPrefsX.SetIntArray("hiscores0", new[] { 20, 10, 5, 0, 0 });
		Spot(1);
		Assert.Equal("0 PTS.", Text("ScoreBoard/TotalScore"));
		// Score attack has no head-to-head board.
		Assert.Null(GameObject.Find("ScoreBoardPlayer"));
		int sum = 0;
		for (int wave = 0; GameObject.Find("WIN") == null; wave++) {
			// Forty waves without WIN appearing means time never ran out.
			Assert.True(wave < 40, "no time up");
			PlayerPhysic p = Player;
			Strokes(10);
			Until(() => p.pullout || p.wipeout);
			// A BigScore that is not a number counts as 0, as for a ride with no points.
			sum += int.TryParse(Text("BigScore"), out int score) ? score : 0;
			Assert.Equal(sum + " PTS.", Text("ScoreBoard/TotalScore"));
			// Unity compares a destroyed surfer equal to null, so this waits for the next wave or
			// for time up.
			Until(() => p == null || GameObject.Find("WIN") != null, 200);
			Frames(2);
		}
		Assert.True(sum > 20);
		Assert.Equal(sum + " PTS.", Text("WinLoseBG/WIN"));
		Assert.Null(GameObject.Find("LOSE"));
		Assert.Equal("NEW RECORD", Text("HeatResult"));
		Until(() => Scene == "ScoreRank", 200);
		Frames(20);
		Assert.Equal("GOLD COAST, AUSTRALIA", Text("Location"));
		// The new total goes to the top, the old entries move down one place, and the last 0 drops
		// off.
		string[] ranks = { sum.ToString(), "20", "10", "5", "0" };
		for (int i = 0; i < 5; i++) {
			UILabel l = GameObject.Find("Rank" + (i + 1) + "/Score").GetComponent<UILabel>();
			// Only the new entry, first here, is shown in yellow.
			Assert.Equal((ranks[i], i == 0 ? Color.yellow : Color.white), (l.text, l.color));
		}
		Assert.Equal(new[] { sum, 20, 10, 5, 0 }, PlayerPrefsX.GetIntArray("hiscores0", 0, 5));
		Assert.True(Playing("BGM6"));
		Tap("OnScreen");
		Until(() => Scene == "Title");
		// Going back to Title removes the ScoreManager and the Timer, so they do not carry into
		// the next run.
		Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(ScoreManager)));
		Assert.Null(GameObject.Find("Timer"));
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void FreeRideHasNoClockNorBoardsAndTheNextWaveFollows()
	{
		Spot(2);
		Assert.Null(GameObject.Find("TimeAndRound"));
		Assert.Null(GameObject.Find("ScoreBoard"));
		Assert.Null(GameObject.Find("ScoreBoardPlayer"));
		PlayerPhysic first = Player;
		Strokes(10);
		// Unity compares the destroyed first surfer equal to null; a fresh one is then paddling in
		// the same scene.
		Until(() => first == null);
		Frames(2);
		Assert.Equal("Snapper", Scene);
		Assert.Equal(PlayerPhysic.STATE_PADDLE, Player.surferState);
		// In free ride the clock stays at its full 30 minutes.
		Assert.Equal(30 * 60, Timer.Instance.timeLeft);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void PauseStopsTheSurferTheClockAndTheMusicResumeRestartsThemExitGoesToTitle()
	{
		Spot(1);
		Frames(90);
		// The surfer's position and the clock text are captured together so that one comparison
		// covers both freezing and resuming.
		Func<(Vector3, string)> state = () => (Player.transform.position, Text("TimeLeft"));
		Tap("onPause");
		Frames(1);
		var paused = state();
		Frames(60);
		Assert.Equal(paused, state());
		// Pausing sets timeScale to 0, which is what freezes both.
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Playing("BGM0"));
		Assert.NotNull(GameObject.Find("PauseMenu(Clone)"));
		Assert.Null(GameObject.Find("BtnPause"));
		Tap("onResume");
		Frames(30);
		Assert.NotEqual(paused.Item1, state().Item1);
		Assert.NotEqual(paused.Item2, state().Item2);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Playing("BGM0"));
		Assert.NotNull(GameObject.Find("BtnPause"));
		Tap("onPause");
		Frames(1);
		Tap("onExit");
		Frames(2);
		Assert.Equal("Title", Scene);
		// Exiting from pause puts timeScale back to 1, or the Title scene would be frozen.
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(GameObject.Find("Timer"));
		Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(ScoreManager)));
		Assert.Equal(0, Host.Errors);
	}

	/// <summary>
	/// The returned rank is 0-based. A tie goes below the equal score, so 90 ranks 1. A score below
	/// all five returns 5 and leaves the table unchanged.
	/// </summary>
	[Theory]
	[InlineData(new[] { 0, 0, 0, 0, 0 }, 50, 0, new[] { 50, 0, 0, 0, 0 })]
	[InlineData(new[] { 90, 70, 50, 30, 10 }, 60, 2, new[] { 90, 70, 60, 50, 30 })]
	[InlineData(new[] { 90, 70, 50, 30, 10 }, 90, 1, new[] { 90, 90, 70, 50, 30 })]
	[InlineData(new[] { 90, 70, 50, 30, 10 }, 5, 5, new[] { 90, 70, 50, 30, 10 })]
	public void SetNewScoreKeepsTheFiveBestAtTheSpotATieRanksBelow(int[] kept, int score, int rank, int[] after)
	{
		Global.spotNo = 3;
		PlayerPrefsX.SetIntArray("hiscores3", kept);
		// The component is built without a scene, so SetNewScore works from Global.spotNo alone.
		ScoreManager sm = new GameObject("ScoreManager").AddComponent<ScoreManager>();
		Assert.Equal(rank, sm.SetNewScore(score));
		Assert.Equal(rank, sm.localRank);
		Assert.Equal(after, PlayerPrefsX.GetIntArray("hiscores3", 0, 5));
		// Only the table for spot 3 is written.
		Assert.Equal(new[] { 0, 0, 0, 0, 0 }, PlayerPrefsX.GetIntArray("hiscores0", 0, 5));
	}

	/// <summary>
	/// AreaEnabled 1 leaves Teahupoo closed and the tap stays on AreaSelect. With 3, Teahupoo opens
	/// as spot 1. The unlock cheat opens Pipeline, spot 4, even with only 1 set.
	/// </summary>
	[Theory]
	[InlineData(1, false, "onTeahupoo", "AreaSelect", 0)]
	[InlineData(3, false, "onTeahupoo", "Teahupoo", 1)]
	[InlineData(1, true, "onPipeline", "Pipeline", 4)]
	public void ASpotOpensWhenItsBitIsSetOrWithTheCheat(int enabled, bool cheat, string handler, string scene, int spot)
	{
		PlayerPrefs.SetInt("AreaEnabled", enabled);
		Global.cheatUnlock = cheat;
		Spot(2, handler, scene);
		Frames(40);
		Assert.Equal(scene, Scene);
		Assert.Equal(spot, Global.spotNo);
	}
}
