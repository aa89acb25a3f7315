/*
 * Lays out the pipeline wave's joints in BuildWave by moving a shared cursor i along
 * waveJointArray. It creates a run of joints that start at once, then dormant joints for the rest,
 * and helpers then overwrite delays, shoulder waits and thresholds on chosen ranges. The direction
 * picked in WavePoint.Awake selects one of two fixed layouts with small random offsets.
 * Joint-creating helpers start at i and advance it, and SetLongShoulder moves it, so the order of
 * calls decides where later joints land.
 */
using UnityEngine;

public class WavePipeline : WavePoint {

	private int i = 0;

	private int lastMode = 0;
	
	/// <summary>
	/// Running delay that SetNormalBreak, SetMiddlePeak and SetEndSection carry from one call to
	/// the next.
	/// </summary>
	float delay = 0;

	// build you own wave
	// use SetPeak, SetNormalBreak, SetLongShoulder
	// and design your wave as you like
	public override void BuildWave(){
		
		//とりあえずベース波長の最大最少の幅を決める
		waveSpeed[1] += Random.Range(0,11);

		//LEFT
		if(directionLeft){
			//normal front
			while(i<6){
				waveJointArray[i] = new WaveJoint();
				waveJointArray[i].delay = 0f;
				waveJointArray[i].move = true;
				waveJointArray[i].mode = 0;
				waveJointArray[i].speed = 100f;
				i++;
			}
			// Fills every remaining slot with dormant mode-0 joints, which wait until a neighbour
			// wakes them or a later helper gives them a delay.
			SetNormalBreak(waveJointArray.Length-i,0);

			// Joint 5's delay is 0, which is not above 0, so startDelay falls back to 5 and joints
			// 5 to 13 get delays 5.5 to 6.3.
			SetLongShoulder(5,9,0f);
			
			var pos = Random.Range(-5,5);
			var width = Random.Range(-2,2);
			var delayOfs = Random.Range(-2,2);
			
			// Random.Range(-1,1) returns -1 or 0; pos and width only reach the log.
			pos = Random.Range(-1,1);
			delayOfs = Random.Range(-1,1);
			delayOfs = Random.Range(-1,1);
			
			// The delay offset is 20 or 19.5, so joint 26 starts after 6 or 6.5.
			SetPeak(26,6,20f+delayOfs*0.5f);
			Debug.Log("first peak: pos="+pos+" width="+width+" ofs="+delayOfs);
			
			
			// Random.Range(0,5) yields 0 to 4, so a second peak gets rarer as roundNo grows and
			// cannot happen once it is 4 or more. That peak at 35 with half width 8 needs at least
			// 44 joints.
			if(Random.Range(0,5)>Global.roundNo){
				delayOfs = Random.Range(-1,1);
				SetPeak(35,8,26f+delayOfs*0.3f);
				Debug.Log("second peak: ofs="+delayOfs);
			}
			


		}
		
		//RIGHT
		else{
			
			//normal front
			while(i<8){
				waveJointArray[i] = new WaveJoint();
				waveJointArray[i].delay = 0f;
				waveJointArray[i].move = true;
				waveJointArray[i].mode = 0;
				waveJointArray[i].speed = waveSpeed[waveJointArray[i].mode*5+waveJointArray[i].index];
				i++;
			}
			SetNormalBreak(waveJointArray.Length-i,0);
			
			// Joint 10 is still dormant (-1), so startDelay is 10 and joints 10 to 14 get delays
			// 11.0 to 11.4 with shoulderWait 2.
			SetLongShoulder(10,5,2f);

			var posOfs = Random.Range(-1,1);
			var delayOfs = Random.Range(-1,1);
			
			// Example: posOfs 0 and delayOfs -1 put this peak at joint 15 with delay 15 - 12 = 3.
			SetPeak(15+posOfs,8,13+delayOfs);
			
			posOfs = Random.Range(-1,1);
			delayOfs = Random.Range(-1,1);
			
			SetPeak(25+posOfs,10,20+delayOfs);
			


			
		}
		
	}

	/// <summary>
	/// Gives joints startPos to startPos+length-1 the delay base + index*0.1. The base is the start
	/// joint's own delay if positive, otherwise startPos; e.g. base 10 at joint 12 gives 11.2. The
	/// shared cursor i is left at startPos+length.
	/// </summary>
	void SetLongShoulder(int startPos,int length,float wait){
		
		float startDelay;
		if(waveJointArray[startPos].delay>0f){startDelay = waveJointArray[startPos].delay;}else{startDelay = startPos;}
		
		i = startPos;
		while(i<startPos+length){
			waveJointArray[i].delay = startDelay+(i*0.1f);
			waveJointArray[i].shoulderWait = wait;
			i++;
		}
		
		
	}
	
