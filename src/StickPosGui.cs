using UnityEngine;

public class StickPosGui : MonoBehaviour {
	public GameObject joystick;
	
	private Joystick stick;
	
	// Use this for initialization
	void Start () {
		stick = joystick.GetComponent<Joystick>();
	}
	
	// Update is called once per frame

	void Update () {
		guiText.text="x="+stick.position.x+" touchX="+stick.testPos.x;
	}
}
