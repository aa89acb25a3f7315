/*
 * Lays out the joints of this wave for the WavePoint base. Joints are written in order through the
 * shared cursor i: first three start joints with delay 0, then plain sections with delay -1 in
 * modes 0 and 1 until the array is full. SetPeak then overwrites the delays of three joints around
 * each of five randomly shifted positions, so the joints must already exist. Each joint's speed is
 * read from waveSpeed at mode*5 plus its index.
 */
using UnityEngine;

public class WaveJbay : WavePoint {
	int i = 0;
	int lastMode;
	float delay = 0;
	
	public override void BuildWave() {
		// start section
		while(i < 3) {
			waveJointArray[i] = new WaveJoint();
			waveJointArray[i].delay = 0f; 
			waveJointArray[i].move = true;
			waveJointArray[i].mode = 0;
			waveJointArray[i].speed = waveSpeed[waveJointArray[i].mode*5+waveJointArray[i].index];
			++i;
		}
		SetNormalBreak(35, 0);
		SetNormalBreak(5, 1);
		SetNormalBreak(10, 0);
		SetNormalBreak(5, 1);

		// The calls above write 3+35+5+10+5 = 58 joints, so this call fills the rest of the array.
		SetNormalBreak(waveJointArray.Length-58, 0);

		// Integer Random.Range excludes its maximum, so this offset ranges from -3 to 6.
		int ranOffset = Random.Range(-3, 7);
		int ranWidth = Random.Range(-3, 3);
		int ranDelay = Random.Range(-2, 2);

		// Random.Range(0, 8) yields 0 to 7, so this branch gets rarer as roundNo rises and is
		// never taken once roundNo is 7 or more.
		if(Random.Range(0, 8) > Global.roundNo) {
			// Example: peakPos 8 with delayOffset 6 gives delay 2 at joint 8 and 2.5 at joints 7
			// and 9.
			SetPeak(8+ranOffset, 4+ranWidth, 6+ranDelay);

			ranOffset = Random.Range(-5, 5);
			ranWidth = Random.Range(-2, 2);
			ranDelay = Random.Range(-2, 2);
			SetPeak(15+ranOffset, 3+ranWidth, 4+ranDelay);

			ranOffset = Random.Range(-5, 5);
			ranWidth = Random.Range(-2, 2);
			ranDelay = Random.Range(-2, 2);
			SetPeak(30+ranOffset, 3+ranWidth, 4+ranDelay);

			ranOffset = Random.Range(-5, 5);
			ranWidth = Random.Range(-2, 2);
			ranDelay = Random.Range(-2, 2);
			SetPeak(45+ranOffset, 6+ranWidth, 6+ranDelay);

			ranOffset = Random.Range(-5, 5);
			ranWidth = Random.Range(-2, 2);
			ranDelay = Random.Range(-2, 2);
			SetPeak(50+ranOffset, 6+ranWidth, 6+ranDelay);
		} else {
			// Here each delayOffset tracks its position, so each peak's delay lands near zero; for
			// example, 30 - 30 gives 0 before the random shifts.
			SetPeak(8+ranOffset, 4+ranWidth, 7+ranDelay);

			ranOffset = Random.Range(-5, 5);
			ranWidth = Random.Range(-2, 2);
			ranDelay = Random.Range(-2, 2);
			SetPeak(15+ranOffset, 3+ranWidth, 13+ranDelay);

			ranOffset = Random.Range(-5, 5);
			ranWidth = Random.Range(-2, 2);
			ranDelay = Random.Range(-2, 2);
			SetPeak(30+ranOffset, 3+ranWidth, 30+ranDelay);

			ranOffset = Random.Range(-5, 5);
			ranWidth = Random.Range(-2, 2);
			ranDelay = Random.Range(-2, 2);
			SetPeak(45+ranOffset, 6+ranWidth, 46+ranDelay);

			ranOffset = Random.Range(-5, 5);
			ranWidth = Random.Range(-2, 2);
			ranDelay = Random.Range(-2, 2);
			SetPeak(50+ranOffset, 6+ranWidth, 6+ranDelay);
		}
	}

