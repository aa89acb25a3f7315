/*
 * Keeps one persistent audio object with a looping BGM source and one AudioSource per SE clip, so
 * SE index n always plays on channel n. Update applies the shared SoundVolume to every source each
 * frame, so the other methods only change settings or a channel's own vol.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour
{
		protected static	SoundManager instance = null;
		public SoundVolume volume = new SoundVolume ();
		private AudioSource	BGMsource;
		/// <summary>
		/// SFX is a struct, so every change goes through the array element; a copy held in a local
		/// would not alter the channel.
		/// </summary>
		private SFX[]		SEsources;
		public AudioClip[]	BGM;
		public AudioClip[]	SE;
		private int		currentBGM;
		private bool	bgmFadeOut = false;
		private float	bgmFadeVol;
	
		static public SoundManager Instance {
				get {
						if (instance == null) {
								instance = (SoundManager)FindObjectOfType (typeof(SoundManager));
					
								if (instance == null) {
										Debug.LogError ("SoundManager Instance Error");
								}
						}
				
						return instance;
				}
		}
	
		void Awake ()
		{

				// A copy loaded with a later scene finds two tagged objects and destroys itself
				// before creating any sources.
				GameObject[] objs = GameObject.FindGameObjectsWithTag ("SoundManager");
				if (objs.Length > 1) {
						Destroy (this.gameObject);
						return;
				}

				DontDestroyOnLoad (this.gameObject);
		
				BGMsource = gameObject.AddComponent<AudioSource> ();
				BGMsource.loop = true;
				SEsources = new SFX[SE.Length];
				for (int i = 0; i < SEsources.Length; i++) {
						SEsources [i].source = gameObject.AddComponent<AudioSource> ();
						SEsources [i].vol = 1.0f;
				}
		}
	
		void Update ()
		{
				BGMsource.mute = volume.Mute;
				for (int i = 0; i < SEsources.Length; i++) {
						SEsources [i].source.mute = volume.Mute;
				}
				// While a fade runs, the coroutine owns BGM volume; the flag stays set until the
				// next PlayBGM.
				if (!bgmFadeOut) {
						BGMsource.volume = volume.BGM;
				}
				// Channel volume is master SE times the channel's vol, e.g. 0.5 × 0.8 = 0.4.
				for (int i = 0; i < SEsources.Length; i++) {
						if (SEsources [i].source.isPlaying) {
								SEsources [i].source.volume = volume.SE * SEsources [i].vol;
						}
				}
		}

		public void PlayBGM (int index)
		{
				// Out-of-range indices and the clip already loaded are ignored.
				if (0 > index || BGM.Length <= index) {
						return;
				}
		
				// 同じならば再生しない.
				if (BGMsource.clip == BGM [index]) {
						return;
				}
		
				currentBGM = index;
				// A running fade is stopped first, or it would keep lowering the new track's
				// volume.
				StopCoroutine ("FadeOut");
				StopBGM ();
				bgmFadeOut = false;
				BGMsource.clip = BGM [index];
				BGMsource.Play ();
		}
		
		public void PauseBGM (bool pause)
		{
				// Pausing records which SE channels were playing so resuming restarts only those.
				if (pause) {
						BGMsource.Pause ();
						for (int i = 0; i < SEsources.Length; i++) {
								if (SEsources [i].source.isPlaying) {
										SEsources [i].pause = true;
										SEsources [i].source.Pause ();
								}
						}
				} else {
						if (!BGMsource.isPlaying)
								BGMsource.Play ();
						
						for (int i = 0; i < SEsources.Length; i++) {
								if (SEsources [i].pause) {
										SEsources [i].pause = false;
										SEsources [i].source.Play ();
								}
						}
				}
		}
		
		// BGM停止
		public void StopBGM ()
		{
				Debug.Log ("StopBGM");
				BGMsource.Stop ();
				BGMsource.clip = null;
		}
		public void StopBGM (int index)
		{
				if (currentBGM == index) {
						StopBGM ();
				}
		}
		public void FadeOutBGM (float duration)
		{
				Debug.Log ("FadeOutBGM");
				bgmFadeOut = true;
				StartCoroutine ("FadeOut", duration);
		}

		/// <summary>
		/// Lerps the source from the BGM setting to 0, half at the midpoint, then stops only the
		/// track it started on.
		/// </summary>
		IEnumerator FadeOut (float duration)
		{
				float currentTime = 0.0f;
				float firstVol = volume.BGM;
				int fadeBGM = currentBGM; // ロック用.

				while (duration > currentTime) {
						BGMsource.volume = Mathf.Lerp (firstVol, 0.0f, currentTime / duration);
						yield return new WaitForEndOfFrame ();
						currentTime += Time.deltaTime;
				}
		
				StopBGM (fadeBGM);
		}
		// SE再生.
		// duration...フェードイン時間.
		// Delay...遅延時間(SEはずれ防止/同じSEはここで止まる.)
		public void PlaySE (int index, float vol = 1.0f, bool loop = false, float duration = 0f, float delay = 0f)
		{
				// A channel already playing ignores the call, so the same SE never overlaps
				// itself.
				if (0 > index || SE.Length <= index || SEsources.Length <= index) {
						return;
				}
		
				if (SEsources [index].source.isPlaying) {
						return;
				}
		
				SEsources [index].source.clip = SE [index];
				SEsources [index].source.mute = false;
				// With a fade, vol starts at 0 and FadeSE ramps it; Update turns it into the
				// source volume.
				if (duration == 0) {
						SEsources [index].vol = vol;
						SEsources [index].source.volume = volume.SE * vol;
				} else {
						SEsources [index].vol = 0.0f;
						object[] p = { index, duration, vol };
						StartCoroutine ("FadeSE", p);
				}
				SEsources [index].source.loop = loop;
				// Only immediate play gets a random pitch of 0.9 to 1.1; delayed play keeps the
				// channel's last pitch.
				if (delay == 0.0f) {
						SEsources [index].source.Play ();
			
						// 音高をずらす.
						SEsources [index].source.pitch = 1.0f + Random.Range (-0.1f, 0.1f);
				} else {
						SEsources [index].source.PlayDelayed (delay);
				}
		}

		/// <summary>
		/// Arguments arrive in one object array because StartCoroutine by name passes one value; a
		/// target of 0 stops the channel afterwards.
		/// </summary>
		IEnumerator FadeSE (object[] parameters)
		{
				int index = (int)parameters [0];
				float duration = (float)parameters [1];
				float targetVol = (float)parameters [2];
				float currentTime = 0.0f;
				float firstVol = SEsources [index].vol;
		
				while (duration > currentTime) {
						SEsources [index].vol = Mathf.Lerp (firstVol, targetVol, currentTime / duration);
						yield return new WaitForEndOfFrame ();
						currentTime += Time.deltaTime;
				}
		
				if (targetVol == 0) {
						StopSE (index);
				}
		}
	
		//SE停止.
		public void StopSE (int index)
		{
				// Only a playing channel is reset; vol returns to 1 for the next PlaySE.
				if (SEsources [index].source.isPlaying) {
						SEsources [index].source.Stop ();
						SEsources [index].source.clip = null;
						SEsources [index].vol = 1.0f;
				}
		}
		// SE音量調整.
		public void SetSEVol (int index, float vol, float duration = 1.0f)
		{
				// Fades a playing channel from its current vol; a target of 0 stops it afterwards.
				if (SEsources [index].source.isPlaying) {
						object[] p = { index, duration, vol };
						StartCoroutine ("FadeSE", p);
				}
		}
		void OnApplicationQuit ()
		{
				instance = null;
		}

		// SE indices named by the scripts.
		public static class SE_NO
		{
				public const int WAVE_IN = 2;
				public const int SWELL = 3;
				public const int DECIDE = 7;
				public const int CANCEL = 8;
		}

		public enum SeID
		{
				Footstep1 = 6,
				Footstep2,
				Footstep3
		}
}

// One SE channel: its source, its volume relative to volume.SE, and whether a pause stopped it.
public struct SFX
{
		public AudioSource source;
		public float vol;
		public bool pause;
}

[System.Serializable]
public class SoundVolume {
		public float	BGM = 1.0f;
		public float	Voice = 1.0f;
		public float	SE = 1.0f;
		public bool		Mute = false;
		public bool		FadeOut = false;
		public void Init ()
		{
				BGM = 1.0f;
				Voice = 1.0f;
				SE = 1.0f;
				Mute = false;
				FadeOut = false;
		}
}
