/*
 * Represents one blocked user in the block list. Start puts the localized text on the unblock
 * button, and Setup stores the user name and drag camera. Clicking the button removes that user
 * from ChattingUI's local block list.
 */
using UnityEngine;

public class CommonInfoBlockChatSlot : MonoBehaviour 
{
	// UI 값 참조
	private string _userName = string.Empty;
	public UILabel _lblUserName = null;
	public UIDragCamera _dragCameara = null;
	public UILabel _txtBtnUnBlock = null;


	#region Unity_func

	// Use this for initialization
	void Start () 
	{
		string language = InGameMessageTable.GetPropertyFromLanguage("Release");
		if(!string.IsNullOrEmpty(language) &&
			_txtBtnUnBlock != null)
			_txtBtnUnBlock.text = language;

	}

	#endregion

	/// <summary>
	/// 카메라를 참조
	/// </summary>
	/// <param name="userName">User name.</param>
	/// <param name="dragCamera">Drag camera.</param>
	public void Setup(string userName, UIDraggableCamera dragCamera)
	{
		// Nothing is stored unless both a name and a camera are given, so otherwise the slot keeps
		// its earlier values.
		if(!string.IsNullOrEmpty(userName) &&
			dragCamera != null)
		{
			_userName = userName;

			if(_lblUserName != null)
				_lblUserName.text = userName;

			if(_dragCameara != null)
				_dragCameara.draggableCamera = dragCamera;
		}
	}


	public void OnClickRemoveBlockChatUser()
	{
		if(!string.IsNullOrEmpty(_userName) &&
			ChattingUI.Instance != null)
		{
			// 로컬 차단에 지우는 작업
			if(ChattingUI.Instance.RemoveBlockChatUSer(_userName))
			{
				// 현재 오브잭트를 끈다
				gameObject.SetActive(false);
				// Hiding the row leaves a gap, so the block table is told to lay out its rows
				// again; when the removal fails, the info window closes instead.
				CommonInfoUI.Instance._s5ObjChatBlockTableRoot.repositionNow = true;
			}
			else
			{
				CommonInfoUI.Instance.OnClickInfoClose();
			}
		}
	}
}
