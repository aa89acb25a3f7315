using UnityEngine;

public class VelocityGui : MonoBehaviour {
	public GameObject t;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Needs t to carry a PlayerPhysic. The speed is read every frame.
		guiText.text = "vLen="+t.GetComponent<PlayerPhysic>().v.magnitude;
	}
}
