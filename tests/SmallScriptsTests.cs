/*
 * These tests check small per-scene scripts, mostly in the Snapper free ride: the GUIText debug
 * overlays, the TimeLeft countdown, the rig's collider, the lip, the side camera, a test progress
 * bar and animator events. One test uses the Pipeline scene's surfer controller. Snapper sets
 * GameMode 2 before Start, so no heat logic runs around them. Gui reads an overlay's text and
 * throws if the object or component is missing.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SmallScriptsTests : EngineTest
{
	static string Gui(string name) { return GameObject.Find(name).GetComponent<GUIText>().text; }

	static void Snapper()
	{
		Global.GameMode = 2;
		Start("Snapper");
		Frames(3);
	}

	[Fact]
	public void TheOverlaysShowTheRidersLandingSpeedStickAndTimeAsHeRides()
	{
		Snapper();
		// At the start he is landed, the stick is centred and the overlay clock shows 29:59.
		Assert.Equal("landing=True x=0 touchX=0 29:59", Gui("LandingGui") + " " + Gui("StickPosGui") + " " + Gui("TimeLeftGui"));
		string speed = Gui("VelocityGui");
		Strokes(10);
		Host.Axis(-1);
		Frames(45);
		Assert.True(Player.wipeout);
		// After 45 frames of steering down he has wiped out; the stick overlay shows -1 and the
		// overlay clock reads 29:30.
		Assert.Equal("landing=False x=-1 touchX=0 29:30", Gui("LandingGui") + " " + Gui("StickPosGui") + " " + Gui("TimeLeftGui"));
		Assert.Matches("^vLen=[0-9.]+$", Gui("VelocityGui"));
		Assert.NotEqual(speed, Gui("VelocityGui"));
		Assert.Equal(0, Host.Errors);
	}

	/// <summary>
	/// 10:09.5 shows as 10:09. 5:00 shows 04:59 after one frame, borrowing a minute. 0:00.2 stops
	/// at 00:00 and does not go below it.
	/// </summary>
	[Theory]
	[InlineData(10, 9.5f, "10:09")]
	[InlineData(5, 0f, "04:59")]
	[InlineData(0, 0.2f, "00:00")]
	public void TimeLeftCountsDownTenSecondsASecondAsMmSsAndStopsAtZero(int min, float sec, string text)
	{
		Snapper();
		TimeLeft t = GameObject.Find("TimeLeftGui").GetComponent<TimeLeft>();
		t.min = min;
		t.sec = sec;
		Frames(1);
		Assert.Equal(text, Gui("TimeLeftGui"));
	}

	[Fact]
	public void TheRigsColliderShrinksOnceSwitchedOnAndGoesOffAfter1Point4Seconds()
	{
		Snapper();
		SphereCollider sc = GameObject.Find("rig").GetComponent<SphereCollider>();
		Assert.False(sc.enabled);
		Assert.Equal(1f, sc.radius);
		sc.enabled = true;	// as a wipe-out does; in a ride PlayerPhysic's WaitForWipeOut switches it off first, at 1 s
		// The collider is still on after 42 frames and off after the 43rd.
		Frames(42);
		Assert.True(sc.enabled);
		Frames(1);
		Assert.False(sc.enabled);
	}

	[Fact]
	public void TheLipBottomWaitsItsDelayThenMoves()
	{
		Snapper();
		Transform lip = GameObject.Find("LipBottom").transform;
		Frames(50);
		// After 50 frames the lip is still at its start position, x 20.
		Assert.Equal(20f, lip.position.x);
		Frames(37);
		// 37 frames later it has moved to about x 30; the check is to whole units.
		Assert.Equal(30f, lip.position.x, 0);
	}

	[Fact]
	public void TheSideCameraFollowsThePlayerInX()
	{
		Snapper();
		Strokes(10);
		Host.Axis(1);
		Frames(30);
		Vector3 cam = GameObject.Find("SideCamera").transform.position;
		// He must have moved off x 20 first, or the follow check below would prove nothing.
		Assert.NotEqual(20f, Player.transform.position.x, 1);
		// The camera keeps 3.8 units behind him in x, at a fixed y of 1.5 and z of 8.
		Assert.Equal(Player.transform.position.x - 3.8f, cam.x, 3);
		Assert.Equal((1.5f, 8f), (cam.y, cam.z));
	}

	[Fact]
	public void TheSliderTestBarFillsATenthASecond()
	{
		Snapper();
		UIProgressBar bar = GameObject.Find("SliderTest").GetComponent<UIProgressBar>();
		// The bar starts at 0.01 and shows 0.1 after 27 frames.
		Assert.Equal(0.01f, bar.value, 4);
		Frames(27);
		Assert.Equal(0.1f, bar.value, 4);
	}

	[Fact]
	public void TheSurfersPaddleSpeedRisesATenthASecondAndAnAnimationEventSetsTheTurnAction()
	{
		Snapper();
		Frames(28);
		// The animation event is called with "3", which becomes the TurnAction value.
		Tap("PaddleEvent", "3");
		Animator a = GameObject.FindGameObjectWithTag("Surfer").GetComponent<Animator>();
		// PaddleSpeed is read straight from the Animator's private parameters dictionary, through
		// reflection.
		var parameters = (Dictionary<string, object>)typeof(Animator).GetField("parameters", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(a);
		Assert.Equal(0.1f, (float)parameters["PaddleSpeed"], 3);
		Assert.Equal(3, a.GetInteger("TurnAction"));
	}

	[Theory]
	[InlineData(1f, 57.3f)]
	[InlineData(-1f, 302.7f)]
	[InlineData(0f, 0f)]
	public void ThePrototypeSurferTurnsWithTheHorizontalAxis(float axis, float yaw)
	{
		Global.GameMode = 2;
		Start("Pipeline");
		Host.Axis(axis);
		Frames(1);
		// Steering with -1 gives -57.3 degrees, which eulerAngles reports as 360 - 57.3 = 302.7.
		Assert.Equal(yaw, GameObject.Find("SurferController").transform.eulerAngles.y, 1);
	}
}
