/*
 * Each wave segment queues the blend shape weights that WavePoint sends through
 * SetBlendShapeWeight. MyFixedUpdate applies those weights to the skinned mesh only while the
 * segment is on camera and within renderLimit of the surfer horizontally. It then rebakes the mesh
 * collider when the surfer is within one segment width, so collisions follow the deformed shape. A
 * child collider tagged "wall" is switched on only while a certain shape pair updates and the
 * player is landing. Start must have found the Player before MyFixedUpdate runs, since pf is read
 * every step.
 */
using UnityEngine;
using System.Linq;

public class WaveMove : MyBehaviour {
	//　分割数
	public float[] bsLeft;
	public int indexL;
	public float[] bsRight;
	public int indexR;

	//　スピード
	public float speedL = 20.0f;
	public float speedR = 20.0f;

	private int dir = 1;

	public float delayLeft;
	//　スプラッシュ
	private ParticleEmitter[] splash;
	


	//　波の横幅
	private float waveWidth;

	//　画面に映ってるか
	public bool visible;
	public bool peak;

	/// <summary>
	/// One entry per blend shape; values wait here with updated set until a visible, in-range step
	/// copies them to the renderer, so writes made off screen are applied later.
	/// </summary>
	public BlendShapeWeight[] bsWeight;
	/// <summary>
	/// Set when any weight reaches the renderer and cleared after the collider is rebaked, so the
	/// costly bake runs only after a change.
	/// </summary>
	public bool changed;

	public float ended;

	public bool staticLeft;
	public bool staticRight;

	private SkinnedMeshRenderer smRenderer;
	private MeshCollider meshCollider;
	public int waveShapeBranch;
	public int waveIndex;

	private MeshCollider wall;
	public GameObject wallObject;

	private PlayerPhysic pf;

	public float delayRight = 1.0f;

	private int[,] waveKinds = new int[,]{{0,1,2,3,4},{0,5,6,7,8}};

	public int modeL;
	public int modeR;

	/// <summary>
	/// Horizontal distance beyond which the renderer is disabled; Start lowers it to 30 at low
	/// level.
	/// </summary>
	private int renderLimit = 40;

	public GameObject bottomHitParticle;

	void Awake(){
		smRenderer = GetComponent<SkinnedMeshRenderer>();

		//　スキンメッシュコライダー登録
		Mesh bakeMesh = new Mesh();
		
		// The collider starts from a bake of the current pose so it matches the mesh before any
		// weight changes.
		smRenderer.BakeMesh(bakeMesh);
		meshCollider = GetComponent<MeshCollider>();
		meshCollider.sharedMesh = bakeMesh;
		
		//　ブレンドシェイプ配列サイズ設定
		var shapeCount = smRenderer.sharedMesh.blendShapeCount;
		bsWeight = new BlendShapeWeight[shapeCount];
		// bsLeft and bsRight get one slot per shape pair, e.g. 18 shapes give 9 each.
		shapeCount = shapeCount/2;

		bsLeft = new float[shapeCount];
		bsRight = new float[shapeCount];
		             
		waveWidth = renderer.bounds.size.x;

		changed = false;
		visible = false;
		ended = 0f;

	}

	void Start(){
		if(Global.lowLevel!=0){
			renderLimit = 30;
		}

		// Only the first child tagged "wall" is used, and it starts disabled; with no such child,
		// wall stays null and the wall logic below is skipped.
		Transform[] children = gameObject.transform.Cast<Transform>().Where(c => c.gameObject.tag == "wall").ToArray();
		if(children.Length!=0){
			wall = children[0].gameObject.GetComponent<MeshCollider>();
			wall.enabled = false;
		}

		pf = GameObject.Find("Player").GetComponent<PlayerPhysic>();
	}

	/// <summary>
	/// Only records the value and marks it pending; nothing reaches the mesh until MyFixedUpdate.
	/// </summary>
	public void SetBlendShapeWeight ( int index , float value ) {
		//　ブレンドシェイプ変形量保存
		bsWeight[index].value = value;
		bsWeight[index].updated = true;
	}

	public override void MyFixedUpdate (){

		if(Global.lowLevel!=0){
			renderer.material.mainTextureOffset = new Vector2(0,-0.25f*Time.time);
		}
		
		var posDiff = Mathf.Abs(transform.position.x-pf.surferPos.x);
		// Example: with renderLimit 40, a segment 41 units from the surfer hides, while one 40
		// units away still renders.
		if(posDiff > renderLimit){
			smRenderer.enabled = false;
		}else{
			smRenderer.enabled = true;
		}

		if(visible && smRenderer.enabled){

			bool wallOn = false;
			//　ブレンドシェイプ数ループ
			for ( int i = 0; i < bsWeight.Length; ++i ) {

				//　データ更新あり？
				if ( bsWeight[ i ].updated ) {

					//　メッシュの各ブレンドシェイプに波の分割数反映
					smRenderer.SetBlendShapeWeight(i, bsWeight[ i ].value);

					bsWeight[ i ].updated = false;						
					changed = true;

					if(wall != null){
						// Shapes 12 and 13 are the pair written for kind 6, which WavePoint uses
						// for mode 1 at stage 2. Once wallOn is set in a step, later updated
						// shapes cannot turn the wall off again in that same step.
						if((i == 12 || i==13)  && pf.landing){
						wall.enabled = wallOn = true;
						}else if(!wallOn){
							wall.enabled = false;
						}
					}
				}
			}
		}
		
		
		// Rebaking is limited to segments within one wave width of the surfer, so distant
		// deformations do not rebuild colliders.
		if ( changed && posDiff <= waveWidth && visible) {
			//　バックしたメッシュから衝突判定メッシュ作成
			Mesh bakeMesh = new Mesh();
			smRenderer.BakeMesh(bakeMesh);
			// The previous baked mesh is destroyed before the new one is assigned, so repeated
			// bakes do not pile up meshes.
			Destroy(meshCollider.sharedMesh);
			meshCollider.sharedMesh = bakeMesh;			
			changed = false;
		}
	}

	//　画面外に映った時に実行	
	void OnBecameInvisible () {

		visible = false;
	}

	//　画面内に映った時に実行
	void OnBecameVisible () {

		visible = true;
	}

	
}

// One blend shape's weight (0..100) and whether it changed since it was last applied.
public struct BlendShapeWeight {
	public float value;
	public bool updated;
}
