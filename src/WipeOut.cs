/*
 * Shrinks the object's sphere collider every physics step, then disables it once the radius falls
 * below a threshold.
 */
using UnityEngine;

public class WipeOut : MonoBehaviour {
	
	SphereCollider sc;
	
	// Use this for initialization
	void Start ()
	{
		sc = GetComponent<SphereCollider> ();
	}
	
	void FixedUpdate ()
	{
		if(sc.enabled){
			sc.radius -= 0.6f * Time.deltaTime;
			if(sc.radius < 0.15f) {
				sc.enabled = false;
			}
		}
	}
}
