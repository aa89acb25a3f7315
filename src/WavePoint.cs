/*
 * Builds and animates a row of wave segments. Awake picks the break direction from the spot, and
 * Start clones the tagged "wave" object into quantity side-by-side segments, creates one WaveJoint
 * per adjacent pair and calls the overridable BuildWave to set delays, modes and peaks.
 * MyFixedUpdate advances each started joint through its blend stages and writes the weights into
 * the two WaveMove segments it sits between. A joint passing its threshold wakes its dormant
 * neighbours, so the break travels along the row. GetWaveState reads the joints' accumulated
 * totals back for an x position.
 */
using UnityEngine;
using System.Collections.Generic;

public class WavePoint : MyBehaviour {

	public const int WAVETYPE_HOLLOW = 0;
	public const int WAVETYPE_MELLOW = 1;

	//　波の移動スピード
	public float speed = 50.0f;


	//　波の素
	private GameObject wave;
	
	//　左右から発生するかどうか
	public bool directionLeft {get; private set;}
	
	//　波の総数
	public int quantity;
	//　左右から発生する場合のそれぞれの波の総数
	public int quantityLeft;
	public int quantityRight;
	
	public int spotNo;
	


	private List<WaveMove> waveMoveList ;
	protected WaveJoint[] waveJointArray;



	private float[] speedArray;
	
	private float timeSpend;
		
	private int breakCheck = 0;
	private int randomOfs;
	
	private float waveBuildScale;
	private float scaleX;
	private float waveHalfWidth;

	/// <summary>
	/// The row is a joint's mode and the column its stage index. Kind k drives blend shapes k*2 and
	/// k*2+1, so kind 8 needs at least 18 shapes.
	/// </summary>
	private int[,] waveKinds = new int[,]{{0,1,2,3,4},{0,5,6,7,8}};

	private string[] slowMaterials = new []{"slow snapper","slow teahupoo","slow jbay","slow trestles","slow pipe"};

	/// <summary>
	/// Indexed as mode*5+stage, so any mode-1 joint needs at least ten entries.
	/// </summary>
	public float[] waveSpeed;
	public float[] waveAdditionalDelay;

	private CamController cam;

	/// <summary>
	/// Set in Start to quantity minus 20. A GetWaveState query rounding past it sets the last
	/// joint's delay to 0 so that joint runs.
	/// </summary>
	private int deadLine;

	private Material[] mats;

	/// <summary>
	/// Values above 500 come from mode-1 joints that have finished stage 0 (see the +500 in
	/// MyFixedUpdate). Positions at or beyond the second-to-last joint report 500.
	/// </summary>
	public int GetWaveState(float targetX){

		if(targetX<0){
			targetX = -targetX;
		}

		// Example: x = -27 with segments 10 wide gives 2.7, so n = 3 and joints 3 and 4 are
		// compared.
		var n = Mathf.RoundToInt( targetX/wave.renderer.bounds.size.x );

		if(n > deadLine){
			waveJointArray[waveJointArray.Length-1].delay = 0;
		}

		if(n >= waveJointArray.Length-1){
			return 500;
		}

		// If exactly one of the two joints is above 500, its value is returned, e.g. 600 and 100
		// give 600; otherwise the two are averaged, e.g. 200 and 300 give 250.
		if(waveJointArray[n].totalValue>500 && waveJointArray[n+1].totalValue<=500){
			return Mathf.RoundToInt(waveJointArray[n].totalValue);
		}
		else if(waveJointArray[n+1].totalValue>500 && waveJointArray[n].totalValue<=500){
			return Mathf.RoundToInt(waveJointArray[n+1].totalValue);
		}
		else{
			return Mathf.RoundToInt((waveJointArray[n].totalValue + waveJointArray[n+1].totalValue)*0.5f);
		}
	}

