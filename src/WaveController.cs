using UnityEngine;

public class WaveController : MonoBehaviour {
	private float waveFaceUVOffsetY;
	private float whiteWaterUVOffsetY;
	public float waveFaceSpeed=0.5f;
	public float whiteWaterSpeed=0.5f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Offsets come from total time rather than being added up each frame, so they don't drift
		// with frame rate.
		waveFaceUVOffsetY=waveFaceSpeed*Time.time;
		whiteWaterUVOffsetY=whiteWaterSpeed*Time.time;
	}
}
