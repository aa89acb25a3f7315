using UnityEngine;

public class LipController : MonoBehaviour {

	private GameObject lip;
	public float vel;
	private float angle;

	// Use this for initialization
	void Start () {	
	}
	// Update is called once per frame
	void Update () {
	
		if(angle < 270.0f){

			angle += vel*Time.deltaTime;

		}


	}
	
}
