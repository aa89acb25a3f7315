using UnityEngine;

/// <summary>
/// Spot choice for score attack and free ride. A spot opens when its bit is set in "AreaEnabled"
/// (spot 0 from the start, the others when their event is won) or with the unlock cheat.
/// </summary>
public class AreaSelect : MonoBehaviour {

	void MoveToSpot(int spot){
		if(LevelLoadFade.Fading){
			return;
		}
		int unlocked = PlayerPrefs.GetInt("AreaEnabled", 1);
		if((unlocked & (1 << spot)) == 0 && !Global.cheatUnlock){
			return;
		}
		Global.spotNo = spot;
		Global.firstCall = true;
		SoundManager.Instance.PlaySE(SoundManager.SE_NO.DECIDE);
		SoundManager.Instance.FadeOutBGM(0.5f);
		LevelLoadFade.FadeAndLoadLevel(Global.scenes[spot], 0.5f, 0.5f, Color.white);
	}
	public void onSnapper(){
		MoveToSpot(0);
	}
	public void onTeahupoo(){
		MoveToSpot(1);
	}
	public void onJbay(){
		MoveToSpot(2);
	}
	public void onTrestles(){
		MoveToSpot(3);
	}
	public void onPipeline(){
		MoveToSpot(4);
	}
}