	void Awake(){

		//グローバル変数に代入
		Global.spotNo = spotNo;
		// Random.Range with ints excludes the max. jbay goes left only when it draws 0 from 0 to 2
		// (one in three), and teahupoo goes left on 1 to 3 of 0 to 3 (three in four).
		switch(spotNo){
		case 0://pipe
			directionLeft = false;
			break;
		case 1://snapper
			directionLeft = true;
			break;
		case 2://trestles
			directionLeft = false;
			break;
		case 3://jbay
		{
			var r = Random.Range(0,3);
			if(r==0){
				directionLeft = true;
			}else{
				directionLeft = false;
			}
		}
			break;
		case 4://teahupoo
		{
			var r = Random.Range(0,4);
			if(r!=0){
				directionLeft = true;
			}else{
				directionLeft = false;
			}
		}
		break;
		}
		
		//方向によってバッファを変更
		if(directionLeft){
			quantity = quantityLeft;
		}else{
			quantity = quantityRight;
		}
	}
	
	
	// Use this for initialization
	void Start () {

		counter = 0;
		
		
		cam = GameObject.Find("Main Camera").GetComponent<CamController>();


		deadLine = quantity-20;
		
		//タイムスパンを初期化
		timeSpend = 0;
		//波が切れているかチェック
		breakCheck = 0;
		
		wave = GameObject.FindGameObjectWithTag("wave");
		
		//low res materials
		if(Global.lowLevel!=0){
			// spotNo must be 0 to 4 to index slowMaterials. The loaded material replaces slot 0
			// and slot 1 of the wave and the flatface object's material.
			Material mat = Resources.Load("Materials/"+slowMaterials[Global.spotNo]) as Material;
			wave.renderer.sharedMaterial = mat;
			mats = wave.renderer.sharedMaterials;
			mats[1] = mat;
			wave.renderer.sharedMaterials = mats;
			GameObject.Find("flatface").renderer.sharedMaterial = mat;
		}


		waveMoveList = new List<WaveMove>();
		//オリジナルの波をリストに登録
		waveMoveList.Add(wave.GetComponent<WaveMove>());
		
		//波のスケールとかバウンディングボックスとかを取ってくるよ
		var waveSize = wave.renderer.bounds.size;
		scaleX = wave.transform.localScale.x;
		waveHalfWidth = waveSize.x*0.5f;
		
		//波を作る
		int i=1;
		// Clone i is placed i widths from the original: toward -x for a left wave and +x for a
		// right one, with Global.mirror swapping the sides. waveIndex records its place in the
		// list.
		while(i<quantity){
			GameObject child;
			//ミラーリングじゃなかったらそのまま
			if(!Global.mirror){
				if(directionLeft){
					child = Instantiate(wave ,wave.transform.position-new Vector3(i*waveSize.x,0,0),wave.transform.rotation) as GameObject;
				}else{
					child = Instantiate(wave ,wave.transform.position+new Vector3(i*waveSize.x,0,0),wave.transform.rotation) as GameObject;
				}
			}else{
				if(directionLeft){
					child = Instantiate(wave ,wave.transform.position+new Vector3(i*waveSize.x,0,0),wave.transform.rotation) as GameObject;
				}else{
					child = Instantiate(wave ,wave.transform.position-new Vector3(i*waveSize.x,0,0),wave.transform.rotation) as GameObject;
				}
			}
			WaveMove wmove = child.GetComponent<WaveMove>();
			waveMoveList.Add(wmove);
			wmove.waveIndex = i;
			
			
			i++;
		}
		
		
		// Joint i drives segments i and i+1, so quantity 100 gives 99 joints. BuildWave must fill
		// every slot, because MyFixedUpdate reads each one.
		waveJointArray = new WaveJoint[waveMoveList.Count-1];

		BuildWave();


		Debug.Log("start sizeX="+wave.renderer.bounds.size.x);

		System.GC.Collect();
	}

	public virtual void BuildWave(){}

	int counter;
	private int i;
	
