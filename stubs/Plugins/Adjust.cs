// Stand-in for the Adjust SDK (attribution and event tracking): events are only written to the log.
using UnityEngine;

namespace com.adjust.sdk
{
	public class AdjustEvent
	{
		public string eventToken { get; private set; }
		public AdjustEvent(string eventToken) { this.eventToken = eventToken; }
		public void setRevenue(double amount, string currency) { }
		public void setTransactionId(string id) { }
		public void addCallbackParameter(string key, string value) { }
	}

	public static class Adjust
	{
		public static void trackEvent(AdjustEvent e) { Debug.Log("Adjust event " + e.eventToken); }
	}
}
