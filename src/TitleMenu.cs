/*
 * Drives the title screen. Start queues the title music, picks the localization language from the
 * system language, discards any ScoreManager still present, and hooks up and opens the Google Play
 * games connection. The menu buttons set Global mode flags, play a click sound and fade to the
 * next scene. The leaderboard and achievement buttons open the service UI when connected;
 * otherwise they retry the connection and show an error. Repeated taps on two title sprites switch
 * on hidden Global flags.
 */
using UnityEngine;
using System.Collections;

public class TitleMenu : MonoBehaviour {
	private const string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";

	int unlockCount;
	int noGameOverCount;

	void Awake() {
	}

	// Use this for initialization
	void Start() {
		StartCoroutine("WaitForStart");

		if(Application.systemLanguage == SystemLanguage.Japanese)
			Localization.language = "Japanese";
		
		else
			Localization.language = "English";

		// The lookup comes first so that DestroyScoreManager is only called when a ScoreManager
		// exists in the scene.
		if(FindObjectOfType(typeof(ScoreManager)) != null) {
			ScoreManager.Instance.DestroyScoreManager();
		}

		// These listeners and the C# event are removed again in OnDestroy. Both sides must stay
		// paired, or a destroyed menu would still be subscribed.
		SA_Singleton<GooglePlayConnection>.instance.addEventListener("player_connected", OnPlayerConnected);
		SA_Singleton<GooglePlayConnection>.instance.addEventListener("player_disconnected", OnPlayerDisconnected);
		
		// NOTE : Use C# events to be informed about connection state changes
		GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;

		// This connects only from the disconnected or unconfigured states, so a connection that is
		// already in progress or open is left alone.
		if(GooglePlayConnection.state == GPConnectionState.STATE_DISCONNECTED || GooglePlayConnection.state == GPConnectionState.STATE_UNCONFIGURED) {
			SA_Singleton<GooglePlayConnection>.instance.connect();
		}

		// First time message only on Japanese
		if(Application.systemLanguage == SystemLanguage.Japanese) {
			// The Launched preference is set and saved right away, so the message appears on the
			// first launch only.
			if(PlayerPrefs.GetInt("Launched", 0) == 0) {
				AndroidMessage.Create("ご案内", "各メニューをタッチすると\n説明が表示されます。");
				PlayerPrefs.SetInt("Launched", 1);
				PlayerPrefs.Save();
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void onTutorial() {
		LevelLoadFade.FadeAndLoadLevel("TourRank", 0.3f, 0.3f, Color.black);
		SoundManager.Instance.PlaySE(6, 1, false, 0, 0);
	}

	public void onWorldTour() {
		// World tour also resets the mirror and practice display flags, which the other mode
		// buttons leave untouched.
		Global.GameMode = 0;	// world tour
		LevelLoadFade.FadeAndLoadLevel("SaveSlots", 0.5f, 0.2f, Color.white);
		SoundManager.Instance.PlaySE(6, 1, false, 0, 0);
		Global.mirror = false;
		Global.showPractice = 0;
	}

	public void onFree() {
		// Free ride and score attack load the same surfer select scene; only GameMode tells them
		// apart.
		Global.practice = 0;
		Global.GameMode = 2;	// free ride
		LevelLoadFade.FadeAndLoadLevel("SurferSelect", 0.5f, 0.2f, Color.white);
		SoundManager.Instance.PlaySE(6, 1, false, 0, 0);
	}

	public void onScoreAttack() {
		Global.practice = 0;
		Global.GameMode = 1;	// score attack
		LevelLoadFade.FadeAndLoadLevel("SurferSelect", 0.5f, 0.2f, Color.white);
		SoundManager.Instance.PlaySE(6, 1, false, 0, 0);
	}
	
	public void onShowLeaderboard() {

		Debug.Log("GooglePlayConnection.state="+GooglePlayConnection.state);

		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
			Debug.Log("show leaderboard");
			SA_Singleton<GooglePlayManager>.instance.ShowLeaderBoardsUI();
		} else {
			Debug.Log("connection error leaderboard");
			
			// A connect attempt starts only when the connection is idle, and the error message is
			// shown either way.
			if(GooglePlayConnection.state == GPConnectionState.STATE_DISCONNECTED || GooglePlayConnection.state == GPConnectionState.STATE_UNCONFIGURED) {
				SA_Singleton<GooglePlayConnection>.instance.connect();
			}

			AndroidMessage.Create("Connection Error", "You have not logged in Game Service.");
		}

		SoundManager.Instance.PlaySE(6, 1, false, 0, 0);
	}

	/// <summary>
	/// Handler for an iOS dialog result. YES opens Game Center through its URL scheme, and other
	/// results only log.
	/// </summary>
	void onDialogClose(IOSDialogResult result) {
		switch(result) {
		case IOSDialogResult.YES:
			Application.OpenURL("gamecenter:");	// iOS gamecenter
			Debug.Log("Yes button pressed");
			break;
		
		case IOSDialogResult.NO:
			Debug.Log("No button pressed");
			break;

		default:
			break;
		}
	}

	public void onShowAchievements() {
		Debug.Log("GooglePlayConnection.state="+GooglePlayConnection.state);

		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
			Debug.Log("show achievement");
			SA_Singleton<GooglePlayManager>.instance.showAchievementsUI();
		} else {
			if(GooglePlayConnection.state == GPConnectionState.STATE_DISCONNECTED || GooglePlayConnection.state == GPConnectionState.STATE_UNCONFIGURED) {
				SA_Singleton<GooglePlayConnection>.instance.connect();
			}
			AndroidMessage.Create("Connection Error", "You have not logged in Game Service.");
		}

		SoundManager.Instance.PlaySE(6, 1, false, 0, 0);
	}

	public void OnConfig() {
		SoundManager.Instance.PlaySE(6, 1, false, 0, 0);
		LevelLoadFade.FadeAndLoadLevel("Config", 0.5f, 0.2f, Color.white);
	}

	void ShowLeaderboard() {
		SA_Singleton<GooglePlayManager>.instance.showLeaderBoardById(LEADERBOARD_ID);
	}

	void ShowAchievements() {
		SA_Singleton<GooglePlayManager>.instance.showAchievementsUI();
	}

	public void EndingTest() {
		SoundManager.Instance.FadeOutBGM(0.5f);
		LevelLoadFade.FadeAndLoadLevel("Ending", 1.0f, 2.0f, Color.black);
	}

	/// <summary>
	/// Tap counter. The 10th tap enables no-game-over and tints the bcmpresents sprite magenta. The
	/// 20th tap plays the ending, but only if OnWST has been tapped exactly three times; any later
	/// tap does nothing.
	/// </summary>
	public void OnVELLELOR() {
		noGameOverCount++;
		if(noGameOverCount == 10) {					// cheat code for invincibility
			Global.cheatNoGameOver = true;
			GameObject.Find("bcmpresents").GetComponent<UISprite>().color = Color.magenta;
			SoundManager.Instance.PlaySE(6, 1, false, 0, 0);
		} else if(unlockCount == 3 && noGameOverCount == 20) {
			EndingTest();
		}
	}

	public void OnWST() {
		// The 10th tap sets the unlock flag and tints WST cyan, and the 30th sets the mirror flag
		// and tints it blue. The counts are instance fields, so they start again from 0 with each
		// new menu.
		unlockCount++;
		if(unlockCount == 10) {						// cheat code for unlock
			Global.cheatUnlock = true;
			GameObject.Find("WST").GetComponent<UISprite>().color = Color.cyan;
			SoundManager.Instance.PlaySE(6, 1, false, 0, 0);
		} else if(unlockCount == 30) {
			Global.cheatMirror = true;
			GameObject.Find("WST").GetComponent<UISprite>().color = Color.blue;
			SoundManager.Instance.PlaySE(6, 1, false, 0, 0);
		}
	}

	public void OnInformation() {
		Application.OpenURL("http://www.game-news.example/information.html");
	}

	/// <summary>
	/// The title music starts half a second after Start.
	/// </summary>
	private IEnumerator WaitForStart() {
		Debug.Log("wait for start");
		yield return new WaitForSeconds(0.5f);
		SoundManager.Instance.PlayBGM(5);
	}

	void OnPlayerDisconnected() {
		Debug.Log("Player Disconnected");
	}
	
	
	void OnPlayerConnected() {
		Debug.Log("Player Connected");
	}

	void ActionConnectionResultReceived(GooglePlayConnectionResult result) {
		if(result.IsSuccess) {
			Debug.Log("Connected!");
		} else {
			Debug.Log("Connection failed with code: " + result.code.ToString());
		}
	}

	void OnDestroy() {
		// This is skipped once the connection singleton has been destroyed, so nothing is called
		// on a destroyed object.
		if(!SA_Singleton<GooglePlayConnection>.IsDestroyed) {
			SA_Singleton<GooglePlayConnection>.instance.removeEventListener("player_connected", OnPlayerConnected);
			SA_Singleton<GooglePlayConnection>.instance.removeEventListener("player_disconnected", OnPlayerDisconnected);

			// NOTE : Use C# events to be informed about connection state changes
			GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
		}
	}
}
