/*
 * These tests check the BoardBuy store panel that opens when the last board breaks in a world-tour
 * heat, driven by Tap and the static Billing flags. BreakLastBoard sets up one free board and no
 * paid ones, then breaks it mid-ride with 0.8 + 0.3 damage. Panel is null while the panel is not
 * in the scene, which the close and finish checks rely on.
 */
using UnityEngine;
using Xunit;

public class StoreTests : EngineTest
{
	static GameObject Panel { get { return GameObject.Find("UI Root/BoardBuy(Clone)"); } }

	/// <summary>A world-tour heat with one board left: the surfer stands up and the board breaks under him.</summary>
	static void BreakLastBoard()
	{
		Global.GameMode = 0;
		Global.firstCall = true;
		Global.practice = 0;
		Global.freeLeft = Global.boardLeft = 1;
		Global.paidLeft = 0;
		Start("Snapper");
		Strokes(10);
		Global.boardDamage = 0.8f;
		GameObject.Find("DamageGauge").GetComponent<BoardDamage>().AddDamage(0.3f);
		Frames(2);
	}

	[Fact]
	public void TheLastBoardBreakingOpensTheStoreWhoseFreeBoardIsGivenOnceEver()
	{
		BreakLastBoard();
		Assert.NotNull(GameObject.Find("BrokenBoardMessage"));
		// The panel starts off to the right and slides to the centre within 30 frames.
		Assert.True(Panel.transform.localPosition.x > 0);
		Vector3 rig = GameObject.Find("rig").transform.position;
		Frames(30);
		Assert.Equal(Vector3.zero, Panel.transform.localPosition);
		// While the store is open, the rig stays still, the heat clock is paused and the pause
		// button is hidden.
		Assert.Equal(rig, GameObject.Find("rig").transform.position);
		Assert.True(Timer.Instance.Pause);
		Assert.Null(GameObject.Find("BtnPause"));
		Assert.Null(GameObject.Find("SoldOut"));
		Tap("OnTwo");
		Frames(1);
		// OnTwo gives no board here, so both the count and the stock stay at 0.
		Assert.Equal((0, "00"), (Global.paidLeft, Text("DamageGauge/Stock")));
		Tap("OnSingle");
		Frames(1);
		Assert.Null(Panel);
		// The free single board closes the store and lets the heat and the surfer go on.
		Assert.Equal((1, "01"), (Global.paidLeft, Text("DamageGauge/Stock")));
		Assert.False(Timer.Instance.Pause);
		Frames(1);
		Assert.NotEqual(rig, GameObject.Find("rig").transform.position);

		// After a restart the free board is shown as sold out, and OnSingle then leaves the panel
		// open and gives nothing.
		Host.Quit();
		BreakLastBoard();
		Assert.NotNull(GameObject.Find("SoldOut"));
		Tap("OnSingle");
		Frames(1);
		Assert.NotNull(Panel);
		Assert.Equal(0, Global.paidLeft);
		Assert.Equal(0, Host.Errors);
	}

	[Theory]
	[InlineData(true, false, "OnTwo", "started")]
	[InlineData(false, false, "OnFive", "refused")]
	[InlineData(true, true, "OnTen", "refused")]
	[InlineData(false, false, "OnSingle", "refused")]
	[InlineData(true, true, "OnClose", "refused")]
	[InlineData(true, false, "OnClose", "closed")]
	public void PurchasesWaitForBillingAndForThePurchaseUnderWayAsClosingDoes(bool ready, bool purchasing, string tap, string outcome)
	{
		Billing.purchasing = true;	// keeps the panel from being ready at its start
		BreakLastBoard();
		Billing.isInited = ready;
		Billing.purchasing = false;
		Frames(1);
		// The Wait sign is shown for as long as billing is not ready.
		Assert.Equal(!ready, GameObject.Find("Wait") != null);
		Billing.purchasing = purchasing;
		Tap(tap);
		Frames(1);
		// A closed panel reads "closed", a board given reads "given", and a purchase that started
		// plays SE7. Anything else counts as refused, including closing while a purchase is under
		// way.
		Assert.Equal(outcome, Panel == null ? "closed" : Global.paidLeft > 0 ? "given" : Playing("SE7") ? "started" : "refused");
	}

	[Fact]
	public void FinishSlidesThePanelOutAndRemovesItWhenTheTweenEnds()
	{
		BreakLastBoard();
		Frames(30);
		Tap("Finish");
		Frames(15);
		// 15 frames after Finish the panel is sliding out to the left; it is gone once the tween
		// ends, 16 frames later.
		Assert.True(Panel.transform.localPosition.x < 0);
		Frames(16);
		Assert.Null(Panel);
	}

	[Theory]
	[InlineData(0, "07")]
	[InlineData(1, "--")]
	public void TheGaugeShowsTheBoardStockInTheWorldTourOnly(int mode, string stock)
	{
		Global.GameMode = mode;
		Global.freeLeft = 2;
		Global.paidLeft = 5;
		Start("Snapper");
		Frames(1);
		Assert.Equal(stock, Text("DamageGauge/Stock"));
	}
}
