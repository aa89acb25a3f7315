/*
 * Drives the world map scene. On entry it picks a result message from the player's last rank,
 * hides it past the first spot and plays map music. onMap sets the practice flag and fades into
 * the Round scene.
 */
using UnityEngine;

public class WorldMap : MonoBehaviour {

	void Awake () {
		//ゲーム結果表示
		if(Global.years != 0) {
			//主人公の順位が1位の場合「MemorialGame!Champion!」
			if (SurfersManager.Instance.playData.lastRank == 1) {
				GameObject.Find ("Message/Label").GetComponent<UILocalize> ().key = "Champion";
			} else if (SurfersManager.Instance.playData.lastRank > 4) {
				//主人公の順位が5位以下の場合「MemorialGame!Wildcard!」
				GameObject.Find ("Message/Label").GetComponent<UILocalize> ().key = "Wildcard";
			} else {//主人公の順位が2－4位の場合「MimorialGame！GoodResult!」
					GameObject.Find ("Message/Label").GetComponent<UILocalize> ().key = "GoodResult";
			}
		
		}
	}

	// Use this for initialization
	void Start () {
		// The result message shows only at spot 0.
		if(Global.spotNo != 0) {
			GameObject.Find ("Message").SetActive (false);
		}
		Global.powerMax = 1f;

		//mapBGM(穏やかで前向きなもの。トレーニング言う感じで。)
		SoundManager.Instance.PlayBGM(5);
	}

	void Update () {
	}

	public void onMap () {
		// Practice mode 2 applies only to spots 0 and 1 in round 0 of year 0.
		if(Global.spotNo < 2 && Global.roundNo == 0 && Global.years == 0) {
			Global.practice = 2;
		} else {
			Global.practice = 0;
		}

		LevelLoadFade.FadeAndLoadLevel("Round", 0.3f, 0.5f, Color.white);

		//SE 決定ボタンクリック		参照:QuestMap onBooksStandの決定ボタンのSE
		SoundManager.Instance.PlaySE (SoundManager.SE_NO.DECIDE, 1f, false);
	}
}
