/*
 * Registers itself as the static Instance, starts hidden, and shows or hides its object on
 * request.
 */
using UnityEngine;


public class ClickLockPanel : MonoBehaviour
{
	public static ClickLockPanel Instance = null;


	private void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);
	}


	public void Show()
	{
		gameObject.SetActive(true);
	}


	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
