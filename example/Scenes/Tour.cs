// The world tour's scenes before a heat: SaveSlots, SurferSelect, WorldMap, Round and MatchUps.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>A scene's sound and surfers managers and its UI root with a heading.</summary>
	static GameObject TourUI(string heading)
	{
		// Both managers are created before the UI root, ahead of any object the calling scene
		// adds.
		Sounds();
		Surfers();
		GameObject ui = Obj("UI Root");
		Label("Heading", ui, heading);
		return ui;
	}

	static void BuildSaveSlots()
	{
		GameObject ui = TourUI("SELECT A SAVE SLOT");
		for (int i = 1; i <= 4; i++) {
			GameObject slot = Obj("Slot" + i, ui);
			Label("Label", slot, "SLOT" + i);
			// Each SlotN holds its caption label and a del label showing X.
			Label("del", slot, "X");
		}
		Label("PaidBoards", ui, "");
		Label("Label", Obj("Erase", ui), "DELETE");
		Label("Back", ui, "BACK");
		// SaveSelect is added only after every slot and the PaidBoards, Erase and Back labels
		// exist.
		Obj("Slots", ui).AddComponent<SaveSelect>();
	}

	static void BuildSurferSelect()
	{
		GameObject ui = TourUI("SELECT YOUR SURFER");
		foreach (string name in new[] { "COLIN", "EDDIE", "BRIAN", "SAMUEL", "BACK" }) Label(name, ui, name);
		Obj("Surfers", ui).AddComponent<SurferSelect>();
	}

	static void BuildWorldMap()
	{
		GameObject ui = TourUI("WORLD TOUR - TAP THE MAP");
		// This UILocalize has no key, so its Refresh leaves the label's empty text as it is.
		Label("Label", Obj("Message", ui), "").gameObject.AddComponent<UILocalize>();
		Obj("Map", ui).AddComponent<WorldMap>();
	}

	static void BuildRound()
	{
		GameObject ui = TourUI("TAP TO CONTINUE");
		Label("round", Obj("roundframe", ui), "");
		Label("Label", Obj("infobg", ui), "");
		GameObject screen = Obj("RoundScreen", ui);
		screen.AddComponent<UITexture>();
		// Five blank one-pixel textures, as many as the spots in Global.scenes.
		screen.AddComponent<RoundScreen>().bgTexture = Enumerable.Range(0, 5).Select(i => new Texture2D(1, 1)).ToArray();
	}

	static void BuildMatchUps()
	{
		GameObject ui = TourUI("TAP TO CONTINUE");
		Label("RoundMatchUps", ui, "");
		Label("Label", Obj("infobg", ui), "");
		var heats = new GameObject[8];
		for (int i = 0; i < heats.Length; i++) {
			heats[i] = Obj("Heat" + (i + 1), ui);
			Label("Surfer1", heats[i], "");
			Label("Surfer2", heats[i], "");
		}
		// Heat1 to Heat8 go to MatchUps in that order, each with Surfer1 and Surfer2 labels.
		Obj("MatchUps", ui).AddComponent<MatchUps>().heats = heats;
	}
}
