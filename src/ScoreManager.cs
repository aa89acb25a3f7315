/*
 * A single ScoreManager object survives scene loads and holds heat scoring, score-attack totals
 * and the top-five high scores for each spot. In a heat (GameMode 0) each surfer's total is their
 * two best waves. Every new score refreshes the NGUI labels, slides the margin panels out and back
 * in, and swaps the two boards when the lead changes. FindObjects (called by Restart) must run in
 * each new scene before any score is set, since it fills in the label and board references.
 * SetNewScore inserts a finished score into the stored table and records its position in
 * localRank.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
		protected static ScoreManager instance;

		private int playerScore1st;
		private int playerScore2nd;
		private UILabel labelPlayerName;
		private UILabel labelPlayerTotal;
		private UILabel labelPlayer1st;
		private UILabel labelPlayer2nd;
		private UILabel labelPlayerDiff;
		private GameObject playerDiffBG;
		private GameObject playerScoreBoard;

		private int opponentScore1st;
		private int opponentScore2nd;
		private UILabel labelOpponentName;
		private UILabel labelOpponentTotal;
		private UILabel labelOpponent1st;
		private UILabel labelOpponent2nd;
		private UILabel labelOpponentDiff;
		private GameObject opponentDiffBG;
		private GameObject opponentScoreBoard;
		private float diffBGWidth;
		private float diffBGPosX;
		/// <summary>
		/// Starts at 22 to 26 in ResetScore and is lowered by SetOpponentScore. After it reaches
		/// zero or less it stays at -99999.
		/// </summary>
		public int nextOpponentScoreTime;

		private float playerBoardY;
		private float opponentBoardY;
		private bool updateScore;
		private bool diffHide;
		/// <summary>
		/// A player score held back until Restart. A nonzero value there is applied through
		/// SetPlayerScore and then cleared.
		/// </summary>
		public int playerScoreDelay {
				get; set;
		}

		public int playerScoreTotal {
				get; private set;
		}
		public int opponentScoreTotal {
				get; private set;
		}

		private bool playerWin;

		private GameObject scoreAttackBoard;
		private UILabel labelTotalScore;

		private int [] hiscores;
		public int localRank { get; private set; }

		/// <summary>
		/// Finds the object lazily. If none exists it logs an error and returns null.
		/// </summary>
		public static ScoreManager Instance {
				get {
						if (instance == null) {
								instance = (ScoreManager)FindObjectOfType (typeof(ScoreManager));
								if (instance == null) {
										Debug.LogError ("ScoreManager Instance Error");
								}
						}
						
						return instance;
				}
		}
		
		void Awake ()
		{
				GameObject[] objs = GameObject.FindGameObjectsWithTag ("ScoreManager");

				// A copy arriving with a new scene finds two tagged objects and destroys itself,
				// so the first one and its scores are kept.
				if (objs.Length > 1) {
						Destroy (this.gameObject);
						return;
				}
		
				DontDestroyOnLoad (this.gameObject);
				
				ResetScore ();
		}

		void Start ()
		{
		
		}

		public int GetRankedScore (int rank)
		{
				return hiscores [rank];
		}

		/// <summary>
		/// Merges newScore into the table, keeps the highest entries in descending order and
		/// returns the new score's position. Example: {900,700,500,300,100} with 600 becomes
		/// {900,700,600,500,300} and returns 2. A score that misses the table leaves rank at the
		/// table length (5), which no row matches.
		/// </summary>
		public int SetNewScore (int newScore)
		{
				int rank = 0;

				System.Collections.Generic.List<int> scores = new System.Collections.Generic.List<int> ();
				for(; rank<hiscores.Length; rank++){
						scores.Add (hiscores [rank]);
				}

				scores.Add (newScore);
			 // The list sorts ascending, so the copy below reads from the end to fill the table
			 // highest first.
			 scores.Sort ();

				for (int r=0; r<hiscores.Length; r++) {
						hiscores [r] = scores [scores.Count - 1 - r];
						// With ties the later index wins. Adding 500 to a table holding 500 yields
						// two 500s at positions 2 and 3, and rank is 3.
						if (hiscores [r] == newScore)
								rank = r;
				}
				// The key includes Global.spotNo, so each spot has its own table. ResetScore loads
				// the same key.
				PlayerPrefsX.SetIntArray ("hiscores"+Global.spotNo, hiscores);
				PlayerPrefs.Save ();
				localRank = rank;
				return rank;
		}

		public void ResetScore ()
		{
				playerScoreTotal = 0;
				playerScore1st = 0;
				playerScore2nd = 0;		
				opponentScoreTotal = 0;
				opponentScore1st = 0;
				opponentScore2nd = 0;
				playerWin = true;
				playerScoreDelay = 0;
				updateScore = true;
				// Random.Range with ints excludes the maximum, so this gives 30 minus 4 to 8,
				// which is 22 to 26.
				nextOpponentScoreTime = 30 - Random.Range(4,9);
				// Loaded for the spot current at reset time, so Global.spotNo must already be set
				// when ResetScore runs.
				hiscores = PlayerPrefsX.GetIntArray ("hiscores"+Global.spotNo,0, 5);

		}
	
		/// <summary>
		/// Re-binds to the new scene's UI, then sets it up for the mode: heat boards, a
		/// score-attack total, or demo mode with the time and round display hidden.
		/// </summary>
		public void Restart ()
		{
				FindObjects ();
				if (Global.GameMode == 0) {
						UpdateScoreBoard ();
						SetInitialScoreBoardPosition ();

						// A held-back score goes through SetPlayerScore, which redraws the board.
						// Otherwise both margin panels are parked off to the left and slide in
						// after 2 seconds.
						if (playerScoreDelay != 0) {
								SetPlayerScore (playerScoreDelay);
								playerScoreDelay = 0;
						} else {
								playerDiffBG.transform.localPosition = new Vector3 (diffBGPosX - diffBGWidth, playerDiffBG.transform.localPosition.y, playerDiffBG.transform.localPosition.z);
								opponentDiffBG.transform.localPosition = new Vector3 (diffBGPosX - diffBGWidth, opponentDiffBG.transform.localPosition.y, opponentDiffBG.transform.localPosition.z);
								diffHide = true;
								ShowDiffBG (1.0f, 2.0f);
						}
		
				} else if (Global.GameMode == 1) {
						labelTotalScore.text = playerScoreTotal.ToString ()+" PTS.";
				} else {  //demo mode
						GameObject.Find ("TimeAndRound").SetActive (false); //hide time and round count
				}
		}

		public void SetNames (string player, string opponent)
		{
				labelPlayerName.text = player;
				labelOpponentName.text = opponent;
		}

		/// <summary>
		/// Must run before any label is used. Each mode turns off the boards it does not show, and
		/// only heat mode fills in the per-surfer labels and panel geometry.
		/// </summary>
		public void FindObjects ()
		{
				scoreAttackBoard = GameObject.Find ("ScoreBoard");
				playerScoreBoard = GameObject.Find ("ScoreBoardPlayer");
				opponentScoreBoard = GameObject.Find ("ScoreBoardOpponent");

				if (Global.GameMode == 0) {

						scoreAttackBoard.SetActive (false);

						labelPlayerName = GameObject.Find ("ScoreBoardPlayer/Name").GetComponent<UILabel> ();
						labelPlayerName.text = SurfersManager.Instance.playerData.name;
						labelPlayerTotal = GameObject.Find ("ScoreBoardPlayer/ScoreTotal").GetComponent<UILabel> ();
						labelPlayer1st = GameObject.Find ("ScoreBoardPlayer/Score1st").GetComponent<UILabel> ();
						labelPlayer2nd = GameObject.Find ("ScoreBoardPlayer/Score2nd").GetComponent<UILabel> ();
						labelPlayerDiff = GameObject.Find ("ScoreBoardPlayer/DiffBG/ScoreDiff").GetComponent<UILabel> ();
						playerDiffBG = GameObject.Find ("ScoreBoardPlayer/DiffBG");
						playerBoardY = playerScoreBoard.transform.localPosition.y;
						UISprite bib1 = GameObject.Find ("ScoreBoardPlayer/bib").GetComponent<UISprite> ();

						labelOpponentName = GameObject.Find ("ScoreBoardOpponent/Name").GetComponent<UILabel> ();
						labelOpponentName.text = SurfersManager.Instance.opponentData.name;
						labelOpponentTotal = GameObject.Find ("ScoreBoardOpponent/ScoreTotal").GetComponent<UILabel> ();
						labelOpponent1st = GameObject.Find ("ScoreBoardOpponent/Score1st").GetComponent<UILabel> ();
						labelOpponent2nd = GameObject.Find ("ScoreBoardOpponent/Score2nd").GetComponent<UILabel> ();
						labelOpponentDiff = GameObject.Find ("ScoreBoardOpponent/DiffBG/ScoreDiff").GetComponent<UILabel> ();
						opponentDiffBG = GameObject.Find ("ScoreBoardOpponent/DiffBG");
						opponentBoardY = opponentScoreBoard.transform.localPosition.y;
						UISprite bib2 = GameObject.Find ("ScoreBoardOpponent/bib").GetComponent<UISprite> ();

						// Bib colours depend on the spot and swap between the two surfers on odd
						// and even rounds.
						if (Global.spotNo == 1) {
								if ((Global.roundNo & 0x01) == 0) {
										bib1.color = Color.blue;
										bib2.color = Color.white;
								} else {
										bib1.color = Color.white;
										bib2.color = Color.blue;
								}
						} else if (Global.spotNo == 3) {
								if ((Global.roundNo & 0x01) == 0) {
										bib1.color = Color.black;
										bib2.color = new Color (1.0f, 0.5f, 0.0f);
								} else {
										bib1.color = new Color (1.0f, 0.5f, 0.0f);
										bib2.color = Color.black;
								}
						} else {
								if ((Global.roundNo & 0x01) == 0) {
										bib1.color = Color.red;
										bib2.color = Color.yellow;
								} else {
										bib1.color = Color.yellow;
										bib2.color = Color.red;
								}
						}

						// The margin panel's shown position is diffBGPosX, and it is hidden at
						// diffBGPosX − diffBGWidth.
						diffBGWidth = playerDiffBG.GetComponent<UISprite> ().width;
						diffBGPosX = playerDiffBG.transform.localPosition.x;

				} else if (Global.GameMode == 1) {  //scoreattack

						// hide score board for player and opponent
						playerScoreBoard.SetActive (false);
						opponentScoreBoard.SetActive (false);
						labelTotalScore = GameObject.Find ("TotalScore").GetComponent<UILabel> ();
				} else {  //demo mode

						scoreAttackBoard.SetActive (false);
						playerScoreBoard.SetActive (false);
						opponentScoreBoard.SetActive (false);
				}
		}

		/// <summary>
		/// In score attack each score adds to the total instead of keeping the best two.
		/// </summary>
		public void SetScoreAttack (int score)
		{
				playerScoreTotal += score;
				labelTotalScore.text = playerScoreTotal.ToString ()+" PTS.";
		}

		/// <summary>
		/// When the opponent is already ahead on entry, the boards swap at once if the player's is
		/// higher, so the leader's board is on top.
		/// </summary>
		private void SetInitialScoreBoardPosition ()
		{
				if (!playerWin) {
						if (playerScoreBoard.transform.localPosition.y > opponentScoreBoard.transform.localPosition.y) {
								Vector3 v = playerScoreBoard.transform.localPosition;
								playerScoreBoard.transform.localPosition = opponentScoreBoard.transform.localPosition;
								opponentScoreBoard.transform.localPosition = v;
						}
				}
		}

		private void SwapScoreBoard (float duration = 1.0f)
		{
				TweenPosition.Begin (playerScoreBoard, duration, opponentScoreBoard.transform.localPosition);
				TweenPosition.Begin (opponentScoreBoard, duration, playerScoreBoard.transform.localPosition);
		}

		/// <summary>
		/// Writes both surfers' wave and total labels, then the margin texts. Equal totals change
		/// neither margin label nor playerWin.
		/// </summary>
		public void UpdateScoreBoard ()
		{
						labelPlayer1st.text = ConvScoreToString (playerScore1st);
						labelPlayer2nd.text = ConvScoreToString (playerScore2nd);
						labelPlayerTotal.text = ConvScoreToString (playerScoreTotal);

						labelOpponent1st.text = ConvScoreToString (opponentScore1st);
						labelOpponent2nd.text = ConvScoreToString (opponentScore2nd);
						labelOpponentTotal.text = ConvScoreToString (opponentScoreTotal);

						if (playerScoreTotal > opponentScoreTotal) {
						labelPlayerDiff.text = "WIN BY " + ConvScoreToString (playerScoreTotal - opponentScoreTotal);
								// The trailer "NEEDS" the one new wave that, added to their best
								// wave, beats the leader. Example: a total of 1500 against a best
								// wave of 600 shows NEEDS 9.01. Above 1000, which
								// MakeOpponentScore never goes past, it shows "COMB." and the
								// leader's total + 1.
								if (playerScoreTotal - opponentScore1st + 1 > 1000) {
										labelOpponentDiff.text = "COMB. " + ConvScoreToString (playerScoreTotal + 1);
								} else {
										labelOpponentDiff.text = "NEEDS " + ConvScoreToString (playerScoreTotal - opponentScore1st + 1);
								}
								// A change of leader swaps the boards and delays the panels by 3
								// seconds instead of 2, so they come back after the swap.
								if (!playerWin) {
										SwapScoreBoard ();
										ShowDiffBG (1.0f, 3.0f);
								} else {
										ShowDiffBG (1.0f, 2.0f);
								}
								playerWin = true;
						} else if (playerScoreTotal < opponentScoreTotal) {
						labelOpponentDiff.text = "WIN BY " + ConvScoreToString (opponentScoreTotal - playerScoreTotal);
								if (opponentScoreTotal - playerScore1st + 1 > 1000) {
										labelPlayerDiff.text = "COMB. " + ConvScoreToString (opponentScoreTotal + 1);
								} else {
										labelPlayerDiff.text = "NEEDS " + ConvScoreToString (opponentScoreTotal - playerScore1st + 1);
								}
								if (playerWin) {
										SwapScoreBoard ();
										ShowDiffBG (1.0f, 3.0f);
								} else {
										ShowDiffBG (1.0f, 2.0f);
								}
								playerWin = false;
						}
		}

		/// <summary>
		/// Always reports a loss when Global.boardLeft is 0, whatever the scores are.
		/// </summary>
		public bool GetPlayerWin ()
		{
				if (Global.boardLeft == 0) {
						return false;
				}
				return playerWin;
		}

		/// <summary>
		/// When the panels are showing, slides them out and redraws only after the opponent panel's
		/// tween ends, which then slides them back in. When they are already hidden, it redraws at
		/// once.
		/// </summary>
		private void HideDiffBG (float duration = 1.0f)
		{
				Debug.Log ("HideDiffBG diffHide="+diffHide);
				if (!diffHide) {
						TweenPosition.Begin (playerDiffBG, duration, new Vector3 (diffBGPosX - diffBGWidth, playerDiffBG.transform.localPosition.y, playerDiffBG.transform.localPosition.z));
						TweenPosition tp2 = TweenPosition.Begin (opponentDiffBG, duration, new Vector3 (diffBGPosX - diffBGWidth, opponentDiffBG.transform.localPosition.y, opponentDiffBG.transform.localPosition.z));
						EventDelegate.Set (tp2.onFinished, UpdateScoreBoard);
				} else {
						UpdateScoreBoard ();
						return;
				}
				diffHide = true;
		}

		/// <summary>
		/// Only slides the panels in when they are hidden, after the given delay. Either way it
		/// marks them as shown.
		/// </summary>
		private void ShowDiffBG (float duration = 1.0f, float delay = 2.0f)
		{
		Debug.Log ("ShowDiffBG diffHide="+diffHide);
				if (diffHide) {
						TweenPosition tp = TweenPosition.Begin (playerDiffBG, duration, new Vector3 (diffBGPosX, playerDiffBG.transform.localPosition.y, playerDiffBG.transform.localPosition.z));             
						tp.delay = delay;
						TweenPosition tp2 = TweenPosition.Begin (opponentDiffBG, duration, new Vector3 (diffBGPosX, opponentDiffBG.transform.localPosition.y, opponentDiffBG.transform.localPosition.z));
						tp2.delay = delay;
				}
				diffHide = false;
		}
	
		/// <summary>
		/// Keeps the two best waves. Example: with 700 and 500, a score of 800 gives 800 and 700
		/// for a total of 1500. A score not above the second best is dropped with no redraw.
		/// </summary>
		public void SetPlayerScore (int score)
		{
				if (score > playerScore1st) {
						playerScore2nd = playerScore1st;
						playerScore1st = score;
				} else if (score > playerScore2nd) {
						playerScore2nd = score;
				} else 
						return;

				playerScoreTotal = playerScore1st + playerScore2nd;

				// The panels are snapped out of view instead of tweened, so the UpdateScoreBoard
				// below slides them back in.
				playerDiffBG.transform.localPosition = new Vector3 (diffBGPosX - diffBGWidth, playerDiffBG.transform.localPosition.y, playerDiffBG.transform.localPosition.z);
				opponentDiffBG.transform.localPosition = new Vector3 (diffBGPosX - diffBGWidth, opponentDiffBG.transform.localPosition.y, opponentDiffBG.transform.localPosition.z);
				diffHide = true;

				UpdateScoreBoard ();

		}

		/// <summary>
		/// Keeps the opponent's best two waves like SetPlayerScore, but hides the panels with a
		/// tween before redrawing.
		/// </summary>
		public void SetOpponentScore (int score)
		{
				if (score > opponentScore1st) {
						opponentScore2nd = opponentScore1st;
						opponentScore1st = score;
				} else if (score > opponentScore2nd) {
						opponentScore2nd = score;
				} else 
						return;

				opponentScoreTotal = opponentScore1st + opponentScore2nd;

				HideDiffBG (1.0f);
				// Each opponent score subtracts Random.Range(9 − spotNo, 13 − roundNo). For
				// example, spot 0 in round 1 subtracts 9 to 11. Once the value reaches zero or
				// less it is pinned at -99999.
				if (nextOpponentScoreTime > 0) {
					nextOpponentScoreTime -= Random.Range(9-Global.spotNo, 13-Global.roundNo);
					if(nextOpponentScoreTime<=0)
						nextOpponentScoreTime = -99999;
				} else {
					nextOpponentScoreTime = -99999;
				}
		}

		/// <summary>
		/// Scores are shown with two decimal places taken from the last two digits.
		/// </summary>
		public string ConvScoreToString (int score)
		{
				// Pads to three digits. For example, 75 becomes "075" and shows as 0.75, and 901
				// shows as 9.01.
				if (score < 1000) {
						string str = "00" + score.ToString ();
						str = str.Substring (str.Length - 3);
						return str.Substring (0, 1) + "." + str.Substring (str.Length - 2);
				}
				
				// For four digits it shows the first two, a dot and the last two. For example,
				// 1801 shows as 18.01.
				string s = score.ToString ();
				return s.Substring (0, 2) + "." + s.Substring (s.Length - 2);
		}

		/// <summary>
		/// Starts from the opponent's average score and adds a random offset.
		/// </summary>
		public int MakeOpponentScore ()
		{
				int s = SurfersManager.Instance.opponentData.avgScore;
				// Integer Random.Range excludes the top. The lower bound falls by 10 for each unit
				// of Timer.Instance.min and rises by 20 for each spot, and the upper bound is
				// roundNo × 40.
				s += Random.Range (-250-Timer.Instance.min*10 +(Global.spotNo*20), (Global.roundNo)*40);

				// In year 0 at spot 0, the score is cut by 100 above 800 and by 50 otherwise.
				if(Global.years == 0 && Global.spotNo == 0) {
					if(s>800) s-=100;
					else s-=50;
				}
				// Scores are capped at 1000. If the opponent's best wave is already 1000, the
				// score becomes 991 to 998 instead.
				if (s >= 1000) {
						if (opponentScore1st == 1000)
								s = 990 + Random.Range (1, 9);
						else
								s = 1000;
				}
				return s;

		}

		/// <summary>
		/// Called by ScoreRank before it returns to Title, so a later session builds a fresh
		/// manager with reset scores.
		/// </summary>
		public void DestroyScoreManager ()
		{
				Destroy (this.gameObject);
		}

		void OnApplicationQuit ()
		{
				// Clears the cached static reference so Instance does not return the destroyed
				// object.
				instance = null;
		}
}
