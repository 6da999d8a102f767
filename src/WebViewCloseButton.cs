/*
 * Singleton bar of web view buttons: back, forward and close go to ClientSocket, but closing while
 * the "Login" scene is loaded quits the application.
 */
using UnityEngine;

public class WebViewCloseButton : MonoBehaviour
{
	public static WebViewCloseButton Instance;
	void Awake ()
	{
		if (Instance == null) {
			Instance = this;
		} else {
			Destroy (gameObject);
		}
		gameObject.SetActive (false);
	}

	public void OnClickWebViewClose ()
	{
		if (Application.loadedLevelName.Equals ("Login")) {
			Application.Quit ();
		} else {
			ClientSocket.Instance.OnCloseWebView ();
			Hide ();
		}
	}

	public void OnClickPreView ()
	{
		ClientSocket.Instance.OnPreViewWebView ();
	}

	public void OnClickNextView ()
	{
		ClientSocket.Instance.OnNextWebView ();
	}

	public void Hide ()
	{
		gameObject.SetActive (false);
	}
}
