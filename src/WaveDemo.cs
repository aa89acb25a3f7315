using UnityEngine;

public class WaveDemo : MonoBehaviour {

	private float vol;
	private bool seSet;
	
	// Use this for initialization
	void Start () {
		// The swell sound starts looping at zero volume. Its level is then set by SetSEVol.
		SoundManager.Instance.PlaySE(SoundManager.SE_NO.SWELL, 0, true, 0, 0);
		SoundManager.Instance.SetSEVol(SoundManager.SE_NO.SWELL, 1, 2.0f);
	}
	
	// Update is called once per frame
	void Update () {
	
		// seSet makes the sound switch happen once, on the first frame x passes 40.
		if(gameObject.transform.position.x > 40 && seSet==false) {
			SoundManager.Instance.PlaySE(SoundManager.SE_NO.WAVE_IN, 0, true, 0, 0);
			SoundManager.Instance.SetSEVol(SoundManager.SE_NO.WAVE_IN, 1, 0.5f);
			SoundManager.Instance.SetSEVol(SoundManager.SE_NO.SWELL, 0, 0.5f);
			seSet = true;
		}
	}
}
