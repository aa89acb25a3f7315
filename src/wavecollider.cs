using UnityEngine;

public class wavecollider : MonoBehaviour {

	Mesh bakeMesh;

	// Use this for initialization
	void Start () {
		bakeMesh = new Mesh();
	}
	
	// Update is called once per frame
	void Update () {
	}

	void LateUpdate() {
		// Clearing first makes the collider rebuild from the deformed mesh every frame.
		GetComponent<SkinnedMeshRenderer>().BakeMesh(bakeMesh);
		GetComponent<MeshCollider>().sharedMesh = null;
		GetComponent<MeshCollider>().sharedMesh = bakeMesh;
	}

}
