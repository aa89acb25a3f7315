/*
 * Builds the end-of-heat result screen from the round reached, awards free surfboards, records the
 * win's area unlock in PlayerPrefs and adds Google Play achievement progress. Start does all the
 * scoring and saving, and sets firstWin when an area opens for the first time. Update then starts
 * the UnlockArea animation once. OnScreen picks the next scene: GameOver when the run has ended,
 * otherwise nextScene.
 */
using UnityEngine;
using System.Collections;

public class Result : MonoBehaviour
{
		public string nextScene;
		private UILabel tournament;
		private UILabel rankLabel;
		private UILabel pointsLabel;
		private UILabel earnings;
		private UILabel boards;
		private bool firstWin;
		/// <summary>
		/// Indexed by SurfersManager.Instance.playerIndex to choose an Achievements row; values of
		/// 4 or more (the row count) skip the achievement call.
		/// </summary>
		private int[] arrayTargetNum = {9,9,0,9,2,9,9,9,9,1,9,9,9,3,9,9};
		private string[,] Achievements = {{ "YOUR_ACHIEVEMENT_ID_0_0",
		"YOUR_ACHIEVEMENT_ID_0_1",
		"YOUR_ACHIEVEMENT_ID_0_2",
		"YOUR_ACHIEVEMENT_ID_0_3",
		"YOUR_ACHIEVEMENT_ID_0_4" },{
		"YOUR_ACHIEVEMENT_ID_1_0",
		"YOUR_ACHIEVEMENT_ID_1_1",
		"YOUR_ACHIEVEMENT_ID_1_2",
		"YOUR_ACHIEVEMENT_ID_1_3",
		"YOUR_ACHIEVEMENT_ID_1_4" },{
		"YOUR_ACHIEVEMENT_ID_2_0",
		"YOUR_ACHIEVEMENT_ID_2_1",
		"YOUR_ACHIEVEMENT_ID_2_2",
		"YOUR_ACHIEVEMENT_ID_2_3",
		"YOUR_ACHIEVEMENT_ID_2_4" },{
		"YOUR_ACHIEVEMENT_ID_3_0",
		"YOUR_ACHIEVEMENT_ID_3_1",
		"YOUR_ACHIEVEMENT_ID_3_2",
		"YOUR_ACHIEVEMENT_ID_3_3",
		"YOUR_ACHIEVEMENT_ID_3_4" }};
		/// <summary>
		/// Indexed by Global.spotNo, so there must be one entry for each spot that can be unlocked.
		/// </summary>
		string[] areaName = new string[] {
			"SNAPPER ROCKS",
			"TEAHUPOO",
			"JEFFREYS BAY",
			"LOWER TRESTLES",
			"PIPELINE"};

