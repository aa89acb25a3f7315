using UnityEngine;

public class TimeLeft : MonoBehaviour {
	public int min;
	public float sec;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		sec-=10.0f*Time.deltaTime;
		if(sec<0.0f){
			min--;
			if(min<0){
				min=0;
				sec=0.0f;
			}else{
				sec+=60.0f;
			}
		}

		string secs="00"+((int)sec).ToString();
		string mins="00"+min;
		guiText.text=mins.Substring(mins.Length-2)+":"+secs.Substring(secs.Length-2);
	}
}
