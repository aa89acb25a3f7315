/*
 * Pause overlay that hides the pause button while it is shown. Resume undoes what Pause set and
 * destroys the overlay, while exit stops recording and the managers and loads Title.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {

	private GameObject button;

	// Use this for initialization
	void Start () {

		button = GameObject.Find("BtnPause");
		button.SetActive(false);

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void onResume() {
		MyBehaviour.SetPause(false);
		Debug.Log("resume button="+button);
		button.SetActive(true);

		SoundManager.Instance.PauseBGM(false);
		Timer.Instance.Pause=false;

		if(Everyplay.IsPaused()){
			Everyplay.ResumeRecording();
		}

		Destroy(gameObject);
	}

	public void onExit(){

		if(Everyplay.IsRecording()){
			Everyplay.StopRecording();
		}

		// SetPause(false) also puts timeScale back to 1, which the next scene would otherwise
		// inherit as 0.
		Application.LoadLevel("Title");
		MyBehaviour.SetPause(false);
		SoundManager.Instance.PlaySE(SoundManager.SE_NO.CANCEL,1,false,0.0f,0.0f);

		SoundManager.Instance.StopBGM();

		Timer.Instance.DestroyTimer();
		ScoreManager.Instance.DestroyScoreManager();

		Destroy(gameObject);
	}



}
