/*
 * Handles the surfer choice screen: each button sets a roster index, and MoveToNextScene either
 * starts a new career in the current save slot or sets the player for the other mode. Back returns
 * to the title, freeing the slot.
 */
using UnityEngine;


public class SurferSelect : MonoBehaviour {
	private string[] slotNames;
	int surferNo;
	// Use this for initialization
	void Start () {
		slotNames=PlayerPrefsX.GetStringArray("SlotNames");
	}

	void MoveToNextScene(){
		if(LevelLoadFade.Fading){
			return;
		}
		
		SoundManager.Instance.PlaySE(SoundManager.SE_NO.DECIDE);
		// The player must be set before InitTournament, so the bracket finds the opponent, and
		// before the player's name is stored.
		if(Global.GameMode==0){
			SurfersManager.Instance.InitTourPoints();
			SurfersManager.Instance.InitSurfer(surferNo);
			Debug.Log("InitSurfer");
			SurfersManager.Instance.InitTournament();
			Debug.Log("InitTournament");
			slotNames[Global.saveSlotNo]=SurfersManager.Instance.playerData.name;
			PlayerPrefsX.SetStringArray("SlotNames",slotNames);
			Debug.Log("SlotNames");
			PlayerPrefs.Save();
			Debug.Log("Save");

			LevelLoadFade.FadeAndLoadLevel ("WorldMap", 0.5f, 0.5f, Color.black);
		}else{
			SurfersManager.Instance.setPlayer(surferNo);
			Global.boardDamage=0.0f;
			Global.powerMax=1.0f;
			LevelLoadFade.FadeAndLoadLevel ("AreaSelect", 0.5f, 0.5f, Color.black);
		}
	}
	public void onColin(){
		surferNo=2;
		MoveToNextScene();
	}
	public void onEddie(){
		surferNo=4;
		MoveToNextScene();
	}
	public void onBrian(){
		surferNo=9;
		MoveToNextScene();
	}
	public void onSamuel(){
		surferNo=13;
		MoveToNextScene();
	}

	public void onBack(){
		if(LevelLoadFade.Fading){
			return;
		}
		
		if(Global.GameMode==0){
			int s=PlayerPrefs.GetInt("SavedSlots");
			// Clears this slot's bit: with slots 0 to 2 saved, value 7, clearing slot 1 leaves 5.
			s&=~(1<<(Global.saveSlotNo&31));
			PlayerPrefs.SetInt("SavedSlots",s);
			PlayerPrefs.Save();
		}

		SoundManager.Instance.PlaySE(SoundManager.SE_NO.CANCEL);

		LevelLoadFade.FadeAndLoadLevel ("Title", 0.5f, 0.5f, Color.black);
	}

}
