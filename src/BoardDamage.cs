/*
 * Holds the current board's damage in Global.boardDamage and shows it on a progress bar. In game
 * mode 0 it also shows a two-digit count of remaining boards. A break uses up a free board before
 * a paid one, and only the paid count is saved. SetBoardsNum clears damage and refreshes the
 * count.
 */
using UnityEngine;

/// <summary>
/// 使用済み板数を表示。
/// 折れたら新しい板数を表示。
/// boardsLeft が 0 だったら板切れ。
/// </summary>
public class BoardDamage : MonoBehaviour {

	private UIProgressBar bar;
	private UILabel label;
	private GameObject brokenBoardMessage;
	
	void Start () {
		bar = GetComponent<UIProgressBar>();
		label = GetComponentInChildren<UILabel>();
		if(Global.GameMode == 0){
			label.text = GetStockString();
		}else{
			label.text = "--";
		}
		//初期値はグローバル変数から取得
		bar.value = Global.boardDamage;
		brokenBoardMessage = GameObject.Find("BrokenBoardMessage");
		brokenBoardMessage.SetActive(false);
	}

	//ダメージを与える
	public void AddDamage(float damage){
		//70% 未満から一気に折れる場合は 99% に変更
		if( (Global.boardDamage < 0.7f) && (Global.boardDamage + damage > 1.0f) ){
			// A board below 0.7 never breaks in one hit. For example, 0.5 plus 0.6 becomes 0.99
			// rather than 1.1.
			Global.boardDamage = 0.99f;
		}else{
			Global.boardDamage += damage;
		}
		
		// Damage is not reset here, so it stays at 1 or more until ResetDamage runs.
		if(Global.boardDamage >= 1.0f){ //計算誤差を回避
			brokenBoardMessage.SetActive(true);
			// boardLeft is the sum last stored by GetStockString.
			if(Global.boardLeft != 0 && (Global.GameMode == 0)){
				if(Global.freeLeft > 0){
					Global.freeLeft--;
				}else if(Global.paidLeft > 0){
					Global.paidLeft--;
					PlayerPrefs.SetInt("PaidLeft", Global.paidLeft);
				}
				label.text = GetStockString();
			}
		}
		bar.value = Global.boardDamage;
	}
	
	public void SetBoardsNum() {
		ResetDamage();
		if(Global.GameMode == 0){
			label.text = GetStockString();
		}
	}
	
	private string GetStockString(){
		// As a side effect, this refreshes Global.boardLeft.
		Global.boardLeft = Global.freeLeft + Global.paidLeft;
		string stock = "0" + Global.boardLeft.ToString();
		// Keeps the last two characters: 7 gives "07", 12 gives "12" and 123 gives "23".
		stock = stock.Substring(stock.Length - 2);
		return stock;
	}
	
	public void ResetDamage(){
		bar.value = 0f;
		Global.boardDamage = 0f;
	}
}
