using UnityEngine;

/// <summary>
/// Reads the controls for the wave scene. A is the power button (its releases are the paddle
/// strokes), B the stall button, and DirH the steering, which follows the horizontal axis at a
/// speed set by turnWeight and reaches exactly -1 or 1.
/// </summary>
public class InputManager : MonoBehaviour {
	public static bool A;
	public static bool B;
	public static int NumOfReleasedA;
	public static float DirH;
	public static float turnWeight = 8.0f;
	public static int powerLevel;

	void Start () {
		A = false;
		B = false;
		NumOfReleasedA = 0;
		DirH = 0;
	}

	void Update () {
		A = Input.GetKey("a");
		B = Input.GetKey("b");
		// Read by the next physics step, so each release is one stroke.
		NumOfReleasedA = Input.GetKeyUp("a") ? 1 : 0;

		float target = Input.GetAxis("Horizontal");
		if(DirH < target){
			DirH += turnWeight*Time.deltaTime;
			if(DirH > target){
				DirH = target;
			}
		}else if(DirH > target){
			DirH -= turnWeight*Time.deltaTime;
			if(DirH < target){
				DirH = target;
			}
		}
	}
}
