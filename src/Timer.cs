/*
 * Counts a clock down from min minutes at ten game seconds per real second and shows it as mm:ss
 * on the TimeLeft label. Awake keeps one copy alive across scene loads. StartTimer begins counting
 * two seconds later, except in GameMode 2 or 3. Reaching zero plays a sound once and stops the
 * clock.
 */
using UnityEngine;
using System.Collections;

public class Timer : MonoBehaviour {
	protected static Timer instance;
	public int min = 30;
	private bool timerStarted;
	private UILabel labelTimeLeft;
	private bool timeIsUp;
	private float sec;

	private int lastTime;
	private int nowTime;
	private string secText;
	private string minText;

	private int counter;
	private float lastTimeFromStart;

	private bool pause;

	public static Timer Instance {
		get {
			if(instance == null) {
				instance = (Timer)FindObjectOfType(typeof(Timer));
				if(instance == null) {
					Debug.LogError("Timer Instance Error");
				}
			}
			return instance;
		}
	}

	public bool Pause {
		get {
			return pause;
		}
		set {
			pause = value;
		}
	}

	/// <summary>
	/// On resume, moving the reference time forward drops the time spent in the background from the
	/// count.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if(!pauseStatus) {
			lastTimeFromStart = Time.realtimeSinceStartup;
		}
	}

	public void StartTimer() {
		StartCoroutine("DelayStart");
	}

	public float timeLeft {
		get {
			return min*60 + sec;
		}
	}

	void Awake() {
		GameObject[] objects = GameObject.FindGameObjectsWithTag("Timer");
		if(objects.Length > 1) {
			Destroy(this.gameObject);
			return;
		}
		
		DontDestroyOnLoad(this.gameObject);
		
		timeIsUp = false;
		sec = 0;
		lastTime = -1;

		counter = 0;
	}

	void Start() {
		if(Global.GameMode != 2 && Global.GameMode != 3)
			UpdateTimer();

		StartCoroutine("DelaySound");
	}

	void Update () {
		if(pause) {
			// Keeping the reference time current while paused means the paused span is never
			// subtracted.
			lastTimeFromStart = Time.realtimeSinceStartup;
			return;
		}

		counter++;
		// Every fourth frame is skipped. The reference time is not moved on those frames, so the
		// next counted frame subtracts the skipped time too.
		if((counter & 3) == 3)
			return;

		if(timerStarted) {
			// Example: a 0.05 s gap takes 0.5 off sec.
			sec -= 10*(Time.realtimeSinceStartup-lastTimeFromStart);
			lastTimeFromStart = Time.realtimeSinceStartup;
		
			if(sec <= 0) {
				// Example: min 30 with sec -0.5 becomes min 29 with sec 59.5. At min 0, sec is
				// clamped to 0 instead.
				if(min > 0) {
					min--;
					sec += 60;
				} else
					sec = 0;

				if(!timeIsUp && min == 0 && sec == 0) {		// time up
					SoundManager.Instance.PlaySE(1, 1, false, 0, 0);
					timeIsUp = true;
					timerStarted = false;
				}
			}

			// This sum is used only as a change key, so the label is redrawn only when it moves.
			nowTime = min+(int)sec;
			if(lastTime != nowTime)
				UpdateTimer();
			lastTime = nowTime;
		}
	}
	void UpdateTimer() {
		// Padding and then keeping the last two characters gives two digits: 7 becomes 007, then
		// 07.
		secText = "00"+((int)sec).ToString();
		minText = "00"+min.ToString();
		if(labelTimeLeft == null)
			labelTimeLeft = GameObject.Find("TimeLeft").GetComponent<UILabel>();
		labelTimeLeft.text = minText.Substring(minText.Length-2)+":"+secText.Substring(secText.Length-2);
	}

	private IEnumerator DelaySound() {
		yield return new WaitForSeconds(0.5f);
		SoundManager.Instance.PlayBGM(Global.spotNo);
		yield return new WaitForSeconds(1.5f);
		SoundManager.Instance.PlaySE(SoundManager.SE_NO.WAVE_IN, 0.5f, true, 5, 1);
	}

	private IEnumerator DelayStart() {
		yield return new WaitForSeconds(2);

		if(Global.GameMode != 2 && Global.GameMode != 3) {
			timerStarted = true;
			lastTimeFromStart = Time.realtimeSinceStartup;
		}
	}

	public void DestroyTimer() {
		Destroy(gameObject);
	}

	void OnApplicationQuit() {
		instance = null;
	}
}