	public override void MyFixedUpdate () {
		counter++;
		// Work runs only on odd counts, every second fixed step, which is why the deltas below are
		// doubled.
		if((counter&1)==0)return;

		var joints = waveJointArray;
		
		i=0;
		while ( i < joints.Length ) {	

			// Delay -1 marks a dormant joint that waits for a neighbour to set it to 0. Any other
			// value at or below 0, including a small negative left by the countdown, lets the
			// joint advance.
			if ( joints[i].delay == -1 || !joints[i].move) {
				i++;continue;
			}
			
			//　遅延あり？
			if ( joints[i].delay > 0 ) {
				joints[i].delay -= Time.deltaTime;
				i++;continue;
			}
			

			// Once index reaches 5, the joint has played every stage and is only passed over.
			if ( joints[i].move && joints[i].index < waveKinds.GetLength(1)) {
				
				//波節のkindsを取得
				var index = waveKinds[joints[i].mode,joints[i].index];
				
				//波の速度を取得
				float delta;
				// The first five joints use fixed rates 70, 65, 60, 55 and 50 in place of their
				// speed field; e.g. joint 2 gains 60*deltaTime*2 per processed step.
				if(i<5){
					delta = (70-i*5) * Time.deltaTime*2;
				}else{
					delta = joints[i].speed * Time.deltaTime*2;
				}
				
				joints[i].totalValue += delta;
				
				//前回の値に加算
				var v = joints[i].value + delta;

				joints[i].value = v;


				//上限100
				if ( v >= 100.0f ) {
					v = 100.0f;
					
					
					//波を実際に動かす
					if(!Global.mirror){
						if(directionLeft){
							waveMoveList[i].SetBlendShapeWeight(index*2,100);
							waveMoveList[i+1].SetBlendShapeWeight(index*2+1,100);
						}else{
							waveMoveList[i].SetBlendShapeWeight(index*2+1,100);
							waveMoveList[i+1].SetBlendShapeWeight(index*2,100);
						}
					}else{
						if(directionLeft){
							waveMoveList[i].SetBlendShapeWeight(index*2+1,100);
							waveMoveList[i+1].SetBlendShapeWeight(index*2,100);
						}else{
							waveMoveList[i].SetBlendShapeWeight(index*2,100);
							waveMoveList[i+1].SetBlendShapeWeight(index*2+1,100);
						}
					}
					
					
					//ピーク時の挙動
					if(joints[i].index==1 && joints[i].breakWait>0){
						joints[i].delay = joints[i].shoulderWait;
						
					}else if(joints[i].index==2){
						joints[i].delay = joints[i].breakWait;
						
					}
					
					//バレルカメラon,offの設定
					if(joints[i].index==0 && joints[i].peak){
						cam.frontBarrel=true;
					}else if(joints[i].index==2 && joints[i].peak){
						cam.frontBarrel = false;
					}
					
					
					//スピードをこの波節の今のindexに当てはまる数値に更新する
					joints[i].speed = waveSpeed[joints[i].mode*5+joints[i].index];
					// The total is then cut to a whole hundred: 103.5 in mode 1 becomes 603.5 and
					// then 600, which GetWaveState treats as above 500.
					if(joints[i].mode==1 && joints[i].index==0){
						joints[i].totalValue += 500;
					}

					joints[i].totalValue -= joints[i].totalValue%100f;


					//インデックスを進める
					joints[i].index++;

					joints[i].value = 0;
										
				}

				// The first time v reaches nextThreshold (50, or 40 inside SetPeak ranges), the
				// joint wakes any dormant neighbour on each side and is marked linked, so the
				// break spreads one joint at a time.
				if(!joints[i].linked){
					if ( v >= joints[i].nextThreshold) {
						if(i>0 && joints[i-1].delay==-1){
							joints[i-1].delay = 0;	
						}
						
						if(i<joints.Length-1){
							if(joints[i+1].delay==-1){
								joints[i+1].delay = 0;										
							}
							
							// When the next joint is mode 0 and the one after it is mode 1, that
							// mode-1 joint starts at once, whatever its delay.
							if(i<joints.Length-2 && joints[i+1].mode==0 && joints[i+2].mode==1){
								joints[i+2].delay = 0;
							}
								
						}
						
						joints[i].linked=true;						
					}
				}else{
					// After linking, a waiting right neighbour's delay is capped at 0.5, and a
					// right neighbour with a different nonzero mode starts immediately.
					if(i<joints.Length-1 && joints[i+1].delay>0.5f){						
						joints[i+1].delay=0.5f;
					}

					if(i<joints.Length-1 && joints[i].mode!=joints[i+1].mode && joints[i+1].mode>0){
						joints[i+1].delay=0;
					}
				}
				
				//波を実際に動かす
				if(!Global.mirror){
					if(directionLeft){
						waveMoveList[i].SetBlendShapeWeight(index*2,v);
						waveMoveList[i+1].SetBlendShapeWeight(index*2+1,v);
					}else{
						waveMoveList[i].SetBlendShapeWeight(index*2+1,v);
						waveMoveList[i+1].SetBlendShapeWeight(index*2,v);
					}
				}else{
					if(directionLeft){
						waveMoveList[i].SetBlendShapeWeight(index*2+1,v);
						waveMoveList[i+1].SetBlendShapeWeight(index*2,v);
					}else{
						waveMoveList[i].SetBlendShapeWeight(index*2,v);
						waveMoveList[i+1].SetBlendShapeWeight(index*2+1,v);
					}
				}
				
				
				
				
				
			}
			
			
			i++;
		}
		
		
		//全体の経過時間を足して行くよ
		timeSpend += Time.deltaTime;
	}
	
	private void SetWaveAction(int pos){
		// Scales delayLeft and delayRight on segments pos-2 to pos+3 by 0.5 at pos plus 0.1 per
		// step away, e.g. 0.7 at pos-2 and 0.8 at pos+3. pos must be at least 2, and pos+4 must be
		// within the list.
		for(int i=pos-2;i<pos+4;i++){
			float rate = 0.5f;
			if(i<pos){
				rate += 0.1f*(pos-i);
			}else if(i > pos){
				rate += 0.1f*(i-pos);
			}
			
			if(directionLeft){
				waveMoveList[i+1].delayRight *= rate;
				waveMoveList[i].delayLeft *= rate;
			}else{
				waveMoveList[i].delayRight *= rate;
				waveMoveList[i+1].delayLeft *= rate;
			}
			
		}
	}
	
}
