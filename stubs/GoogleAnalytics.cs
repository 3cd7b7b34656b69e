// Stand-in for the analytics client: prints each event hit instead of sending it.
public static class GoogleAnalytics {
	public static class Client {
		public static void SendEventHit(string category, string action, string label, long value) {
			UnityEngine.Debug.Log("[analytics] " + GoogleAnalyticsHitType.EVENT + " " + category + " / " + action + " / " + label + " / " + value);
		}
	}
}
