using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sends attribution events through the Asat Android connector over JNI. Track, Event, DeleteDevice
/// and getUserId return early on platforms other than Android and iPhone.
/// </summary>
public class AsatPlugin : MonoBehaviour
{
	// deprecated, iAd is now forced
	[Obsolete("Deprecated")]
	public static bool iOSiAd = false;
	/// <summary>
	/// Picks the "sandbox" or "production" environment that is set before every call.
	/// </summary>
	public static bool sandbox = false;
	public static string iOSAccessCode = "YOUR_ACCESS_CODE";

	/*
	 *  
	 *  Static functions
	 *  
	*/
	
	/// <summary>
	/// send track event to Asat
	/// </summary>
	public static void Track ()
	{
		if (!IsSupportPlatform ()) {
			return;
		}
		_Track();
	}

	/// <summary>
	/// send event with price to Asat
	/// </summary>
	/// <param name="eventKey">Event identifier key.</param>
	/// <param name="eventCurrencyCode">Event currency code. If you set null or empty string, it doesn't be recorded.</param>
	/// <param name="eventPrice">Event price. If you set negative or zero, it doesn't be recorded.</param>
	/// <param name="numberOfTimes">Number of times.</param>
	public static void EventWithPrice (string eventKey, string eventCurrencyCode, double eventPrice, int numberOfTimes)
	{
		EventWithPrice(eventKey, eventCurrencyCode, eventPrice, numberOfTimes, null);
	}

	/// <summary>
	/// send event with price to Asat
	/// </summary>
	/// <param name="eventKey">Event identifier key.</param>
	/// <param name="eventCurrencyCode">Event currency code. If you set null or empty string, it doesn't be recorded.</param>
	/// <param name="eventPrice">Event price.</param>
	/// <param name="numberOfTimes">Number of times.</param>
	/// <param name="eventData">Event detail data.</param>
	public static void EventWithPrice (string eventKey, string eventCurrencyCode, double eventPrice, int numberOfTimes, Dictionary<string, string> eventData)
	{
		if (!IsSupportPlatform ()) {
			return;
		}
		_EventWithPrice(eventKey, eventCurrencyCode, eventPrice, numberOfTimes, eventData);
	}

	/// <summary>
	/// send event to Asat
	/// </summary>
	/// <param name="eventKey">Event identifier key.</param>
	/// <param name="numberOfTimes">Number of times.</param>
	public static void Event (string eventKey, int numberOfTimes)
	{
		Event (eventKey, numberOfTimes, null);
	}

	/// <summary>
	/// send event to Asat
	/// </summary>
	/// <param name="eventKey">Event identifier key.</param>
	/// <param name="numberOfTimes">Number of times.</param>
	/// <param name="eventData">Event detail data.</param>
	public static void Event (string eventKey, int numberOfTimes, Dictionary<string, string> eventData)
	{
		if (!IsSupportPlatform ()) {
			return;
		}
		_Event(eventKey, numberOfTimes, eventData);
	}

	/// <summary>
	/// delete device from Asat
	/// </summary>
	public static void DeleteDevice ()
	{
		if (!IsSupportPlatform ()) {
			return;
		}
		_AsatDeleteDevice();
	}

	/*
	 * 
	 * Private functions
	 * 
	 */
	/// <summary>
	/// send event with price to Asat for Android.
	/// </summary>
	private static void _EventWithPrice (string eventKey, string eventCurrencyCode, double eventPrice, int numberOfTimes, Dictionary<string, string> eventData) {
		// A null eventData sends a null map. Otherwise each entry is copied into a
		// java.util.HashMap as String key and value through raw JNI put calls.
		var connector = getConnector ();
		AndroidJavaObject eventDataMap = null;
		if (eventData != null) {
			eventDataMap = new AndroidJavaObject("java.util.HashMap");
			IntPtr putMethod = AndroidJNIHelper.GetMethodID(eventDataMap.GetRawClass(), "put");
			object[] vargs = new object[2];
			foreach (var entry in eventData) {
				vargs[0] = new AndroidJavaObject("java.lang.String", entry.Key);
				vargs[1] = new AndroidJavaObject("java.lang.String", entry.Value);
				AndroidJNI.CallObjectMethod(eventDataMap.GetRawObject(), putMethod, AndroidJNIHelper.CreateJNIArgArray(vargs));
			}
		}
		// The argument order must match the connector's eventOnUiThread. The price variant adds
		// the currency code and price.
		connector.CallStatic ("eventOnUiThread", GetActivity (), eventKey, eventCurrencyCode, eventPrice, numberOfTimes, eventDataMap);
	}

	/// <summary>
	/// send event to Asat for Android.
	/// </summary>
	private static void _Event (string eventKey, int numberOfTimes, Dictionary<string, string> eventData) {
		var connector = getConnector ();
		AndroidJavaObject eventDataMap = null;
		if (eventData != null) {
			eventDataMap = new AndroidJavaObject("java.util.HashMap");
			IntPtr putMethod = AndroidJNIHelper.GetMethodID(eventDataMap.GetRawClass(), "put");
			object[] vargs = new object[2];
			foreach (var entry in eventData) {
				vargs[0] = new AndroidJavaObject("java.lang.String", entry.Key);
				vargs[1] = new AndroidJavaObject("java.lang.String", entry.Value);
				AndroidJNI.CallObjectMethod(eventDataMap.GetRawObject(), putMethod, AndroidJNIHelper.CreateJNIArgArray(vargs));
			}
		}
		connector.CallStatic ("eventOnUiThread", GetActivity (), eventKey, numberOfTimes, eventDataMap);
	}

	/// <summary>
	/// delete device from Asat for Android.
	/// </summary>
	private static void _AsatDeleteDevice ()
	{
		var connector = getConnector ();
		connector.CallStatic("deleteDeviceOnUiThread", GetActivity ());
	}

	private static AndroidJavaClass getConnector ()
	{
		// Every call builds a new connector and sets the environment first, so a change to sandbox
		// applies to the next call.
		var connector = new AndroidJavaClass ("jp.adinnovation.asat.sdk.AsatConnector");
		connector.CallStatic ("setEnvironment", GetActivity (), AsatPlugin.sandbox ? "sandbox" : "production");
		return connector;
	}
	
	/// <summary>
	/// send track event to Asat.
	/// </summary>
	private static void _Track(){
		if (!IsSupportPlatform ()) {
			return;
		}
		var connector = getConnector ();
		connector.CallStatic ("trackOnUiThread", GetActivity ());
	}
	
	/// <summary>
	/// get current user id from Asat for Android.
	/// </summary>
	private static string _AsatUserId ()
	{
		var connector = getConnector ();
		return connector.CallStatic<string>("getUserId", GetActivity ());
	}

	private static bool IsSupportPlatform() {
		return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}

	public static string getUserId ()
	{
		if (!IsSupportPlatform ()) {
			// Returns null on platforms other than Android and iPhone.
			return null;
		}
		return _AsatUserId();
	}

	private static AndroidJavaObject GetActivity ()
	{
		// The current activity is read from UnityPlayer on every call.
		var unityPlayerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		var activity = unityPlayerClass.GetStatic<AndroidJavaObject> ("currentActivity");
		return activity;
	}
}
