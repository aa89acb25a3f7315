/*
 * Clears any pause when the scene starts; on request it spawns the pause menu and pauses updates,
 * music, the timer and recording.
 */
using UnityEngine;

public class Pause : MonoBehaviour {

	public GameObject PauseMenu;

	// Use this for initialization
	void Awake () {
		
	}
	
	void Start () {
		MyBehaviour.SetPause(false);
		SoundManager.Instance.PauseBGM(false);
		Timer.Instance.Pause=false;
	}

	public void onPause() {
		Instantiate(this.PauseMenu);
		MyBehaviour.SetPause(true);
		SoundManager.Instance.PauseBGM(true);
		Timer.Instance.Pause=true;

		if(Everyplay.IsRecording()){
			Everyplay.PauseRecording();
		}

	}
}
