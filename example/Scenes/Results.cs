// The scenes after a heat: Result, TourRank, GameOver and Ending.
using UnityEngine;

public static partial class Scenes
{
	static void BuildResult()
	{
		Sounds();
		Surfers();
		GameObject ui = Obj("UI Root");
		Obj("Screen", ui).AddComponent<Result>().nextScene = "TourRank";
		Label("Title", ui, "RESULT");
		foreach (string name in new[] { "TournamentName", "Rank", "Points", "Earnings", "Boards" }) Label(name, ui, "");
		Obj("Spark").AddComponent<ParticleEmitter>();
		Label("Winning", ui, "WINNER!");
		Silent("se_delight", 3);
		// off screen until UnlockArea slides it in and out again
		Label("Unlocked", Obj("WinMessages", ui, 0, -276.93f), "");
		Label("Tap", ui, "TAP TO CONTINUE");
	}

	static void BuildTourRank()
	{
		Sounds();
		Surfers();
		GameObject ui = Obj("UI Root");
		Obj("Ranking", ui).AddComponent<SurferRankController>();
		Label("Title", ui, "TOUR RANKING");
		for (int i = 1; i <= 16; i++) {
			GameObject row = Obj("SurferRank" + i, ui, 0, -40 * i);
			row.AddComponent<RankData>();
			foreach (string name in new[] { "Country", "Name", "Points" }) Label(name, row, "");
		}
		Silent("applause", 5);
		Obj("Fireworks").AddComponent<ParticleEmitter>();
		Label("WorldChamp", ui, "WORLD CHAMPION");
		Label("Next", ui, "NEXT");
	}

	static void BuildGameOver() { Label("GameOver", Obj("UI Root"), "GAME OVER"); }

	static void BuildEnding() { Label("Ending", Obj("UI Root"), "THE END"); }

	/// <summary>An AudioSource with a silent clip of the given length, named after the object.</summary>
	static void Silent(string name, float length) { Obj(name).AddComponent<AudioSource>().clip = new AudioClip(name, length); }
}
