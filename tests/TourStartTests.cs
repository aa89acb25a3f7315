/*
 * Checks the save-slot flow: starting a tour on an empty slot and reloading it after a quit, the
 * SavedSlots bitmask as slots are made, erased or backed out of, and the paid-board line. Taps is
 * shared with TourEventTests and waits 60 frames after each handler so fades finish first.
 */
using UnityEngine;
using Xunit;

public class TourStartTests : EngineTest
{
	/// <summary>Taps each handler in turn, with time for the fades between.</summary>
	internal static void Taps(params string[] methods)
	{
		foreach (string m in methods) {
			Tap(m);
			Frames(60);
		}
	}

	[Fact]
	public void NewSlotStartsTourAndLoadsBackAfterRestart()
	{
		Start("Title");
		Taps("onWorldTour", "OnSlot1", "onEddie");
		Assert.Equal("WorldMap", Scene);
		SurfersManager sm = SurfersManager.Instance;
		// Seats pair by their lowest bit, so seat ^ 1 is the partner, as seat 5 faces seat 4.
		int seat = 0;
		while (sm.GetTournamentData(seat).name != "Eddie") seat++;
		Assert.Equal(sm.GetTournamentData(seat ^ 1).name, sm.opponentData.name);	// the one MatchUps pairs
		Host.Quit();
		Global.spotNo = 3;	// stale state the saved slot must replace
		Global.roundNo = 2;
		Start("Title");
		Taps("onWorldTour");
		Assert.Equal("Eddie", Text("Slot1/Label"));
		Taps("OnSlot1");
		Assert.Equal("WorldMap", Scene);
		Assert.Equal("Eddie", SurfersManager.Instance.playerData.name);
		// Both come from the saved slot, replacing the stale 3 and 2.
		Assert.Equal(0, Global.spotNo);
		Assert.Equal(0, Global.roundNo);
		Assert.Equal(0, Host.Errors);
	}

	[Theory]
	[InlineData(0b0101, "OnSlot2", 0b0111, "SurferSelect")]
	[InlineData(0b0111, "OnErase OnCheck2", 0b0101, "SaveSlots")]
	[InlineData(0b0111, "OnErase OnCheck2 OnSlot2", 0b0111, "SurferSelect")]
	[InlineData(0b0101, "OnSlot2 onBack", 0b0101, "Title")]
	public void SlotBitsFollowNewErasedAndBackedOutSlots(int saved, string taps, int expected, string scene)
	{
		// Slot n is bit n-1: 0b0101 holds slots 1 and 3, so starting slot 2 adds 0b0010, while
		// erasing or backing out leaves it clear.
		PlayerPrefs.SetInt("SavedSlots", saved);
		Start("SaveSlots");
		Taps(taps.Split(' '));
		Assert.Equal(expected, PlayerPrefs.GetInt("SavedSlots"));
		Assert.Equal(scene, Scene);
		// An erased slot shows its default label again.
		if (scene == "SaveSlots") Assert.Equal("SLOT2", Text("Slot2/Label"));
	}

	[Theory]
	[InlineData(0, null)]
	[InlineData(1, "YOU HAVE A PAID SURFBOARD")]
	[InlineData(3, "YOU HAVE 3 PAID SURFBOARDS")]
	public void PaidBoardsLineCountsPaidBoards(int paid, string line)
	{
		PlayerPrefs.SetInt("PaidLeft", paid);
		Start("SaveSlots");
		// With no PaidBoards object the ?. yields null, which paid 0 expects; 1 reads singular, 3
		// plural.
		Assert.Equal(line, GameObject.Find("PaidBoards")?.GetComponent<UILabel>().text);
	}
}