	void SetNormalBreak(int length, int mode) {
		int end = i + length;
		while(i < end) {
			waveJointArray[i] = new WaveJoint();
			waveJointArray[i].delay = -1; 
			waveJointArray[i].move = true;
			waveJointArray[i].mode = mode;
			waveJointArray[i].speed = waveSpeed[waveJointArray[i].mode*5+waveJointArray[i].index];
			// These joints get delay -1, but the running delay still rises by one per joint for
			// any later section that reads it.
			delay++;
			++i;
		}
		lastMode = mode;
	}

	void SetPeak(int peakPos, int peakHalfWidth, int delayOffset, int endMode = -1, int baseMode = -1) {
	
		// peakPos must be at least 1 and at most the array length minus 2. With endMode and
		// baseMode left at -1, only these three delays change and the loop below writes nothing.
		waveJointArray[peakPos].delay = peakPos - delayOffset;
		waveJointArray[peakPos+1].delay = peakPos - delayOffset + 0.5f;
		waveJointArray[peakPos-1].delay = peakPos - delayOffset + 0.5f;
		if(baseMode >= 0)
			waveJointArray[peakPos].mode = baseMode;
		for(int j = 1; j <= peakHalfWidth; j++) {
			if(endMode >= 0 && j == peakHalfWidth) {
				waveJointArray[peakPos+j].mode = endMode;
				waveJointArray[peakPos-j].mode = endMode;
			} else if(baseMode >= 0) {
				waveJointArray[peakPos+j].mode = baseMode;
				waveJointArray[peakPos-j].mode = baseMode;
			}
		}

	}

	/// <summary>
	/// Writes peakOffset+peakHalfWidth joints. The delay rises by 1, then falls by 0.75 down to the
	/// peak at pos, then rises by 0.75. The last joint takes endMode.
	/// </summary>
	void SetMiddlePeak(int peakOffset, int peakHalfWidth, int baseMode, int endMode) {
		if(peakOffset < peakHalfWidth)
			Debug.LogError("offset too short");
		
		// Example: with i 10, offset 4 and half width 2, joints 10 and 11 rise by 1, joints 12 to
		// 14 fall by 0.75, and joint 15 rises by 0.75 and takes endMode.
		int pos = i + peakOffset;

		while(i < pos + peakHalfWidth) {
			if(i > pos) {
				delay += 0.75f;
			} else if(i >= pos - peakHalfWidth && i <= pos) {
				delay -= 0.75f;
			} else if(i < pos - peakHalfWidth) {
				delay++;
			}
			
			waveJointArray[i] = new WaveJoint();
			waveJointArray[i].delay = delay; 
			waveJointArray[i].move = true;
			if(i == pos+peakHalfWidth-1) {
				waveJointArray[i].mode = endMode;
				lastMode = endMode;
			} else {
				waveJointArray[i].mode = baseMode;
			}
			waveJointArray[i].speed = waveSpeed[waveJointArray[i].mode*5+waveJointArray[i].index];
			if(i == pos)
				waveJointArray[i].peak = true;
			waveJointArray[i].breakWait = 1;
			++i;
		}

	}

	void SetEndSection(int endSectionLength, int mode) {
		// Each joint takes the running delay. For an index below end, the delay then drops by one,
		// clamped at 0.
		int end = waveJointArray.Length-1 - endSectionLength;
		while(i < waveJointArray.Length) {
			waveJointArray[i] = new WaveJoint();
			waveJointArray[i].delay = delay; 
			waveJointArray[i].move = true;
			waveJointArray[i].mode = mode;
			waveJointArray[i].speed = waveSpeed[waveJointArray[i].mode*5+waveJointArray[i].index];
			if(i < end)
				delay--;
			if(delay < 0)
				delay = 0;
			++i;
		}
	}
}
