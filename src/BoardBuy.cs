/*
 * Runs a board shop panel that pauses play while it is open. Start hides the pause button, fills
 * the price labels and slides the panel in. Update waits until Billing reports it is initialised
 * and idle, then sets init, hides the wait label and refreshes the prices. Each paid button needs
 * init and no purchase in progress, shows the wait label and clears init so that Update refreshes
 * again after billing. OnSingle grants one free board only once, tracked by the FreeBoardUsed
 * preference.
 */
using UnityEngine;

public class BoardBuy : MonoBehaviour
{
	private UILabel product2;
	private UILabel product3;
	private UILabel product4;

	private bool init = false;
	/// <summary>
	/// Static, so every instance shares one reference, and each Start overwrites it.
	/// </summary>
	private static GameObject waitLabel;

	void Start()
	{
		waitLabel = GameObject.Find("Wait");
		GameObject.Find("BtnPause").SetActive(false); //ポーズボタン非表示
		MyBehaviour.SetPause(true);
		Timer.Instance.Pause = true;
		// The key defaults to 0 when it is absent, so the SoldOut marker is hidden until the free
		// board has been claimed.
		if(PlayerPrefs.GetInt("FreeBoardUsed", 0) == 0){
			GameObject.Find("SoldOut").SetActive(false);
		}

		product2 = GameObject.Find("Product2/Price").GetComponent<UILabel>();
		product3 = GameObject.Find("Product3/Price").GetComponent<UILabel>();
		product4 = GameObject.Find("Product4/Price").GetComponent<UILabel>();
		
		Debug.Log("billing init");
		Billing.init();
		// Prices read here may not be ready yet. Update writes them again once Billing.isInited is
		// true.
		product2.text = Billing.GetPrice("two_boards");
		product3.text = Billing.GetPrice("five_boards");
		product4.text = Billing.GetPrice("ten_boards");
			
		// The panel starts 2000 units to the right and eases to the origin over one second.
		gameObject.transform.localPosition = new Vector3(2000f,0,0);
		TweenPosition tp = TweenPosition.Begin(gameObject, 1f, new Vector3(0,0,0));
		tp.method = UITweener.Method.EaseOut;
		Debug.Log("boardbuy start() end");
	}
	
	public void Finish() {
		TweenPosition tp = TweenPosition.Begin(gameObject, 1f, new Vector3(-2000f,0,0));
		tp.method = UITweener.Method.EaseOut;
		// The object is destroyed only when the slide-out tween ends, through OnFinishTween.
		EventDelegate.Set(tp.onFinished, OnFinishTween);
	}
	
	public void OnFinishTween() {
		Destroy(gameObject);
	}

	public void Update()
	{
		// Because init gates this block, it runs once per initialisation. WaitForPurchase clears
		// init, so the block runs again after the purchase ends.
		if(Billing.isInited && (init == false) && (Billing.purchasing == false)){
			init = true; //初期化完了
			waitLabel.SetActive(false);
			product2.text = Billing.GetPrice("two_boards");
			product3.text = Billing.GetPrice("five_boards");
			product4.text = Billing.GetPrice("ten_boards");
		}
		
	}

	private void WaitForPurchase()
	{
		waitLabel.SetActive(true);
		init = false; //UpDateで初期化完了時に処理をスキップ
	}

	public void OnSingle()
	{
		// The free board needs both the unused flag and init. SetBoardsNum also resets board
		// damage, and the panel is destroyed at once without the slide-out.
		if((PlayerPrefs.GetInt("FreeBoardUsed", 0) == 0) && (init == true)){
			SoundManager.Instance.PlaySE((int)SoundManager.SeID.Footstep1, 1.0f, false, 0f, 0f);
			Global.paidLeft++;
			BoardDamage bd = GameObject.Find("DamageGauge").GetComponent<BoardDamage>();
			bd.SetBoardsNum();
			PlayerPrefs.SetInt("PaidLeft", Global.paidLeft);
			PlayerPrefs.SetInt("FreeBoardUsed", 1);
			PlayerPrefs.Save();
			MyBehaviour.SetPause(false);
			Timer.Instance.Pause = false;
			Destroy(gameObject);
		}
	}
	
	public void OnTwo()
	{
		// OnTwo, OnFive and OnTen share this guard, which drops taps until billing is ready and no
		// purchase is running.
		if((init == false) || (Billing.purchasing == true)){
			return;
		}
		StartCoroutine("WaitForPurchase");
		SoundManager.Instance.PlaySE((int)SoundManager.SeID.Footstep2, 1.0f, false, 0f, 0f);
		Billing.purchase ("two_boards");
	}
	
	public void OnFive()
	{
		if((init == false) || (Billing.purchasing == true)){
			return;
		}
		StartCoroutine("WaitForPurchase");
		SoundManager.Instance.PlaySE((int)SoundManager.SeID.Footstep2, 1.0f, false, 0f, 0f);
		Billing.purchase ("five_boards");
	}
	
	public void OnTen()
	{
		if((init == false) || (Billing.purchasing == true)){
			return;
		}
		StartCoroutine("WaitForPurchase");
		SoundManager.Instance.PlaySE((int)SoundManager.SeID.Footstep2, 1.0f, false, 0f, 0f);
		Billing.purchase ("ten_boards");
	}
	
	public void OnClose()
	{
		// Closing is refused during a purchase, but the log line runs either way.
		if(Billing.purchasing == false){
			SoundManager.Instance.PlaySE((int)SoundManager.SeID.Footstep2, 1.0f, false, 0f, 0f);
			Destroy(gameObject);
			MyBehaviour.SetPause(false);
		}
		Debug.Log("OnClose " + Billing.purchasing);
	}
}
