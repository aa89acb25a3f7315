// Stand-in for the in-app billing service. It answers unpaid: init makes it ready, no product
// has a price, and every purchase is refused and adds nothing.
using UnityEngine;

public static class Billing
{
	public static bool isInited;
	public static bool purchasing;

	public static void init() { isInited = true; }

	public static string GetPrice(string productId) { return ""; }

	public static void purchase(string productId) { Debug.Log("Billing: purchase of " + productId + " refused (no billing service here)"); }
}
