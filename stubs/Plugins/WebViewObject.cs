// Stand-in for the unity-webview plug-in: there is no web view here; the page's address is logged,
// and the page never loads, so none of the callbacks is called.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	string url;
	bool visible;

	public void Init(Action<string> cb = null, bool transparent = false, string ua = "", Action<string> err = null, Action<string> ld = null, bool enableWKWebView = false) { }
	public void LoadURL(string url) { this.url = url; Debug.Log("WebView " + url); }
	public void SetMargins(int left, int top, int right, int bottom) { }
	public void SetVisibility(bool v) { visible = v; }
	public bool GetVisibility() { return visible; }
	public bool CanGoBack() { return false; }
	public bool CanGoForward() { return false; }
	public void GoBack() { }
	public void GoForward() { }
	public void EvaluateJS(string js) { }
}
