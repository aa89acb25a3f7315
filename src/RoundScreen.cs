/*
 * Sets up the round intro screen from the current spot and round, and raises Global.powerMax
 * before the heat. Its tap handler goes on to MatchUps.
 */
using UnityEngine;

public class RoundScreen : MonoBehaviour
{
		private UITexture tex;
		public Texture2D[] bgTexture;
		private GameObject activeObj;

		// Use this for initialization
		void Start ()
		{
				tex = GetComponent<UITexture> ();

				tex.mainTexture = bgTexture [Global.spotNo];

				GameObject roundFrame = GameObject.Find ("roundframe/round");
				roundFrame.GetComponent<UILabel>().text = Global.roundName[Global.roundNo];

			
				GameObject infoFrame = GameObject.Find ("infobg/Label");
				infoFrame.GetComponent<UILabel>().text = Global.tournaments [Global.spotNo]+"  --  "+Global.areaInfo[Global.spotNo];
				SoundManager.Instance.PlayBGM (5);

				SurfersManager.Instance.tex = null;

				// Multiplies by 1.5 and caps at 1.0. For example, 0.4 becomes 0.6, while 0.8
				// becomes 1.2 and is clamped to 1.0.
				Global.powerMax *= 1.5f;
				if (Global.powerMax > 1.0f)
						Global.powerMax = 1.0f;

		}
	

		void Update ()
		{
				
		}

		public void onScreen ()
		{
				if (LevelLoadFade.Fading)
						return;

				SoundManager.Instance.PlaySE (SoundManager.SE_NO.DECIDE);
				LevelLoadFade.FadeAndLoadLevel ("MatchUps", 0.3f, 0.3f, Color.black);
		}

}