	/// <summary>
	/// Creates length dormant joints of the given mode from the cursor, each at waveSpeed[mode*5],
	/// and adds 1 to the running delay per joint. A zero or negative length creates nothing.
	/// </summary>
	void SetNormalBreak(int length,int mode){
		
		var endPos = i+length;
		
		while(i<endPos){
			waveJointArray[i] = new WaveJoint();
			waveJointArray[i].delay = -1;
			waveJointArray[i].move = true;
			waveJointArray[i].mode = mode;
			waveJointArray[i].speed = waveSpeed[waveJointArray[i].mode*5+waveJointArray[i].index];
			delay++;
			i++;
		}
		
		lastMode = mode;
		
	}
	
	/// <summary>
	/// Gives the five joints around peakPos their own start delays, so that stretch breaks on a
	/// timer instead of waiting for neighbours. It also lowers nextThreshold to 40 over
	/// peakHalfWidth joints on each side, so waking spreads sooner. Modes change only when endMode
	/// or baseMode is 0 or more, and peakPos-2 through peakPos+max(2, peakHalfWidth) must lie
	/// inside the array.
	/// </summary>
	void SetPeak(int peakPos,int peakHalfWidth,float delayOffset,int endMode=-1,int baseMode=-1){
		
		// Example: peakPos 26 and delayOffset 20 give joints 24 to 28 delays 4.5, 5.25, 6, 5.5 and
		// 6.5, so joint 24 starts first.
		waveJointArray[peakPos].delay = peakPos-delayOffset;
		waveJointArray[peakPos+1].delay = (peakPos-delayOffset)-0.5f;
		waveJointArray[peakPos-1].delay = (peakPos-delayOffset)-0.75f;
		waveJointArray[peakPos+2].delay = (peakPos-delayOffset)+0.5f;
		waveJointArray[peakPos-2].delay = (peakPos-delayOffset)-1.5f;
		
		if(baseMode>=0){
			waveJointArray[peakPos].mode = baseMode;
		}
		
		for(int j=1; j<=peakHalfWidth; j++){
			
			//閾値を半分に
			waveJointArray[peakPos+j].nextThreshold = 40f;
			waveJointArray[peakPos-j].nextThreshold = 40f;
			
			if(endMode>=0 && j==peakHalfWidth){
				waveJointArray[peakPos+j].mode = endMode;
				waveJointArray[peakPos-j].mode = endMode;
			}
			else if(baseMode>=0){
				waveJointArray[peakPos+j].mode = baseMode;
				waveJointArray[peakPos-j].mode = baseMode;
			}
		}
		
		
	}
	
	/// <summary>
	/// Creates joints from the cursor up to pos+peakHalfWidth-1, with pos = i+peakOffset. The
	/// running delay rises 1 per joint before the slope, falls 0.75 across it and rises 0.25 after
	/// pos. The joint at pos is flagged as peak, the last one takes endMode, and all get breakWait
	/// 1.
	/// </summary>
	void SetMiddlePeak(int peakOffset,int peakHalfWidth,int baseMode,int endMode){
		
		
		var pos = i+peakOffset;

		// Example from i=0 and delay 0 with offset 4 and half width 2: delays 1, 2, 1.25, 0.5,
		// -0.25, 0. A negative delay other than -1 starts at once.
		while(i<pos+peakHalfWidth){
		if(i>pos){
				delay+=0.25f;
				
			}else if(i>=pos-peakHalfWidth && i<=pos){
				delay-=0.75f;
			}else if(i<pos-peakHalfWidth){
				delay+=1;
			}
			
			waveJointArray[i] = new WaveJoint();
			waveJointArray[i].delay = delay;
			waveJointArray[i].move = true;
			if(i==pos+peakHalfWidth-1){
				waveJointArray[i].mode = endMode;
				lastMode = endMode;
			}else{
				waveJointArray[i].mode = baseMode;
			}
			waveJointArray[i].speed = waveSpeed[waveJointArray[i].mode*5+waveJointArray[i].index];
			
			if(i==pos){waveJointArray[i].peak = true;}
			
			//ブレイクするまで待つ時間
			waveJointArray[i].breakWait = 1.0f;
			
			i++;
			
		}
		
			
		
	}
	
	/// <summary>
	/// Fills the rest of the array in one mode, starting from the running delay and lowering it by
	/// 1 per joint before endOffset, never below 0. With 100 joints and endSectionLength 10,
	/// endOffset is 89, so joints 89 to 99 share one delay.
	/// </summary>
	void SetEndSection(int endSectionLength,int mode){
		
		int endOffset = waveJointArray.Length-1-endSectionLength;
		
		while(i<waveJointArray.Length){
			waveJointArray[i] = new WaveJoint();
			waveJointArray[i].delay = delay;
			waveJointArray[i].move = true;
			waveJointArray[i].mode = mode;
			waveJointArray[i].speed = waveSpeed[waveJointArray[i].mode*5+waveJointArray[i].index];
			
			if(i<endOffset){delay-=1;}
			if(delay<0){delay = 0;}
			
			i++;
		}
		
	}
	

}
