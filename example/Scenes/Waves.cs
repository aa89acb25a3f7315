// The five wave scenes (Global.scenes): one spot each, with its WavePoint subclass, the wave
// template (a ramp strip with a white-water crest and 18 blend shapes), the player with its board
// and surfer models, the heat's UI, the Timer, the ScoreManager, the pause button and the board
// store prefab.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Height of the face in units; WaveTemplate builds its rows from it and Player sets
	/// waveHeightMax and pullOutZ from it, so a change moves the mesh and those limits together.
	/// </summary>
	const float WaveHeight = 6;

	/// <summary>
	/// The spot number is the index into Global.scenes and slowMaterials, and Extras adds the
	/// prototype surfer only for 4.
	/// </summary>
	static void BuildSnapper() { Wave(go => go.AddComponent<WaveSnapper>(), 0); }
	static void BuildTeahupoo() { Wave(go => go.AddComponent<WaveTeahupoo>(), 1); }
	static void BuildJbay() { Wave(go => go.AddComponent<WaveJbay>(), 2); }
	static void BuildTrestles() { Wave(go => go.AddComponent<WaveTrestles>(), 3); }
	static void BuildPipeline() { Wave(go => go.AddComponent<WavePipeline>(), 4); }

	static readonly string[] slowMaterials = { "slow snapper", "slow teahupoo", "slow jbay", "slow trestles", "slow pipe" };

	static void Wave(System.Func<GameObject, WavePoint> point, int spot)
	{
		Host.Resource("Materials/" + slowMaterials[spot], new Material { name = slowMaterials[spot] });
		Sounds();
		Surfers();
		Obj("InputManager").AddComponent<InputManager>();
		GameObject timer = Obj("Timer");
		// Timer and ScoreManager are tagged with their own names, as Sounds and Surfers tag their
		// managers.
		timer.tag = "Timer";
		timer.AddComponent<Timer>();
		GameObject scores = Obj("ScoreManager");
		scores.tag = "ScoreManager";
		scores.AddComponent<ScoreManager>();

		WavePoint wp = point(Obj("WavePoint"));
		wp.spotNo = spot;
		wp.quantityLeft = wp.quantityRight = 100;
		wp.waveSpeed = Enumerable.Repeat(35f, 10).ToArray();	// the break keeps pace with a rider
		WaveTemplate();
		// The flat sea sits 0.2 below the ramp's foot at y 0.
		Obj("flatface", null, 0, -0.2f, 0).AddComponent<Renderer>();

		GameObject side = Obj("SideCamPos", null, 20, 1.5f, 8);
		// Player has to run before the camera is set up, since GameObject.Find("Player") returns
		// the object it creates.
		Player();
		CamController cam = Obj("Main Camera", null, 20, 1.5f, 8).AddComponent<CamController>();
		cam.surfer = GameObject.Find("Player");
		cam.sideCamPos = side;
		cam.limX = 3;
		cam.limZ = 4;
		Obj("CamTarget");
		ManeuverLine line = Obj("Line").AddComponent<ManeuverLine>();
		line.gameObject.AddComponent<LineRenderer>();
		line.arrayLength = 20;
		line.updateInterval = 0.1f;
		line.waveSpeed = 1;
		HeatUi();
		// Extras comes last because it looks up Player, the tagged wave and UI Root, all created
		// above.
		Extras(spot);
	}

	/// <summary>The wave piece: 5 units wide, its face rising toward -z at 45 degrees, the lip's last
	/// tenth and a one-unit flat crest in white water (the second submesh), then its back.</summary>
	static void WaveTemplate()
	{
		float h = WaveHeight;
		// With h 6 the rows are (z, y) = (0, 0) foot, (-5.9, 5.9) where the last tenth starts,
		// (-6, 6) lip, (-7, 6) crest end and (-13, 0) back foot.
		float[] z = { 0, 0.1f - h, -h, -h - 1, -2 * h - 1 }, y = { 0, h - 0.1f, h, h, 0 };
		// Each row gets two vertices, at x -2.5 and 2.5, so row i owns indices 2i and 2i+1, ten in
		// all.
		var mesh = new Mesh { vertices = z.SelectMany((zi, i) => new[] { new Vector3(-2.5f, y[i], zi), new Vector3(2.5f, y[i], zi) }).ToArray(), blendShapeCount = 18, subMeshCount = 2 };
		// Two triangles joining row i to row i+1; for i 1 they are (2, 3, 5) and (2, 5, 4).
		System.Func<int, int[]> strip = i => new[] { 2 * i, 2 * i + 1, 2 * i + 3, 2 * i, 2 * i + 3, 2 * i + 2 };
		// Submesh 0 holds the face (rows 0 to 1) and the back (rows 3 to 4); submesh 1 holds the
		// lip's last tenth and the crest.
		mesh.SetTriangles(strip(0).Concat(strip(3)).ToArray(), 0);
		mesh.SetTriangles(strip(1).Concat(strip(2)).ToArray(), 1);
		GameObject wave = Obj("wave");
		// Extras copies this mesh by finding the object through this tag.
		wave.tag = "wave";
		SkinnedMeshRenderer skin = wave.AddComponent<SkinnedMeshRenderer>();
		skin.sharedMesh = mesh;
		// Material order follows the submesh index, so the second material is the white water.
		skin.sharedMaterials = new[] { new Material { name = "face" }, new Material { name = "white water" } };
		wave.AddComponent<MeshCollider>();
		wave.AddComponent<WaveMove>();
	}

	/// <summary>The player lying on the face, its board, and the surfer model of each body.</summary>
	static void Player()
	{
		// At x 20 like the camera; on the 45-degree face the height at z -1 is 1, so y 1.05 rests
		// just above it.
		GameObject player = Obj("Player", null, 20, 1.05f, -1);
		player.AddComponent<Rigidbody>().isKinematic = true;
		player.AddComponent<BoxCollider>();
		PlayerPhysic pp = player.AddComponent<PlayerPhysic>();
		pp.waveVelocity = new Vector3(0, 0.3f, -3);
		// With h 6 this is -7.5, half a unit beyond the crest's back edge at z -7.
		pp.pullOutZ = -WaveHeight - 1.5f;	// past the crest
		pp.waveHeightMax = WaveHeight;
		pp.waveHeightMin = 2;
		pp.tubeLimitMax = -2.5f;
		pp.tubeLimitMin = -3.5f;
		pp.pitchDelta = 60;
		pp.rollDelta = 120;
		pp.bibs = new[] { Color.red, Color.yellow };
		pp.animController = new RuntimeAnimatorController();
		// Four models, body 0 to 3, so each array index equals the body number passed to
		// SurferSetting.
		pp.surfers = Enumerable.Range(0, 4).Select(SurferModel).ToArray();
		GameObject board = Obj("surfboard", player);
		board.AddComponent<BoxCollider>();
		board.AddComponent<Rigidbody>();
		board.AddComponent<Renderer>();
		Obj("Spray", player).AddComponent<ParticleEmitter>();
		GameObject broken = Obj("brokenboard", player);
		Obj("surfboard_front", broken);
		Obj("surfboard_rear", broken);
		pp.boardBuyPanel = BoardBuyPanel();
	}

	static GameObject SurferModel(int body)
	{
		GameObject model = Obj("surfer" + body);
		model.tag = "Surfer";
		model.AddComponent<Animator>();
		var skin = new Texture2D(2, 2);
		skin.SetPixel(0, 0, new Color(0, 1, 0));
		skin.SetPixel(1, 0, new Color(1, 0, 0));
		model.AddComponent<Renderer>().material.mainTexture = skin;
		GameObject rig = Obj("rig", model);
		rig.AddComponent<SphereCollider>().radius = 1;
		rig.AddComponent<Rigidbody>().isKinematic = true;
		SurferExtras(model, rig, body);
		return Host.Prefab(model);
	}

	static void HeatUi()
	{
		GameObject ui = Obj("UI Root");
		GameObject time = Obj("TimeAndRound", ui);
		Label("TimeLeft", time, "30:00");
		Label("RoundName", time, "");
		string[] inst = { "InstLeft", "GO LEFT", "InstRight", "GO RIGHT", "InstA", "TAP A TO PADDLE", "InstB", "HOLD B TO STALL", "InstATurn", "A + TURN FOR A SHORT TURN", "InstPower", "A USES POWER" };
		for (int i = 0; i < inst.Length; i += 2) Label(inst[i], ui, inst[i + 1]);
		// The UIProgressBar comes first because PowerBar's Start reads it with GetComponent and
		// writes the power into its value.
		Obj("PowerGauge", ui).AddComponent<UIProgressBar>().gameObject.AddComponent<PowerBar>();
		GameObject damage = Obj("DamageGauge", ui);
		damage.AddComponent<UIProgressBar>();
		damage.AddComponent<BoardDamage>();
		Label("Stock", damage, "");
		Label("BrokenBoardMessage", ui, "YOUR BOARD IS BROKEN");
		// HeatResult and BigScore go on the labels themselves, since their Awake takes the UILabel
		// from their own object and clears it.
		Label("HeatResult", ui, "").gameObject.AddComponent<HeatResult>();
		Label("BigScore", ui, "").gameObject.AddComponent<BigScore>();
		GameObject winLose = Obj("WinLoseBG", ui);
		Label("WIN", winLose, "WIN");
		Label("LOSE", winLose, "LOSE");
		Label("TotalScore", Obj("ScoreBoard", ui), "");
		ScoreBoard(ui, "ScoreBoardPlayer", 40);
		ScoreBoard(ui, "ScoreBoardOpponent", 0);
		GameObject pause = Obj("BtnPause", ui);
		pause.AddComponent<Pause>().PauseMenu = PauseMenuPanel();
	}

	static void ScoreBoard(GameObject ui, string name, float y)
	{
		GameObject board = Obj(name, ui, 0, y, 0);
		foreach (string label in new[] { "Name", "ScoreTotal", "Score1st", "Score2nd" }) Label(label, board, "");
		GameObject diff = Obj("DiffBG", board);
		diff.AddComponent<UISprite>().width = 120;
		Label("ScoreDiff", diff, "");
		Sprite("bib", board);
	}

	static GameObject PauseMenuPanel()
	{
		GameObject menu = Obj("PauseMenu");
		menu.AddComponent<PauseMenu>();
		Label("Paused", menu, "PAUSE");
		Label("Resume", menu, "RESUME");
		Label("Exit", menu, "EXIT");
		return Host.Prefab(menu);
	}

	static GameObject BoardBuyPanel()
	{
		GameObject panel = Obj("BoardBuy");
		panel.AddComponent<BoardBuy>();
		Label("Wait", panel, "PLEASE WAIT");
		Label("SoldOut", panel, "SOLD OUT");
		Label("Product1", panel, "1 FREE BOARD");
		string[] products = { "Product2", "2 BOARDS", "Product3", "5 BOARDS", "Product4", "10 BOARDS" };
		// Products 2 to 4 each get a child Price label; Product1 has none.
		for (int i = 0; i < products.Length; i += 2) Label("Price", Label(products[i], panel, products[i + 1]).gameObject, "");
		return Host.Prefab(panel);
	}
}
