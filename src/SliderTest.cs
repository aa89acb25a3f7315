using UnityEngine;

public class SliderTest : MonoBehaviour {
	private UIProgressBar bar;
	private float val;


	// Use this for initialization
	void Start () {
		bar = GetComponent<UIProgressBar>();
		val = 0.0f;
		bar.value = val;
	
	}
	
	// Update is called once per frame
	void Update () {
		val+=0.1f*Time.deltaTime;
		if (val > 1.0f) {
			val = 1.0f;
		}
		bar.value = val;
	}
}
