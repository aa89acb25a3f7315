/*
 * Runs the settings screen. Start loads the sliders from the SoundManager volumes and shows the
 * low-level toggle only when cheatUnlock is set. The callbacks write values straight into
 * SoundManager and Global.lowLevel. OnBack saves them to PlayerPrefs and fades to Title, and does
 * nothing while a fade is running.
 */
using UnityEngine;

public class Configuration : MonoBehaviour
{
	void Start()
	{
		GameObject.Find("Music/FaderGroup").GetComponent<UISlider>().value = SoundManager.Instance.volume.BGM;
		GameObject.Find("SE/FaderGroup").GetComponent<UISlider>().value = SoundManager.Instance.volume.SE;


		if(Global.cheatUnlock){
			// Only the starting state is set from a nonzero lowLevel.
			GameObject.Find("LowLevel/Box").GetComponent<UIToggle>().startsActive = Global.lowLevel != 0; 
		}else{
			GameObject.Find("LowLevel").SetActive(false);
		}
	}
	
	void Update()
	{
	}
	
	public void OnMusic()
	{
		// UIProgressBar.current is the slider raising this callback, so the volume follows it as
		// it moves.
		SoundManager.Instance.volume.BGM = UIProgressBar.current.value;
	}
	
	public void OnSE()
	{
		SoundManager.Instance.volume.SE = UIProgressBar.current.value;
	}

	public void PlaySE()
	{
		SoundManager.Instance.PlaySE((int)SoundManager.SeID.Footstep2, 1.0f, false, 0f, 0f);
	}

	//ロー設定
	public void OnLowLevel()
	{
		if(UIToggle.current.value){
			Global.lowLevel = 1;
		}else{
			Global.lowLevel = 0;
		}
	}

	public void OnBack()
	{
		if(LevelLoadFade.Fading){
			return;
		}
		SoundManager.Instance.PlaySE((int)SoundManager.SeID.Footstep3, 1.0f, false, 0f, 0f);

		PlayerPrefs.SetFloat("Music", SoundManager.Instance.volume.BGM);
		PlayerPrefs.SetFloat("SE", SoundManager.Instance.volume.SE);
		PlayerPrefs.SetInt("LowLevel", Global.lowLevel);
		PlayerPrefs.Save();
		LevelLoadFade.FadeAndLoadLevel("Title", 0.1f, 0.2f, Color.white);
	}
}
