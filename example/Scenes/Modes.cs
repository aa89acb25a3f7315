// The scenes of score attack and free ride: AreaSelect (the spot choice) and ScoreRank (the five
// best scores at the spot after a score-attack heat).
using UnityEngine;

public static partial class Scenes
{
	static void BuildAreaSelect()
	{
		GameObject ui = TourUI("SELECT A SPOT");
		Obj("Areas", ui).AddComponent<AreaSelect>();
		foreach (string spot in new[] { "SNAPPER ROCKS", "TEAHUPOO", "JEFFREYS BAY", "LOWER TRESTLES", "PIPELINE" }) Label(spot, ui, spot);
	}

	static void BuildScoreRank()
	{
		GameObject ui = TourUI("HIGH SCORES");
		Label("Location", ui, "");
		for (int i = 1; i <= 5; i++) Label("Score", Label("Rank" + i, ui, i + ".").gameObject, "");
		Obj("Ranking", ui).AddComponent<ScoreRank>();
		Label("Tap", ui, "TAP TO CONTINUE");
	}
}
