/*
 * Builds a wave's joint array for the WavePoint base class. A shared cursor, i, walks the array
 * from the start: each fill step writes new WaveJoint entries at i and advances it, so the calls
 * must run in array order. BuildWave writes a few leading joints, then runs of break joints that
 * end exactly at the array end. Its SetPeak calls then go back and overwrite delays around chosen
 * indices, with random shifts to position, width and delay. Each joint's speed is looked up in
 * waveSpeed at mode times five plus the joint's index.
 */
using UnityEngine;

public class WaveTrestles : WavePoint {

	/// <summary>
	/// Cursor shared by every fill method: the next array slot to write. Nothing here resets it, so
	/// a second BuildWave call would start where the first stopped.
	/// </summary>
	int i = 0;
	/// <summary>
	/// Mode of the last run or peak end written.
	/// </summary>
	int lastMode = 0;

	/// <summary>
	/// Running delay carried between fill steps. SetNormalBreak counts it up by one per joint,
	/// while SetMiddlePeak and SetEndSection read it and reshape it.
	/// </summary>
	float delay = 0;

	public override void BuildWave() {
		if (directionLeft) {
			while (i < 4) {
				waveJointArray[i] = new WaveJoint();
				waveJointArray[i].delay = 0;
				waveJointArray[i].move = true;
				waveJointArray[i].mode = 0;
				waveJointArray[i].speed = waveSpeed[waveJointArray[i].mode * 5 + waveJointArray[i].index];
				i++;
			}
			// The cursor is at index 4 here, so this run covers every remaining joint to the end
			// of the array.
			SetNormalBreak(waveJointArray.Length - 4, 0);
			// Random.Range with ints excludes the max, so ranOffset is -5..4 and ranWidth, ranDelay are -2..1.
			int ranOffset = Random.Range(-5, 5);
			int ranWidth = Random.Range(-2, 2);
			int ranDelay = Random.Range(-2, 2);
			SetPeak(15 + ranOffset, 4 + ranWidth, 6 + ranDelay);
			ranOffset = Random.Range(-5, 5);
			ranWidth = Random.Range(-2, 2);
			ranDelay = Random.Range(-2, 2);
			SetPeak(35 + ranOffset, 3 + ranWidth, 5 + ranDelay);
			ranOffset = Random.Range(-5, 5);
			ranWidth = Random.Range(-2, 2);
			ranDelay = Random.Range(-2, 2);
			SetPeak(45 + ranOffset, 6 + ranWidth, 8 + ranDelay);
		} else {
			while (i < 3) {
				waveJointArray[i] = new WaveJoint();
				waveJointArray[i].delay = 0;
				waveJointArray[i].move = true;
				waveJointArray[i].mode = 0;
				waveJointArray[i].speed = waveSpeed[waveJointArray[i].mode * 5 + waveJointArray[i].index];
				i++;
			}
			// These six fixed runs alternate mode 0 and 1 and end at index 63 (3 + 10 + 20 + 5 +
			// 10 + 5 + 10), so the last run fills to the array end.
			SetNormalBreak(10, 0);
			SetNormalBreak(20, 1);
			SetNormalBreak(5, 0);
			SetNormalBreak(10, 1);
			SetNormalBreak(5, 0);
			SetNormalBreak(10, 1);
			SetNormalBreak(waveJointArray.Length - 63, 0);
			int ranOffset = Random.Range(-3, 7);
			int ranWidth = Random.Range(-4, 4);
			int ranDelay = Random.Range(-3, 3);
			// With ranWidth = -4 the half-width is 0 and only the three centre delays change.
			SetPeak(12 + ranOffset, 4 + ranWidth, 7 + ranDelay);
			ranOffset = Random.Range(-5, 5);
			ranWidth = Random.Range(-2, 2);
			ranDelay = Random.Range(-2, 2);
			SetPeak(28 + ranOffset, 3 + ranWidth, 4 + ranDelay);
			ranOffset = Random.Range(-5, 5);
			ranWidth = Random.Range(-2, 2);
			ranDelay = Random.Range(-2, 2);
			SetPeak(40 + ranOffset, 3 + ranWidth, 4 + ranDelay);
			ranOffset = Random.Range(-5, 5);
			ranWidth = Random.Range(-2, 2);
			ranDelay = Random.Range(-2, 2);
			SetPeak(65 + ranOffset, 6 + ranWidth, 6 + ranDelay);
		}
	}

