using UnityEngine;

public class SurferAnimation : MonoBehaviour {
	// Use this for initialization
	void Start () {
		animation.Play("frontside");
	}
	// Update is called once per frame
	void Update () {
	}
	
}
