using System.Collections;
using UnityEngine;

/// <summary>
/// Shows an image downloaded from a URL in the UITexture on the same object, at a given size.
/// </summary>
public class DownloadSprite : MonoBehaviour
{
	UITexture _texture;

	/// <summary>
	/// Starts the download; the texture changes when it arrives, and a failed download leaves the
	/// previous image.
	/// </summary>
	public void SetTexture(string url, Vector2 size)
	{
		if (string.IsNullOrEmpty(url))
			return;

		if (_texture == null)
			_texture = GetComponent<UITexture>();

		StopAllCoroutines();
		StartCoroutine(Download(url, size));
	}

	IEnumerator Download(string url, Vector2 size)
	{
		WWW www = new WWW(url);
		yield return www;

		if (string.IsNullOrEmpty(www.error) && _texture != null)
		{
			_texture.mainTexture = www.texture;
			_texture.width = (int)size.x;
			_texture.height = (int)size.y;
		}
		www.Dispose();
	}
}
