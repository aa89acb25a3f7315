/*
 * These tests check take-off, the end of a ride, ride scoring, board damage and the wave joints
 * each spot lays out. Practice loads a spot on its second-to-last practice wave with two free
 * boards. Hidden and Joints read private fields by reflection, either to set up states the scene
 * does not expose or to read the WavePoint's joint array. A renamed field makes Hidden return
 * null, and the caller then fails.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RidingTests : EngineTest
{
	static FieldInfo Hidden<T>(string name) { return typeof(T).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic); }

	static WaveJoint[] Joints(WavePoint wp) { return (WaveJoint[])Hidden<WavePoint>("waveJointArray").GetValue(wp); }

	static void Practice(string scene)
	{
		// Two practice waves, so a single ride drops practice to 1 without starting the heat.
		Global.practice = 2;
		Global.firstCall = true;
		Global.freeLeft = Global.boardLeft = 2;
		Start(scene);
		Frames(3);
	}

	[Fact]
	public void PaddleTakeOffRideAndEndWithAScoreThenTheNextWave()
	{
		Practice("Snapper");
		Assert.Equal("PRACTICE", Text("UI Root/HeatResult"));
		PlayerPhysic first = Player;
		Strokes(10);
		Assert.NotEqual(PlayerPhysic.STATE_PADDLE, first.surferState);
		Frames(40);
		// Forty frames after take-off the ride has ended one way or the other.
		Assert.True(first.pullout || first.wipeout);
		Assert.Matches("^[0-9]+$", Text("UI Root/BigScore"));
		Assert.Equal(1, Global.practice);
		// The wave has begun to build at x 0 by the end of the ride.
		Assert.True(GameObject.Find("WavePoint").GetComponent<WavePoint>().GetWaveState(0) > 0);
		Frames(80);
		Assert.Equal("Snapper", Scene);
		// Unity compares the destroyed surfer equal to null.
		Assert.True(first == null);
		Assert.Equal(PlayerPhysic.STATE_PADDLE, Player.surferState);
		Assert.Equal(0, Host.Errors);
	}

	[Theory]
	[InlineData(1f, 10, "ride")]
	[InlineData(1f, 0, "paddle")]
	[InlineData(0.5f, 10, "paddle")]
	[InlineData(2f, 0, "fail")]
	public void TakeOffNeedsStrokesOnAFaceBetween30And60Degrees(float slope, int strokes, string outcome)
	{
		Global.GameMode = 2;
		Start("Snapper");
		// A slope under 1 flattens the face by stretching it in z by 1 / slope; a slope over 1
		// steepens it by stretching it in y. The surfer is put just above the face at x 20.
		GameObject.FindGameObjectWithTag("wave").transform.localScale = slope < 1 ? new Vector3(1, 1, 1 / slope) : new Vector3(1, slope, 1);
		GameObject.Find("Player").transform.position = new Vector3(20, slope + 0.05f, -1);
		Frames(3);
		Strokes(strokes);
		Frames(10 - strokes);
		PlayerPhysic p = Player;
		// The private takeoff flag shows whether he stood up. A wipe-out without it is a failed
		// take-off, and neither means he is still paddling.
		bool stood = (bool)Hidden<PlayerPhysic>("takeoff").GetValue(p);
		Assert.Equal(outcome, stood ? "ride" : p.wipeout ? "fail" : "paddle");
	}

	[Theory]
	[InlineData(0f, "PullOut")]
	[InlineData(1f, "PullOut")]
	[InlineData(-1f, "WipeOut")]
	public void TheRideEndsOffTheFaceOverTheBackOrOutOfTheWave(float axis, string end)
	{
		Practice("Jbay");
		PlayerPhysic p = Player;
		Strokes(10);
		// Steering along (0) or up (1) ends in a pull-out; steering down (-1) wipes him out.
		// Neither within 1200 frames reads "riding".
		Host.Axis(axis);
		Until(() => p.wipeout || p.pullout, 1200);
		Assert.Equal(end, p.wipeout ? "WipeOut" : p.pullout ? "PullOut" : "riding");
	}

	[Theory]
	[InlineData(0, 0, 1500, "1000", "EXCELLENT")]
	[InlineData(0, 0, 650, "650", "GOOD")]
	[InlineData(0, 0, 300, "300", "")]
	[InlineData(1, 0, 1500, "1500", "")]
	[InlineData(0, 1, 300, "300", "HEAT STARTS")]
	public void TheRideScoreIsCappedInTheTourAndNamedFrom600(int mode, int practice, int score, string big, string word)
	{
		Global.GameMode = mode;
		Global.practice = practice;
		Start("Snapper");
		Frames(2);
		PlayerPhysic p = Player;
		// takeoff and myScore are set and the private PullOut is called directly, so the ride's
		// end is scored without riding.
		Hidden<PlayerPhysic>("takeoff").SetValue(p, true);
		// In the tour (mode 0) a 1500 shows as 1000. A score of 650 is called GOOD and 300 gets no
		// word. Score attack shows 1500 as it is with no word, and the last practice wave shows
		// HEAT STARTS in place of the word.
		Hidden<PlayerPhysic>("myScore").SetValue(p, score);
		typeof(PlayerPhysic).GetMethod("PullOut", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(p, null);
		Assert.Equal(big, Text("UI Root/BigScore"));
		Assert.Equal(word, Text("UI Root/HeatResult"));
	}

	/// <summary>
	/// Starting from 0.5, damage of 0.6 stops at 0.99, so no board breaks. Starting from 0.8,
	/// damage of 0.3 breaks a board, taking the free one while any is left and otherwise a paid
	/// one. The stock shows free + paid: 1 + 1 = "02" before the break, and "01" after it.
	/// </summary>
	[Theory]
	[InlineData(0.5f, 0.6f, 1, 1, 0.99f, 1, 1, "02")]
	[InlineData(0.8f, 0.3f, 1, 1, 1.1f, 0, 1, "01")]
	[InlineData(0.8f, 0.3f, 0, 2, 1.1f, 0, 1, "01")]
	public void DamageBreaksNoBoardFromUnder70PercentAndUsesFreeBoardsFirst(float start, float damage, int free, int paid, float after, int freeAfter, int paidAfter, string stock)
	{
		Global.freeLeft = free;
		Global.paidLeft = paid;
		Start("Snapper");
		Frames(1);
		Global.boardDamage = start;
		GameObject.Find("DamageGauge").GetComponent<BoardDamage>().AddDamage(damage);
		Assert.Equal(after, Global.boardDamage, 3);
		Assert.Equal((freeAfter, paidAfter), (Global.freeLeft, Global.paidLeft));
		Assert.Equal(stock, Text("UI Root/DamageGauge/Stock"));
		Assert.Equal(after >= 1, GameObject.Find("BrokenBoardMessage") != null);
		// PaidLeft is written to PlayerPrefs only when a paid board was used.
		Assert.Equal(paid == paidAfter ? 0 : paidAfter, PlayerPrefs.GetInt("PaidLeft"));
	}

	[Fact]
	public void ABrokenBoardWipesTheSurferOutAndShowsTheBrokenBoard()
	{
		Practice("Snapper");
		Strokes(10);
		// Damage of 0.8 + 0.3 breaks the board mid-ride.
		Global.boardDamage = 0.8f;
		GameObject.Find("DamageGauge").GetComponent<BoardDamage>().AddDamage(0.3f);
		Frames(2);
		Assert.True(Player.wipeout);
		Assert.NotNull(GameObject.Find("brokenboard"));
		Assert.Null(GameObject.Find("surfboard"));
		// The damage resets for the next board, and one of the two free boards is used up.
		Assert.Equal(0f, Global.boardDamage);
		Assert.Equal(1, Global.freeLeft);
	}

	[Theory]
	[InlineData("Snapper", 4, "54-63")]
	[InlineData("Teahupoo", 5, "")]
	[InlineData("Jbay", 3, "38-42 53-57")]
	[InlineData("Trestles", 3, "13-32 38-47 53-62")]
	[InlineData("Pipeline", 5, "")]
	public void EachSpotLaysOutItsJointsAndBreaksThemOverTime(string scene, int starting, string breaks)
	{
		Global.GameMode = 2;
		Start(scene);
		Frames(1);
		var wp = GameObject.Find("WavePoint").GetComponent<WavePoint>();
		var joints = Joints(wp);
		// A WavePoint of quantity points has quantity - 1 joints between them.
		Assert.Equal(wp.quantity - 1, joints.Length);
		// The first starting joints have no delay; every later joint counts as a delayed one.
		Assert.Equal(starting, joints.TakeWhile(j => j.delay == 0).Count());
		// Each run of consecutive mode-1 joints is listed as "first-last"; Jbay, for example, has
		// runs 38-42 and 53-57. A run starts where a mode-1 joint follows a mode-0 joint, or at
		// index 0.
		string modeOne = string.Join(" ", Enumerable.Range(0, joints.Length).Where(i => joints[i].mode == 1 && (i == 0 || joints[i - 1].mode == 0))
			.Select(i => i + "-" + Enumerable.Range(i, joints.Length - i).TakeWhile(k => joints[k].mode == 1).Last()));
		Assert.Equal(breaks, modeOne);
		Assert.Contains(joints.Skip(starting), j => j.delay > 0);
		Assert.Equal(scene == "Pipeline" ? 40 : 50, joints[27].nextThreshold);	// the Pipeline's peaks link sooner
		Assert.Equal(50, joints[1].nextThreshold);
		// Collider meshes are captured before the wave runs, so a mesh replaced during the next 30
		// frames shows up as null below.
		Mesh[] baked = Host.Components<WaveMove>().Select(w => w.GetComponent<MeshCollider>().sharedMesh).ToArray();
		Frames(30);
		Assert.True(joints[0].totalValue > 0);
		Assert.Contains(GameObject.FindGameObjectWithTag("wave").GetComponent<WaveMove>().bsWeight, w => w.value > 0);
		Assert.Contains(baked, m => m == null);	// a piece baked anew lets its old collider mesh go
	}

	[Fact]
	public void LowDetailGivesTheWaveItsSpotsSlowMaterial()
	{
		Global.GameMode = 2;
		// Set before Start so the spot picks its low-detail material on load.
		Global.lowLevel = 1;
		Start("Teahupoo");
		Frames(3);
		Assert.Equal("slow teahupoo", GameObject.FindGameObjectWithTag("wave").renderer.sharedMaterial.name);
		Assert.Equal(0, Host.Errors);
	}

	/// <summary>
	/// The joints at indexes 2 and 3 drive the state at x -10. Values 100 and 300 give 200, while a
	/// joint at 600 or 700 decides the result alone.
	/// </summary>
	[Theory]
	[InlineData(100, 300, 200)]
	[InlineData(600, 300, 600)]
	[InlineData(300, 700, 700)]
	public void TheWaveStateUnderTheSurferComesFromTheTwoNearestJoints(float here, float next, int state)
	{
		Global.GameMode = 2;
		Start("Snapper");
		Frames(1);
		var wp = GameObject.Find("WavePoint").GetComponent<WavePoint>();
		var joints = Joints(wp);
		joints[2].totalValue = here;
		joints[3].totalValue = next;
		Assert.Equal(state, wp.GetWaveState(-10));
		// Far beyond the last joint the state is 500.
		Assert.Equal(500, wp.GetWaveState(joints.Length * 5));
		Assert.Equal(0, joints[joints.Length - 1].delay);
	}
}
