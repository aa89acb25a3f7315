/*
 * Fills the bracket labels for the current round, pulses the player's name, hides the unused
 * heats, and fades into the spot's scene when the screen is pressed.
 */
using UnityEngine;

public class MatchUps : MonoBehaviour {

	public GameObject[] heats;

	// Use this for initialization
	void Start () {
	
		int i=0;
		int heat_num=1;
		int roundNo=Global.roundNo;

		// heat_num becomes 2^(3-roundNo): round 0 gives 8 heats, round 2 gives 2, and round 3 or
		// higher gives 1.
		for(int j=4-roundNo;j>1;--j){
			heat_num *= 2;
		}

		for(i=0; i<heat_num; ++i){

			UILabel name1 = heats[i].transform.FindChild("Surfer1").GetComponent<UILabel>();
			UILabel name2 = heats[i].transform.FindChild("Surfer2").GetComponent<UILabel>();

			// Heat i takes tournament entries 2i and 2i+1, so heat 1 shows entries 2 and 3.
			name1.text = SurfersManager.Instance.GetTournamentData(i*2).name;
			name2.text = SurfersManager.Instance.GetTournamentData(i*2+1).name;

			if(SurfersManager.Instance.GetTournamentData(i*2).index==SurfersManager.Instance.playerIndex){

				SetTween(name1.gameObject);

			}else if(SurfersManager.Instance.GetTournamentData(i*2+1).index==SurfersManager.Instance.playerIndex){

				SetTween(name2.gameObject);

			}
		}

		// i carries on from heat_num, so only the heats beyond this round's count are hidden.
		for(;i<heats.Length;++i){
			heats[i].SetActive(false);
		}

		UILabel roundMatchup = GameObject.Find("RoundMatchUps").GetComponent<UILabel>();

		roundMatchup.text = Global.roundName[roundNo] + " MATCH-UPS";

		GameObject loc = GameObject.Find("infobg/Label");

		loc.GetComponent<UILabel>().text = Global.tournaments[Global.spotNo] + "  --  " + Global.areaInfo[Global.spotNo];
	}

	void SetTween(GameObject go){
		TweenScale tw = TweenScale.Begin(go,1.0f,new Vector3(1.2f,1.2f,1.0f));
		tw.style = UITweener.Style.PingPong;
		tw.method = UITweener.Method.EaseInOut;
	}

	public void OnScreen()
	{

		Global.firstCall = true;
 		
 		LevelLoadFade.FadeAndLoadLevel(Global.scenes[Global.spotNo], 0.5f, 0.5f, Color.white);

		SoundManager.Instance.PlaySE(SoundManager.SE_NO.DECIDE,1,false,0.0f,0.0f);
		SoundManager.Instance.FadeOutBGM(0.5f);

	}

}
