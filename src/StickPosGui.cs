using UnityEngine;

public class StickPosGui : MonoBehaviour {
	public GameObject joystick;
	
	private Joystick dir;
	
	// Use this for initialization
	void Start () {
		dir = joystick.GetComponent<Joystick>();
	}
	
	// Update is called once per frame

	void Update () {
		guiText.text="x="+dir.position.x+" touchX="+dir.testPos.x;
	}
}
