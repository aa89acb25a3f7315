// Stand-in for the in-game debug console: only its open flag.
public static class DebugConsole
{
	public static bool IsOpen { get; set; }
}
