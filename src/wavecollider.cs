using UnityEngine;

public class wavecollider : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	void LateUpdate() {
		// Clearing first makes the collider rebuild from the deformed mesh every frame.
		GetComponent<MeshCollider>().sharedMesh = null;
		GetComponent<MeshCollider>().sharedMesh = GetComponent<SkinnedMeshRenderer>().sharedMesh;
	}

}
