// Stand-in for the Facebook SDK (FB, FBResult): no Facebook account is reachable here, so the SDK
// initialises but a login never succeeds by itself; the callback hears that it failed.
using System;

namespace Facebook
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate(FBResult result);
}

public class FBResult
{
	public string Text { get; private set; }
	public string Error { get; private set; }
	public FBResult(string text, string error) { Text = text; Error = error; }
}

public static class FB
{
	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; } = "";
	public static void Init(Facebook.InitDelegate onInitComplete, Facebook.HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		IsInitialized = true;
		if (onInitComplete != null) onInitComplete();
	}
	public static void ActivateApp() { }
	public static void Login(string scope = "", Facebook.FacebookDelegate callback = null)
	{
		IsLoggedIn = false;
		if (callback != null) callback(new FBResult("", "no Facebook account can be reached"));
	}
	public static void Logout() { IsLoggedIn = false; UserId = ""; }
}
