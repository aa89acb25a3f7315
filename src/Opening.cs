/*
 * Runs the intro demo. It restores the saved volumes and settings, moves the surfer through three
 * speed phases chosen by x position while switching wave sounds, and fades to Title on any tap or
 * click.
 */
using UnityEngine;

public class Opening : MonoBehaviour {

	private GameObject surfer;
	private GameObject blow;

	private bool seSet;

	private Animator anim;

	float timer;

	// Use this for initialization
	void Start () {
		surfer = GameObject.Find("Surfer");
		blow = GameObject.Find("Blow");

		anim = GameObject.Find("Surfer/colin_trunks").GetComponent<Animator>();

		// Both volumes default to 1 if they were never saved, while LowLevel falls back to its
		// current Global value.
		SoundManager.Instance.volume.BGM = PlayerPrefs.GetFloat("Music",1.0f);
		SoundManager.Instance.volume.SE = PlayerPrefs.GetFloat("SE",1.0f);

		Global.lowLevel = PlayerPrefs.GetInt("LowLevel",Global.lowLevel);
		Global.showPractice = PlayerPrefs.GetInt("ShowPractice",1);

		SoundManager.Instance.PlaySE(SoundManager.SE_NO.SWELL,0,true,0.0f,0.0f);
		SoundManager.Instance.SetSEVol(SoundManager.SE_NO.SWELL,1.0f,2.0f);
	}
	
	// Update is called once per frame
	void Update () {

		// Movement and input are skipped once a fade has started, so the demo freezes and cannot
		// be cancelled twice.
		if(!LevelLoadFade.Fading){
			// seSet makes the wave-in sound start only once, after this object passes x 40.
			if(gameObject.transform.position.x > 40.0f && !seSet){

				SoundManager.Instance.PlaySE(SoundManager.SE_NO.WAVE_IN,0,true,0.0f,0.0f);
				SoundManager.Instance.SetSEVol(SoundManager.SE_NO.WAVE_IN,1.0f,0.5f);
				SoundManager.Instance.SetSEVol(SoundManager.SE_NO.SWELL,0.0f,0.5f);

				seSet = true;
			}

			// Below x 15 the surfer only moves right; above 29 it also sinks and drifts in z while
			// the blow particles emit; in between it fires the accel trigger and tilts.
			if(surfer.transform.position.x < 15.0f){
				surfer.transform.position = new Vector3(surfer.transform.position.x+7.0f*Time.deltaTime,surfer.transform.position.y,surfer.transform.position.z);
			}else if(surfer.transform.position.x > 29.0f){
				surfer.transform.position = new Vector3(surfer.transform.position.x+10.0f*Time.deltaTime,surfer.transform.position.y-0.1f*Time.deltaTime,surfer.transform.position.z+0.1f*Time.deltaTime);
				blow.GetComponent<ParticleEmitter>().emit = true;

			}else{

				anim.SetTrigger("AccelTrigger");

				surfer.transform.position = new Vector3(surfer.transform.position.x+9.5f*Time.deltaTime,surfer.transform.position.y-0.1f*Time.deltaTime,surfer.transform.position.z+0.1f*Time.deltaTime);
				surfer.transform.Rotate(5.0f*Time.deltaTime,0.0f,0.0f);
			}

			// A touch counts when it ends, while the mouse counts when pressed.
			for( int i=0; i<Input.touchCount; i++ ) 
			{ 
				var t = Input.GetTouch(i);
				if( t.phase == TouchPhase.Ended ) 
				{ 
					DemoCancel();
				} 
			} 


			if(Input.GetMouseButtonDown(0)){
				DemoCancel();
			}

		}
	
	}

	public void DemoCancel()
	{
		if(LevelLoadFade.Fading)return;

		SoundManager.Instance.SetSEVol(SoundManager.SE_NO.SWELL,0.0f,1.0f);

		DemoFinishing();
	}

	public void DemoFinishing()
	{
		if(LevelLoadFade.Fading)return;

		SoundManager.Instance.SetSEVol(SoundManager.SE_NO.WAVE_IN,0.0f,2.0f);

		LevelLoadFade.FadeAndLoadLevel("Title", 2f, 1.0f, Color.white);

	}
}
