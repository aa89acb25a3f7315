/*
 * Holds the roster of surfers parsed from a CSV text asset and runs the career tour around it.
 * Awake keeps one persistent copy and builds the list; InitTournament shuffles it, pairs the first
 * 16 surfers into a bracket and saves them, while AdvanceTournament plays a round, awarding points
 * and prize money to losers and compacting winners to the front. Surfers are identified by their
 * index field, not list position, because Shuffle and SortByPoints reorder the list. PlayData and
 * the roster are written per save slot as JSON under the persistent data path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// One roster row; index is the row's position in the CSV and stays fixed, while rndIndex is a
/// random sort key used by Shuffle.
/// </summary>
public class Surfers
{
	public string name;
	public string height;
	public string weight;
	public string country;
	public bool isGoofy;
	public int agility;
	public int durability;
	public int power;
	public int technic;
	public int avgScore;
	public int body;
	public string playable;
	public int points;
	public int earnings;
	public int index;
	public int rndIndex;
	public string wetColor;
	public string pantsColor;
}

/// <summary>
/// Per-slot career state saved as JSON; damage is board damage in whole percent.
/// </summary>
public class PlayData
{
	public int surferNo;
	public int freeLeft;
	public int spot;
	public int round;
	public int damage;
	public int year;
	public int careerEarnings;
	public int lastYearEarnings;
	public int lastRank;
}

public class SurfersManager : MonoBehaviour
{
	public TextAsset surfersText;
	public List<Surfers> data;
	public PlayData playData;
	/// <summary>
	/// Both hold a surfer's index field, not a list position.
	/// </summary>
	public int playerIndex {
		get;set;
	}
	public int opponentIndex {
		get;set;
	}
	/// <summary>
	/// Bracket of 16 surfer index values; pairs are adjacent slots (0,1), (2,3) and so on, and each
	/// round moves winners to the front.
	/// </summary>
	int[] tournament;
	/// <summary>
	/// Looked up by index field each time because the list order changes; returns null if no surfer
	/// matches.
	/// </summary>
	public Surfers playerData {
		get {
			return data.Find(delegate(Surfers c) {return c.index==playerIndex;});
		}
	}
	public Surfers opponentData {
		get {
			return data.Find(delegate(Surfers c) {return c.index==opponentIndex;});
		}
	}
	protected	static	SurfersManager instance=null;

	/// <summary>
	/// Finds the scene's SurfersManager on first use and caches it; logs an error and returns null
	/// when none exists.
	/// </summary>
	static public SurfersManager Instance {
		get {
			if(instance==null){
				instance=(SurfersManager)FindObjectOfType(typeof(SurfersManager));

				if(instance==null){
					Debug.LogError("SurfersManager Instance Error");
				}
			}
			
			return instance;
		}
	}
	
	/// <summary>
	/// A copy loaded with a new scene sees the persistent one plus itself under the tag and removes
	/// its own object.
	/// </summary>
	void Awake()
	{
		GameObject[] objs=GameObject.FindGameObjectsWithTag("SurfersManager");
		if(objs.Length>1){
			Destroy(this.gameObject);
			Debug.Log("surfersmanger destroy");
			return;
		}
		Debug.Log("surfersmanager do not destroy");
		DontDestroyOnLoad(this.gameObject);
		playerIndex=0;
		opponentIndex=1;
		// storagePath is set inside ReadInitialSurferData, so Write and Read depend on Awake
		// having run.
		ReadInitialSurferData();
		tournament=new int[16];
		tex=null;
	}

	public Surfers GetData(int arrayIndex){
		return data[arrayIndex];
	}

	/// <summary>
	/// Converts the bracket slot's index value to a list position with FindIndex.
	/// </summary>
	public Surfers GetTournamentData(int arrayIndex){
		return GetData(FindIndex(tournament[arrayIndex]));
	}

	/// <summary>
	/// Shuffle must run before SetTournament, which takes the first 16 list entries as the bracket.
	/// </summary>
	public void InitTournament(){
		Shuffle();
		SetTournament();
		SaveSurfers("/surfers_data"+Global.saveSlotNo);
		Global.brokeLastTime=false;
	}

	void SetTournament(){
		for(int i=0;i<16;i++){
			tournament[i]=data[i].index;
			if(data[i].index==playerIndex){
				// Even slots face the next slot, odd slots the previous one: a player at slot 5
				// faces slot 4.
				if(i%2==0){
					opponentIndex=data[i+1].index;
				}else{
					opponentIndex=data[i-1].index;
				}
			}
		}
	}
	/// <summary>
	/// Clears season points and earnings for the first 16 list entries only.
	/// </summary>
	public void InitTourPoints(){
		for(int i=0;i<16;i++){
			data[i].points=0;
			data[i].earnings=0;
		}
	}
	
	/// <summary>
	/// Plays one round when the player wins it; when the player loses, keeps simulating until the
	/// final so every round's points are awarded.
	/// </summary>
	public void AdvanceTournament(){

		int rNo=Global.roundNo;

		do {
			int roundCount=1;
			// roundCount is 2 to the power 3 - rNo: 8 matches in round 0, then 4, 2 and 1.
			for(int i=4-rNo,j=1;j<i;j++){
				roundCount*=2;
			}
			int k=0;
			for(int i=0;i<roundCount*2;i+=2){
				// Matches without the player are decided by the sum of two random scores per side;
				// ties go to the second surfer.
				if(!(tournament[i]==playerIndex)&&!(tournament[(i+1)]==playerIndex)){
					int score0=CalcScore(i)+CalcScore(i);
					int score1=CalcScore(i+1)+CalcScore(i+1);
				
					if(score0>score1){
						AddPoints(tournament[(i+1)],rNo);
						tournament[k]=tournament[i];
					}else{
						AddPoints(tournament[i],rNo);
						tournament[k]=tournament[(i+1)];
					}
				}else{
					// Matches with the player follow ScoreManager's result; the loser of every
					// match gets this round's points.
					if(tournament[i]==playerIndex){
						if(ScoreManager.Instance.GetPlayerWin()){
							AddPoints(tournament[(i+1)],rNo);
							tournament[k]=tournament[i];
						}else{
							AddPoints(tournament[i],rNo);
							tournament[k]=tournament[(i+1)];
						}
					}else{
						if(ScoreManager.Instance.GetPlayerWin()){
							AddPoints(tournament[i],rNo);
							tournament[k]=tournament[(i+1)];
						}else{
							AddPoints(tournament[(i+1)],rNo);
							tournament[k]=tournament[i];
						}
					}
				}
				// k counts matches, so winners land in slots 0 to roundCount-1, ready to be paired
				// for the next round.
				k++;
			}
			// Finds the player's new slot to set the next opponent from the compacted bracket.
			if(ScoreManager.Instance.GetPlayerWin()){
				int j=0;
				for(;j<tournament.Length;j++){
					Debug.Log("tournament["+j+"]="+tournament[j]+"playerIndex="+playerIndex);
					if(tournament[j]==playerIndex){
						break;
					}
				}
				Debug.Log("player pos="+j);
				if(j%2==0){
					opponentIndex=tournament[j+1];
				}else{
					opponentIndex=tournament[j-1];
				}
			}
			rNo++;
		} while(!ScoreManager.Instance.GetPlayerWin()&&rNo<4);
		// After the final, the winner left at slot 0 gets the round-4 points, 10000.
		if(rNo==4){
			AddPoints(tournament[0],rNo);
		}
		// Global.roundNo advances only on a win; a loss leaves it unchanged.
		if(ScoreManager.Instance.GetPlayerWin()){
			Global.roundNo=rNo;
		}
	}
	
	/// <summary>
	/// Points and prize money by round reached: losing in round r gives roundPoint[r] and
	/// award[spot, r]; for example spot 0, round 2 gives 6500 points and 2000.
	/// </summary>
	public static int[] roundPoint={4000,5200,6500,8000,10000};
	public static int[,] award={{0,1000,2000,5000,10000},{0,1000,3000,8000,20000},{0,1000,3000,8000,20000},{0,2000,5000,12000,30000},{0,2000,5000,12000,30000}};

	void AddPoints(int index,int roundNo){
		int dataIndex=FindIndex(index);
		data[dataIndex].points+=roundPoint[roundNo];
		data[dataIndex].earnings+=award[Global.spotNo,roundNo];
	}
	
	/// <summary>
	/// Draws avgScore plus a value in [-100, 1050 - avgScore) and caps it at 1000; with avgScore
	/// 800 the draw is 700 to 1049, so any result of 1000 or more becomes 1000.
	/// </summary>
	int CalcScore(int index){
		int aScore=data[FindIndex(tournament[index])].avgScore;
		int ret=aScore+UnityEngine.Random.Range(-100,(1050-aScore));
		if(ret>1000){
			ret=1000;
		}
		return ret;
	}
	/// <summary>
	/// Linear search for a surfer's index field; returns data.Count when no entry matches.
	/// </summary>
	public int FindIndex(int index){
		int i=0;
		for(;i<data.Count;i++){
			if(data[i].index==index){
				break;
			}
		}
		return i;
	}
	void ReadInitialSurferData(){
		storagePath=Application.persistentDataPath+"/storage";
		Debug.Log("storagepath="+storagePath);
		string[] lines=surfersText.text.Split("\n"[0]);
		data=new List<Surfers>();
		string[] rec;
		int i=0;
		for(int j=1;j<lines.Length;j++){//1はdataの見出し
			rec=lines[j].Split(","[0]);
			data.Add(new Surfers());
			data[i].name=rec[0];
			data[i].height=rec[1];
			data[i].weight=rec[2];
			data[i].country=rec[3];
			if(rec[4]=="Goofy"){
				data[i].isGoofy=true;
			}else{
				data[i].isGoofy=false;
			}
			data[i].agility=int.Parse(rec[5]);
			data[i].durability=int.Parse(rec[6]);
			data[i].power=int.Parse(rec[7]);
			data[i].technic=int.Parse(rec[8]);
			data[i].avgScore=int.Parse(rec[9]);
			data[i].body=int.Parse(rec[10]);
			data[i].playable=rec[11];
			data[i].wetColor=rec[12];
			data[i].pantsColor=rec[13];
			data[i].points=0;
			data[i].earnings=0;
			// index comes from row order, giving each surfer a fixed identity starting at 0.
			data[i].index=i;
			data[i].rndIndex=UnityEngine.Random.Range(0,2000);
			Debug.Log(data[i].name+" id="+data[i].index+" "+data[i].avgScore+" "+data[i].body);
			i++;
		}
	}
	/// <summary>
	/// Takes the matching surfer's own index value.
	/// </summary>
	public void setPlayer(int index){
		playerIndex=data.Find(delegate(Surfers c) {return c.index==index;} ).index;
	}

	/// <summary>
	/// Starts a new career with two free boards plus paid boards from PlayerPrefs, so with 3 paid
	/// boards boardLeft is 5; the slot file is written before the player is set.
	/// </summary>
	public void InitSurfer(int surferNo){
		playData=new PlayData();
		playData.surferNo=surferNo;
		playData.freeLeft=2;
		playData.spot=0;
		playData.round=0;
		playData.damage=0;
		playData.year=0;
		playData.careerEarnings=0;
		playData.lastYearEarnings=0;
		playData.lastRank=0;
		Global.paidLeft=PlayerPrefs.GetInt("PaidLeft",0);
		Global.freeLeft=playData.freeLeft;
		Global.boardLeft=Global.paidLeft+Global.freeLeft;
		Global.boardDamage=0.0f;
		Global.spotNo=playData.spot;
		Global.years=playData.year;
		Global.roundNo=playData.round;
		Write(playData,"/Slot"+Global.saveSlotNo);
		setPlayer(surferNo);
	}

	/// <summary>
	/// Sorts descending by points through subtraction.
	/// </summary>
	public void SortByPoints(){
		data.Sort(delegate(Surfers a, Surfers b) {
			return b.points-a.points;
		});
	}

	/// <summary>
	/// New random keys from 0 to 1999, sorted descending; equal keys leave their order unspecified.
	/// </summary>
	public void Shuffle(){
		for(int i=0;i<data.Count;i++){
			data[i].rndIndex=UnityEngine.Random.Range(0,2000);
		}
		data.Sort(delegate(Surfers a, Surfers b) {
			return b.rndIndex-a.rndIndex;
			});
	}

	public void SavePlayData(){
		// Damage becomes whole percent: 0.456 is stored as 45 and read back as 0.45.
		playData.damage=Mathf.FloorToInt(Global.boardDamage*100.0f);
		playData.surferNo=playerIndex;
		playData.freeLeft=Global.freeLeft;
		playData.spot=Global.spotNo;
		// A spot past the last one, 4, is saved as 0.
		if(playData.spot>4){
			playData.spot=0;
		}
		playData.year=Global.years;
		playData.round=Global.roundNo;
		Write(playData,"/Slot"+Global.saveSlotNo);
		PlayerPrefs.SetInt("PaidLeft",Global.paidLeft);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Reads the slot file, restores globals and the player, then replaces the roster from its own
	/// file and rebuilds the bracket in its saved order; a missing file makes ReadAllText throw.
	/// </summary>
	public void LoadPlayData(){
		playData=Read<PlayData>("/Slot"+Global.saveSlotNo);
		Global.paidLeft=PlayerPrefs.GetInt("PaidLeft");
		Global.freeLeft=playData.freeLeft;
		Global.boardLeft=Global.paidLeft+Global.freeLeft;
		Global.boardDamage=playData.damage*0.01f;
		Global.spotNo=playData.spot;
		Global.years=playData.year;
		Global.roundNo=playData.round;
		setPlayer(playData.surferNo);
		LoadSurfers("/surfers_data"+Global.saveSlotNo);
		SetTournament();
	}

	public void SaveSurfers(string filename){
		Write(data,filename);
	}

	public void LoadSurfers(string filename){
		data=Read<List<Surfers>>(filename);
	}

	/// <summary>
	/// Creates the storage folder if needed; filenames begin with '/' and are appended to
	/// storagePath.
	/// </summary>
	void Write<T>(T value, string filename) where T : class
	{
		//ディレクトリがなかったら作る
		if(!Directory.Exists(storagePath)){
		Directory.CreateDirectory(storagePath);
		}
		var path = storagePath + filename;
		var json = JsonMapper.ToJson(value);
		File.WriteAllText(path, json, System.Text.Encoding.UTF8);
	}
	
	T Read<T>(string filename) where T : class
	{
		var path = storagePath + filename;
		var str = File.ReadAllText(path, System.Text.Encoding.UTF8);
		return JsonMapper.ToObject<T>(str);

	}
	
	string storagePath;
	
	void OnApplicationQuit ()
	{
		instance = null;
	}

	public Texture2D tex;

	/// <summary>
	/// Maps a color name from the CSV to a tint; unknown names give black.
	/// </summary>
	public Color GetWetColor(string colorName){
		if(colorName=="Gray"){return new Color(0.4f,0.4f,0.4f);}
		if(colorName=="Yellow"){return new Color(0.6f,0.6f,0.0f);}
		if(colorName=="Green"){return new Color(0.0f,0.6f,0.0f);}
		if(colorName=="Blue"){return new Color(0.0f,0.0f,0.6f);}
		if(colorName=="Azuki"){return new Color(0.4f,0.0f,0.1f);}
		return new Color(0f,0f,0f);
	}

	/// <summary>
	/// Unknown names give a default blue.
	/// </summary>
	public Color GetPantsColor(string colorName){
		if(colorName=="Blue"){return new Color(0.0f,0.0f,0.3f);}
		if(colorName=="Green"){return new Color(0.0f,0.5f,0.0f);}
		if(colorName=="Black"){return new Color(0.0f,0.0f,0.0f);}
		if(colorName=="White"){return new Color(0.7f,0.7f,0.7f);}
		if(colorName=="Red"){return new Color(0.6f,0.0f,0.0f);}
		if(colorName=="Yellow"){return new Color(0.6f,0.6f,0.0f);}
		return new Color(0.3f,0.4f,0.7f);
	}
	
}
