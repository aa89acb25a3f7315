using UnityEngine;

public class LandingGui : MonoBehaviour {

	public	GameObject	target;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		guiText.text = "landing=" + target.GetComponent<PlayerPhysic>().landing;
	}
}
