using UnityEngine;
using System.Collections;

public class LevelLoadFade : MonoBehaviour
{
	private Texture2D _fadeTexture;
	private Rect _rect;
	private	Color	_color;

	private string m_LevelName = string.Empty;
	private int m_LevelIndex;
	private bool m_Fading;
	
	// You should simply call these two methods to use level fader.
	// Once fading finished, fader automatically destroys itself.
	// Basically i made this for usage in splash screens,
	// but you can use it any place you want.
	
	// Fade and load by string index of level
	public static void FadeAndLoadLevel(string aLevelName, float aFadeOutTime, float aFadeInTime, Color aColor)
	{
		if (Fading)
			return;
		
		aColor.a = 1;
		var tex = new Texture2D(1, 1);
		tex.SetPixel(0, 0, aColor);
		tex.Apply();
		DontDestroyOnLoad(tex);
		
		Instance.m_LevelName = aLevelName;
		Instance.StartFade(aFadeOutTime, aFadeInTime, aColor, tex);
	}
	
	// Fade and load by int index of level
	public static void FadeAndLoadLevel(int aLevelIndex, float aFadeOutTime, float aFadeInTime, Color aColor)
	{
		if (Fading)
			return;
		
		aColor.a = 1;
		var tex = new Texture2D(1, 1);
		tex.SetPixel(0, 0, aColor);
		tex.Apply();
		
		Instance.m_LevelName = string.Empty;
		Instance.m_LevelIndex = aLevelIndex;
		Instance.StartFade(aFadeOutTime, aFadeInTime, aColor, tex);
	}
	
	// Checks if current level in progress
	public static bool Fading
	{
		get { return Instance.m_Fading; }
	}


	private void StartFade(float aFadeOutTime, float aFadeInTime, Color aColor, Texture2D aFadeTexture)
	{
		m_Fading = true;
		
		StartCoroutine(DoFade(aFadeOutTime, aFadeInTime, aFadeTexture,aColor));
	}
	
	private void Awake()
	{
		DontDestroyOnLoad(this);
		m_Instance = this;

		_rect = new Rect(0, 0, Screen.width, Screen.height);
		_fadeTexture = null;

	}

	// ---------------------------------------------------------
	
	private void OnGUI()
	{
		if (m_Instance._fadeTexture != null) {
			GUI.depth = -100;
			GUI.color = _color;
			GUI.DrawTexture(_rect, _fadeTexture);
		}
	}


	private void AutoResize(int screenWidth, int screenHeight)
	{
		Vector2 resizeRatio = new Vector2((float)Screen.width / screenWidth, (float)Screen.height / screenHeight);
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(resizeRatio.y, resizeRatio.y, 1));
	}
	
	private IEnumerator DoFade(float fadeOutTime, float fadeInTime,	Texture2D fadeTexture, Color color)
	{
		transform.position = Vector3.zero;
		DontDestroyOnLoad(this);
		
		_color = color;
		_color.a = 0;
		_fadeTexture = fadeTexture;
		
		var time = 0f;
		
		// Fade out
		while (time < fadeOutTime)
		{
			time += Time.deltaTime;
			_color.a = Mathf.InverseLerp(0, 1, time / fadeOutTime);
			yield return new WaitForEndOfFrame();
		}
		
		_color.a = 1;
		yield return new WaitForEndOfFrame();
		
		// Load level
		if (m_LevelName != string.Empty)
			Application.LoadLevel(m_LevelName);
		else
			Application.LoadLevel(m_LevelIndex);
		
		// Release assets
		Resources.UnloadUnusedAssets();
		
		// Fade in
		time = 0;
		while (time < fadeInTime)
		{
			time += Time.deltaTime;
			_color.a = Mathf.InverseLerp(1, 0, time / fadeInTime);
			yield return new WaitForEndOfFrame();
		}
		
		
		_color.a = 0;
		yield return new WaitForEndOfFrame();
		
		
		_fadeTexture = null;
		Destroy(fadeTexture);
		Destroy(gameObject);
	}
	
	// Singleton in shorthanded version
	private static LevelLoadFade m_Instance = null;
	private static LevelLoadFade Instance
	{
		get
		{
			if (m_Instance == null) {
				m_Instance = new GameObject("LevelLoadFade").AddComponent<LevelLoadFade>();
			}
			
			return m_Instance;
		}
	}
	
	private void OnApplicationQuit()
	{
		m_Instance = null;
	}
}
