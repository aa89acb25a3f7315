/*
 * Draws a trail behind the surfer with a LineRenderer fed from a ring buffer of points. A
 * coroutine moves the write index while the player is landed, and each unpaused update writes the
 * newest point, copies the buffer out starting at that index, and slides every stored point along
 * with the wave.
 */
using UnityEngine;
using System.Collections;

public class ManeuverLine : MyBehaviour
{
	GameObject surfer;

	Vector3[] linePos;
	Vector3[] lineNormal;

	LineRenderer lineRenderer;

	int bufferPos;

	public float maxHeight;
	public float minHeight;
	public float updateInterval;
	public float waveSpeed;

	public int arrayLength;

	PlayerPhysic playerPhysic;

	// Use this for initialization
	void Start ()
	{

		lineRenderer = GetComponent<LineRenderer>();
		surfer = GameObject.Find("Player");
		playerPhysic = surfer.GetComponent<PlayerPhysic>();


		Vector3 posOffset = new Vector3(0,0,-0.1f);

		bufferPos = 0;

		linePos = new Vector3[arrayLength];
		lineNormal = new Vector3[linePos.Length];

		for(int i=0;i<linePos.Length;++i){
			linePos[i]=surfer.transform.position+posOffset*i;
			lineNormal[i]=Vector3.up;
			lineRenderer.SetPosition(i,linePos[i]);
		}
		
		// Runs every updateInterval seconds; moving bufferPos down one slot makes the previous
		// newest point become renderer position 1.
		StartCoroutine("UpdateBufferPos",updateInterval);

	}

	// Update is called once per frame

	public override void MyUpdate(){

		if(playerPhysic.landing){

			linePos[bufferPos] = transform.position+Vector3.forward*0.1f;

			Vector3 right = transform.rotation*Vector3.right;

			if(playerPhysic.roll > 0.0f){
				linePos[bufferPos]+=right*0.1f;
			}else if(playerPhysic.roll < 0.0f){
				linePos[bufferPos]-=right*0.1f;
			}

			lineNormal[bufferPos]=playerPhysic.lastNormal;


		}

		// t starts at bufferPos and wraps to 0, so renderer position 0 is the point most recently
		// written.
		for(int i=0,t=bufferPos;i<arrayLength;++i){

			lineRenderer.SetPosition(i,linePos[t]);

			//波に合わせて下がる

			Vector3 v = new Vector3(0.0f,0.0f,waveSpeed*Time.deltaTime);

			v = linePos[t]+playerPhysic.MakeSlide(v,lineNormal[t]);

			v += lineNormal[t]*0.05f;

			//出来る限り広い波を描く
			if( v.y <= ((playerPhysic.waveState >= 200 && playerPhysic.waveState < 500)?maxHeight:minHeight) ){
				// A point follows the wave only while its new height stays at or below maxHeight
				// (waveState 200 to 499) or minHeight otherwise, and it stops moving once it would
				// pass that limit.
				linePos[t] = v;
			}

			if(++t>=linePos.Length){
				t=0;
			}

		}
		
		
	}
	
	//バッファのポインタを更新
	IEnumerator UpdateBufferPos(float delayTime){

		while(true){

			yield return new WaitForSeconds(delayTime);
			
			if(playerPhysic.landing){

				bufferPos--;
				
				if(bufferPos < 0)
					bufferPos = linePos.Length-1;
			
			}

		}

	}
}
