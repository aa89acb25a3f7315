/*
 * Shows the season ranking after a tournament and moves the career on. Start sorts the roster by
 * points, fills 16 rank rows and records the player's rank; on the last spot a first place unlocks
 * an achievement and counts a world title. OnNext advances spot and year, rebuilds the bracket,
 * saves and loads the next scene.
 */
using UnityEngine;

public class SurferRankController : MonoBehaviour {
	RankData[] rankArray;
	/// <summary>
	/// Maps the player's index to an entry of ChampAchievements.
	/// </summary>
	int[] arrayTargetNum = new int[]
	{
		9,9,0,9,
		2,9,9,9,
		9,1,9,9,
		9,3,9,9
	};
	string[] ChampAchievements = new string[]
	{
		"ACHIEVEMENT_ID_1",
		"ACHIEVEMENT_ID_2",
		"ACHIEVEMENT_ID_3",
		"ACHIEVEMENT_ID_4"
	};
	bool worldChamp=false;
	bool buttonPressed=false;
	// Use this for initialization
	void Start () {
		SurfersManager.Instance.SortByPoints();

		rankArray=new RankData[16];
		for(int i=0;i<rankArray.Length;i++){
			// Rows must be named SurferRank1 to SurferRank16, in rank order.
			rankArray[i]=GameObject.Find("SurferRank"+(i+1).ToString()).GetComponent<RankData>();
			Surfers s=SurfersManager.Instance.data[i];
			rankArray[i].SetRankData(s.country,s.name,s.points,s.index==SurfersManager.Instance.playerIndex);
			if(s.index==SurfersManager.Instance.playerIndex){
				SurfersManager.Instance.playData.lastRank=i+1;
			}
		}

		// Spot 4 is the last of a year.
		if(Global.spotNo==4&&SurfersManager.Instance.playData.lastRank==1){
			GameObject.Find("applause").GetComponent<AudioSource>().Play();
			worldChamp=true;
			SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById( ChampAchievements[arrayTargetNum[SurfersManager.Instance.playerIndex]]);
			int wc=PlayerPrefs.GetInt("WorldChamp",0);
			wc++;
			PlayerPrefs.SetInt("WorldChamp",wc);
			PlayerPrefs.Save();
		}else{
			GameObject.Find("Fireworks").SetActive(false);
			GameObject.Find("applause").SetActive(false);
			GameObject.Find("WorldChamp").SetActive(false);
		}

	}

	public void OnNext(){
		if(LevelLoadFade.Fading){
			return;
		}

		Global.spotNo++;
		Global.roundNo=0;
		// Career earnings are computed before lastYearEarnings grows, so a season's earnings count
		// once: 20000 banked plus 8000 gives 28000.
		SurfersManager.Instance.playData.careerEarnings=SurfersManager.Instance.playData.lastYearEarnings+SurfersManager.Instance.playerData.earnings;
		if(Global.spotNo>4){
			Global.years++;
			Global.spotNo=0;
			SurfersManager.Instance.playData.lastYearEarnings+=SurfersManager.Instance.playerData.earnings;
			SurfersManager.Instance.InitTourPoints();
		}
		SurfersManager.Instance.InitTournament();
		SurfersManager.Instance.SavePlayData();
		SoundManager.Instance.PlaySE(6);
		SoundManager.Instance.FadeOutBGM(0.5f);
		SA_Singleton<GooglePlayManager>.instance.SubmitScoreById("LEADERBOARD_ID",SurfersManager.Instance.playData.careerEarnings);
		if(worldChamp){
			LevelLoadFade.FadeAndLoadLevel ("Ending", 0.3f, 2.0f, Color.black);
		}else{
			LevelLoadFade.FadeAndLoadLevel ("WorldMap", 0.3f, 0.5f, Color.white);
		}
	}
}
