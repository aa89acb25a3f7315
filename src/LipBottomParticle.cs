using UnityEngine;

public class LipBottomParticle : MonoBehaviour {

	public float delay;
	public Vector3 moveSpeed;

	// Use this for initialization
	void Start () {
	
	}

	
	// Update is called once per frame
	void Update () {
	
		if(delay > 0.0f){
			delay -= Time.deltaTime;
		}else{
			transform.position += moveSpeed*Time.deltaTime;
		}

	}
}
