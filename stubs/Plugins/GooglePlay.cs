// Stand-in for the Google Play games plug-in (a sign-in service, not rebuilt): connect always fails
// here and the state stays disconnected; scores and achievements sent while disconnected go nowhere;
// AndroidMessage prints its dialog.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPConnectionState { STATE_UNCONFIGURED, STATE_DISCONNECTED, STATE_CONNECTED }

public enum IOSDialogResult { YES, NO }

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T created;

	public static T instance {
		get {
			if (created == null) {
				created = new GameObject(typeof(T).Name).AddComponent<T>();
				DontDestroyOnLoad(created);
			}
			return created;
		}
	}

	public static bool IsDestroyed { get { return created == null; } }
}

public class GooglePlayConnectionResult
{
	public bool IsSuccess { get; internal set; }
	public int code { get; internal set; }
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	const int SIGN_IN_FAILED = 17;
	public static Action<GooglePlayConnectionResult> ActionConnectionResultReceived = delegate { };
	readonly Dictionary<string, Action> listeners = new Dictionary<string, Action>();

	public static GPConnectionState state { get; private set; } = GPConnectionState.STATE_DISCONNECTED;

	public void addEventListener(string eventName, Action listener)
	{
		listeners.TryGetValue(eventName, out Action a);
		listeners[eventName] = a + listener;
	}

	public void removeEventListener(string eventName, Action listener)
	{
		if (listeners.TryGetValue(eventName, out Action a)) listeners[eventName] = a - listener;
	}

	public void connect()
	{
		state = GPConnectionState.STATE_DISCONNECTED;
		ActionConnectionResultReceived(new GooglePlayConnectionResult { IsSuccess = false, code = SIGN_IN_FAILED });
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	public void SubmitScoreById(string leaderboardId, int score) { }
	public void IncrementAchievementById(string achievementId, int numsteps) { }
	public void UnlockAchievementById(string achievementId) { }
	/// <summary>
	/// The show methods open nothing here, unlike the plug-in, which brings up Google Play's
	/// leaderboard and achievement screens.
	/// </summary>
	public void ShowLeaderBoardsUI() { }
	public void showLeaderBoardById(string leaderboardId) { }
	public void showAchievementsUI() { }
}

public class AndroidMessage
{
	public static AndroidMessage Create(string title, string message)
	{
		Console.WriteLine("[dialog] " + title + ": " + message.Replace("\n", " "));
		return new AndroidMessage();
	}
}
