// Stand-in for the Everyplay gameplay recorder: it records nothing and only keeps its
// recording and paused state.
public class Everyplay
{
	static bool recording, paused;

	public static bool IsRecording() { return recording; }
	public static bool IsPaused() { return paused; }
	public static void StartRecording() { recording = true; paused = false; }
	public static void StopRecording() { recording = paused = false; }
	public static void PauseRecording() { paused = recording; }
	public static void ResumeRecording() { paused = false; }
	public static void SetMetadata(string key, object value) { }
}
