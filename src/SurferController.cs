/*
 * Steers a surfer rigidbody: each physics step adds gravity and a wave force, pushes along the
 * surface normal while touching something, and turns velocity and heading about that normal from
 * horizontal input.
 */
using UnityEngine;

public class SurferController : MonoBehaviour {
	private bool landing;
	private Vector3 forceDir=new Vector3(0.0f,0.0f,0.0f);

	private Vector3 from;
	private Vector3 dir;
	private Vector3 normal;
	private Vector3 gravity=new Vector3(0.0f,-9.8f,0.0f);
	private Vector3 waveVelocity=new Vector3(0f,0f,-100f);

	// Use this for initialization
	void Start () {
		landing=false;
		rigidbody.velocity=new Vector3(0f,-9.8f,0f);
	}
	
	// Update is called once per frame
	void Update () {
	}

	void FixedUpdate ()
	{
		rigidbody.velocity+=gravity*Time.deltaTime;
		rigidbody.AddForce(waveVelocity*Time.deltaTime,ForceMode.Force);
		Debug.Log("velocity="+rigidbody.velocity);
		normal=Vector3.up;

		if(landing==true){
			forceDir=rigidbody.rotation*forceDir;
			// The ray starts one unit above the body along its up axis and looks 1.5 units down
			// for the surface normal.
			dir=-(rigidbody.rotation*Vector3.up);
			from=-dir+rigidbody.position;
			RaycastHit hit;
			if (Physics.Raycast(from,dir,out hit, 1.5f)) {
				normal=hit.normal;
			}

			rigidbody.AddForce(normal*10f,ForceMode.Force);
		}


		float input=Input.GetAxis("Horizontal");
		float speed=100.0f;
		float currentSpeed=rigidbody.velocity.magnitude;
		if(currentSpeed<speed){
			currentSpeed=speed;
		}

		if(input>0){
			Debug.Log("input="+input);
			// Turn angle in degrees grows with speed, floored at 100: at speed 100 it is 180/π,
			// about 57.3, per step; at 200 about 114.6.
			float angle=(currentSpeed/speed*180f)/Mathf.PI;
			Quaternion q=Quaternion.AngleAxis(angle,normal);
			rigidbody.velocity=q*rigidbody.velocity; 
			rigidbody.rotation=q*rigidbody.rotation; 
		} else if(input<0){
			Debug.Log("input="+input);
			float angle=(currentSpeed/-speed*180f)/Mathf.PI;
			Quaternion q=Quaternion.AngleAxis(angle,normal);
			rigidbody.velocity=q*rigidbody.velocity; 
			rigidbody.rotation=q*rigidbody.rotation; 
		}
	}

	void OnCollisionEnter(Collision collisionInfo){
		landing=true;
	}
	void OnCollisionExit(Collision collisionInfo){
		landing=false;
	}

}
