/*
 * Simulates and scores one surfer's ride on a wave, from paddling in through riding, aerials,
 * stalls and tube rides, to the pull-out or wipe-out that ends it. Awake and Start look up scene
 * objects, build the surfer model and its recoloured texture, and read the player's stats. Each
 * physics step, MyFixedUpdate copies the rigidbody pose into surferPos and q. It moves them by
 * raycasting against the wave mesh in PaddlePhysic, or in AddWaveForce plus SurferPhysic, and
 * writes them back at the end. Riding fans out into TurnControll, StallControll, CheckRipping and
 * CheckCutback, which add to myScore and the variety bitmask. PullOut and WipeOut settle the score
 * through SetMyScore and start coroutines that end in WaveEnd, which reloads the scene or shows
 * results.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// MyFixedUpdate, overridden below, is the per-step entry point; the Player rigidbody carries the
/// pose from one step to the next.
/// </summary>
public class PlayerPhysic : MyBehaviour
{		
	/// <summary>
	/// Prefab that BreakBoard instantiates when no boards are left in GameMode 0.
	/// </summary>
	public GameObject boardBuyPanel;

///////////////////////////////Common////////////////////////////////
	public const int STATE_PADDLE=0;
	public const int STATE_TAKEOFF=1;
	public const int STATE_RIDE_GRIP=2;		//正向き
	public const int STATE_RIDE_SLIDE=3;	//横に流された時、OLLIE時　
	public const int STATE_RIDE_FAKIE=4;	//進行方向と逆を向いた時
	public const int STATE_RIDE_AERIAL=5;	//アーリアル中
	public const int STATE_RIDE_STALL=6;
	public const int STATE_WIPEOUT=7;
	public const int STATE_PULLOUT=8;
	public const int STATE_RIDE_DROP=9;
	/// <summary>
	/// Holds one STATE_* value. STATE_PADDLE sends MyFixedUpdate into the paddle physics and any
	/// other value into the ride physics; AERIAL and DROP become GRIP on the first landed step.
	/// </summary>
	public int surferState;


///////////////////Scores////////////////////
	public static int VARIETY_OFFTHELIP=1,VARIETY_TUBE=2,VARIETY_CUTBACK=4,VARIETY_SLASHBACK=8,VARIETY_AERIAL=16,VARIETY_ALLEYOOP=32,VARIETY_FLOATER=64,VARIETY_CURVINGTOPTURN=128,VARIETY_REENTRY=256,VARIETY_RODEO=512,VARIETY_KERRUPT=1024,VARIETY_SUSHIROLL=2048;
	public const int RESULT_PULLOUT=0,RESULT_WIPEOUT=1,RESULT_WIN=2,RESULT_LOSE=3;
	/// <summary>
	/// SetMyScore picks POOR to EXCELLENT from myScore in steps of 200; these and
	/// STARTNEXT/NEWRECORD are sent to the HeatResult object via SendMessage.
	/// </summary>
	public const int RESULT_POOR=0,RESULT_FAIR=1,RESULT_AVERAGE=2,RESULT_GOOD=3,RESULT_EXCELLENT=4,RESULT_STARTNEXT=5,RESULT_NEWRECORD=6;


/////再び沖に(STATE_RIDE_FAKIE)///////
	private const int STALLSTATE_NONE   =0;
	private const int STALLSTATE_NOSEUP =1;
	private const int STALLSTATE_STAY   =2;
	private const int STALLSTATE_RELEASE=3;
	private const int STALLSTATE_OUT    =4;
	/// <summary>
	/// Moves NONE → NOSEUP → STAY → RELEASE → NONE inside StallControll; any value but NONE also
	/// makes AddWaveForce move the surfer without collision checks.
	/// </summary>
	private int stallState;
	private int poseState;
	private const int POSESTATE_WAIT=0,POSESTATE_TURN=1,POSESTATE_PADDLE_SLOW=2,POSESTATE_PADDLE_QUICK=3,POSESTATE_TAKEOFF=4,POSESTATE_TURN_LEFT=5,POSESTATE_TURN_RIGHT=6,POSESTATE_STALL_LEFT=7,POSESTATE_STALL_LEFT_DOWN=8,POSESTATE_STALL_RIGHT=9,POSESTATE_STALL_RIGHT_DOWN=10,POSESTATE_STALL=11;
	/// <summary>
	/// A waveState above this value (while still at most 500) arms both the tube-ceiling raycast
	/// and the too-deep wipe-out in SurferPhysic.
	/// </summary>
	public int tubeDepthLimit=480;
	public int airState;
	private const int AIRSTATE_NONE=0,AIRSTATE_BASIC_FS=2,AIRSTATE_BASIC_BS=3,AIRSTATE_SPIN_FS=4,AIRSTATE_SPIN_BS=5,AIRSTATE_ALLEY_FS=6,AIRSTATE_ALLEY_BS=7,AIRSTATE_BACKFLIP_FS=8,AIRSTATE_RODEO_BS=9,AIRSTATE_KERRUPT_FS=10,AIRSTATE_SUSHIROLL=11,AIRSTATE_SUPERMAN=12,AIRSTATE_METHOD=13,AIRSTATE_LANDING=16;
	private const float FORWARDRAY_LENGTH = 1.45f; // take off check
	/// <summary>
	/// Used as a per-second deceleration, as an adjustSideSlip fraction and as the default
	/// criticalTime limit; the actual speed clamp is the 0.3 length limit in SurferPhysic.
	/// </summary>
	private const float MAXIMUM_SPEED = 0.1f;
	private const float MAX_LEAN_ANGLE = 30.0f;
	float airOllieAngle=0;
	float stallWait=0;
		
	/// <summary>
	/// Local offsets of the board corners. The front pair, rotated by q, are ray origins that
	/// sample the wave surface under the nose, left and right.
	/// </summary>
	Vector3 frontLeftPos = new Vector3 ( 0.25f, 1.0f, 1.0f );
	Vector3 frontRightPos = new Vector3 (-0.25f, 1.0f, 1.0f );
	Vector3 rearLeftPos = new Vector3 ( 0.25f, 0.0f, -0.5f );
	Vector3 rearRightPos = new Vector3 (-0.25f, 0.0f, -0.5f );
	/// <summary>
	/// Working rotation for a step: read from the rigidbody in MyFixedUpdate, rotated by the
	/// physics and turn methods, then written back at the end of the step.
	/// </summary>
	Quaternion q = new Quaternion( 0, 0, 0, 1);
	
	/// <summary>
	/// v is a displacement per step rather than a velocity, so gravity is added scaled by deltaTime
	/// squared.
	/// </summary>
	Vector3 gravity = new Vector3 ( 0.0f, -9.8f, 0.0f );
	/// <summary>
	/// Displacement per second that AddWaveForce pushes the riding surfer along; lipVelocity is
	/// read only by AddDownForce.
	/// </summary>
	public Vector3 waveVelocity = new Vector3 ( 0.0f,1.0f,-10.0f );
	public Vector3 lipVelocity = new Vector3 ( 0.0f, 0.0f, 0.5f );
	
	GameObject waveObject;
	public bool waveDirectionLeft;
	GameObject player;
	GameObject surfer;
	GameObject surfboard;
	GameObject rig;
	
	int[] subMeshedFaceTotals;
	int totalSubMeshes;


	/// <summary>
	/// Displacement applied per step, so its values are small: SurferPhysic clamps its length to
	/// 0.3, and thresholds compare v.sqrMagnitude with values near 0.02.
	/// </summary>
	public Vector3 v;
	Vector3 trueVelocity;
	float lastTurnValue;
	/// <summary>
	/// A yaw rate in degrees per second: turns rotate q by turnRadius*deltaTime about the board's
	/// up axis. TurnControll keeps it near 100..295 and lifts it to at least 400 when a snap turn
	/// ends.
	/// </summary>
	float turnRadius;

	public Color[] bibs;

	public Vector3 surferPos;
	Vector3 lastRight;
	public Vector3 lastNormal;

	bool alleyoop = false;
	public bool landing;
	bool slam;
	bool fakie = false;
	float fakieWait=0;
	bool stall;
	public bool isWhiteWater;
	float whiteWaterTime;
	float criticalTime;

	public int body;
	int turnPose = 0;
	public bool pullout;
	public bool wipeout;

	float pitch, pitchTarget;
	public float pitchDelta;
	public float roll;
	float rollTarget;
	public float rollDelta;
	float rollAdjust;
	float pressureValue = 0f;
	
	/// <summary>
	/// Seconds spent landed in waveState 450..500 or at 900 and above; once past 2 it switches on
	/// autoPullout.
	/// </summary>
	float caughtBySoup = 0;
	float spinVal;
	
	WavePoint wp;
	/// <summary>
	/// Set to 3 while paddling and to at least 1 inside the tube, then counts down by deltaTime
	/// after leaving; while it is above 0, SurferPhysic runs its tube-ceiling raycast.
	/// </summary>
	public float tube = 0.0f;
	LineRenderer line;
	float totalPressBTime = 0f;
		
	Animator surferAnim;
	GameObject trail;

	float paddleSpeed;
	float paddlePosY, paddlePosZ;
	float locYTarget, locZTarget;
	float locY, locZ;
	
	/// <summary>
	/// Countdown started at 0.5 s by a snap turn. While nonzero, the front-ray sampling is skipped,
	/// comboTime stops, and the `|| tame!=0` keeps TurnControll in its power-turn branch.
	/// </summary>
	float tame;
	/// <summary>
	/// Countdown of 0.5 or 0.6 s started by a slash; when it runs out, TurnControll scores the
	/// slashback.
	/// </summary>
	public float slash;
	
	PowerBar powerBar;
	BoardDamage boardDamage;
	/// <summary>
	/// Value from WavePoint.GetWaveState at the surfer's x. The code tests it in bands: below 50 or
	/// 80, 240..500 for the tube, 450..500 and 900 and above for soup, and 600..750 for slashes.
	/// </summary>
	public int waveState;

///////////////////////////Inspector Settings////////////////////////
	public GameObject[] models;
	public GameObject[] surfers;
	public RuntimeAnimatorController animController;
	public float pullOutZ;
	public float waveHeightMax;
	public float waveHeightMin;
	public float tubeLimitMax;
	public float tubeLimitMin;
	public float paddleLimit;

//////////////////////////////Score info/////////////////////////////
	bool autoPullout=false;
	bool pressingA=false;
	int myScore;
	bool takeoff;
	int surferPower;
	int surferTechnic;
	bool powerResponse;
	GameObject brokenBoard;
	float offTheLipStartAngle;
	float offTheLipTime;
	float cutbackStartHeight;
	float cutbackTime;
	float cutbackDrop;
	/// <summary>
	/// Width of the wave renderer divided by 5. Stall speed thresholds and decelerations scale with
	/// it, so a wider wave keeps more speed in a stall.
	/// </summary>
	float waveSizeRatio;
	/// <summary>
	/// Count of aerials landed this ride; the SetFS/SetBS methods choose grabs and special tricks
	/// from it, so the 3rd and 4th airs (values 2 and 3) differ.
	/// </summary>
	int airTimes;
	
	//instruction
	GameObject instLeft,instRight,instA,instB,instATurn,instPower;
	CamController camCon;
	int instStep;
	
	//temp
	float tempScore;
	
	bool isGoofy;

	float maxEmission;
	float totalTurnAngle;

	//Maneuver v2
	int difficulty;
	int progressive;
	int variety;
	int tubeDepth;
	float tubeTime;
	/// <summary>
	/// Seconds since the last scored move, counted only outside the tube with tame at 0 and not in
	/// the air; AddComboBonus reads it and resets it.
	/// </summary>
	float comboTime;
	int comboBonus;
	/// <summary>
	/// The three highest off-the-lip scores in descending order; SetMyScore adds their integer
	/// average.
	/// </summary>
	int[] best3rip;
	float airHeight,airBase,airRotation;
	
	float ripAngleY, ripAngleZ, ripHeight, ripSpeed;
	
	GameObject WinLoseBG;

	/// <summary>
	/// Finds and hides the instruction overlays, caps the frame rate at 30 and resets the ride
	/// state before Start runs. instA stays visible only when practice or showPractice is nonzero.
	/// </summary>
	void Awake () {
		instLeft = GameObject.Find("InstLeft");
		instLeft.SetActive(false);
		instRight = GameObject.Find("InstRight");
		instRight.SetActive(false);
		instA = GameObject.Find("InstA");
		//disable in real match
		if(Global.practice==0 && Global.showPractice==0){
			instA.SetActive(false);
		}
		instStep = 0;

		instB = GameObject.Find("InstB");
		instB.SetActive(false);
		
		instATurn = GameObject.Find("InstATurn");
		instATurn.SetActive(false);
		
		instPower = GameObject.Find("InstPower");
		instPower.SetActive(false);

		Application.targetFrameRate = 30;

		surferState = STATE_PADDLE;
		stallState = STALLSTATE_NONE;
		poseState = POSESTATE_PADDLE_SLOW;
		stallWait = 0;
	
		lastNormal.Set(0,1,0);
		v.Set(0, 0, 0);
		turnRadius = 100;
		alleyoop = false;
		landing = true;
		fakie = false;
		fakieWait = 0;

		pitch = -10;
		pitchTarget = -10;
		roll = 0;
		rollTarget = 0;
		rollAdjust = 1.0f;
	
		turnPose = 0;
		pullout = false;
		autoPullout = false;
		wipeout = false;
		pressureValue = 0f;
		isWhiteWater = false;
		tube = 0.0f;
		
		totalPressBTime = 0f;

		paddleSpeed = 0.0f;
		locYTarget = -0.25f;
		locY = locYTarget;
		locZTarget = -0.6f;
		locZ = locZTarget;
		
		waveState = 0;
		tame = 0;
		
		myScore=0;
		variety=0;
		
		pressingA=false;
		criticalTime=0;
		powerResponse=false;
		
		best3rip = new int[3];
		
		offTheLipStartAngle=0;
		offTheLipTime=0;
		airTimes=0;
		totalTurnAngle=0;
		
		// camCon.frontBarrel decides whether SurferPhysic's tube-ceiling check starts at waveState
		// 400 or only past tubeDepthLimit.
		camCon = GameObject.Find("Main Camera").GetComponent<CamController>();
	}
	
	/// <summary>
	/// Swaps the riding board for the broken-board object. It unparents the front and rear pieces
	/// so they move as separate objects, then hides the intact board.
	/// </summary>
	void BreakBoard(){
		brokenBoard.SetActive(true);
		GameObject bf = GameObject.Find("surfboard_front");
		bf.transform.parent=null;
		GameObject br = GameObject.Find("surfboard_rear");
		br.transform.parent=null;
		surfboard.SetActive(false);
		Debug.Log("boardDamage="+Global.boardDamage+" boardLeft="+Global.boardLeft+" freeLeft="+Global.freeLeft);
	
		// With no boards left in tournament mode, a purchase panel is added under UI Root.
		// localScale is reset because assigning transform.parent keeps the world scale, which
		// changes the local one.
		if(Global.boardLeft==0 && Global.GameMode==0){
			GameObject boardbuy = (GameObject)Instantiate(boardBuyPanel);
			boardbuy.transform.parent=GameObject.Find("UI Root").transform;
			boardbuy.transform.localScale = new Vector3(1,1,1);
		}
	}

	// Use this for initialization
	void Start () {
		brokenBoard = GameObject.Find("brokenboard");
		brokenBoard.SetActive(false);
		
		player = GameObject.Find("Player");
		surfer = (GameObject)Instantiate(surfers[SurfersManager.Instance.playerData.body]);
		
		// Agility 5 sets the global turn weight to 20 and agility 4 sets 12; any other value gets
		// 8.
		if(SurfersManager.Instance.playerData.agility==5){
			InputManager.turnWeight=20.0f;
		}else if(SurfersManager.Instance.playerData.agility==4){
			InputManager.turnWeight=12.0f;
		}else{
			InputManager.turnWeight=8.0f;
		}
		
		powerBar = GameObject.Find("PowerGauge").GetComponent<PowerBar>();
		boardDamage = GameObject.Find("DamageGauge").GetComponent<BoardDamage>();
		// Durability 5, 4 and anything else map to the power bar's dulability of 0.5, 0.6 and 0.7.
		if(SurfersManager.Instance.playerData.durability==5){
			powerBar.dulability=0.5f;
		}else if(SurfersManager.Instance.playerData.durability==4){
			powerBar.dulability=0.6f;
		}else{
			powerBar.dulability=0.7f;
		}
		surferPower = SurfersManager.Instance.playerData.power;
		InputManager.powerLevel = surferPower;
		surferTechnic = SurfersManager.Instance.playerData.technic;
		isGoofy = SurfersManager.Instance.playerData.isGoofy;
	
		// The model sits under Player with pitch -10, matching the pitch field set in Awake, so
		// SurferLocalTransformManipulation doesn't snap it on the first step.
		surfer.transform.parent = player.transform;
		surfer.transform.localPosition = new Vector3(0, -0.03f, 0);
		surfer.transform.localEulerAngles = new Vector3( -10, 0, 0f);

		// Setup animation
		surferAnim = surfer.GetComponent<Animator>();
		
		// Setup Line
		line = GameObject.Find("Line").GetComponent<LineRenderer>();
		line.enabled = false;
		ManeuverLine ml=GameObject.Find("Line").GetComponent<ManeuverLine>();
		ml.maxHeight = waveHeightMax;
		ml.minHeight = waveHeightMin;

		// Setup surferboard
		surfboard = GameObject.Find("surfboard");
		// While riding, the board and rig colliders are off and their bodies are kinematic;
		// WipeOut, FailTakeOff and DropFromBoard re-enable them to turn the surfer into loose
		// physics objects.
		surfboard.GetComponent<BoxCollider>().enabled = false;
		surfboard.rigidbody.isKinematic = true;
		rig = surfer.transform.FindChild("rig").gameObject;
		rig.GetComponent<SphereCollider>().enabled = false;
		rig.rigidbody.isKinematic = true;

		// Setup Spray
		trail = GameObject.Find("Spray");
		// The starting emission is cached so tube riding can drop it to 50 and MyFixedUpdate can
		// restore it afterwards.
		maxEmission=trail.particleEmitter.maxEmission;
	    
	    WinLoseBG = GameObject.Find("WinLoseBG");
	    WinLoseBG.SetActive(false);
		
		surferAnim.runtimeAnimatorController=animController;

		if(SurfersManager.Instance.playerData.isGoofy){
			surferAnim.SetBool("Goofy",true);
		}else{
			surferAnim.SetBool("Goofy",false);
		}


		//set bibs
		GameObject surferTexture = GameObject.FindGameObjectWithTag("Surfer");
		// The recoloured texture is cached in SurfersManager.Instance.tex, so this pixel loop runs
		// only while tex is null; later loads reuse the copy.
		if(SurfersManager.Instance.tex==null){
			SurfersManager.Instance.tex = Instantiate(surferTexture.GetComponent<Renderer>().material.mainTexture) as Texture2D;
			// Colours are compared exactly: pure green pixels become pants or wetsuit colour
			// depending on spotNo, pure red pixels become the bib, and all others are left alone.
			Color pantsKey = new Color(0,1,0);
			Color bibKey = new Color(1,0,0);
			for(int y=0; y<SurfersManager.Instance.tex.height; y++){
				for(int x=0; x<SurfersManager.Instance.tex.width; x++){
					Color pixel = SurfersManager.Instance.tex.GetPixel(x,y);
					if(pixel==pantsKey){
						if(Global.spotNo==3){
							SurfersManager.Instance.tex.SetPixel(x, y, SurfersManager.Instance.GetWetColor(SurfersManager.Instance.playerData.wetColor));
						}else if(Global.spotNo==2){
							SurfersManager.Instance.tex.SetPixel(x, y, Color.black);
						}else{
							SurfersManager.Instance.tex.SetPixel(x, y, SurfersManager.Instance.GetPantsColor(SurfersManager.Instance.playerData.pantsColor));
						}
					}else if(pixel==bibKey){
						// roundNo & 1 alternates between the first two bib colours by round
						// parity; for example, round 3 uses bibs[1].
						SurfersManager.Instance.tex.SetPixel(x, y, bibs[Global.roundNo & 1]);
					}
				}
			}
			
			// Apply uploads the SetPixel edits to the texture; without it the changes would not
			// render.
			SurfersManager.Instance.tex.Apply();
		}
		surferTexture.GetComponent<Renderer>().material.mainTexture = SurfersManager.Instance.tex;
		surfboard.GetComponent<Renderer>().material.mainTexture = SurfersManager.Instance.tex;
		
		// Initialize MaterialIndex
		waveObject = GameObject.FindGameObjectWithTag("wave");

		SkinnedMeshRenderer skinnedMeshRenderer = 
            (SkinnedMeshRenderer)waveObject.GetComponent(typeof(SkinnedMeshRenderer));
 
        Mesh mesh = skinnedMeshRenderer.sharedMesh;
 
        // Stores each submesh's triangle count for checkMaterialIndex; GetTriangles returns three
        // indices per triangle, hence the division by 3.
        totalSubMeshes = mesh.subMeshCount;
     	subMeshedFaceTotals = new int[totalSubMeshes];
        for (int i = 0; i < totalSubMeshes; i++)
        {
            subMeshedFaceTotals[i] = mesh.GetTriangles(i).Length / 3;
        }

		wp= GameObject.Find("WavePoint").GetComponent<WavePoint>();
		// Global.mirror flips the wave direction read from WavePoint, so the same scene can run
		// left or right.
		if(!Global.mirror){
			waveDirectionLeft = wp.directionLeft;
		}else{
			waveDirectionLeft = !wp.directionLeft;
		}

		waveSizeRatio = GameObject.FindGameObjectWithTag("wave").GetComponent<Renderer>().bounds.size.x/5.0f;
		// For left-going waves the player's start x and the side camera's x are mirrored across
		// zero to match.
		if(waveDirectionLeft){
			player.rigidbody.transform.position = new Vector3(-player.transform.position.x,player.transform.position.y,player.transform.position.z);
			GameObject sidecam = GameObject.Find("SideCamPos");
			Vector3 p=sidecam.transform.position;
			p.Set(-sidecam.transform.position.x,sidecam.transform.position.y,sidecam.transform.position.z);
			sidecam.transform.position = p;
		}
		GameObject flatface = GameObject.Find("flatface");
		float l;
		if(waveDirectionLeft){
			l=-300.0f;
		}else{
			l=300.0f;
		}
		// The flat face is placed 300 units out on the side the wave travels toward.
		flatface.transform.position = new Vector3(l,-0.2f,0);

		// Runs only on the first load of a session. After it, firstCall is cleared (except in
		// practice in GameMode 0), and the game starts either a recording (mode 3) or the timer
		// and start sound (any mode but 2).
		if(Global.firstCall){
			ScoreManager.Instance.ResetScore();
			if(Global.practice==0 || Global.GameMode!=0){
				Global.firstCall=false;
				if(Global.GameMode==3){
					Everyplay.StartRecording();
				}else if(Global.GameMode!=2){
					Timer.Instance.StartTimer();
					SoundManager.Instance.PlaySE(0,1,false,0,0);
				}
			}
		}

		GameObject ro = GameObject.Find("RoundName");
		if(Global.GameMode!=1) {
			if(Global.practice==0){
				ro.GetComponent<UILabel>().text = Global.roundName[Global.roundNo];
			}else{
				ro.GetComponent<UILabel>().text = "PRACTICE";
				if(Global.practice==2){
					GameObject.Find("HeatResult").SendMessage("SetHeatResult",7);
				}
			}
		} else{
			ro.GetComponent<UILabel>().text = "SCORE ATTACK";
		}

		ScoreManager.Instance.Restart();
	}

	/// <summary>
	/// Maps a raycast triangle index to a 1-based submesh number by walking cumulative face counts;
	/// an index past the last submesh returns 0. With totals [100, 50], triangle 120 fails the
	/// first bound of 99 and passes the second of 149, so it returns 2.
	/// </summary>
	int checkMaterialIndex(int triangleIndex)
	{
		// Get materialIndex from face by comparing totalSubMeshes.
		int materialIndex = 0;
		int currentTotalFaces = 0;
		for (int i = 0; i < totalSubMeshes; i++)
		{
			currentTotalFaces += subMeshedFaceTotals[i];
			if (triangleIndex <= currentTotalFaces - 1)
			{
				materialIndex = i + 1;
				break;
			}
		}
		return materialIndex;
	}
	
	/// <summary>
	/// Turns the ride's variety flags and best rips into the final ride score, posts it according
	/// to game mode and sends heat feedback. It does nothing unless the ride reached a takeoff with
	/// time left.
	/// </summary>
	void SetMyScore(){
		if(takeoff){
			// Only the first nine flags (bits 0..8) count, at 50 each; variety 1|2|4 adds 150.
			for(int i=0;i<9; i++){
				if((variety>>i & 1)!=0){
					myScore+=50;
				}
			}
			// The sum is divided as an int before flooring, so rips of 40, 30 and 25 add 95/3 =
			// 31.
			myScore+=Mathf.FloorToInt((best3rip[0]+best3rip[1]+best3rip[2])/3);
			
			if(Global.GameMode==0 && myScore>1000){
				myScore=1000;
			}
			
			// Bands of 200: for example, 450 is below 600 but not below 400, so it gives
			// RESULT_AVERAGE.
			int heatResult = RESULT_EXCELLENT;
			if(myScore<200){
				heatResult = RESULT_POOR;
			}else if(myScore<400){
				heatResult = RESULT_FAIR;
			}else if(myScore<600){
				heatResult = RESULT_AVERAGE;
			}else if(myScore<800){
				heatResult = RESULT_GOOD;
			}
			if(Global.GameMode==0 && Global.practice==0){
				// In a real tournament, the score is posted at once only with 40 s or less left;
				// otherwise it is parked in playerScoreDelay, which MyFixedUpdate checks before
				// generating opponent scores while paddling.
				if(Timer.Instance.timeLeft<=40){
					ScoreManager.Instance.SetPlayerScore(myScore);
				}else{
					ScoreManager.Instance.playerScoreDelay=myScore;
				}
			}else if(Global.GameMode==1){
				ScoreManager.Instance.SetScoreAttack(myScore);
			}else if(Global.GameMode==3){
				Debug.Log("set meta data  score="+myScore);
				Everyplay.SetMetadata("level_name", Global.areaInfo[Global.spotNo]);
				Everyplay.SetMetadata("score", myScore);
			}
						
			GameObject.Find("BigScore").SendMessage("ShowBigScore",myScore);
			// The heat-result popup appears in a real tournament only for scores of 600 or more.
			if(Global.GameMode==0 && myScore>=600 && Global.practice==0){
				GameObject.Find("HeatResult").SendMessage("SetHeatResult",heatResult);
			}
			// Each scored practice ride uses up one practice count; reaching 0 shows the prompt to
			// start the real heat.
			if(Global.practice>0){
				Global.practice--;
				if(Global.practice==0){
					GameObject.Find("HeatResult").SendMessage("SetHeatResult",RESULT_STARTNEXT);
				}
			}
		}
	}

	/// <summary>
	/// Ends the ride by paddling out. Because it shares the wipeout/pullout guard with WipeOut,
	/// only one of the two can settle the score.
	/// </summary>
	void PullOut()
	{
		if(wipeout || pullout){
			return;
		}
		Debug.Log("PullOut");
		
		// A short unscored tube still pays floor(tubeTime), e.g. 1.8 s adds 1, but only while the
		// score is under 100.
		if(tubeTime>1 && myScore<100){
			myScore+=Mathf.FloorToInt(tubeTime);
			tubeTime=0;
		}

		if(landing){
			surferAnim.SetTrigger("PullOut");
		}
		surferState = STATE_RIDE_GRIP;
		pullout = true;
		
		SetMyScore();
		
		StartCoroutine("WaitForPullOut");
		trail.particleEmitter.emit=false;
		// Drops most sideways motion, zeroes vertical motion and keeps z at -0.05 or lower; v.z =
		// 0.02 becomes -0.05, while v.z = -0.2 is kept.
		v = new Vector3( v.x*0.1f , 0.0f , (v.z<-0.05f?v.z:-0.05f) );
	}

	/// <summary>
	/// Ends the ride in a fall. It pays half the pending tube time, applies board damage, settles
	/// the score and turns the board, rig and model into loose physics bodies.
	/// </summary>
	void WipeOut(bool boardBroken=false)
	{
		if(wipeout || pullout){
			return;
		}
		if(tubeTime>1 && myScore<100){
			myScore+=Mathf.FloorToInt(tubeTime*0.5f);
			tubeTime=0;
		}
		//wipeout penalty
		if(variety==VARIETY_TUBE){
			myScore=Mathf.FloorToInt(myScore*0.8f);
		}
	
		wipeout = true;
		Debug.Log("Wipe out");
		// Falling above y = -0.2 while still inside the ±15 x boundary marks the surfer as in
		// whitewater.
		if((surferPos.y>=-0.2f) && ((waveDirectionLeft && surferPos.x<=-15.0f) || (!waveDirectionLeft && surferPos.x>=15.0f))){
			isWhiteWater=true;
		}
		
		// Damage alternates through Global.brokeLastTime. In the first case, waveState 200 with
		// waveHeightMax 5 adds (100 + 100) * 0.0001 = 0.02; at 300 or more it adds waveHeightMax *
		// 0.05. The next such wipe-out adds 0.1 only above 300 and clears the flag.
		if(!boardBroken && waveState>100 && waveState<=500 && surferPos.z<tubeLimitMax){
			if(!Global.brokeLastTime){
				if(waveState<300){
					boardDamage.AddDamage(((waveState-100) + ((waveHeightMax-3)*50.0f))*0.0001f);
				}else{
					boardDamage.AddDamage(waveHeightMax*0.05f);
				}
				if(Global.boardDamage>=1.0f){
					boardBroken=true;
				}
				Global.brokeLastTime=true;
			}else{
			    if(waveState>300){
					boardDamage.AddDamage(0.1f);
				}
				if(Global.boardDamage>=1.0f){
					boardBroken=true;
				}
				Global.brokeLastTime=false;
			}
		}
		SetMyScore();
		// Lookups are by scene name and tag; if the board is no longer found, the detach step and
		// WaitForWipeOut are skipped.
		GameObject s = GameObject.Find("surfboard");
		GameObject r = GameObject.Find("rig");
		GameObject m = GameObject.FindGameObjectWithTag("Surfer");
		if(s!=null){
			trail.particleEmitter.emit=false;
			s.transform.parent=null;
			r.transform.parent=null;
			m.transform.parent=null;
			s.GetComponent<BoxCollider>().enabled = true;
			r.GetComponent<SphereCollider>().enabled = true;
			s.rigidbody.isKinematic = false;
			r.rigidbody.isKinematic = false;
			// The board is placed 0.2 along the surfer's up axis. A landed fall throws it forward
			// at 5 while the rig moves back at 1; an airborne fall throws it with the per-step v
			// scaled by 5.
			s.rigidbody.transform.position =surferPos+q*Vector3.up*0.2f;
			if(landing){
				s.rigidbody.velocity = q*Vector3.forward*5.0f;
				r.rigidbody.velocity = q*Vector3.forward*-1.0f;
			}else{
				s.rigidbody.velocity = v*5.0f;
			}
			Destroy(surfer);
			StartCoroutine("WaitForWipeOut");
		}

	    // A broken board resets the damage gauge before BreakBoard swaps in the pieces.
	    if(boardBroken){
			boardDamage.ResetDamage();
        	BreakBoard();
   		}
	}
	
	/// <summary>
	/// Falls off during paddling or takeoff. It guards only on wipeout and doesn't call SetMyScore,
	/// so a failed takeoff adds no ride score. Damage is y * 0.01, e.g. 0.02 at height 2.
	/// </summary>
	void FailTakeOff(){
		if(wipeout){
			return;
		}
		Debug.Log("fail takeoff");
		wipeout = true;
		surferAnim.SetTrigger("TakeOff");
		StartCoroutine("WaitForWipeOut");
		boardDamage.AddDamage(surferPos.y*0.01f);
		
		GameObject s = GameObject.Find("surfboard");
		GameObject r = GameObject.Find("rig");
		GameObject m = GameObject.FindGameObjectWithTag("Surfer");
		if(s!=null){
			// GetComponentInParent reaches the Player's body, which goes dynamic so the whole rig
			// tumbles.
			surfer.GetComponentInParent<Rigidbody>().isKinematic=false;
			surfer.GetComponentInParent<BoxCollider>().enabled=true;
			s.transform.parent=null;
			m.transform.parent=null;
			s.GetComponent<BoxCollider>().enabled = true;
			Debug.Log("boxcollider="+s.GetComponent<BoxCollider>());
			r.GetComponent<SphereCollider>().enabled = true;
			s.rigidbody.isKinematic = false;
			r.rigidbody.isKinematic = false;
			// An angular velocity of MAX_LEAN_ANGLE, read as 30 rad/s about x, flips the rig
			// forward.
			r.rigidbody.angularVelocity = new Vector3(MAX_LEAN_ANGLE,0,0);
			s.rigidbody.transform.position =surferPos+q*Vector3.up*0.2f;
			s.rigidbody.velocity = q*Vector3.forward*5.0f;
			r.rigidbody.velocity = q*Vector3.forward*-1.0f;
		}
		
		if(Global.boardDamage>=1.0f){
			boardDamage.ResetDamage();
        	BreakBoard();		
		}
	}
	
	/// <summary>
	/// Key i toggles the debug console; holding y calls WipeOut each frame it is checked.
	/// </summary>
	void Test(){
		if(Input.GetKeyUp("i")){
			if(!DebugConsole.IsOpen){
				DebugConsole.IsOpen=true;
			}else{
				DebugConsole.IsOpen=false;
			}
		}else if(Input.GetKey("y")){
			WipeOut();
		}
	}
	
	/// <summary>
	/// Step order: read the pose, check the boundary and catch failures, refresh waveState and
	/// score the tube, run paddle or ride physics, update opponent scoring, then write q and
	/// surferPos back to the rigidbody.
	/// </summary>
	public override void MyFixedUpdate ()
	{
		// surferPos is refreshed even after a wipe-out, so coroutines such as DropFromBoard see
		// the current position.
		surferPos = rigidbody.transform.position;

		if(wipeout){
			return;
		}

		// Out the edge of the wave
		if((waveDirectionLeft && surferPos.x > -15.0f) || (!waveDirectionLeft && surferPos.x < 15.0f)){
			WipeOut();
		}

		// fail catch
		if(!pullout && !wipeout){
			// && binds tighter than ||, so this reads (z < pullOutZ && (landed moving toward -z,
			// or paddling)) || y < -0.2.
			if(surferPos.z<pullOutZ && ((landing && v.z<=0) || surferState==STATE_PADDLE) ||surferPos.y<-0.2f){
				if(surferState==STATE_PADDLE){
					surferAnim.SetBool("FailCatch",true);
				}
				Debug.Log("Fail Catch");
				PullOut();
			}
		}else if(surferPos.z > pullOutZ){ // pullout line
			surferPos.Set(surferPos.x, surferPos.y, pullOutZ);
		}

		// get material index under player
		waveState = wp.GetWaveState(surferPos.x);
		if(surferState == STATE_PADDLE){
			tube = 3.0f;
		}else{
			//tube
			if(waveState>240 && waveState<500 && landing && !isWhiteWater && ((tubeLimitMax>surferPos.z && waveState<450) || tubeLimitMin>surferPos.z)){
				if(tube<1){
					tube = 1.0f;
				}
				tubeTime+=Time.deltaTime;
				if(tubeDepth<waveState){
					tubeDepth=waveState;
				}				
				trail.particleEmitter.maxEmission=50.0f;
			}else{
				//tube score calculation
				trail.particleEmitter.maxEmission=maxEmission;
				// A tube over 2 s scores (t-2)² + (depth-200) * 0.5; 4 s at depth 350 gives 4 + 75
				// = 79.
				if(tubeTime>2.0f){
					tempScore=0;
					if(tubeDepth>500){
						tubeDepth-=500;
					}
					tubeTime-=2.0f;
					tempScore += tubeTime*tubeTime;
					tempScore += (tubeDepth-200)*0.5f;
					
					Debug.LogError("tube score="+tempScore);
					myScore+=Mathf.FloorToInt(tempScore);
					variety|=VARIETY_TUBE;
					AddComboBonus();
				}else if(tubeTime>0.3f){
					myScore+=Mathf.FloorToInt(tubeTime*5);
				}
				tubeTime=0;
				tubeDepth=0;
				
				// Past tubeLimitMax the tube value is zeroed; otherwise it decays by deltaTime and
				// is clamped at 0.
				if(tube>0){
					if(tubeLimitMax<surferPos.z){
						tube=0;
					}
					tube-=Time.deltaTime;
					if(tube<0){
						tube=0;
					}
				}
				//combo count
				if(tame==0 && surferState!=STATE_RIDE_AERIAL){
					comboTime+=Time.deltaTime;
				}
			}
		}
		
		// q must be read here so both physics paths start from this step's rigidbody rotation.
		q = rigidbody.transform.rotation;
		
		/*---surfer state update---*/

		if(surferState == STATE_PADDLE)
		{
			AddPaddleForce();
			PaddlePhysic();
		}
		else
		{
			// Wave push is skipped in whitewater unless the board's up axis points toward -z or
			// the surfer is pulling out.
			if(!isWhiteWater || ((q*Vector3.up).z<0 || pullout)){
				AddWaveForce();
			}
			SurferPhysic();
		}
		
		// In a tournament, the opponent's score is generated during the ride only with more than
		// 50 s left and at the time ScoreManager schedules.
		if(Global.GameMode==0){
			if(surferState!=STATE_PADDLE || ScoreManager.Instance.playerScoreDelay==0){
				if(!wipeout && !pullout && Timer.Instance.min<=ScoreManager.Instance.nextOpponentScoreTime && Timer.Instance.timeLeft>50.0f){
					ScoreManager.Instance.SetOpponentScore(ScoreManager.Instance.MakeOpponentScore());
				}
			}
		}

		// MovePosition lets the physics engine interpolate the move, while the rotation is set
		// directly.
		rigidbody.transform.rotation = q;
		rigidbody.MovePosition(surferPos);
	}

	/// <summary>
	/// Paddle-phase physics. It applies 30% gravity, slides v over the wave with raycasts, counts
	/// paddle strokes toward takeoff, stands the surfer up or fails the takeoff by tilt, then
	/// aligns q to the surface under the nose.
	/// </summary>
	void PaddlePhysic()
	{
		// With deltaTime 0.02 this adds about 9.8 * 0.0004 * 0.3 ≈ 0.0012 downward to v each step.
		v += gravity * Time.deltaTime*Time.deltaTime*0.3f;
		float speed = v.magnitude;
		RaycastHit hit;
		if ( speed > 0.0f )
		{
			// 移動の刻みスピードを作る
			while ( speed > 0.0f )
			{
				// 進行方向に線分を出して、コリジョンの計算をする
				if ( Physics.Raycast( surferPos, v, out hit, speed * 1.2f ) )
				{
					Debug.DrawRay ( surferPos, v, Color.red,2.0f,false );
					Vector3 normal = hit.normal.normalized;
					// With t = 0, adjustSideSlip returns the normal unchanged.
					normal = adjustSideSlip ( normal, Vector3.right,0f);
					speed -= Vector3.Distance ( surferPos, hit.point );
					v = this.MakeSlide ( v, normal );
					q = Quaternion.FromToRotation ( q * Vector3.up, normal ) * q;
					surferPos = hit.point + normal * 0.05f;
					landing = true;
					lastNormal = normal;
				}
				else
				{
					// ここで雪上チェックを入れる
					Vector3 surferUp = q * Vector3.up;
					speed = 0.0f;
					// If nothing lies ahead and the surfer isn't landed, a 1.2-unit ray along -up
					// from one unit above snaps them back onto the wave.
					if ( !landing && Physics.Raycast( surferPos + surferUp.normalized, -surferUp, out hit, 1.2f ) )
					{
						q = Quaternion.FromToRotation ( surferUp, hit.normal ) * q;
						surferPos = hit.point + hit.normal.normalized * 0.05f;
						lastNormal = adjustSideSlip ( hit.normal, Vector3.right,0f);
						landing = true;
					}	
				}
			}
		}

		
		// 波の当たっているポリゴンの判定
		Vector3 frontLeftOffset = (q * frontLeftPos);
		Vector3 frontRightOffset = (q * frontRightPos);
		Vector3 up = (q * Vector3.up);
		float angle = Vector3.Angle(up, Vector3.up);
		
		// Each released A press adds 0.17, and speed decays by 0.01 per second; passing 1.4 needs
		// 9 quick presses (8 × 0.17 = 1.36).
		paddleSpeed += InputManager.NumOfReleasedA*0.17f;
		paddleSpeed -= 0.01f* Time.deltaTime;

		surferAnim.SetFloat("PaddleSpeed", paddleSpeed);
		Vector3 polygonNormal1 = new Vector3(0.0f, 0.0f, 0.0f);	// 波とサーファーが接する面の法線
		Vector3 polygonNormal2 = new Vector3(0.0f, 0.0f, 0.0f);	// 波とサーファーが接する面の法線
				
		// Tilt past 60 degrees from vertical fails the takeoff before the speed check.
		if(angle > 60)
		{	//コケ
			FailTakeOff();
		}
		else if(paddleSpeed>1.4f)
		{
			locYTarget = -0.1f;
			// With enough paddle speed, a tilt past 30 degrees stands the surfer up; on a
			// right-going wave in practice, InstDir starts the hint sequence.
			if (angle > MAX_LEAN_ANGLE)
			{	//立ちあがり
				//disable instruction
				instA.SetActive(false);
				if(Global.practice>0 || Global.showPractice!=0){
					StartCoroutine("InstDir");
				}
				
				surferAnim.SetBool("TakeOff", true);
				poseState = POSESTATE_TAKEOFF;
				surferState = STATE_RIDE_GRIP;
				line.enabled = true;
				locYTarget = -0.03f;
				locZTarget = 0.0f;
				// Taking off while dropping and moving toward +z adds floor(height), e.g. 2 points
				// at y = 2.7.
				if(v.y <0.0f && v.z>0.0f){
					myScore += Mathf.FloorToInt(surferPos.y);
				}
				// takeoff gates SetMyScore, so a ride started after the timer hits 0 scores
				// nothing.
				if(Timer.Instance.timeLeft!=0){
					takeoff = true;
				}else{
					takeoff = false;
				}
			}
		}
		
		Vector3 surferLeftHit = new Vector3(0.0f, 0.0f, 0.0f);
		Vector3 surferRightHit = new Vector3(0.0f, 0.0f, 0.0f);
		if(Physics.Raycast(surferPos + frontLeftOffset, -up, out hit, 3.0f))
		{
			surferLeftHit = hit.point;
			polygonNormal1 = hit.normal;
		}
		if(Physics.Raycast(surferPos + frontRightOffset, -up, out hit, 3.0f))
		{
			surferRightHit = hit.point;
			polygonNormal2 = hit.normal;
		}

		
		Quaternion targetQ;
		// A zero vector means the ray missed. Two hits give the triangle normal through surferPos
		// and both hits; one hit averages its normal with lastNormal; none falls back to
		// lastNormal.
		if(surferLeftHit.sqrMagnitude != 0 && surferRightHit.sqrMagnitude != 0)
		{
			targetQ = Quaternion.FromToRotation( up , CreatePolygonNormal ( surferPos, surferRightHit, surferLeftHit) ) * q;
		}
		else if(surferLeftHit.sqrMagnitude != 0)
		{
			targetQ = Quaternion.FromToRotation ( up , (lastNormal + polygonNormal1)*0.5f) * q;
		}
		else if(surferRightHit.sqrMagnitude != 0)
		{
			targetQ = Quaternion.FromToRotation ( up , (lastNormal + polygonNormal2)*0.5f) * q;
		}
		else
		{
			targetQ = Quaternion.FromToRotation ( up , lastNormal) * q;
		}
		
		q = targetQ;
		
		SurferLocalTransformManipulation();
	}

	/// <summary>
	/// Shows the B-button hint for 2 seconds.
	/// </summary>
	IEnumerator InstStall(){
		instB.SetActive(true);
		yield return new WaitForSeconds(2);
		instB.SetActive(false);		
	}

	/// <summary>
	/// On a right wave it shows the right-hand hint for 3 s and then sets instStep to 1, which
	/// starts SurferPhysic's later hints; the left-wave path shows the hints but leaves instStep
	/// unchanged.
	/// </summary>
	IEnumerator InstDir(){
		if(waveDirectionLeft){
			instLeft.SetActive(true);
			yield return new WaitForSeconds(2);
			instB.SetActive(true);
			yield return new WaitForSeconds(1);
			instLeft.SetActive(false);
			yield return new WaitForSeconds(2);
			instB.SetActive(false);
		}else{
			instRight.SetActive(true);
			yield return new WaitForSeconds(3);
			instRight.SetActive(false);
			instStep = 1;
		}
	}
	
	/// <summary>
	/// Delays the landing trigger by 1 s after a rodeo air. The null check covers a surfer
	/// destroyed by a wipe-out during the wait.
	/// </summary>
	IEnumerator JustLandedDelay(){
		yield return new WaitForSeconds(1);
		if(surferAnim!=null){
			surferAnim.SetTrigger("justLanded");
		}
	}
	/// <summary>
	/// Shows the A-turn hint for 3 seconds.
	/// </summary>
	IEnumerator InstShortTurn(){
		instATurn.SetActive(true);
		yield return new WaitForSeconds(3);
		instATurn.SetActive(false);
	}

	/// <summary>
	/// Shows the power hint for 3 seconds.
	/// </summary>
	IEnumerator InstPower(){
		instPower.SetActive(true);
		yield return new WaitForSeconds(3);
		instPower.SetActive(false);
	}

	/// <summary>
	/// Ride-phase physics for one step. It advances practice hints, moves the surfer along v with
	/// raycasts, detects whitewater and tube ceilings, then runs the landed logic (alignment,
	/// scoring checks, turning, damage and wipe-outs) or the airborne logic (takeoff into an air,
	/// spins and drag).
	/// </summary>
	void SurferPhysic ()
	{
		// Practice hints on spot 0 advance one step at a time: turn hint, then the power hint once
		// the gauge is below 0.6, then the stall hint once waveState passes 250.
		if(Global.practice>0 || Global.showPractice!=0){
			if(Global.spotNo==0){
				if(instStep==1){
					StartCoroutine("InstShortTurn");
					instStep=2;
				}else if(instStep==2){
					if(powerBar.getValue()<0.6f){
						StartCoroutine("InstPower");
						instStep=3;
					}
				}else if(instStep==3 && waveState>250){
					StartCoroutine("InstStall");
					instStep=4;
				}
			}
		}
		if(surferState!=STATE_PADDLE){
			v += gravity * Time.deltaTime * Time.deltaTime;
		}else{
			v += gravity * Time.deltaTime*Time.deltaTime*0.3f;
		}

		float speed = v.magnitude;
		// landing is recomputed every step, so any branch below that reads it sees only this
		// step's contact.
		landing=false;	// isLandingをfalseに初期化
		// 押し出しの距離分だけ、移動と当たり判定を繰り返す。
		// while文の中で、距離０になればbreakする
		RaycastHit hit;
		if ( speed > 0.0f )
		{
			// 移動の刻みスピードを作る
			int hitTriangle = -1;
			// Unlike the paddle loop, a miss here still advances surferPos by the remaining
			// distance before the 0.7-unit snap ray looks for the surface.
			while ( speed > 0.0f )
			{
				// 進行方向に線分を出して、コリジョンの計算をする
				if ( Physics.Raycast( surferPos, v, out hit, speed ) )
				{
					hitTriangle = hit.triangleIndex;

					Vector3 normal = hit.normal.normalized;

					speed -= Vector3.Distance ( surferPos, hit.point );
					v = this.MakeSlide ( v, normal );
					q = Quaternion.FromToRotation ( q * Vector3.up, normal ) * q;
					surferPos = hit.point + normal * 0.05f;
					landing = true;
					lastNormal = normal;
				}
				else
				{
					
					// ここで雪上チェックを入れる
					Vector3 surferUp = q * Vector3.up;
					surferPos += v.normalized*speed;
					if ( !landing && Physics.Raycast( surferPos + surferUp * 0.5f, -surferUp, out hit, 0.7f ) )
					{
						// Holding A skips aligning to the surface, so the board keeps its angle
						// when popping off the face.
						if(!InputManager.A){
							q = Quaternion.FromToRotation ( surferUp, hit.normal ) * q;
						}
						surferPos = hit.point + hit.normal.normalized * 0.05f;
						landing = true;
						hitTriangle = hit.triangleIndex;
					}
					speed = 0.0f;
				}
			}
			
			// Submesh 2 of the wave mesh is treated as whitewater; the code lowers and pitches the
			// surfer there unless auto-pullout controls the pose.
			if(hitTriangle>=0){
				if(checkMaterialIndex(hitTriangle)==2){
					isWhiteWater = true;
					if(Mathf.Abs(v.x)>0.02f){
						whiteWaterTime+=Time.deltaTime;
					}
					if(!autoPullout){
						locYTarget = -0.2f;
						locZTarget = -0.4f;
						pitch = -30;
					}
				}else {
					if(!autoPullout){
						locYTarget = -0.03f;
						locZTarget = 0;
					}
					if(isWhiteWater){
						// Leaving whitewater after more than 1 s of sideways riding scores a
						// floater of floor(time * 5), e.g. 1.6 s gives 8, and a landed exit gains
						// 1% speed.
						if(whiteWaterTime>1.0f){
							variety|=VARIETY_FLOATER;
							myScore+=Mathf.FloorToInt(whiteWaterTime*5);
							AddComboBonus();
						}
						whiteWaterTime = 0.0f;
						if(landing){
						
							v*=1.01f;
						}
					}
					isWhiteWater=false;
				}
			}
			
			
		}
		// take out from board  condition01 height diff
		if(!wipeout){
			// The ceiling check runs at waveState above 400 without the front-barrel camera, or
			// above tubeDepthLimit, up to 500 and while tube > 0; a ray going up 1 unit from 0.5
			// ahead that hits the lip wipes the surfer out.
			if(((!camCon.frontBarrel && waveState>400) || waveState >tubeDepthLimit) && waveState<=500 && tube>0){
				bool tubeHit =Physics.Raycast(surferPos+Vector3.forward*0.5f,Vector3.up,out hit,1.0f);
				if(tubeHit){
					Debug.Log("tube hit wipe out");
					WipeOut();
				}
			}
		}


		if ( landing )
		{
			Vector3 frontLeftOffset = (q * frontLeftPos);
			Vector3 frontRightOffset = (q * frontRightPos);
			Vector3 up = (q * Vector3.up);
			float angle = Vector3.Angle(up, Vector3.up);
			float upDot=Vector3.Dot(up,Vector3.forward);

			// A board up axis with a dot below -0.75 against world forward is too far over, which
			// means a wipe-out.
			if(upDot<-0.75f){
				WipeOut();
			}
			
			// fakieWait holds the reverse animation for 1.2 s after a backward landing.
			if(fakieWait>0){
				fakieWait-=Time.deltaTime;
				if(fakieWait<=0){
					fakieWait=0;
					surferAnim.SetBool("Reverse",false);
				}
			}
			
			//justLanded
			if(surferState==STATE_RIDE_AERIAL || surferState==STATE_RIDE_DROP){
				if(surferState==STATE_RIDE_AERIAL){
					if(!pullout){
						surferAnim.SetBool("Aerial",false);

						// Landing with the model's yaw between 120 and 240 degrees counts as
						// backward and starts riding fakie.
						if(surfer.transform.eulerAngles.y>120 && surfer.transform.eulerAngles.y<240){
							surferAnim.SetBool("Reverse",true);
							fakie=true;
							locZ=-1.0f;
							locZTarget=-1.0f;
							fakieWait=1.2f;
						}else{
							surferAnim.SetBool("Reverse",false);
						}
						// A rodeo landing delays its trigger through JustLandedDelay rather than
						// firing it at once.
						if(airState!=AIRSTATE_RODEO_BS){
							surferAnim.SetTrigger("justLanded");
						}else{
							StartCoroutine("JustLandedDelay");
						}

						//Damage Heavy
						if(!isWhiteWater && airHeight>0 && ((airHeight-surferPos.y)>0.3f) && surferPos.y<waveHeightMin){
							float damageValue = (180 - angle)/900.0f;
							damageValue += (airHeight-surferPos.y)*0.2f*damageValue;
							if(damageValue>0.5f){
								damageValue =0.5f;
							}
							boardDamage.AddDamage(damageValue);
						}
						//AddScore
						if(airState==AIRSTATE_BASIC_FS){
							if(!waveDirectionLeft){
								variety |= VARIETY_AERIAL;//FSAIRによる
							}else{
								variety |= VARIETY_ALLEYOOP;//BSAIRによる
							}
						}else{
							if(waveDirectionLeft){
								variety |= VARIETY_AERIAL;//BSAIRによる
							}else{
								variety |= VARIETY_ALLEYOOP;//FSAIRによる
							}
						}
						
						// Scored only when landing at or beyond pullOutZ: a rise of 1.5 and 360
						// degrees of spin give 15 + 36 = 51.
						if(surferPos.z>=pullOutZ){
							tempScore=0;
							tempScore+= (airHeight-airBase)*10.0f;
							tempScore+= airRotation*0.1f;
							myScore += Mathf.FloorToInt(tempScore);
						}
						this.AddComboBonus();
						
						airTimes++;
						airHeight = 0;
					}
					locZTarget=0;
					Debug.Log("justLanded");
					
				}else if(!isWhiteWater && surferPos.z>pullOutZ){
					// Landing from a plain drop costs (180 - tilt)/7200, e.g. 0.025 when flat.
					float damageValue2 = (180.0f - angle)/7200.0f;
					if(damageValue2>0.3f){
						damageValue2 =0.3f;
					}
					boardDamage.AddDamage(damageValue2);
				}
				surferState = STATE_RIDE_GRIP;
			}

			//Hit情報保存用
			Vector3 front_left = new Vector3(0.0f, 0.0f, 0.0f);	// サーファーの左側が当たったポイントのVectorxyz
			Vector3 front_right = new Vector3(0.0f, 0.0f, 0.0f);	// サーファーの右側が当たったポイントのVector
			Vector3 polygonNormal1 = new Vector3(0.0f, 0.0f, 0.0f);	// 波とサーファーが接する面の法線
			Vector3 polygonNormal2 = new Vector3(0.0f, 0.0f, 0.0f);	// 波とサーファーが接する面の法線

			// 主にサーファーの左奥の高さを調べる
			if(tame==0 && Physics.Raycast(surferPos+frontLeftOffset , -up, out hit, 3.0f))
			{
				front_left = hit.point;
				polygonNormal1 = hit.normal;
			}

			// 主にサーファーの右奥の高さを調べる
			if(tame==0 && Physics.Raycast(surferPos + frontRightOffset, -up, out hit, 3.0f))
			{
				front_right = hit.point;
				polygonNormal2 = hit.normal;
			}

			// While tame is running, both rays are skipped, so alignment uses lastNormal alone.
			Quaternion targetQ;
			if(front_left.sqrMagnitude != 0 && front_right.sqrMagnitude != 0)
			{
				targetQ = Quaternion.FromToRotation( up , CreatePolygonNormal ( surferPos, front_right, front_left) ) * q;
			}
			else if(front_left.sqrMagnitude != 0)
			{
				targetQ = Quaternion.FromToRotation ( up , (lastNormal + polygonNormal1)*0.5f) * q;
			}
			else if(front_right.sqrMagnitude != 0)
			{
				targetQ = Quaternion.FromToRotation ( up , (lastNormal + polygonNormal2)*0.5f) * q;
			}
			else
			{
				targetQ = Quaternion.FromToRotation ( up , lastNormal) * q;
			}
			// In or just leaving whitewater, large changes in alignment are eased at 10% per step
			// to avoid jerks on the foam.
			if(isWhiteWater || whiteWaterTime!=0){
				if(Vector3.Dot(q*Vector3.up, targetQ*Vector3.up)<0.99f){
					targetQ = Quaternion.Lerp(q, targetQ, 0.1f);
				}
			}
			q = targetQ;
			
			// CheckRipping runs first: a scored rip clears cutbackStartHeight, and CheckCutback
			// starts only while no rip is pending.
			CheckRipping();
			CheckCutback();
			
			
			//Turn Pose
			if(landing && !pullout && !autoPullout){
				// Turning is allowed unless still rising in an aerial state.
				if(surferState!= STATE_RIDE_AERIAL || v.y<=0f){
					TurnControll(angle);
				}
			}

			// turn controll;
			if(autoPullout){
				// Auto-pullout turns the surfer toward the nearer side each step and adds a small
				// -z push; once the model's yaw reaches 90..270 degrees, it calls PullOut.
				locYTarget=-1.5f;
				if(surfer.transform.eulerAngles.y>=90 && surfer.transform.eulerAngles.y < 270){
					PullOut();
					pitchTarget = MAX_LEAN_ANGLE;
					locY-=0.5f*Time.deltaTime;
				}
				if(surfer.transform.eulerAngles.y>=0 && surfer.transform.eulerAngles.y < 90){
					Quaternion turnq = Quaternion.AngleAxis(turnRadius*Time.deltaTime, up);
					q = turnq * q;
					rollTarget = -60;
					surferAnim.SetInteger("TurnAction",1);
					v += new Vector3(0,0,-0.005f*Time.deltaTime);
				}else{
					Quaternion turnq = Quaternion.AngleAxis(-turnRadius*Time.deltaTime, up);
					q = turnq * q;
					rollTarget = 60;
					surferAnim.SetInteger("TurnAction",2);
					v += new Vector3(0,0,-0.005f*Time.deltaTime);
				}
			}else if(surferState != STATE_RIDE_STALL){
				// The nose is lifted 30 degrees during a snap turn and 10 otherwise, with the sign
				// flipped when riding fakie.
				float p=(tame>0f?30:10);
				if(fakie){
					pitchTarget = p;
				}else{
					pitchTarget = -p;
				}
			}
			
			if(surferState == STATE_RIDE_STALL){
				// A stall beyond z = 1.5 bleeds 0.2 of speed per second.
				if(surferPos.z>1.5f){
					v = v.normalized * (v.magnitude - 0.2f * Time.deltaTime);
				}
			} else if(angle < 5){
				// On nearly flat water, z is pulled toward 0 at 1.5 times z per second (from 2, it
				// moves 0.06 in a 0.02 s step) and speed drops by 0.1 per second.
				surferPos.z = surferPos.z-(surferPos.z*1.5f)*Time.deltaTime;
				v = v.normalized*(v.magnitude-MAXIMUM_SPEED*Time.deltaTime);
				
				if(surferPos.y<0.1f){
					isWhiteWater=false;
				}
				
			}
			
			//wipeout on these states
			upDot=Vector3.Dot(up,Vector3.up);
			// While rising, the wipe-out threshold on being upside down grows with speed: at |v| =
			// 0.2 the up dot must fall below -0.95.
			if(v.y>0){
				if(upDot<-(0.75+v.magnitude)){
					WipeOut();
				}
			}
			
			if(surfer.transform.eulerAngles.z>90 && surfer.transform.eulerAngles.z<270){
				// A rolled-over model loses speed in proportion to how far past 90 degrees it is:
				// z = 150 gives (90 - 30) * 0.001 = 0.06 per second.
				float t=180-surfer.transform.eulerAngles.z;
				t = (90-Mathf.Abs(t))*0.001f;
				v = v.normalized*(v.magnitude-t*Time.deltaTime);
			}
			
			// Going too deep (above tubeDepthLimit and at most 500) while landed, out of
			// whitewater and inside tubeLimitMin ends the ride.
			if(waveState>tubeDepthLimit && (waveState<=500 && landing && !isWhiteWater && surferPos.z<tubeLimitMin)){
				WipeOut();
			}else if((waveState>=450 && waveState<=500) || waveState>=900){
				if(landing){
					caughtBySoup+=Time.deltaTime;
				}
			}else if(waveState < 450 || (waveState>500 && waveState<900)){
				caughtBySoup=0;
			}
			// After 2 s in the soup, control is taken over by the auto-pullout and the stall
			// barrel pose.
			if(caughtBySoup>2){
				autoPullout=true;
				line.enabled = false;

				surferAnim.SetInteger("TurnAction",1);
				surferAnim.SetBool("Stall", true);
				surferAnim.SetBool("Barrel", true);
			}
			// A sqrMagnitude of 0.09 is a length of 0.3, the per-step speed cap.
			if(v.sqrMagnitude > 0.09f){
				v = v.normalized * 0.3f;
			}
			
			if(Global.boardDamage>=1.0f){
				WipeOut(true);	
			}
		}
		else	//in the air
		{
			// Airborne: pose targets relax to zero while the air logic below runs.
			pitchTarget = 0;
			rollTarget = 0;
			Vector3 up = (q * Vector3.up);
			Vector3 right = (q * Vector3.right);
			
			float dot = GetDotPlayerAndUp();
			// Leaving the face while still faster than 0.01 upward starts an air; a smaller upward
			// speed is flattened below instead.
			if(surferState==STATE_RIDE_GRIP && v.y >0.01f)	//larial
			{	
				airState = AIRSTATE_NONE;

				// for stall jump
				if(InputManager.A){
					// Holding A tips the board and its motion 10 degrees about world x for a stall
					// pop and caps the speed at 0.14.
					Quaternion turnq = Quaternion.AngleAxis( 10.0f, Vector3.right );
					q = turnq * q;
					v = turnq * v;
					lastNormal = q*lastNormal;
					if(v.sqrMagnitude > 0.02f){
						v = v.normalized * 0.14f;
					}
				}	
				
				surferState = STATE_RIDE_AERIAL;
				airBase = surferPos.y;
				airHeight = airBase;
				airRotation = 0;
				airOllieAngle = 0;
				locZTarget = -0.6f;
				surferAnim.SetBool("Aerial",true);
				StartCoroutine("StopEmittingWithDelay");
				
				// The spin rate in degrees per second grows with sideways speed: v.x = 0.2 gives
				// 140.
				spinVal = 120.0f + Mathf.Abs(v.x)*100;
				
	//////////////////Give Spin Force///////////////////		
				//spin left
				if(v.x>0){
					// A dot below 0.9 means the nose isn't pointing straight up the face, so it
					// becomes a basic air; otherwise it is an alley-oop. Goofy riders swap the FS
					// and BS setters.
					if(dot<0.9){
						airState = AIRSTATE_BASIC_FS;
						if(!isGoofy){
							SetFSAir();
						}else{
							SetBSAir();
						}
					}else{
						airState = AIRSTATE_ALLEY_FS;
						if(!isGoofy){
						    SetFSAlley();
						}else{
							SetBSAlley();
						}
					}
					// Steering against the direction of the air cancels the sideways motion.
					if(InputManager.DirH<0 && v.x>0){
						v.Set(0,v.y,v.z);
					}
				//spin right
				}else{
					if(dot<0.9){
						airState = AIRSTATE_BASIC_BS;
						if(!isGoofy){
						    SetBSAir();
						}else{
							SetFSAir();
						}
					}else{
						airState = AIRSTATE_ALLEY_BS;
						if(!isGoofy){
						    SetBSAlley();
						}else{
							SetFSAlley();
						}
					}
					if(InputManager.DirH>0 && v.x<0){
						v.Set(0,v.y,v.z);
					}
				}
				
			}
			else if(v.y > 0.0f && surferState==STATE_RIDE_GRIP)
			{
				v.Set(v.x, 0.0f, v.z);
			}

			if(surferState != STATE_RIDE_AERIAL)
			{
				// Falling off the lip without an air becomes a drop.
				if(v.y<0){
					surferState = STATE_RIDE_DROP;
					surferAnim.SetBool("Reverse",false);
					surferAnim.SetTrigger("justLanded");
				}
			}
			else
			{	
				// airHeight tracks the peak while rising, for the landing score and damage.
				if(airHeight < surferPos.y && v.y>0){
					airHeight = surferPos.y;
				}
				//ollie
				if(airState == AIRSTATE_KERRUPT_FS){
					// Kerrupt pitches the nose at 30 degrees per second; the rodeo and alley
					// states get none, and other airs get 60.
					float ollieVal = 30.0f*Time.deltaTime;
					airOllieAngle += ollieVal;
					Quaternion ollieq = Quaternion.AngleAxis(-ollieVal, right);
					q = ollieq*q;
				}else if(airState != AIRSTATE_RODEO_BS && airState != AIRSTATE_KERRUPT_FS && airState != AIRSTATE_ALLEY_BS && airState != AIRSTATE_ALLEY_FS){
					float ollieVal = 60.0f*Time.deltaTime;
					airOllieAngle += ollieVal;
					Quaternion ollieq = Quaternion.AngleAxis(-ollieVal, right);
					q = ollieq*q;
				}
////////////////////////////ONLY IN AIR SPIN/////////////////////////				
				if(airState == AIRSTATE_BASIC_FS || airState == AIRSTATE_ALLEY_BS){
					if(InputManager.DirH<0 && airState == AIRSTATE_BASIC_FS){
						// Steering into a basic air speeds the spin to 190 + |v.x| * 300.
						spinVal = 190.0f + Mathf.Abs(v.x)*300;
					}
					Quaternion spinH = Quaternion.AngleAxis(-spinVal*Time.deltaTime, up);
					q = spinH*q;
				}else if(airState == AIRSTATE_BASIC_BS || airState == AIRSTATE_ALLEY_FS){
					if(InputManager.DirH>0 && airState == AIRSTATE_BASIC_BS){
						spinVal = 190.0f + Mathf.Abs(v.x)*300;
					}
					Quaternion spinH = Quaternion.AngleAxis(spinVal*Time.deltaTime, up);
					q = spinH*q;
				}else if(airState == AIRSTATE_SUPERMAN){
					Quaternion spinH = Quaternion.AngleAxis(-spinVal*Time.deltaTime, up);
					q = spinH*q;
				}else if(airState == AIRSTATE_KERRUPT_FS){
					if(!isGoofy){
						Quaternion spinH = Quaternion.AngleAxis(spinVal*Time.deltaTime, up);
						q = spinH*q;
					}else{
						Quaternion spinH = Quaternion.AngleAxis(-spinVal*Time.deltaTime, up);
						q = spinH*q;
					}
				}else if(airState == AIRSTATE_METHOD){
					//method
					Quaternion spinH1 = Quaternion.AngleAxis(spinVal*Time.deltaTime, up);
					Quaternion spinH2 = Quaternion.AngleAxis(-spinVal*0.5f*Time.deltaTime, q*Vector3.forward);
					q = spinH2*spinH1*q;
				}else if(airState==AIRSTATE_RODEO_BS){
					//drop method
					if(!isGoofy){
						Quaternion spinH1 = Quaternion.AngleAxis(-spinVal*0.8f*Time.deltaTime, Vector3.up) * Quaternion.AngleAxis(-spinVal*Time.deltaTime, up);
						Quaternion spinH2 = Quaternion.AngleAxis(spinVal*1.6f*Time.deltaTime, Vector3.right);
						q = spinH2*spinH1*q;
					}else{
						Quaternion spinH1 = Quaternion.AngleAxis(spinVal*0.8f*Time.deltaTime, Vector3.up) * Quaternion.AngleAxis(spinVal*Time.deltaTime, up);
						Quaternion spinH2 = Quaternion.AngleAxis(spinVal*1.6f*Time.deltaTime, Vector3.right);
						q = spinH2*spinH1*q;
					}
				}else if(airState==AIRSTATE_SUSHIROLL){
					if(!isGoofy){
						Quaternion spinH1 = Quaternion.AngleAxis(-spinVal*1.2f*Time.deltaTime, Vector3.up);
						Quaternion spinH2 = Quaternion.AngleAxis(-spinVal*0.5f*Time.deltaTime, Vector3.forward);
						q = spinH2*spinH1*q;
					}else{
						Quaternion spinH1 = Quaternion.AngleAxis(spinVal*1.2f*Time.deltaTime, Vector3.up);
						Quaternion spinH2 = Quaternion.AngleAxis(spinVal*0.5f*Time.deltaTime, Vector3.forward);
						q = spinH2*spinH1*q;
					}
				}
				// Rotation credit accrues at spinVal whatever the state, so faster spins earn more
				// of the 0.1-per-degree landing score.
				airRotation += spinVal*Time.deltaTime;
				//align
				Vector3 axis = Vector3.Cross(Vector3.up,up);
				//angle
				float tiltAngle = Vector3.Angle(up,Vector3.up);
				// Past 5 degrees of tilt, the board is rotated back toward upright at 45 degrees
				// per second about the tilt axis.
				if(tiltAngle>5f){
					//drag(回転を止める)
					Quaternion dragq = Quaternion.AngleAxis(45*Time.deltaTime, -axis);
					q = dragq*q;
				}
				
			}
		}
		
		SurferLocalTransformManipulation();
		// The spray follows the board's roll.
		trail.transform.localEulerAngles = new Vector3(90, roll, 0);
	}
	
	/// <summary>
	/// Picks the frontside-air grab from airTimes and the technic stat. On the 4th air, technic 3
	/// gets grab 5, an upward speed over 0.2 turns it into a superman at spin 100, and the rest get
	/// grab 1.
	/// </summary>
	void SetFSAir(){
		Debug.Log("fs air");
		if(airTimes==2){
			if(surferTechnic>3){
				surferAnim.SetInteger("Grab",4);
				Debug.Log("melon");
			}
		}else if(airTimes==3){
			if(surferTechnic == 3){
				surferAnim.SetInteger("Grab",5);
				
			}else if(v.y>0.2){
				airState = AIRSTATE_SUPERMAN;
				surferAnim.SetInteger("Grab",6);
				spinVal = 100.0f;
			}else{
				surferAnim.SetInteger("Grab",1);
				Debug.Log("grab2");
			}
		}else{
			Debug.Log("fs air v="+v);
			// The first airs grab when the launch is steep (|v.x| under 0.8 * v.y) or fast
			// (sqrMagnitude over 0.025).
			if(Mathf.Abs(v.x)<(v.y*0.8f) || v.sqrMagnitude >  0.025f){
				surferAnim.SetInteger("Grab",1);
				Debug.Log("grab1");
			}else{
				surferAnim.SetInteger("Grab",0);
				Debug.Log("no grab1");
			}
		}
	}
	
	/// <summary>
	/// Frontside alley-oop: on the 4th air, technic 5 gets a kerrupt at 180 and the rest a method
	/// at 70; otherwise grabs 2 and 1 alternate by the parity of airTimes.
	/// </summary>
	void SetFSAlley(){
		Debug.Log("fs alley");
		if(airTimes==2){
			surferAnim.SetInteger("Grab",3);
		}else if(airTimes==3){
			if(surferTechnic==5){
				spinVal = 180.0f;
				airState = AIRSTATE_KERRUPT_FS;
				surferAnim.SetInteger("Grab",7);
			}else{
				spinVal = 70.0f;
				airState = AIRSTATE_METHOD;
				surferAnim.SetInteger("Grab",8);
			}
		}else if((airTimes & 1) == 0){
			surferAnim.SetInteger("Grab",2);
			Debug.Log("fs alley grab2");
		}else{
			surferAnim.SetInteger("Grab",1);
		}
	}

	
	/// <summary>
	/// Backside-air counterpart of SetFSAir; on the 4th air, technic 3 becomes a method at spin
	/// 100.
	/// </summary>
	void SetBSAir(){
		Debug.Log("bs air");
		if(airTimes==2){
			if(surferTechnic>3){
				surferAnim.SetInteger("Grab",3);
			}
		}else if(airTimes==3){
			if(surferTechnic == 3){
				spinVal = 100.0f;
				surferAnim.SetInteger("Grab",8);
				airState = AIRSTATE_METHOD;
			}else{
				surferAnim.SetInteger("Grab",5);
			}
		}else{
			Debug.Log("bs air v="+v);
			if(Mathf.Abs(v.x)<(v.y*0.8f) || v.sqrMagnitude >  0.025f){
				surferAnim.SetInteger("Grab",1);
			}else{
				surferAnim.SetInteger("Grab",0);
			}			
		}
	}
	
	/// <summary>
	/// Backside alley-oop: on the 4th air, a launch faster than 0.13 upward becomes a rodeo at
	/// technic 4 or a sushi roll otherwise, both at spin 120.
	/// </summary>
	void SetBSAlley(){
		if(airTimes==2){
			if(surferTechnic==3){
				surferAnim.SetInteger("Grab", 2);
			}else{
				surferAnim.SetInteger("Grab",4);
			}
		}else if(airTimes==3){
			if(surferTechnic==3){
				surferAnim.SetInteger("Grab",2);
			}else if(v.y>0.13f){
				if(surferTechnic==4){
					airState = AIRSTATE_RODEO_BS;
					spinVal = 120.0f;
					surferAnim.SetInteger("Grab",5);
				}else{
					airState = AIRSTATE_SUSHIROLL;
					spinVal = 120.0f;
					surferAnim.SetInteger("Grab",6);
				}
			}else{
				surferAnim.SetInteger("Grab", 1);
			}
		}else if((airTimes & 1)==0){
			surferAnim.SetInteger("Grab",2);
		}else{
			surferAnim.SetInteger("Grab", 1);
		}
	}

	//pop up
	void StallControll(Vector3 up)
	{
		// Holding B without A keeps a 0.5 s window in stallWait; letting go moves any active stall
		// into RELEASE.
		if(InputManager.B && !InputManager.A){
			if(stallState==STALLSTATE_RELEASE){
				stallState=STALLSTATE_STAY;
			}
			stallWait = 0.5f;
		}else if(stallState != STALLSTATE_NONE){
			stallState = STALLSTATE_RELEASE;
			surferAnim.SetBool("Stall", false);
			surferAnim.SetBool("Barrel", false);
		}
		
		if(stallWait > 0)
		{
			// The stall state machine runs only while the model's yaw is within 70 degrees of 0;
			// otherwise the board is turned toward it first.
			if((surfer.transform.eulerAngles.y < 70f || surfer.transform.eulerAngles.y > 290f))
			{
				switch(stallState)
				{
				case STALLSTATE_NONE:
					surferState = STATE_RIDE_STALL;
					stallState = STALLSTATE_NOSEUP;
					pitchTarget = -35.0f;
					locZTarget = -0.5f;
						// Inside waveState 301..600 the stall skips nose-up and goes straight to
						// the barrel pose.
						if(waveState>300 && waveState<=600){
							surferAnim.SetBool("Barrel", true);
							
							// The barrel pose faces the way the surfer is moving; with v.x exactly
							// 0 it follows the wave direction.
							if(v.x<0){
								surferAnim.SetBool("TowardLeft",true);
							}else if(v.x>0){
								surferAnim.SetBool("TowardLeft",false);
							}else if(waveDirectionLeft){
								surferAnim.SetBool("TowardLeft",true);
							}else{
								surferAnim.SetBool("TowardLeft",false);
							}
							stallState = STALLSTATE_STAY;
							pitchTarget = 0;
						}else{
							surferAnim.SetBool("Barrel",false);
						}
						surferAnim.SetBool("Stall", true);
					break;
				case STALLSTATE_NOSEUP:
					// Nose-up bleeds 0.6 * waveSizeRatio of speed per second until sqrMagnitude is
					// at most 0.01 * ratio and the pitch target is reached, then it holds.
					if(v.sqrMagnitude > 0.01f*waveSizeRatio)
					{
						v = v.normalized * (v.magnitude - 0.6f*waveSizeRatio * Time.deltaTime);
					} else if (pitch==pitchTarget){
						stallState = STALLSTATE_STAY;
						locZTarget = 0;
						surferAnim.SetBool("Barrel", true);
						if(v.x<0){
							surferAnim.SetBool("TowardLeft",true);
						}else if(v.x>0){
							surferAnim.SetBool("TowardLeft",false);
						}else if(waveDirectionLeft){
							surferAnim.SetBool("TowardLeft",true);
						}else{
							surferAnim.SetBool("TowardLeft",false);
						}
					}
					break;
				case STALLSTATE_STAY:
					KeepStall(up);
					break;
				case STALLSTATE_RELEASE:
					ReleaseStall(up);
					locZTarget=0;
					break;
				default:
					break;
				}
				
			}else if(surfer.transform.eulerAngles.y >= 70f && surfer.transform.eulerAngles.y < 180f)
			{
				// Facing 70..180 degrees turns one way and 180..290 degrees the other, so the
				// surfer comes round to face forward.
				Quaternion turnq = Quaternion.AngleAxis(-turnRadius*Time.deltaTime, up);
				q = turnq * q;
				surferAnim.SetInteger("TurnAction",1);
				rollTarget = -MAX_LEAN_ANGLE;
			}else if(surfer.transform.eulerAngles.y <= 290f){
				Quaternion turnq = Quaternion.AngleAxis(turnRadius*Time.deltaTime, up);
				q = turnq * q;
				surferAnim.SetInteger("TurnAction",2);
				rollTarget = MAX_LEAN_ANGLE;
			}
		}
	}
	
	/// <summary>
	/// Holds a stall. It steers out when the input points away from the current yaw; otherwise it
	/// keeps yaw inside 75/285 degrees, slows to a crawl, trims vertical and z motion, and drifts
	/// toward -z.
	/// </summary>
	void KeepStall(Vector3 up)
	{
		//steering out of the stall
		bool steeringOut = false;
		if((surfer.transform.eulerAngles.y < 180f)&& InputManager.DirH < 0){
			steeringOut = true;
			surferAnim.SetBool("Stall",false);
		}else if(surfer.transform.eulerAngles.y > 180f&& InputManager.DirH > 0){
			steeringOut = true;
			surferAnim.SetBool("Stall",false);
		}else{
			surferAnim.SetBool("Stall",true);
		}
		
		pitchTarget = -5.0f;
		// At yaw within 3 degrees of 0, the board is nudged toward the wave's direction so the
		// steering tests below have a side to work from.
		if(surfer.transform.eulerAngles.y < 3 || surfer.transform.eulerAngles.y > 357)
		{
			if(waveDirectionLeft){
				Quaternion turnq = Quaternion.AngleAxis(-turnRadius*Time.deltaTime, up);
				q = turnq * q;
			}else{
				Quaternion turnq = Quaternion.AngleAxis(turnRadius*Time.deltaTime, up);
				q = turnq * q;
			}
		}else if(steeringOut){
			if(surfer.transform.eulerAngles.y < 180f && surfer.transform.eulerAngles.y > 70f){
				Quaternion turnq = Quaternion.AngleAxis(-turnRadius*Time.deltaTime, up);
				q = turnq * q;
			}else if(surfer.transform.eulerAngles.y < 290f){
				Quaternion turnq = Quaternion.AngleAxis(turnRadius*Time.deltaTime, up);
				q = turnq * q;
			}
			if(surfer.transform.eulerAngles.y < 180.0f){
				rollTarget = -15.0f;
			}else{
				rollTarget = 15.0f;
			}
		}else{
			if(surfer.transform.eulerAngles.y < 75f)
			{
				Quaternion turnq = Quaternion.AngleAxis(turnRadius*Time.deltaTime, up);
				q = turnq * q;
			}
			else if(surfer.transform.eulerAngles.y > 285f)
			{
				Quaternion turnq = Quaternion.AngleAxis(-turnRadius*Time.deltaTime, up);
				q = turnq * q;
			}
			// The speed floor scales with the wave: sqrMagnitude above 0.005 * ratio keeps slowing
			// at 0.15 * ratio per second.
			if(v.sqrMagnitude > 0.005f*waveSizeRatio)
			{
				v = v.normalized * (v.magnitude - 0.15f*waveSizeRatio * Time.deltaTime);
			}
			if(surfer.transform.eulerAngles.y < 180.0f){
				rollTarget = -45.0f;
			}else{
				rollTarget = 45.0f;
			}
			// Each call removes 10% of vertical motion (MAXIMUM_SPEED used as a fraction).
			v = adjustSideSlip ( v, Vector3.up, MAXIMUM_SPEED );
		}
			
		// This removes 20% of z motion, then adds a 0.2-per-second push toward -z.
		v = adjustSideSlip ( v, Vector3.forward, 0.2f);
		v += (new Vector3 (0, 0.0f, -0.2f)) * Time.deltaTime;
		
	}
	
	/// <summary>
	/// Runs out the 0.5 s stallWait set while B was held; when it expires, a slow surfer gets 10%
	/// more speed and returns to grip.
	/// </summary>
	void ReleaseStall(Vector3 up)
	{
		pitchTarget = 0;
		if(surfer.transform.eulerAngles.y < 70f)
		{
			rollTarget = -15.0f;
		} else {
			rollTarget = 15.0f;
		}
	
		stallWait -= Time.deltaTime;
		
		if(stallWait < 0)
		{
			if(v.sqrMagnitude<0.01f*waveSizeRatio){
				v = v*1.1f;		// chekc status change impact
			}
			stallWait = 0;
			stallState = STALLSTATE_NONE;
			surferState = STATE_RIDE_GRIP;
			surferAnim.SetBool("Barrel", false);
		}
	}

	/// <summary>
	/// Projects the board's forward axis onto the x-y plane and returns its upward share: 1 is nose
	/// straight up the face, -1 is straight down. A forward along pure z normalizes to zero and
	/// returns 0.
	/// </summary>
	float GetDotPlayerAndUp(){
		Vector3 front = q * Vector3.forward;
		Vector3 front2 = new Vector3(front.x,front.y,0);
		front2.Normalize();
		return Vector3.Dot(Vector3.up,front2);
	}
	
	/// <summary>
	/// A cutback starts low on the wave (waveState below 80) when steering away from the wave
	/// direction while moving that way, and completes when steering back.
	/// </summary>
	void CheckCutback(){
		if(cutbackStartHeight!=0){
			cutbackTime+=Time.deltaTime;
			if(cutbackDrop>surferPos.y){
				cutbackDrop=surferPos.y;
			}
			
			if((waveDirectionLeft && InputManager.DirH<0f) || (!waveDirectionLeft && InputManager.DirH>0f)){
				SoundManager.Instance.SetSEVol(5,0,0.5f);
				//1000ms over after, cutback
				if(waveState>=80 && cutbackTime<3.0f && cutbackTime>1.0f){
					// A completed cutback scores when it took 1..3 s and ended at waveState 80 or
					// higher. At 1.5 s, start 2, low point 1, end 1.5 and waveState 150: 15 + (2 -
					// 1 + 1.5) * 2 + 15 = 35.
					variety |= VARIETY_CUTBACK;
					AddComboBonus();
					
					tempScore = (3.0f-cutbackTime)*10.0f;
					tempScore += (cutbackStartHeight-cutbackDrop+surferPos.y)*2.0f;
					float wstemp = waveState;
					if(wstemp>500){
						wstemp-=500;
					}
					if(wstemp>200){
						wstemp=200;
					}
					tempScore += wstemp*0.1f;
					myScore+= Mathf.FloorToInt(tempScore);
					
					// Scoring a cutback cancels any pending off-the-lip.
					if(offTheLipStartAngle>0){
						offTheLipStartAngle=0;
					}
				}
				//initialize
				cutbackTime=0;
				// Clearing the start height ends the attempt whether or not it scored.
				cutbackStartHeight=0;
			}
		}else if(waveState<80 && offTheLipStartAngle==0){
			
			if((waveDirectionLeft && InputManager.DirH>0f && v.x<0f) || (!waveDirectionLeft && InputManager.DirH<0f && v.x>0f)){
				if(cutbackTime==0){
					SoundManager.Instance.PlaySE(5,1,false,0,0);
				}
				cutbackStartHeight=surferPos.y;
				cutbackTime=0;
				cutbackDrop = cutbackStartHeight;
			}
		}
	}
	
	
	/// <summary>
	/// Off-the-lip detection. It arms near the crest with the nose up the face and steering hard
	/// with the wave, then scores once the nose points down within 1.5 s.
	/// </summary>
	void CheckRipping(){
		//tube state must not off the lip
		if(waveState<50){
			return;
		}
	
		// Time is counted only when not in a snap turn; past 1.5 s the attempt is dropped
		// unscored.
		if(offTheLipStartAngle>0){
			if(tame==0){
				offTheLipTime+=Time.deltaTime;
				Vector3 front = q * Vector3.forward;
				if(offTheLipTime>1.5f){
					offTheLipStartAngle=0;
				}else if(front.y<0){
					SoundManager.Instance.SetSEVol(4,0,0.5f);
					
					float d = GetDotPlayerAndUp();

					if(d<-0.7f){
						// With start dot 0.6, time 0.8, y = 2 and waveState 200: 6 - 0.3 + 6 + 10
						// = 21.7. Anything above 25 adds five times the excess, so 30 becomes 55.
						tempScore=0;
						tempScore += offTheLipStartAngle*10f;
						tempScore += (0.5f-offTheLipTime);
						tempScore += surferPos.y*3;
						float wstemp = waveState;
						if(wstemp>=500){
						    wstemp -= 500;
						}
						if(wstemp>300){
							wstemp=300;
						}
						tempScore += wstemp*0.05f;
						
						if(tempScore>25){
							tempScore += (tempScore-25)*5;
						}
						if(tempScore>1f){
							// Moving back with the wave direction counts as a re-entry at half
							// score; otherwise it is a full off-the-lip that also feeds the combo
							// and best3rip. A score of 1 or less is a curving top turn, also
							// halved.
							if((waveDirectionLeft && v.x>0) || (!waveDirectionLeft && v.x<0)){
								variety |= VARIETY_REENTRY;
								tempScore*=0.5f;
							}else{
								variety |= VARIETY_OFFTHELIP;
								AddComboBonus();
								SetBestRipScore(Mathf.FloorToInt(tempScore));
							}
						}else{
							variety |= VARIETY_CURVINGTOPTURN;
							tempScore *=0.5f;
						}
						myScore+=Mathf.FloorToInt(tempScore);
						offTheLipStartAngle=0;
						cutbackStartHeight=0;
					}
				}
			}
		}else if(waveHeightMax-surferPos.y < waveHeightMax*0.7f){
			//wave crest hit!!
			float d = GetDotPlayerAndUp();
			// The crest band is y above 0.3 * waveHeightMax; the start also needs dot > 0.25 and
			// input past 0.5 toward the wave direction.
			if(d>0.25f){
				if((waveDirectionLeft && InputManager.DirH>0.5f) || (!waveDirectionLeft && InputManager.DirH<-0.5f)){
					offTheLipStartAngle=d;
					offTheLipTime=0;
					SoundManager.Instance.PlaySE(4,0.8f,false,0,0);
				}
			}
		}
		
	}

	/// <summary>
	/// Landed steering and speed control. It sets fakie and spray, runs the stall logic, handles
	/// tame, speed loss and too-long inversion, power turns and slashes, turn-rate growth and
	/// decay, the slashback score, and the yaw turning from the stick.
	/// </summary>
	void TurnControll (float upDiff)
	{
		float dirH = InputManager.DirH;
		Vector3 up = (q * Vector3.up);
		Vector3 forward = (q * Vector3.forward);
		// Riding with the board facing against its motion means fakie, unless a snap turn is
		// running.
		if(Vector3.Dot(forward, v.normalized)<0 && tame==0){
			fakie = true;
			pitchTarget = 10;
			pitch = 10;
			
		}else{
			fakie = false;
		}
		if(!fakie && landing && (v.sqrMagnitude > 0.02f || tame>0 || turnRadius>300)){
			trail.particleEmitter.emit = true;
		}else{
			StartCoroutine("StopEmittingWithDelay");
		}

		// Stall logic runs before any turning, so stallWait set here can block the turning at the
		// end of this method.
		StallControll(up);
		
		///coolTime
		if(tame>0){
			// When the snap turn ends, the rider shifts back and the turn rate is lifted to at
			// least 400.
			tame-=Time.deltaTime;
			if(tame<=0){
				tame=0;
				locZTarget=-0.5f;
				if(turnRadius<400){
					turnRadius=400;
				}
			}
		}
		
		//powerup and too much slow down  controll
		float dot = Vector3.Dot(Vector3.up,surfer.transform.rotation*Vector3.up);
		
		// An upside-down model slows by 0.4 per second. Past -0.3, staying inverted longer than
		// the limit wipes out; the limit is 0.1 s, raised to 0.3 or 0.2 s for power 5 or 4 while
		// powering, snap-turning or slashing.
		if(dot<0){
			//slow down
			v = v.normalized * (v.magnitude - (0.4f) * Time.deltaTime);
			
			if(dot<-0.3f){
				float limit=MAXIMUM_SPEED;
				if(powerResponse||tame>0||slash>0){
					if(surferPower==5){
						limit=0.3f;
					}else if(surferPower==4){
						limit=0.2f;
					}
				} 
				if(criticalTime>limit){
						WipeOut();
				}
				criticalTime+=Time.deltaTime;
			}else{
				criticalTime=0;
			}
		} else if(waveState==0){
			// On water with waveState 0 the board slows by 0.1 * dot per second; on waveState 500
			// while upright it slows by 0.015 * dot.
			v = v.normalized * (v.magnitude - MAXIMUM_SPEED*Time.deltaTime*dot);
		}else if(waveState==500 && dot>0.8f){
			v = v.normalized * (v.magnitude - 0.015f*Time.deltaTime*dot);
		}

		powerResponse=false;
		// && binds tighter than ||, so the branch runs for a powered A-turn or during any snap
		// turn; UsePower is evaluated only after the earlier tests pass.
		if(dot<0.9f && InputManager.A && (powerResponse=powerBar.UsePower()) && InputManager.DirH!=0.0f || tame!=0){
			//block on new wave  &&  downhill or whitewater
			if(v.x>0 && !waveDirectionLeft || v.x<0 && waveDirectionLeft){
				// The slash window opens at a lower waveState for stronger surfers: over 50 at
				// power 5 and over 70 at power 3, below 200, or 600..749.
				if(waveState>70-(surferPower-3)*10 && waveState<200 || (waveState>=600 && waveState<750)){
					if(slash==0 && !pressingA && (v.sqrMagnitude>0.035f || isWhiteWater) && dot<0.8f){
						int turnAction = surferAnim.GetInteger("TurnAction");
						// A slash needs the model at yaw 80..120 with TurnAction 2 or 240..280
						// with TurnAction 1; regular and goofy riders get the strong slash on
						// opposite sides when fast enough.
						if(surfer.transform.eulerAngles.y>80 && surfer.transform.eulerAngles.y<120 && turnAction==2){
							locZTarget=-0.3f;
							if(!SurfersManager.Instance.playerData.isGoofy && v.sqrMagnitude>0.05f){
								slash=0.6f;
								surferAnim.SetInteger("TurnAction",7);
								v = adjustSideSlip(v, Vector3.right,MAXIMUM_SPEED + (surferPower-3)*MAXIMUM_SPEED);
							}else{
								slash=0.5f;

								surferAnim.SetInteger("TurnAction",6);
								v = adjustSideSlip(v, Vector3.right,0.2f);
								v = adjustSideSlip(v, Vector3.up,0.2f + (surferPower-3)*MAXIMUM_SPEED);
							}
							SoundManager.Instance.PlaySE(4,1,false,0,0);
						}else if(surfer.transform.eulerAngles.y>240 && surfer.transform.eulerAngles.y<280 && turnAction==1){
							locZTarget=-0.3f;
							if(SurfersManager.Instance.playerData.isGoofy && v.sqrMagnitude>0.05f){
								slash=0.6f;
								surferAnim.SetInteger("TurnAction",7);
								v = adjustSideSlip(v, Vector3.right,MAXIMUM_SPEED);
							}else{
								slash=0.5f;
								surferAnim.SetInteger("TurnAction",5);
								v = adjustSideSlip(v, Vector3.right,0.2f);
								v = adjustSideSlip(v, Vector3.up,0.2f);
							}
							SoundManager.Instance.PlaySE(4,1,false,0,0);
						}
					}
				}
			}
			
			if(!trail.particleEmitter.emit){
				trail.particleEmitter.emit = true;
			}
			
			// Powering grows the turn rate by 400 per second up to 295.
			if(turnRadius<295 && tame==0){
				turnRadius += 400 * Time.deltaTime;
				if(turnRadius > 295)
				{
					turnRadius = 295;
				}
			}
			
			if(!fakie && ((surfer.transform.eulerAngles.y > 90 && surfer.transform.eulerAngles.y < 270) || surfer.transform.eulerAngles.x <0))
			{
				v = v.normalized * (v.magnitude - (0.15f)*Time.deltaTime);
			}
			pressingA=true;
		}else{
			if(InputManager.A){
				pressingA=true;
			}else{
				pressingA=false;
			}
			if((tame == 0 && !landing) || v.sqrMagnitude<0.01f){
				//水はね停止
				StartCoroutine("StopEmittingWithDelay");
			}
			// Without power, the turn rate decays by 800 per second (half while the nose is up)
			// down to 100.
			if(turnRadius > 100)
			{
				turnRadius -= 800 * Time.deltaTime * (forward.y>0f?0.5f:1.0f);
				if(turnRadius < 100 )
				{
					turnRadius = 100;
				}
			}
		}

		if(InputManager.A){
			if(InputManager.DirH == 1){
				totalTurnAngle += turnRadius*Time.deltaTime;
			}else if(InputManager.DirH == -1){
				totalTurnAngle -= turnRadius*Time.deltaTime;
			}
			// Holding A through more than 190 degrees of turning resets the rate to 100, which
			// caps one continuous power turn.
			if(totalTurnAngle>190 || totalTurnAngle<-190){
				turnRadius=100;
			}
		}else{
			totalTurnAngle=0;
		}

		//slashback
		if(slash>0){
			// When the slash runs out, it scores floor(|v.x| * 50), e.g. 12 at 0.25, and nudges v
			// down slightly.
			slash-=Time.deltaTime;
			if(slash<0){
				slash=0;
				variety |= VARIETY_SLASHBACK;
				myScore +=Mathf.FloorToInt(Mathf.Abs(v.x)*50);
				AddComboBonus();
				v.Set(v.x,v.y-Time.deltaTime*0.01f,v.z);
			}
		}

		// Turning is blocked while a stall window is open.
		if(stallWait <= 0)
		{
			
			float forwardYDiff = Vector3.Angle(Vector3.up, q * Vector3.forward);
			//dirH (-1 to 1)
			if(dirH > 0)
			{	
				// Only full stick deflection turns the board; partial input sets the lean and pose
				// only.
				if(dirH == 1){
				//180Turn fixed
					Quaternion turnq = Quaternion.AngleAxis(turnRadius*Time.deltaTime, up);
					q = turnq * q;
				}
				if(!fakie){ //fakie is non correct
					if(slash>0.3f || slash==0){
						// Side slip along the board's right axis is removed fully, except when
						// fakie or during the first 0.2 s of a slash.
						v = adjustSideSlip(v,q*Vector3.right,1.0f);
					}
				}
				rollTarget = -50.0f;
				pitchTarget = -10.0f;
			
				if(turnPose != 1){
					//animation set
					if(roll>0 && forwardYDiff<45){
						// Starting a turn toward the side already leaned into, with the nose
						// within 45 degrees of straight up, becomes a snap turn with tame 0.5.
						surferAnim.SetInteger("TurnAction",3);
						tame=0.5f;
						locZTarget=-0.5f;
					}else{
						surferAnim.SetInteger("TurnAction",1);
					}

					turnPose = 1;
					
				}
			}
			else if(dirH < 0)
			{
				if(dirH == -1){
				//180Turn fixed
					Quaternion turnq = Quaternion.AngleAxis(-turnRadius*Time.deltaTime, up);
					q = turnq * q;
				}
				if(!fakie){
					if(slash>0.3f || slash==0){
						v = adjustSideSlip(v,q*Vector3.right,1.0f);
					}
				}
				rollTarget = 50.0f;
				pitchTarget = -10.0f;

				if(turnPose != 2){
					//animation set(temp)
					if(roll<0 && forwardYDiff<45){
						surferAnim.SetInteger("TurnAction",4);
						tame=0.5f;
						locZTarget=-0.5f;
					}else{
						surferAnim.SetInteger("TurnAction",2);
					}
					
					turnPose = 2;
				}
			}
			else if(!isWhiteWater)
			{
				// With no input, yaw is steered back toward 0 outside a 2-degree dead zone (half
				// rate when fakie), and 95% of side slip is removed.
				rollTarget = 0.0f;
				rollAdjust = 0.5f;
				pitchTarget = -10;
				if(!fakie){
					if(surfer.transform.eulerAngles.y > 2f && surfer.transform.eulerAngles.y < 180f)
					{
						Quaternion turnq = Quaternion.AngleAxis(-turnRadius*Time.deltaTime, up);
						q = turnq * q;
					}
					else if(surfer.transform.eulerAngles.y >= 180f && surfer.transform.eulerAngles.y < 358f)
					{
						Quaternion turnq = Quaternion.AngleAxis(turnRadius*Time.deltaTime, up);
						q = turnq * q;
					}
				}else{
					if(surfer.transform.eulerAngles.y > 2f && surfer.transform.eulerAngles.y < 180f)
					{
						Quaternion turnq = Quaternion.AngleAxis(-turnRadius*0.5f*Time.deltaTime, up);
						q = turnq * q;
					}
					else if(surfer.transform.eulerAngles.y >= 180f && surfer.transform.eulerAngles.y < 358f)
					{
						Quaternion turnq = Quaternion.AngleAxis(turnRadius*0.5f*Time.deltaTime, up);
						q = turnq * q;
					}
				}
				if(!fakie){
					v = adjustSideSlip ( v, q*Vector3.right, 0.95f);
				}
				if(turnPose != 0)
				{
					if(roll == 0 || Vector3.Angle(Vector3.up,q*Vector3.forward)>90)
					{
						surferAnim.SetInteger("TurnAction",0);
						turnPose = 0;
					}
				}
			}else
			{//for whiteWater roll max == 0
				// In whitewater the board straightens at 0.3 rate, and only when yaw is outside
				// 135..225 degrees.
				rollTarget = 0.0f;
				rollAdjust = 0.5f;
				pitchTarget = -30;
				if(surfer.transform.eulerAngles.y > 2f && surfer.transform.eulerAngles.y < 135f)
					{
						Quaternion turnq = Quaternion.AngleAxis(-turnRadius*0.3f*Time.deltaTime, up);
						q = turnq * q;
					}
					else if(surfer.transform.eulerAngles.y >= 225f && surfer.transform.eulerAngles.y < 358f)
					{
						Quaternion turnq = Quaternion.AngleAxis(turnRadius*0.3f*Time.deltaTime, up);
						q = turnq * q;
					}
				if(!fakie){
					v = adjustSideSlip ( v, q*Vector3.right, 0.95f);
				}
				if(turnPose != 0)
				{
					if(roll == 0 || Vector3.Angle(Vector3.up,q*Vector3.forward)>90)
					{
						surferAnim.SetInteger("TurnAction",0);
						turnPose = 0;
					}
				}
			}
			
		}
	}
	
	/// <summary>
	/// Eases the model's local pose toward its targets: roll at rollDelta * rollAdjust (1.5 while
	/// steering, then reset to 1), pitch at pitchDelta, height at 0.25 and depth at 1 per second.
	/// Each is clamped so it never passes its target.
	/// </summary>
	void SurferLocalTransformManipulation()
	{
		if(InputManager.DirH != 0)
		{
			rollAdjust = 1.5f;
		}
		if(roll < rollTarget){
			roll += rollDelta * rollAdjust * Time.deltaTime;
			if(roll > rollTarget){
				roll = rollTarget;
			}
		} else if(roll > rollTarget){
			roll -= rollDelta * rollAdjust * Time.deltaTime;
			if(roll < rollTarget){
				roll = rollTarget;
			}
		}
		// rollAdjust is reset here, so a boost set elsewhere lasts only one call.
		rollAdjust = 1.0f;
		
		if(pitch < pitchTarget)
		{
			pitch += pitchDelta * Time.deltaTime;
			if(pitch > pitchTarget){
				pitch = pitchTarget;
			}
		}
		else if(pitch > pitchTarget)
		{
			pitch -= pitchDelta * Time.deltaTime;
			if(pitch < pitchTarget){
				pitch = pitchTarget;
			}
		}
		surfer.transform.localEulerAngles = new Vector3(pitch, 0, roll);
		
		if(locY<locYTarget){
			locY+=0.25f*Time.deltaTime;
			if(locY>locYTarget){
				locY=locYTarget;
			}
		}else if(locY>locYTarget){
			locY-=0.25f*Time.deltaTime;
			if(locY<locYTarget){
				locY=locYTarget;
			}
		}
		if(locZ<locZTarget){
			locZ+=Time.deltaTime;
			if(locZ>locZTarget){
				locZ=locZTarget;
			}
		}else if(locZ>locZTarget){
			locZ-=Time.deltaTime;
			if(locZ<locZTarget){
				locZ=locZTarget;
			}
		}
		surfer.transform.localPosition = new Vector3(0,locY,locZ);
	}

	/// <summary>
	/// Reloads the current scene with a fade after the delay.
	/// </summary>
	IEnumerator WaitForRestartGame(float delayTime)
	{
		Debug.Log("wait for restart game");
		yield return new WaitForSeconds(delayTime);
		LevelLoadFade.FadeAndLoadLevel(Application.loadedLevelName,0.5f,0.5f,Color.white);
	}

	/// <summary>
	/// After 1 s the Player body goes dynamic; after another second the wave ends.
	/// </summary>
	IEnumerator WaitForPullOut()
	{
		Debug.Log("wait for pullout");
		yield return new WaitForSeconds(1f);
		GameObject player = GameObject.Find("Player");
		player.rigidbody.isKinematic=false;
		yield return new WaitForSeconds(1f);
		WaveEnd();
	}
	
	
	/// <summary>
	/// After 1 s the rig's sphere collider is turned off so it stops colliding; after another
	/// second the wave ends.
	/// </summary>
	IEnumerator WaitForWipeOut()
	{
		Debug.Log("wait for wipeout");
		yield return new WaitForSeconds(1f);
		GameObject rig = GameObject.Find("rig");
		SphereCollider sc = rig.GetComponent<SphereCollider>();
		if(sc!=null){
			Debug.Log("waitforwaipeout rig="+rig.GetComponent<SphereCollider>());
			rig.GetComponent<SphereCollider>().enabled=false;
		}
		yield return new WaitForSeconds(1f);
		WaveEnd();
	}
	
	/// <summary>
	/// After 0.5 s it detaches the board, rig and model as loose bodies, as WipeOut does, but
	/// places the rig 0.5 toward +z; 1 s later it ends the wave.
	/// </summary>
	IEnumerator DropFromBoard()
	{
		Debug.Log("drop from board");
		yield return new WaitForSeconds(0.5f);
		GameObject surfboard = GameObject.Find("surfboard");
		GameObject rig = GameObject.Find("rig");
		GameObject human = GameObject.FindGameObjectWithTag("Surfer");
		
		if(surfboard != null)
		{
			surfboard.transform.parent=null;
			rig.transform.parent=null;
			human.transform.parent=null;

			surfboard.GetComponent<BoxCollider>().enabled = true;
			Debug.Log("boxcollider="+surfboard.GetComponent<BoxCollider>());
			rig.GetComponent<SphereCollider>().enabled = true;
			surfboard.rigidbody.isKinematic = false;
			rig.rigidbody.isKinematic = false;
			rig.rigidbody.angularVelocity = new Vector3(MAX_LEAN_ANGLE,0,0);
			rig.rigidbody.MovePosition(surferPos+new Vector3(0.0f, 0.0f,0.5f));
			surfboard.rigidbody.transform.position = surferPos+(q*Vector3.up)*0.2f;
			surfboard.rigidbody.velocity = (q*Vector3.forward)*5.0f;
			rig.rigidbody.velocity = (q*Vector3.forward)*-1.0f;
			
			Destroy ( surfer );
		}
		
		yield return new WaitForSeconds(1f);
		WaveEnd();
	}
	
	/// <summary>
	/// Pushes a landed, riding surfer along lipVelocity. It casts from one normal-length behind the
	/// surface and places the surfer 0.05 on the inner side of each hit.
	/// </summary>
	void AddDownForce()
	{
		if(pullout){
			return;
		}
		if(!landing){
			return;
		}
		
		RaycastHit hit;
		Vector3 pos = surferPos;
		Vector3 speed = lipVelocity * Time.deltaTime;
		float dist = speed.magnitude;
		while ( dist > 0.0f )
		{
			Vector3 surferNormal = q * Vector3.up;
			if(Physics.Raycast ( pos-surferNormal, speed+surferNormal, out hit, dist+1.2f )){
				dist -= Vector3.Distance ( pos, hit.point );
				speed = this.MakeSlide ( speed, -hit.normal );
				surferPos = hit.point - hit.normal * 0.05f;
			}else{
				dist = 0;
			}
		}
	}
	
	/// <summary>
	/// Paddling drift of 5 units per second toward -z. The ray starts 1 unit toward +z so it meets
	/// the face before the surfer; contact sets landing and lastNormal.
	/// </summary>
	void AddPaddleForce()
	{
		Vector3 pos = surferPos + new Vector3(0,0,1);
		// もしスピードがまだ残っていたら、コリジョン判定を行う。
		RaycastHit hit;
		Vector3 speed = new Vector3 ( 0, 0, -5.0f) * Time.deltaTime;
		float dist = speed.magnitude;
		landing = false;
		
		// 押し出し
		while ( dist > 0.0f )
		{
			// 移動する
			// レイキャストを使って、移動の処理を行う
			if ( Physics.Raycast ( pos, speed, out hit, dist + 1.0f ) )
			{
				dist -= Vector3.Distance ( pos, hit.point );
				speed = this.MakeSlide ( speed, hit.normal );
				surferPos = hit.point + hit.normal * 0.05f;
				pos = surferPos + new Vector3(0,0,1);
				landing = true;
				lastNormal = hit.normal;
			}
			else
			{
				surferPos += speed.normalized*dist;
				dist = 0.0f;
			}
		}
	}
	
	/// <summary>
	/// Carries the surfer with the wave. A stall that isn't releasing moves 70% and an airborne
	/// surfer 50%, both without collision; otherwise it slides along hit surfaces.
	/// </summary>
	void AddWaveForce()
	{
		Vector3 pos = surferPos;
		// もしスピードがまだ残っていたら、コリジョン判定を行う。
		RaycastHit hit;
		Vector3 speed = waveVelocity * Time.deltaTime;
		float dist = speed.magnitude;
		if(stallState != STALLSTATE_NONE)
		{
			if(stallState!=STALLSTATE_RELEASE){
				surferPos += speed*0.7f;
			}
			return;
		}
		if(!landing){
			surferPos += speed*0.5f;
			return;
		}
		
		// 押し出し
		while ( dist > 0.0f )
		{
			// 移動する
			// レイキャストを使って、移動の処理を行う
			if ( Physics.Raycast ( pos, speed, out hit, dist ) )
			{
				dist -= Vector3.Distance ( pos, hit.point );
				speed = this.MakeSlide ( speed, hit.normal );
				surferPos = hit.point + hit.normal * 0.05f;
			}
			else
			{
				surferPos += speed.normalized*dist;
				dist = 0.0f;
			}
		}
	}

	/// <summary>
	/// Unit normal of the triangle a, b, c; the argument order sets which side it faces, and
	/// swapping b and c flips it.
	/// </summary>
	Vector3 CreatePolygonNormal ( Vector3 a, Vector3 b, Vector3 c )
	{
		Vector3 ab = b - a;
		Vector3 ac = c - a;
		return Vector3.Cross ( ab, ac ).normalized;
	}
	
	/// <summary>
	/// Removes fraction t of vel's component along side, with side assumed to be unit length: (0.2,
	/// 0, -0.1) along x with t = 1 gives (0, 0, -0.1).
	/// </summary>
	Vector3 adjustSideSlip ( Vector3 vel, Vector3 side,float t)
	{
		float sideVelScalar = Vector3.Dot( vel, side );
		Vector3 sideVel =  side * sideVelScalar;
		return vel - sideVel * t;
	}

	/// <summary>
	/// Projects spd onto the plane of nor, so nor need not be unit length: (0, -1, 1) against (0,
	/// 1, 0) becomes (0, 0, 1).
	/// </summary>
	public Vector3 MakeSlide ( Vector3 spd, Vector3 nor )
	{
		float scl = -( nor.x * spd.x + nor.y * spd.y + nor.z * spd.z ) / ( nor.x * nor.x + nor.y * nor.y + nor.z * nor.z );
		return spd + scl * nor;
	}

	/// <summary>
	/// For a unit normal, ce = 1 mirrors spd off the surface and ce = 0 removes its normal
	/// component.
	/// </summary>
	Vector3 makeReflect(Vector3 spd, Vector3 nor,float ce)
	{
		float dotValue = Vector3.Dot(spd,nor);
		return spd - (nor*dotValue*(1.0f+ce));

	}

	/// <summary>
	/// Chooses what follows a finished wave: with no Timer object it does nothing; when time is up,
	/// no boards are left in mode 0, or the mode is 3, it shows the results; otherwise it reloads
	/// the scene for another wave.
	/// </summary>
	void WaveEnd()
	{
		bool isBreak=false;
		
		if(GameObject.Find("Timer")!=null){
			if(Timer.Instance.timeLeft==0 || (Global.boardLeft==0 && Global.GameMode==0)){
				isBreak=true;
			}
		}else{
			return;
		}
		
		if(isBreak ||  Global.GameMode==3){
			StartCoroutine("WaitForResult");
		}else{
			LevelLoadFade.FadeAndLoadLevel(Application.loadedLevelName,0.5f,0.5f,Color.white);
		}
	}
	
	/// <summary>
	/// Mode 3 goes back to area selection. Mode 0 shows WIN or LOSE for 3 s, advances the
	/// tournament and loads Result after a loss or in round 4, or Round otherwise. Mode 1 shows the
	/// total, flags a new record when SetNewScore returns 0 and loads ScoreRank.
	/// </summary>
	IEnumerator WaitForResult(){
		yield return new WaitForSeconds(1.0f);
		
		if(Global.GameMode==3){
			LevelLoadFade.FadeAndLoadLevel("AreaSelect",1.0f,0.5f,Color.black);
		}else{
		    WinLoseBG.SetActive(true);

			if(Global.GameMode==0){
				if(ScoreManager.Instance.GetPlayerWin()){
					GameObject.Find("LOSE").SetActive(false);
				}else{
					GameObject.Find("WIN").SetActive(false);
				}
				yield return new WaitForSeconds(3.0f);

				SurfersManager.Instance.AdvanceTournament();
				if(!ScoreManager.Instance.GetPlayerWin() || Global.roundNo==4){
					LevelLoadFade.FadeAndLoadLevel("Result", 0.5f, 0.5f, Color.black);
				}else{
					LevelLoadFade.FadeAndLoadLevel("Round", 0.5f, 0.5f, Color.black);
				} 
				PlayerPrefs.Save();
			}else if(Global.GameMode==1){
				GameObject.Find("LOSE").SetActive(false);
				GameObject.Find("WIN").GetComponent<UILabel>().text = ScoreManager.Instance.playerScoreTotal.ToString() + " PTS.";
				GameObject.Find("WIN").SetActive(true);
				
				if(ScoreManager.Instance.SetNewScore(ScoreManager.Instance.playerScoreTotal)==0){
					GameObject.Find("HeatResult").SendMessage("SetHeatResult",RESULT_NEWRECORD);
				}
				yield return new WaitForSeconds(3.0f);
				LevelLoadFade.FadeAndLoadLevel("ScoreRank",0.5f,0.5f,Color.black);
			}
		}
		
		// These run after the branch finishes, including its 3-second waits, before the Timer
		// object is destroyed.
		SoundManager.Instance.StopSE(SoundManager.SE_NO.WAVE_IN);
		SoundManager.Instance.FadeOutBGM(0.8f);
		
		
		Destroy(GameObject.FindGameObjectWithTag("Timer"));
	}
	
	/// <summary>
	/// Within 3 s of the last move, the bonus doubles and its square is added: after a reset to 1,
	/// the chain goes 2, 4, 8 and adds 4, 16, 64. From the field's starting 0, doubling keeps it at
	/// 0 until a gap of 3 s or more resets it.
	/// </summary>
	void AddComboBonus(){
		if(comboTime<3){
			comboBonus+=comboBonus;
			myScore+=comboBonus*comboBonus;
		}else{
			comboBonus=1;
		}
		comboTime=0;
	}
	
	/// <summary>
	/// Inserts into the descending top three: [30, 20, 10] with 25 becomes [30, 25, 20].
	/// </summary>
	void SetBestRipScore(int score){
		if(best3rip[0]<score){
			best3rip[2]=best3rip[1];
			best3rip[1]=best3rip[0];
			best3rip[0]=score;
		}else if(best3rip[1]<score){
			best3rip[2]=best3rip[1];
			best3rip[1]=score;
		}else if(best3rip[2]<score){
			best3rip[2]=score;
		}
	}
	
	/// <summary>
	/// Stops the spray only if the surfer is still airborne 0.7 s later, so brief hops keep it
	/// going.
	/// </summary>
	IEnumerator StopEmittingWithDelay()
	{
		yield return new WaitForSeconds(0.7f);
		if(!landing){
			trail.particleEmitter.emit = false;
		}
	}
	
	
}