		void Start ()
		{
				tournament = GameObject.Find ("TournamentName").GetComponent<UILabel> ();
				tournament.text = Global.tournaments [Global.spotNo];

				rankLabel = GameObject.Find ("Rank").GetComponent<UILabel> ();
				string rank = "9th";
				string boardWin = "NONE";

				// This runs before the round check, so for rounds 1 to 4 both grants apply and the
				// label shows the round's text.
				if(Global.cheatNoGameOver && Global.freeLeft+Global.paidLeft==0){
						boardWin = "1 surfboard";
						Global.freeLeft+=1;
				}

				// Any round number other than 1 to 4 keeps "9th" and no board. For example,
				// roundNo 4 gives "1st" and freeLeft rises by 2.
				if (Global.roundNo == 1) {
						rank = "5th";
						boardWin = "1 surfboard";
						Global.freeLeft+=1;
				}
				else if (Global.roundNo == 2) {
						rank = "3rd";
						boardWin = "1 surfboard";
						Global.freeLeft+=1;
				}
				else if (Global.roundNo == 3) {
						rank = "2nd";
						boardWin = "1 surfboard";
						Global.freeLeft+=1;
				}
				else if (Global.roundNo == 4) {
						rank = "1st";
						boardWin = "2 surfboards";
						Global.freeLeft+=2;
				}
				rankLabel.text = rank;
				
				pointsLabel = GameObject.Find ("Points").GetComponent<UILabel> ();
				int point = SurfersManager.roundPoint [Global.roundNo];
				pointsLabel.text = point.ToString ("N0");

				earnings = GameObject.Find ("Earnings").GetComponent<UILabel> ();
				earnings.text = "BCM$ " + SurfersManager.award [Global.spotNo, Global.roundNo].ToString ("N0");

				boards = GameObject.Find ("Boards").GetComponent<UILabel> ();
				boards.text = boardWin;
				if (rank != "1st") {
						GameObject.Find ("Spark").SetActive (false);
						GameObject.Find ("Winning").SetActive (false);
				} else {
						GameObject.Find ("se_delight").GetComponent<AudioSource>().Play();
						// AreaEnabled is a bit mask with one bit per spot. It defaults to 1, so
						// spot 0 always counts as open.
						int unlocked = PlayerPrefs.GetInt ("AreaEnabled", 1);

						// Spot 0 is never announced, and an area already set in the mask is not
						// announced again.
						if (Global.spotNo > 0 && (unlocked & (1 << Global.spotNo)) == 0) {
								firstWin = true;
								GameObject.Find ("Unlocked").GetComponent<UILabel> ().text = areaName[Global.spotNo] + " IS UNLOCKED";
								
						}

						// Sets the bit even when it is already set. Example: spotNo 2 with a mask
						// of 1 saves 1 | 4 = 5.
						unlocked |= (1 << (Global.spotNo & 0x1f));
						PlayerPrefs.SetInt ("AreaEnabled", unlocked);
						PlayerPrefs.Save ();
				}
				SoundManager.Instance.PlayBGM (6);
				// The increment is roundNo × 25, so a first place (round 4) adds 100 and round 1
				// adds 25.
				if (rank != "9th") { //one of titles achieved
						int target = arrayTargetNum [SurfersManager.Instance.playerIndex];
						if (target < Achievements.GetLength (0))
								SA_Singleton<GooglePlayManager>.instance.IncrementAchievementById (Achievements [target, Global.spotNo], Global.roundNo * 25);
				}
		}

		void Update ()
		{
				// The flag is cleared first so the coroutine starts only once, on the first frame
				// after Start.
				if (firstWin) {
						firstWin = false;
						StartCoroutine ("UnlockArea");
				}
		}
	
		/// <summary>
		/// After a 2-second pause, slides WinMessages left over 1 second, holds it for 3 seconds,
		/// then slides it further left.
		/// </summary>
		IEnumerator UnlockArea ()
		{
				GameObject winning = GameObject.Find ("WinMessages");
		
				yield return new WaitForSeconds (2.0f);
		
				TweenPosition.Begin (winning, 1.0f, new Vector3 (-1000.0f, -276.93f, 0.0f));

				yield return new WaitForSeconds (3.0f);

				TweenPosition.Begin (winning, 1.0f, new Vector3 (-2000.0f, -276.93f, 0.0f));
		}

		public void OnScreen ()
		{
				if (LevelLoadFade.Fading)
						return;

				SoundManager.Instance.PlaySE (SoundManager.SE_NO.DECIDE);

					
				// Reads the rank from the label set in Start. The run ends after a 9th place
				// (unless the WorldChamp pref is nonzero) or when no free or paid boards remain,
				// but cheatNoGameOver skips both.
				if ((rankLabel.text == "9th" && PlayerPrefs.GetInt ("WorldChamp", 0) == 0) || Global.freeLeft + Global.paidLeft == 0) {
						if(!Global.cheatNoGameOver){
								SoundManager.Instance.FadeOutBGM (0.4f);
								LevelLoadFade.FadeAndLoadLevel ("GameOver", 0.1f, 0.5f, Color.black);
								return;
						}
				}
				LevelLoadFade.FadeAndLoadLevel (nextScene, 0.5f, 0.5f, Color.black);
		}

}
