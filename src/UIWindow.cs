using UnityEngine;

/// <summary>
/// Base of a window that shows and hides its whole object.
/// </summary>
public class UIWindow : MonoBehaviour
{
	public virtual void Show()
	{
		gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}
}
