/*
 * Shows and toggles the saved practice-display setting, keeping the ON and OFF labels in step with
 * Global.showPractice and storing it in PlayerPrefs.
 */
using UnityEngine;

public class InstButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		Global.showPractice = PlayerPrefs.GetInt("ShowPractice",1);
		if(Global.showPractice == 0){
			GameObject.Find("ON").GetComponent<UILabel>().enabled = false;
		}else{
			GameObject.Find("OFF").GetComponent<UILabel>().enabled = false;
		}

	
	}
	
	public void OnButton(){
		Global.showPractice += 1;
		// Adding one and then masking with 1 flips the value between 0 and 1; for example 1+1=2,
		// and 2&1=0.
		Global.showPractice &= 1;

		if(Global.showPractice == 0){
			GameObject.Find("ON").GetComponent<UILabel>().enabled = false;
			GameObject.Find("OFF").GetComponent<UILabel>().enabled = true;
		}else{
			GameObject.Find("ON").GetComponent<UILabel>().enabled = true;
			GameObject.Find("OFF").GetComponent<UILabel>().enabled = false;
		}

		PlayerPrefs.SetInt("ShowPractice",Global.showPractice);
		PlayerPrefs.Save();

		SoundManager.Instance.PlaySE(SoundManager.SE_NO.DECIDE,1,false,0.0f,0.0f);
		
	}
}
