/*
 * Drives the tour scenes through the EngineTest helpers and checks what the game shows and sets:
 * the round screen and match-ups reached from the map, how many heats each round lists, the map
 * message chosen by last rank, practice counts, and power growth per round. Map lets a test start
 * mid-tour by setting play data and the Global spot, round and years before loading the world map.
 * The tests share static Global fields, so each one sets the fields it reads before starting a
 * scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TourEventTests : EngineTest
{
	/// <summary>Opens the world map as a tour in its given state would.</summary>
	static void Map(int spot, int round, int years, int lastRank)
	{
		Start("SaveSlots");
		// Set after Start and before WorldMap loads, so the map reads this rank and the Global
		// values below when it opens.
		SurfersManager.Instance.playData = new PlayData { lastRank = lastRank };
		Global.spotNo = spot;
		Global.roundNo = round;
		Global.years = years;
		Application.LoadLevel("WorldMap");
		Frames(1);
	}

	[Fact]
	public void MapLeadsThroughRoundAndMatchUpsIntoTheWave()
	{
		Start("SaveSlots");
		TourStartTests.Taps("OnSlot1", "onEddie", "onMap");
		Assert.Equal("Round", Scene);
		Assert.Equal("ROUND 1", Text("roundframe/round"));
		Assert.Equal("SNAPPER ROCKS PRO  --  GOLD COAST, AUSTRALIA", Text("infobg/Label"));
		TourStartTests.Taps("onScreen");
		Assert.Equal("ROUND 1 MATCH-UPS", Text("RoundMatchUps"));
		// Eight heats of two surfers give 16 names; the Distinct count proves no surfer is seeded
		// twice.
		string[] names = Enumerable.Range(1, 8).SelectMany(h => new[] { Text("Heat" + h + "/Surfer1"), Text("Heat" + h + "/Surfer2") }).ToArray();
		Assert.Equal(16, names.Distinct().Count());
		Assert.Contains("Eddie", names);
		TourStartTests.Taps("OnScreen");
		Assert.Equal("Snapper", Scene);
		Assert.True(Global.firstCall);
		Assert.Equal(0, Host.Errors);
	}

	[Theory]
	[InlineData(0, 8)]
	[InlineData(1, 4)]
	[InlineData(2, 2)]
	[InlineData(3, 1)]
	public void EachRoundShowsItsHeatsOnly(int round, int heats)
	{
		// Set before Start so MatchUps reads it; heats halve each round, from 8 in round 0 to 1 in
		// round 3.
		Global.roundNo = round;
		Start("MatchUps");
		SurfersManager.Instance.InitTournament();
		Frames(1);
		// For round 1 this requires Heat1 to Heat4 present and Heat5 to Heat8 absent.
		Assert.Equal(Enumerable.Range(1, heats), Enumerable.Range(1, 8).Where(h => GameObject.Find("Heat" + h) != null));
		Assert.Equal(Global.roundName[round] + " MATCH-UPS", Text("RoundMatchUps"));
	}

	[Theory]
	[InlineData(0, 1, 0, null, "")]
	[InlineData(1, 1, 0, "Champion", "CHAMPION")]
	[InlineData(1, 2, 0, "GoodResult", "A GOOD")]
	[InlineData(1, 4, 0, "GoodResult", "A GOOD")]
	[InlineData(1, 5, 0, "Wildcard", "BACK ON TOUR")]
	[InlineData(1, 1, 1, null, null)]
	public void MapMessageFollowsLastRank(int years, int lastRank, int spot, string key, string text)
	{
		Map(spot, 0, years, lastRank);
		GameObject label = GameObject.Find("Message/Label");
		// A null text means no label may exist, as in year 0 or at spot 1; ranks 2 and 4 both map
		// to GoodResult, 5 to Wildcard.
		Assert.Equal(text == null, label == null);
		if (label == null) return;
		Assert.Equal(key, label.GetComponent<UILocalize>().key);
		Assert.StartsWith(text, label.GetComponent<UILabel>().text);
	}

	[Theory]
	[InlineData(0, 0, 0, 2)]
	[InlineData(1, 0, 0, 2)]
	[InlineData(2, 0, 0, 0)]
	[InlineData(0, 1, 0, 0)]
	[InlineData(0, 0, 1, 0)]
	public void PracticeOnlyAtFirstSpotsInFirstRoundOfFirstYear(int spot, int round, int years, int practice)
	{
		// Power starts below full and practice at 5, so the test shows the map resets power to 1
		// and sets practice to 2 only at spot 0 or 1, round 0, year 0.
		Global.powerMax = 0.2f;
		Global.practice = 5;
		Map(spot, round, years, 3);
		Assert.Equal(1f, Global.powerMax);
		TourStartTests.Taps("onMap");
		Assert.Equal("Round", Scene);
		Assert.Equal(practice, Global.practice);
	}

	[Theory]
	[InlineData(0.4f, 0.6f)]
	[InlineData(0.8f, 1f)]
	public void EachRoundRaisesPowerByHalfUpToFull(float before, float after)
	{
		Global.powerMax = before;
		Start("Round");
		Frames(1);
		// 0.4 becomes 0.6, while 0.8 would pass full and is held at 1; four decimals absorb float
		// rounding.
		Assert.Equal(after, Global.powerMax, 4);
	}
}
