/*
 * Drives the scenes that follow a heat, Result and then TourRank, through the engine host and
 * checks what the player sees and what is saved. Tour sets up the shared state before the first
 * frame: SurfersManager.Instance with surfer 4 as the player, plus the Global spot and round that
 * the scene reads. Each test runs frames, reads UILabel texts and taps handlers by name. It then
 * checks the scene change, the Global fields, the PlayerPrefs and the Slot0 file under the test's
 * data folder.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class AfterHeatTests : EngineTest
{
	// A world tour with Eddie (surfer 4) in slot 0, left by a heat at this spot and round.
	static SurfersManager Tour(string scene, int spot, int round)
	{
		Start(scene);
		SurfersManager sm = SurfersManager.Instance;
		sm.InitSurfer(4);
		sm.InitTourPoints();
		sm.InitTournament();
		Global.spotNo = spot;
		Global.roundNo = round;
		return sm;
	}

	[Fact]
	public void ResultLeadsThroughTheRankingToTheNextSpotAndSavesIt()
	{
		Tour("Result", 0, 1);
		// One frame lets the scene's start code fill the labels before they are read.
		Frames(1);
		Assert.Equal("SNAPPER ROCKS PRO", Text("TournamentName"));
		Assert.Equal("5th", Text("Rank"));
		Assert.Equal(5200.ToString("N0"), Text("Points"));
		Assert.Equal("BCM$ " + 1000.ToString("N0"), Text("Earnings"));
		Assert.Equal("1 surfboard", Text("Boards"));
		Tap("OnScreen");
		Frames(40);
		Assert.Equal("TourRank", Scene);
		Tap("OnNext");
		Frames(30);
		Assert.Equal("WorldMap", Scene);
		Assert.Equal(1, Global.spotNo);
		// The next spot, 1, is written to the save slot on disk, not only to Global.
		Assert.Contains("\"spot\":1,", File.ReadAllText(Path.Combine(dataPath, "storage", "Slot0")));
		// Quitting and starting a scene again, with spotNo cleared, shows that LoadPlayData
		// restores both spotNo 1 and freeLeft 3 from the file.
		Host.Quit();
		Global.spotNo = 0;
		Start("Result");
		SurfersManager.Instance.LoadPlayData();
		Assert.Equal(1, Global.spotNo);
		Assert.Equal(3, Global.freeLeft);
		Assert.Equal(0, Host.Errors);
	}

	/// <summary>
	/// The rows give rank 9th, 5th, 3rd, 2nd and 1st for rounds 0 to 4. Round 0 gives no board and
	/// ends in GameOver unless a title is held and a free board is left (2 titles 1 → TourRank; 0
	/// titles 1 → GameOver). The cheat flag also avoids GameOver and grants a board (0 → 1). A win
	/// in round 4 gives two boards (2 → 4).
	/// </summary>
	[Theory]
	[InlineData(0, 2, 0, false, "9th", "NONE", 2, "GameOver")]
	[InlineData(0, 2, 1, false, "9th", "NONE", 2, "TourRank")]
	[InlineData(0, 0, 1, false, "9th", "NONE", 0, "GameOver")]
	[InlineData(0, 0, 0, true, "9th", "1 surfboard", 1, "TourRank")]
	[InlineData(1, 0, 0, false, "5th", "1 surfboard", 1, "TourRank")]
	[InlineData(2, 2, 0, false, "3rd", "1 surfboard", 3, "TourRank")]
	[InlineData(3, 2, 0, false, "2nd", "1 surfboard", 3, "TourRank")]
	[InlineData(4, 2, 0, false, "1st", "2 surfboards", 4, "TourRank")]
	public void ResultRanksByRoundGivesBoardsAndChoosesGameOver(int round, int free, int titles, bool cheat, string rank, string boards, int freeAfter, string next)
	{
		Tour("Result", 0, round);
		Global.freeLeft = free;
		Global.cheatNoGameOver = cheat;
		PlayerPrefs.SetInt("WorldChamp", titles);
		Frames(1);
		Assert.Equal(rank, Text("Rank"));
		Assert.Equal(boards, Text("Boards"));
		Assert.Equal(freeAfter, Global.freeLeft);
		// The Winning object and the se_delight sound appear only on a round-4 win.
		Assert.Equal(round == 4, GameObject.Find("Winning") != null && Playing("se_delight"));
		Tap("OnScreen");
		Frames(30);
		Assert.Equal(next, Scene);
	}

	[Fact]
	public void AFirstWinAtASpotUnlocksItOnce()
	{
		Tour("Result", 1, 4);
		Frames(1);
		Assert.Equal("TEAHUPOO IS UNLOCKED", Text("Unlocked"));
		// AreaEnabled goes from its unset default of 1 to 3.
		Assert.Equal(3, PlayerPrefs.GetInt("AreaEnabled", 1));
		Frames(100);
		// After 100 frames the win messages have slid out to x = -1000, within 1 unit.
		Assert.Equal(-1000f, GameObject.Find("WinMessages").transform.localPosition.x, 1);
		Host.Quit();
		Tour("Result", 1, 4);
		Frames(1);
		Assert.Equal("", Text("Unlocked"));
	}

	[Fact]
	public void TheRankingSortsByPointsAndMarksThePlayer()
	{
		SurfersManager sm = Tour("TourRank", 0, 1);
		// Points equal index × 100, so SurferRank i shows (16 − i) × 100. The player, index 4 with
		// 400 points, lands 12th, since 16 − 12 = 4.
		foreach (Surfers s in sm.data) s.points = s.index * 100;
		Frames(1);
		for (int i = 1; i <= 16; i++) Assert.Equal(((16 - i) * 100).ToString("N0"), Text("SurferRank" + i + "/Points"));
		Assert.Equal(sm.playerData.name, Text("SurferRank12/Name"));
		Assert.Equal(Color.yellow, GameObject.Find("SurferRank12/Name").GetComponent<UILabel>().color);
		Assert.Equal(Color.white, GameObject.Find("SurferRank11/Name").GetComponent<UILabel>().color);
		Assert.Equal(12, sm.playData.lastRank);
		Assert.Null(GameObject.Find("WorldChamp"));
		Assert.False(Playing("applause"));
	}

	[Fact]
	public void AfterThePipelineTheNextYearStartsWithPointsReset()
	{
		SurfersManager sm = Tour("TourRank", 4, 1);
		// One rival with 9000 points keeps the player from the title, so OnNext starts a new year
		// rather than the Ending.
		sm.data.Find(s => s.index != 4).points = 9000;
		sm.playerData.earnings = 1000;
		Frames(1);
		Tap("OnNext");
		Frames(30);
		Assert.Equal("WorldMap", Scene);
		Assert.Equal(1, Global.years);
		Assert.Equal(0, Global.spotNo);
		// Every surfer's points and earnings are zero, while the player's 1000 earnings move into
		// lastYearEarnings.
		Assert.All(sm.data, s => Assert.Equal(0, s.points + s.earnings));
		Assert.Equal(1000, sm.playData.lastYearEarnings);
		Assert.Contains("\"year\":1,", File.ReadAllText(Path.Combine(dataPath, "storage", "Slot0")));
	}

	[Fact]
	public void FirstAtThePipelineMakesTheWorldChampion()
	{
		// With 30000 points at the last spot and round, the player ranks first, which adds one
		// WorldChamp title and leads to the Ending scene.
		Tour("TourRank", 4, 4).playerData.points = 30000;
		Frames(1);
		Assert.True(Playing("applause"));
		Assert.NotNull(GameObject.Find("WorldChamp"));
		Assert.Equal(1, PlayerPrefs.GetInt("WorldChamp", 0));
		Tap("OnNext");
		Frames(30);
		Assert.Equal("Ending", Scene);
	}
}
