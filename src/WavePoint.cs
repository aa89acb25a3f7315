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

	private int[,] waveKinds = new int[,]{{0,1,2,3,4},{0,5,6,7,8}};

	private string[] slowMaterials = new []{"slow snapper","slow teahupoo","slow jbay","slow trestles","slow pipe"};

	public float[] waveSpeed;
	public float[] waveAdditionalDelay;

	private CamController cam;

	private int deadLine;

	private Material[] mats;

	public int GetWaveState(float targetX){

		if(targetX<0){
			targetX = -targetX;
		}

		var n = Mathf.RoundToInt( targetX/wave.renderer.bounds.size.x );

		if(n > deadLine){
			waveJointArray[waveJointArray.Length-1].delay = 0;
		}

		if(n >= waveJointArray.Length-1){
			return 500;
		}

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
		var dist = wave.renderer.bounds.size;
		scaleX = wave.transform.localScale.x;
		waveHalfWidth = dist.x*0.5f;
		
		//波を作る
		int i=1;
		while(i<quantity){
			GameObject child;
			//ミラーリングじゃなかったらそのまま
			if(!Global.mirror){
				if(directionLeft){
					child = Instantiate(wave ,wave.transform.position-new Vector3(i*dist.x,0,0),wave.transform.rotation) as GameObject;
				}else{
					child = Instantiate(wave ,wave.transform.position+new Vector3(i*dist.x,0,0),wave.transform.rotation) as GameObject;
				}
			}else{
				if(directionLeft){
					child = Instantiate(wave ,wave.transform.position+new Vector3(i*dist.x,0,0),wave.transform.rotation) as GameObject;
				}else{
					child = Instantiate(wave ,wave.transform.position-new Vector3(i*dist.x,0,0),wave.transform.rotation) as GameObject;
				}
			}
			WaveMove wmove = child.GetComponent<WaveMove>();
			waveMoveList.Add(wmove);
			wmove.waveIndex = i;
			
			
			i++;
		}
		
		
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
		if((counter&1)==0)return;

		var f = waveJointArray;
		
		i=0;
		while ( i < f.Length ) {	

			if ( f[i].delay == -1 || !f[i].move) {
				i++;continue;
			}
			
			//　遅延あり？
			if ( f[i].delay > 0 ) {
				f[i].delay -= Time.deltaTime;
				i++;continue;
			}
			

			if ( f[i].move && f[i].index < waveKinds.GetLength(1)) {
				
				//波節のkindsを取得
				var index = waveKinds[f[i].mode,f[i].index];
				
				//波の速度を取得
				float delta;
				if(i<5){
					delta = (70-i*5) * Time.deltaTime*2;
				}else{
					delta = f[i].speed * Time.deltaTime*2;
				}
				
				f[i].totalValue += delta;
				
				//前回の値に加算
				var v = f[i].value + delta;

				f[i].value = v;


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
					if(f[i].index==1 && f[i].breakWait>0){
						f[i].delay = f[i].shoulderWait;
						
					}else if(f[i].index==2){
						f[i].delay = f[i].breakWait;
						
					}
					
					//バレルカメラon,offの設定
					if(f[i].index==0 && f[i].peak){
						cam.frontBarrel=true;
					}else if(f[i].index==2 && f[i].peak){
						cam.frontBarrel = false;
					}
					
					
					//スピードをこの波節の今のindexに当てはまる数値に更新する
					f[i].speed = waveSpeed[f[i].mode*5+f[i].index];
					if(f[i].mode==1 && f[i].index==0){
						f[i].totalValue += 500;
					}

					f[i].totalValue -= f[i].totalValue%100f;


					//インデックスを進める
					f[i].index++;

					f[i].value = 0;
										
				}

				if(!f[i].linked){
					if ( v >= f[i].nextThreshold) {
						if(i>0 && f[i-1].delay==-1){
							f[i-1].delay = 0;	
						}
						
						if(i<f.Length-1){
							if(f[i+1].delay==-1){
								f[i+1].delay = 0;										
							}
							
							if(i<f.Length-2 && f[i+1].mode==0 && f[i+2].mode==1){
								f[i+2].delay = 0;
							}
								
						}
						
						f[i].linked=true;						
					}
				}else{
					if(i<f.Length-1 && f[i+1].delay>0.5f){						
						f[i+1].delay=0.5f;
					}

					if(i<f.Length-1 && f[i].mode!=f[i+1].mode && f[i+1].mode>0){
						f[i+1].delay=0;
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
