using UnityEngine;

public class SurferEvent : MonoBehaviour {
	private Animator animator;
	private float speed;

    public void PaddleEvent(int num) {
		animator.SetInteger("TurnAction",num);
		Debug.Log("paddle event "+num);
    }
	// Use this for initialization
	void Start () {
		speed = 0;
		animator = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		speed+=0.1f*Time.deltaTime;
		if(speed>1.0f){
			speed=1.0f;
		}

		animator.SetFloat("PaddleSpeed",speed);
	}

}
