/*
 * Each frame, eases the camera toward a target chosen from the surfer's state with
 * iTween.MoveUpdate. During pullout or wipeout it drifts the horizontal offset camOfsX and faces
 * lastPos. In a tube or when frontBarrel is set, it frames the surfer from the side at a fixed
 * distance, using sideCamPos height and depth. Otherwise camOfsX leans with the surfer's x
 * velocity within ±limX, and height and depth are clamped. Start reads the wave direction and
 * computes waveLastPartLimitX.
 */
using UnityEngine;

public class CamController : MonoBehaviour {
	public GameObject surfer;
	public GameObject sideCamPos;
	public float camSpeed;
	
	private Vector3 camPos;
	private Vector3 targetPos;
	private float camOfsX;
	public float limX;
		private PlayerPhysic playerPhysic;
		private Vector3 lastPos;
	private WavePoint wp;
	public float limZ;
	private bool directionLeft;
	public bool frontBarrel;
	private GameObject camTarget;
	
	private float waveLastPartLimitX;
	private float posX;
	private float posY;
	private float camDist;
	private float tubeOfs;
	private float tubeCamDist = 3f;

	// Use this for initialization
	void Start () {

			// The inspector value is overwritten, so the offset always moves at 1 unit per second.
			camSpeed = 1.0f;
			camPos = sideCamPos.transform.position;
			transform.position = camPos;
		
			playerPhysic = surfer.GetComponent<PlayerPhysic>();
			GameObject waveMan = GameObject.Find ("WavePoint");
			directionLeft = waveMan.GetComponent<WavePoint>().directionLeft;
		wp = waveMan.GetComponent<WavePoint>();
		frontBarrel = false;
		
		camTarget = GameObject.Find("CamTarget");
		// For example, quantity 10 and a wave width of 20 give 140.
		waveLastPartLimitX = wp.quantity * GameObject.FindGameObjectWithTag("wave").renderer.bounds.size.x * 0.7f;
	}
	
	// Update is called once per frame
	void Update () {

			if (playerPhysic.pullout || playerPhysic.wipeout){
				targetPos.Set(surfer.transform.position.x - camOfsX, 1, 6);
				
				posX = Mathf.Abs(playerPhysic.surferPos.x);
				// Here the offset is not clamped. Past the limit, or within 30 of x = 0, it moves
				// at 5 per second. Otherwise it moves the opposite way at 7 per second. The sign
				// depends on the wave direction.
				if( (posX > waveLastPartLimitX) || (posX < 30) ){
					if(directionLeft){
						camOfsX -= 5 * Time.deltaTime;
					}else{
						camOfsX += 5 * Time.deltaTime;
					}
				}else{
					if(directionLeft){
						camOfsX += 7 * Time.deltaTime;
					}else{
						camOfsX -= 7 * Time.deltaTime;
					}
				}

				//round tube を抜けた際、パイプ上部に一瞬カメラが行くのを防ぐ
				if(playerPhysic.tube == 0){
					// A tube value of 0 eases over 5 seconds and any other value over 2.
					iTween.MoveUpdate(gameObject, iTween.Hash("position", targetPos, "time", 5f));
				}else{
					iTween.MoveUpdate(gameObject, iTween.Hash("position", targetPos, "time", 2f));
				}
				// lastPos is not updated in this branch, so the camera keeps facing the surfer's
				// position from before this state began.
				transform.LookAt(lastPos);
				
			}else{
			
				//チューブ時にカメラがブレるバグ修正
				if(((playerPhysic.tube != 0) && (playerPhysic.isWhiteWater == false)) || frontBarrel){
					//チューブ内の処理
					camDist = tubeCamDist;
					tubeOfs = 0;

					// A waveState above 300 shortens the side distance from 3 to 1.5.
					if(playerPhysic.waveState > 300){
						camDist = 1.5f;
					}

					// The camera sits on the same side of the surfer as sideCamPos, camDist away
					// along x. Because tubeOfs is 0, z equals sideCamPos z.
					targetPos.Set((surfer.transform.position.x < sideCamPos.transform.position.x) ? (surfer.transform.position.x + camDist) : (surfer.transform.position.x - camDist), sideCamPos.transform.position.y, sideCamPos.transform.position.z + tubeOfs);
					iTween.MoveUpdate(gameObject, iTween.Hash("position", targetPos, "time", 3.5f));
					lastPos = surfer.transform.position;
					transform.LookAt(surfer.transform.position);
				}else{
						float velocityX = playerPhysic.v.x;
						// A slash pushes the offset at 5 per second with no clamp.
						if(playerPhysic.slash > 0){
							if( directionLeft ) {
								camOfsX += 5 * Time.deltaTime;
							}else{
								camOfsX -= 5 * Time.deltaTime;
							}
						}else if(velocityX < -0.01f)
						{
							if(camOfsX > -limX){
								camOfsX -= camSpeed * Time.deltaTime;
								// For example, with limX 2, an offset of -1.99 and a step of 0.02,
								// the result is -2.01, which is clamped to -2.
								if(camOfsX < -limX){
									camOfsX = -limX;
								}
							}
						}else if(velocityX > 0.01f)
						{
							if(camOfsX < limX){
								camOfsX += camSpeed * Time.deltaTime;
								if(camOfsX > limX){
									camOfsX = limX;
								}
							}
						}
						else 
						if(camOfsX < 0){
							camOfsX += camSpeed * Time.deltaTime;
							if(camOfsX > 0){
								camOfsX = 0;
							}
						}else if(camOfsX > 0)
						{
							camOfsX -= camSpeed * Time.deltaTime;
							if(camOfsX < 0){
								camOfsX = 0;
							}
						}

						if(playerPhysic.surferState != PlayerPhysic.STATE_RIDE_AERIAL){
							posY = surfer.transform.position.y + 1;
							// Height is one unit above the surfer, capped at waveHeightMin unless
							// in whitewater. Depth is at least limZ.
							if((posY > playerPhysic.waveHeightMin) && (playerPhysic.isWhiteWater == false)){
								posY = playerPhysic.waveHeightMin;
							}
							targetPos.Set(surfer.transform.position.x - camOfsX, posY, (surfer.transform.position.z + 7 > limZ) ? (surfer.transform.position.z + 7) : limZ);
						}else{
								posY = surfer.transform.position.y - 3;
							// In the air the camera drops 3 below the surfer, but no lower than 1,
							// and depth is at least 0.
							targetPos.Set(surfer.transform.position.x - camOfsX, (posY > 1) ? (posY) : 1, (surfer.transform.position.z + 7 > 0) ? (surfer.transform.position.z + 7) : (0) );
						}
						
						// The one-second delay makes the camera trail the surfer.
						iTween.MoveUpdate(gameObject, iTween.Hash("position", targetPos, "delay", 1f, "time", 2.5f));
						lastPos = surfer.transform.position;
						transform.LookAt(surfer.transform.position);
				}
			}
	}
}