	/// <summary>
	/// Writes length joints from the cursor with delay -1 and the given mode. Peaks set later give
	/// a few of them real delays. A length that runs past the array end throws.
	/// </summary>
	void SetNormalBreak(int length, int mode) {
		int endWaveBlockNum = i + length;

		while (i < endWaveBlockNum) {
			waveJointArray[i] = new WaveJoint();
			waveJointArray[i].delay = -1;
			waveJointArray[i].move = true;
			waveJointArray[i].mode = mode;
			waveJointArray[i].speed = waveSpeed[waveJointArray[i].mode * 5 + waveJointArray[i].index];
			delay++;
			i++;
		}
		lastMode = mode;
	}

	/// <summary>
	/// Overwrites the delays of three joints already written. peakPos gets peakPos - delayOffset
	/// and its two neighbours get half a step more: peakPos 15 with delayOffset 6 gives 9 at 15 and
	/// 9.5 at 14 and 16. Modes change only when endMode or baseMode is given; with both left at -1,
	/// as in BuildWave, the width loop writes nothing.
	/// </summary>
	void SetPeak(int peakPos, int peakHalfWidth, int delayOffset, int endMode = -1, int baseMode = -1) {
		waveJointArray[peakPos].delay = peakPos - delayOffset;
		waveJointArray[peakPos + 1].delay = peakPos - delayOffset + 0.5f;
		waveJointArray[peakPos - 1].delay = peakPos - delayOffset + 0.5f;

		if (baseMode >= 0) {
			waveJointArray[peakPos].mode = baseMode;
		}

		for (int j = 1; j <= peakHalfWidth; j++) {
			if (endMode >= 0 && j == peakHalfWidth) {
				waveJointArray[peakPos + j].mode = endMode;
				waveJointArray[peakPos - j].mode = endMode;
			} else if (baseMode >= 0) {
				waveJointArray[peakPos + j].mode = baseMode;
				waveJointArray[peakPos - j].mode = baseMode;
			}
		}

	}

	/// <summary>
	/// Writes joints from the cursor up to pos + peakHalfWidth. The running delay goes +1 per joint
	/// before the ramp, -0.75 from pos - peakHalfWidth through pos, and +0.75 after. Example from i
	/// 0, delay 0, offset 4, half-width 2: delays 1, 2, 1.25, 0.5, -0.25, 0.5, with the peak at 4
	/// and endMode at 5.
	/// </summary>
	void SetMiddlePeak(int peakOffset, int peakHalfWidth, int baseMode, int endMode) {
		if (peakOffset < peakHalfWidth) {
			// Only logs; building goes on with the short offset.
			Debug.LogError("offset too short");
		}
		int pos = i + peakOffset;
		
		while (i < pos + peakHalfWidth) {
			if(i > pos) {
				delay = delay + 0.75f;
			} else if(i >= pos - peakHalfWidth && i <= pos) {
				delay = delay - 0.75f;
			} else if(i < pos - peakHalfWidth) {
				delay = delay + 1;
			}
				waveJointArray[i] = new WaveJoint();
				waveJointArray[i].delay = delay;
				waveJointArray[i].move = true;
				if (i == pos + peakHalfWidth - 1) {
					waveJointArray[i].mode = endMode;
					lastMode = endMode;
				} else {
					waveJointArray[i].mode = baseMode;
				}
				waveJointArray[i].speed = waveSpeed[waveJointArray[i].mode * 5 + waveJointArray[i].index];
				if (i == pos) {
					waveJointArray[i].peak = true;
				}
				waveJointArray[i].breakWait = 1f;
			i++;
		}
	}

	/// <summary>
	/// Fills from the cursor to the array end. Each joint takes the current delay, which then drops
	/// by one while i is before endIndex and is clamped at zero, so the last endSectionLength + 1
	/// joints share one delay. Example: length 10 with endSectionLength 3 gives endIndex 6.
	/// </summary>
	void SetEndSection(int endSectionLength, int mode) {
		int endIndex = waveJointArray.Length - 1 - endSectionLength;
		
		while (i < waveJointArray.Length) {
			waveJointArray[i] = new WaveJoint();
			waveJointArray[i].delay = delay;
			waveJointArray[i].move = true;
			waveJointArray[i].mode = mode;
			waveJointArray[i].speed = waveSpeed[waveJointArray[i].mode * 5 + waveJointArray[i].index];
			if (i < endIndex) {
				delay -= 1;
			} 
			if(delay < 0) {
				delay = 0;
			}
			i++;
		}
	}
	
}
