/*
 * Shows the score-attack ranking for the current spot. Awake sends the player's total to that
 * spot's leaderboard and fills five rows from ScoreManager's high-score table, with the row at
 * localRank drawn in yellow. A localRank of 5 highlights nothing. OnScreen destroys the persistent
 * ScoreManager before loading Title.
 */
using UnityEngine;

public class ScoreRank : MonoBehaviour
{
		private string[] leaderboardIDs = { "YOUR_LEADERBOARD_ID_0",
		"YOUR_LEADERBOARD_ID_1",
		"YOUR_LEADERBOARD_ID_2",
		"YOUR_LEADERBOARD_ID_3",
		"YOUR_LEADERBOARD_ID_4" };

		// Use this for initialization
		void Awake ()
		{
		SoundManager.Instance.PlayBGM (6);

				GameObject.Find ("Location").GetComponent<UILabel>().text = Global.areaInfo[Global.spotNo];

				SA_Singleton<GooglePlayManager>.instance.SubmitScoreById (leaderboardIDs [Global.spotNo], ScoreManager.Instance.playerScoreTotal);

				for (int i=0; i<5; i++) {
						UILabel ul = GameObject.Find ("Rank" + (i + 1) + "/Score").GetComponent<UILabel> ();
						ul.text = ScoreManager.Instance.GetRankedScore (i).ToString ();
						if (i == ScoreManager.Instance.localRank) {
								ul.color = Color.yellow;
						}
				}
		
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}
		public void OnScreen ()
		{
				if (LevelLoadFade.Fading)
						return;

				SoundManager.Instance.PlaySE (6);
				SoundManager.Instance.FadeOutBGM (0.3f);
				// Destroyed before the scene change so the next game starts with a new
				// ScoreManager.
				ScoreManager.Instance.DestroyScoreManager ();
				LevelLoadFade.FadeAndLoadLevel ("Title", 0.5f, 0.3f, Color.black);
		}

}
