using UnityEngine;

/// <summary>
/// Game-wide state shared by the scripts. The tables are in spot order: 0 Snapper Rocks,
/// 1 Teahupoo, 2 Jeffreys Bay, 3 Lower Trestles, 4 Pipeline.
/// </summary>
public static class Global {
	// 0 world tour, 1 score attack, 2 free ride, 3 recorded run
	public static int GameMode;
	public static int spotNo;
	// 0..3 heat rounds, 4 = final won
	public static int roundNo;
	public static int years;
	public static int saveSlotNo;
	// practice waves left before the heat
	public static int practice;
	public static int showPractice;
	public static int lowLevel;
	public static int freeLeft;
	public static int paidLeft;
	public static int boardLeft;
	public static float boardDamage;
	public static bool brokeLastTime;
	public static float powerMax = 1f;
	public static bool mirror;
	public static bool cheatMirror;
	public static bool cheatNoGameOver;
	public static bool cheatUnlock;
	// first load of a spot scene for this heat
	public static bool firstCall;

	public static string[] roundName = {"ROUND 1", "QUARTERFINALS", "SEMIFINALS", "FINAL"};
	public static string[] tournaments = {"SNAPPER ROCKS PRO", "TEAHUPOO PRO", "JEFFREYS BAY PRO", "LOWER TRESTLES PRO", "PIPELINE PRO"};
	public static string[] areaInfo = {"GOLD COAST, AUSTRALIA", "TAHITI, FRENCH POLYNESIA", "EASTERN CAPE, SOUTH AFRICA", "SAN CLEMENTE, USA", "OAHU, HAWAII"};
	public static string[] scenes = {"Snapper", "Teahupoo", "Jbay", "Trestles", "Pipeline"};
}
