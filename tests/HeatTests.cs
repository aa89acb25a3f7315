/*
 * These tests run the world-tour heat in the Snapper scene through the EngineTest helpers and
 * check the clock, the two score boards, the draw after a heat and the step from practice into the
 * heat. NewSlot starts a fresh tour from SaveSlots, NewTour then loads Snapper directly with
 * Global.firstCall set, and RideTheHeat paddles into wave after wave until the scene changes.
 * Several tests set Global fields before Start so the scene reads them when it loads. Results are
 * read back from ScoreManager.Instance, SurfersManager.Instance, Timer.Instance and label text.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HeatTests : EngineTest
{
	static ScoreManager Board { get { return ScoreManager.Instance; } }

	/// <summary>
	/// Turns the "mm:ss" clock label into seconds, so "29:59" gives 29 * 60 + 59 = 1799; int.Parse
	/// throws if either part is not a number.
	/// </summary>
	static int Clock()
	{
		string[] t = Text("UI Root/TimeAndRound/TimeLeft").Split(':');
		return int.Parse(t[0]) * 60 + int.Parse(t[1]);
	}

	/// <summary>A new tour with Eddie in slot 1, on the world map.</summary>
	static void NewSlot()
	{
		// Frames follow each Start and Tap before the next handler is tapped, so each screen is
		// given time to come up first.
		Start("SaveSlots");
		Frames(1);
		Tap("OnSlot1");
		Frames(40);
		Tap("onEddie");
		Frames(40);
	}

	/// <summary>A new tour, then the heat's wave scene loaded as MatchUps does.</summary>
	static void NewTour()
	{
		NewSlot();
		// Set before Start, as the other scene loads in these tests also do.
		Global.firstCall = true;
		Start("Snapper");
		Frames(1);
	}

	/// <summary>Strokes into each wave of the heat, then either turns up the face for a second and
	/// back down for a sixth, over and over, or goes straight, until the heat is over.</summary>
	static void RideTheHeat(bool turns)
	{
		// The wave counter only drives the check on the second wave; the loop itself ends once a
		// heat result moves the game out of Snapper.
		for (int wave = 0; Scene == "Snapper"; wave++) {
			// The surfer is captured here so the wait below can tell when a new PlayerPhysic takes
			// over for the next wave.
			PlayerPhysic p = Player;
			Strokes(10);
			for (int f = 0; !p.pullout && !p.wipeout; f++) {
				// With turns, f % 35 < 30 holds for 30 frames of each 35, so the axis is +1 for 30
				// frames and -1 for 5.
				Host.Axis(turns ? (f % 35 < 30 ? 1 : -1) : 0);
				Frames(1);
			}
			// The axis is released so it does not carry into the paddle on the next wave.
			Host.Axis(0);
			// Waits up to 600 frames for either a scene change or a different PlayerPhysic on
			// "Player".
			Until(() => Scene != "Snapper" || GameObject.Find("Player")?.GetComponent<PlayerPhysic>() != p, 600);
			Frames(3);
			// On the second wave the clock must already be under 1800 seconds (30:00), and the
			// player's board must show Eddie.
			if (Scene == "Snapper" && wave == 1) Assert.True(Clock() < 1800 && Text("UI Root/ScoreBoardPlayer/Name") == "Eddie");
		}
	}

	/// <summary>
	/// Riding with turns wins and leads to the Round scene; going straight loses and ends on
	/// Result.
	/// </summary>
	[Theory]
	[InlineData(true, "Round")]
	[InlineData(false, "Result")]
	public void AHeatRunsToTimeUpAndIsWonByRidingWithTurnsWhichMovesTheDrawOnToTheQuarterfinals(bool turns, string scene)
	{
		NewSlot();
		Tap("onMap");
		// With no practice waves left, the heat begins as soon as Snapper loads.
		Global.practice = 0;
		Frames(40);
		Tap("onScreen");
		Frames(30);
		Tap("OnScreen");
		Until(() => Scene == "Snapper");
		Frames(3);
		RideTheHeat(turns);
		Assert.Equal(scene, Scene);
		// Only the riders who turn may beat the opponent's total.
		Assert.Equal(turns, Board.playerScoreTotal > Board.opponentScoreTotal);
		if (!turns) return;
		Assert.Equal("QUARTERFINALS", Text("roundframe/round"));
		Assert.Equal(1, Global.roundNo);
		// After the first round, exactly eight entries in the draw hold 4000 points, while the
		// player, who went through, still has none.
		Assert.Equal(8, SurfersManager.Instance.data.Count(s => s.points == 4000));
		Assert.Equal(0, SurfersManager.Instance.playerData.points);
	}

	/// <summary>
	/// Scores are kept in hundredths, so 543 becomes "5.43" and 1999 becomes "19.99".
	/// </summary>
	[Theory]
	[InlineData(0, "0.00")]
	[InlineData(5, "0.05")]
	[InlineData(543, "5.43")]
	[InlineData(1000, "10.00")]
	[InlineData(1999, "19.99")]
	public void ScoresShowAsPointsWithTwoDecimals(int score, string shown)
	{
		Global.GameMode = 2;
		Start("Snapper");
		Assert.Equal(shown, Board.ConvScoreToString(score));
	}

	[Fact]
	public void TheBoardKeepsTheBestTwoRidesAndSaysWhatTheOtherNeeds()
	{
		NewTour();
		Frames(1);
		// Only the best two of the four rides count: 7.00 + 5.00 = 12.00, and the 3.00 and 1.00
		// rides are dropped.
		foreach (int s in new[] { 500, 300, 700, 100 }) Board.SetPlayerScore(s);
		Assert.Equal(("7.00", "5.00", "12.00"), (Text("ScoreBoardPlayer/Score1st"), Text("ScoreBoardPlayer/Score2nd"), Text("ScoreBoardPlayer/ScoreTotal")));
		Assert.Equal("WIN BY 12.00", Text("ScoreBoardPlayer/DiffBG/ScoreDiff"));
		// With no opponent rides yet, the opponent would need a combined 12.01, one hundredth more
		// than the player's total.
		Assert.Equal("COMB. 12.01", Text("ScoreBoardOpponent/DiffBG/ScoreDiff"));
		float playerY = GameObject.Find("ScoreBoardPlayer").transform.localPosition.y;
		// The opponent's two rides make 9.00 + 7.00 = 16.00. To pass it, the player's best 7.00
		// needs another ride of more than 9.00, so the board shows "NEEDS 9.01".
		Board.SetOpponentScore(900);
		Board.SetOpponentScore(700);
		Frames(40);
		Assert.Equal("16.00", Text("ScoreBoardOpponent/ScoreTotal"));
		Assert.Equal("WIN BY 4.00", Text("ScoreBoardOpponent/DiffBG/ScoreDiff"));
		Assert.Equal("NEEDS 9.01", Text("ScoreBoardPlayer/DiffBG/ScoreDiff"));
		Frames(30);
		// Once the opponent leads, their board moves to the y position the player's board had at
		// the start.
		Assert.Equal(playerY, GameObject.Find("ScoreBoardOpponent").transform.localPosition.y, 2);
		Assert.False(Board.GetPlayerWin());
		// A 9.50 ride replaces the 5.00, so the player's best two are 9.50 + 7.00 = 16.50, a lead
		// of 0.50. The opponent's 9.00 then needs more than 7.50.
		Board.SetPlayerScore(950);
		Assert.Equal("WIN BY 0.50", Text("ScoreBoardPlayer/DiffBG/ScoreDiff"));
		Assert.Equal("NEEDS 7.51", Text("ScoreBoardOpponent/DiffBG/ScoreDiff"));
		Assert.True(Board.GetPlayerWin());
		// With no boards left the player cannot win, even while ahead on points.
		Global.boardLeft = 0;
		Assert.False(Board.GetPlayerWin());
	}

	[Theory]
	[InlineData(false, 1, 0, 1)]
	[InlineData(true, 1, 1, 0)]
	[InlineData(true, 4, 4, 10000)]
	public void AdvancingTheDrawPlaysOutTheRoundsALostPlayerCannotReach(bool win, int rounds, int roundAfter, int champions)
	{
		NewTour();
		// An opponent score on a fresh board makes the player lose this heat.
		if (!win) {
			Board.SetOpponentScore(500);
			Board.UpdateScoreBoard();
		}
		for (int r = 0; r < rounds; r++) SurfersManager.Instance.AdvanceTournament();
		Assert.Equal(roundAfter, Global.roundNo);
		var points = SurfersManager.Instance.data.Select(s => s.points).ToList();
		int[] perRound = { 8, 4, 2, 1, 1 };
		// Each round hands its roundPoint value to 8, 4, 2, 1 and 1 surfers. After a loss the rest
		// of the draw is played out in full, so all five counts are checked.
		for (int r = 0; r < (win ? rounds : 5); r++) Assert.Equal(perRound[r], points.Count(p => p == SurfersManager.roundPoint[r]));
		// A player who lost keeps the 4000 of a first-round loser. A winner holds 0 after one
		// round and 10000 after all four.
		Assert.Equal(win ? champions : 4000, SurfersManager.Instance.playerData.points);
		Assert.Equal(win && rounds == 4 ? 10000 : 0, SurfersManager.Instance.playerData.earnings);
	}

	/// <summary>
	/// Only the tour (mode 0) outside practice starts the clock; practice or another mode leaves it
	/// at 1800.
	/// </summary>
	[Theory]
	[InlineData(0, 0, true)]
	[InlineData(0, 2, false)]
	[InlineData(2, 0, false)]
	public void TheClockStartsTwoSecondsIntoTheHeatOnlyAndRunsTenTimesFaster(int mode, int practice, bool runs)
	{
		Global.GameMode = mode;
		Global.practice = practice;
		Global.firstCall = true;
		Start("Snapper");
		// 55 frames in, the clock has not started yet.
		Frames(55);
		Assert.Equal(1800f, Timer.Instance.timeLeft);
		Frames(37);
		// 37 frames later a running clock has lost about ten seconds; a clock that is not running
		// stays at 1800.
		Assert.Equal(runs, Timer.Instance.timeLeft <= 1791 && Timer.Instance.timeLeft >= 1789);
		if (!runs) return;
		Assert.InRange(Clock(), 1789, 1791);
		// While paused the label must not change, so it is read again after 30 frames.
		Timer.Instance.Pause = true;
		Frames(30);
		Assert.InRange(Clock(), 1789, 1791);
		Timer.Instance.Pause = false;
		// Setting min to 0 sends the clock into its last minute, so it reaches zero within the
		// next 160 frames.
		Timer.Instance.min = 0;
		Frames(160);
		Assert.Equal("00:00", Text("UI Root/TimeAndRound/TimeLeft"));
		// SE1 plays at time up, and 90 frames later it has stopped.
		Assert.True(Playing("SE1"));
		Frames(90);
		Assert.False(Playing("SE1"));
	}

	[Fact]
	public void TheLastPracticeWaveLeadsIntoTheHeat()
	{
		// practice = 1 means this is the last practice wave; riding it leads into the heat.
		Global.practice = 1;
		Global.firstCall = true;
		Global.freeLeft = Global.boardLeft = 2;
		Start("Snapper");
		Frames(3);
		Assert.Equal("PRACTICE", Text("UI Root/TimeAndRound/RoundName"));
		Strokes(10);
		Frames(100);
		Assert.Equal("HEAT STARTS", Text("UI Root/HeatResult"));
		Frames(160);
		Assert.Equal("ROUND 1", Text("UI Root/TimeAndRound/RoundName"));
		// The heat clock is already counting down once ROUND 1 is shown.
		Assert.True(Timer.Instance.timeLeft < 1800);
	}
}
