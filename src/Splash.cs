/*
 * Hides "UI Root (3D)" on Start and shows it again once BCMEnd is called.
 */
using UnityEngine;

public class Splash : MonoBehaviour {
	public GameObject surfvey;
	// Use this for initialization
	void Start () {
		surfvey = GameObject.Find("UI Root (3D)");
		surfvey.SetActive (false);
	}

	public void BCMEnd(){
		Debug.Log("BCMEnd()"+surfvey);
		surfvey.SetActive (true);
	}
}
