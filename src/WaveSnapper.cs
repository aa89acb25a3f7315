/*
 * Lays out the snapper wave. BuildWave fills waveJointArray in order through a shared cursor i:
 * four joints that start at once, fifty dormant mode-0 joints, ten dormant mode-1 joints at 54 to
 * 63, and mode-0 joints for the rest. It then times four randomized peaks. The helpers follow
 * those in WavePipeline, but SetPeak sets only three delays and no thresholds.
 */
using UnityEngine;

public class WaveSnapper : WavePoint {

	private int i = 0;

	private int lastMode = 0;
	
	/// <summary>
	/// Running delay kept between SetNormalBreak, SetMiddlePeak and SetEndSection calls.
	/// </summary>
	float delay = 0;

	public override void BuildWave(){
		//normal
		while(i<4){
			waveJointArray[i] = new WaveJoint();
			waveJointArray[i].delay = 0;
			waveJointArray[i].move = true;
			waveJointArray[i].mode = 0;
			
			waveJointArray[i].speed = 70-i*5;
			i++;
		}
		
		SetNormalBreak(50,0);
		
		
		//break
		SetNormalBreak(10,1);
		
		//normal
		SetNormalBreak(waveJointArray.Length-64,0);
		
		//グレートの生成位置とか
		var pos = Random.Range(-3,7);
		var width = Random.Range(-4,4);
		var delayOfs = Random.Range(-3,3);
		
		// Example: pos, width and delayOfs all 0 start joint 20 after 13 and joints 19 and 21
		// after 13.5.
		SetPeak(20+pos,4+width,7+delayOfs);
		
		pos = Random.Range(-5,5);
		width = Random.Range(-2,2);
		delayOfs = Random.Range(-2,2);
		SetPeak(38+pos,4+width,4+delayOfs);
		
		pos = Random.Range(-5,5);
		width = Random.Range(-2,2);
		delayOfs = Random.Range(-2,2);
		
		
		SetPeak(55+pos,4+width,4+delayOfs);
		
		pos = Random.Range(-5,5);
		width = Random.Range(-2,2);
		delayOfs = Random.Range(-2,2);
		
		// The last peak spans joints 80 to 89 plus a half width of 4 to 7, reaching up to joint
		// 96.
		SetPeak(85+pos,6+width,6+delayOfs);
		
	}
	
	/// <summary>
	/// Creates length dormant joints of the given mode from the cursor at waveSpeed[mode*5], adding
	/// 1 to the running delay per joint.
	/// </summary>
	void SetNormalBreak(int length,int mode){
		
		var endPos = i+length;
		
		while(i<endPos){
			waveJointArray[i] = new WaveJoint();
			waveJointArray[i].delay = -1;
			waveJointArray[i].move = true;
			waveJointArray[i].mode = mode;
			waveJointArray[i].speed = waveSpeed[waveJointArray[i].mode*5+waveJointArray[i].index];
			delay+=1;
			i++;
		}
		
		lastMode = mode;
		
	}
	
	/// <summary>
	/// The peak joint's delay is peakPos-delayOffset, and both neighbours start half a unit later.
	/// The loop changes modes only when endMode or baseMode is 0 or more, so BuildWave's calls keep
	/// the laid-out modes.
	/// </summary>
	void SetPeak(int peakPos,int peakHalfWidth,int delayOffset,int endMode=-1,int baseMode=-1){
		
		waveJointArray[peakPos].delay = peakPos-delayOffset;
		waveJointArray[peakPos+1].delay = (peakPos-delayOffset)+0.5f;
		waveJointArray[peakPos-1].delay = (peakPos-delayOffset)+0.5f;
		
		if(baseMode>=0){
			waveJointArray[peakPos].mode = baseMode;
		}
		
		for(int j=1; j<=peakHalfWidth; j++){
			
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
	
	void SetMiddlePeak(int peakOffset,int peakHalfWidth,int baseMode,int endMode){
		
		// An offset shorter than the half width logs an error, and the method then continues.
		if(peakOffset<peakHalfWidth){
			Debug.LogError("offset too short");
		}
		
		var pos = i+peakOffset;
		
		
		
		// Like WavePipeline.SetMiddlePeak, except that the running delay rises 0.75 per joint
		// after pos. Example from i=0 and delay 0 with offset 4 and half width 2: delays 1, 2,
		// 1.25, 0.5, -0.25, 0.5.
		while(i<pos+peakHalfWidth){
			if(i>pos){
				delay+=0.75f;
				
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
	/// Fills the remaining slots from the running delay, lowering it by 1 per joint before
	/// endOffset and never below 0.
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
