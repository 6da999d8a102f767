/*
 * Fills one chat line made of several labels, one per MsgType, for three kinds of entry: a system
 * message, a user's chat message, or a notice that a user got a hero or item at some place. Each
 * Setup first hides every label with ClearMsg. It then activates and fills only the labels it
 * needs, sizes the click colliders to the name labels and asks the table to lay them out. A
 * coroutine then waits for the end of the frame and aligns the user name's height with the chat
 * message label. The raw user id and name kept by Setup are what OnClickUserName later uses to
 * open that user's info.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class ChattingUISlot : MonoBehaviour
{
	/// <summary>
	/// Values double as indices into _msgTypes, so the label array must follow this order:
	/// kSystemMsg is 0, kUserName is 1, and so on through kChatMsg at 7, while KMaxItem (8) equals
	/// the number of real entries.
	/// </summary>
	public enum MsgType
	{
		kUnknown = -1,
		kSystemMsg,
		kUserName,
		kUsernameJosa,
		kItemName,
		kItemNameJosa,
		kPlaceName,
		kPlaceNameJosa,
		kChatMsg,
		KMaxItem
	}

	public UITable _MsgTable = null;
	public UILabel[] _msgTypes = null;

	public BoxCollider _userNameCollider = null;
	public BoxCollider _itemNameCollider = null;

	/// <summary>
	/// Kept unformatted, before any underline markup is added, so OnClickUserName can compare the
	/// id with the logged-in user and pass on the plain name.
	/// </summary>
	private string _userId = string.Empty;
	private string _userName = string.Empty;
	public UIDragCamera _userNameDragCamera = null;
	public UIDragCamera _itemNameDragCamera = null;

	/// <summary>
	/// Set only by the acquisition Setup, which clears both first and then fills at most one of
	/// them depending on the chat type.
	/// </summary>
	private EquipItemTableData _itemData;

	private HeroTableData _heroData;

	private void Start()
	{
	}

	/// <summary>
	/// Only deactivates the labels; their text stays until a later Setup overwrites it.
	/// </summary>
	public void ClearMsg()
	{
		GameObject obj;
		for(int i = 0; i < _msgTypes.Length; i++)
		{
			obj = _msgTypes[i].gameObject;
			if(obj != null &&
			   obj.activeSelf)
				obj.SetActive(false);
		}
	}

	/// <summary>
	/// Runs after the frame ends so the table's reposition and the labels' new sizes have taken
	/// effect before positions are read. It then moves the user name label to the chat message
	/// label's y so both sit on one line, and does nothing unless both labels hold text.
	/// </summary>
	IEnumerator textReposition()
	{
		yield return new WaitForEndOfFrame();
		if(!string.IsNullOrEmpty(_msgTypes[(int)MsgType.kUserName].text) &&
		   !string.IsNullOrEmpty(_msgTypes[(int)MsgType.kChatMsg].text))
		{
			Vector3 pos = _msgTypes[(int)MsgType.kUserName].transform.localPosition;
			pos.y = _msgTypes[(int)MsgType.kChatMsg].transform.localPosition.y;
			_msgTypes[(int)MsgType.kUserName].transform.localPosition = pos;
		}
	}

	public void Setup(string msg)
	{
		ClearMsg();

		if(!string.IsNullOrEmpty(msg))
		{
			UILabel label = _msgTypes[(int)MsgType.kSystemMsg];
			label.gameObject.SetActive(true);
			label.text = msg;
			_MsgTable.Reposition(); // 위치가 밀리지 않게 한다
			if(gameObject.activeInHierarchy)
			{
				// Stopping by name first keeps only one alignment pass pending when Setup runs
				// several times in a frame; starting a coroutine needs the object to be active in
				// the hierarchy, hence the check above.
				StopCoroutine("textReposition");
				StartCoroutine("textReposition");
			}
		}
	}

	public void Setup(string userId, string userName, string msg, UIDraggableCamera camera)
	{
		ClearMsg();

		_userId = userId;
		_userName = userName;
		// Other users' names are wrapped in NGUI underline markup to show they can be clicked,
		// while the local user's own name stays plain, matching OnClickUserName, which ignores it.
		if(!userId.Equals(ClientSocket.Instance._loginResult.userID))
			userName = string.Format("[u]{0}[/u]", userName);

		_userNameDragCamera.draggableCamera = camera;


		// With an empty msg every label stays hidden, yet the id, name and camera above are
		// already stored.
		if(!string.IsNullOrEmpty(msg))
		{
			// username
			UILabel label = _msgTypes[(int)MsgType.kUserName];
			label.gameObject.SetActive(true);
			label.text = userName;
			// Matching the collider to the label's drawn size keeps the click area the same as the
			// visible name.
			_userNameCollider.size = label.localSize;

			// msg
			UILabel msgLabel = _msgTypes[(int)MsgType.kChatMsg];
			msgLabel.gameObject.SetActive(true);
			// For example, a msg of "hi" shows as " : hi" right after the name.
			msgLabel.text = string.Format(" : {0}", msg);

			if(gameObject.activeSelf)
			{
				_MsgTable.Reposition(); // 위치가 밀리지 않게 한다
				if(gameObject.activeInHierarchy)
				{
					StopCoroutine("textReposition");
					StartCoroutine("textReposition");
				}
			}
		}
	}

	public void Setup(string userId, string userName, ChattingUI.ChatType type, BaseProperty data, string productLocation, UIDraggableCamera camera)
	{
		ClearMsg();

		_userId = userId;
		_userName = userName;
		if(!userId.Equals(ClientSocket.Instance._loginResult.userID))
			userName = string.Format("[u]{0}[/u]", userName);

		_userNameDragCamera.draggableCamera = camera;
		_itemNameDragCamera.draggableCamera = camera;

		int grade = 0;
		string itemName = string.Empty;
		_heroData = null;
		_itemData = null;

		// Hero acquisition types read the grade from HeroTableData.Grade and item types read it
		// from EquipItemTableData.Star; for any other type the grade stays 0 and the item name
		// stays empty.
		if(type == ChattingUI.ChatType.kGetAdvHero ||
		   type == ChattingUI.ChatType.kGetDrawHero ||
		   type == ChattingUI.ChatType.kGetMixHero ||
		   type == ChattingUI.ChatType.kGetEvolHero)
		{
			_heroData = data as HeroTableData;
			grade = _heroData.Grade;
			itemName = _heroData.name;
		}
		else if(type == ChattingUI.ChatType.kGetAdvItem ||
				type == ChattingUI.ChatType.kGetDrawItem ||
				type == ChattingUI.ChatType.kGetMixItem)
		{
			_itemData = data as EquipItemTableData;
			grade = _itemData.Star;
			itemName = _itemData.name;
		}

		switch(Application.systemLanguage)
		{
		case SystemLanguage.Korean: // 한글로 시스템이 설치 되었을때 (한글로 제대로 출력 한다)
		{
			int index = (int)MsgType.kUserName;
			// Renames the label object to its index followed by the enum name, for example
			// "1kUserName" here.
			_msgTypes[index].name = index + ((MsgType)index).ToString();
			_msgTypes[index].gameObject.SetActive(true);
			_msgTypes[index].text = userName;
			_userNameCollider.size = _msgTypes[index].localSize;

			index = (int)MsgType.kUsernameJosa;
			_msgTypes[index].name = index + ((MsgType)index).ToString();
			_msgTypes[index].gameObject.SetActive(true);
			// The color property is a format string with a {0} slot, which wraps the particle text
			// taken from the message table.
			_msgTypes[index].text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_valueChattingSlotNormalColor"), InGameMessageTable.GetPropertyFromLanguage("KoreanJosa_user"));

			index = (int)MsgType.kItemName;
			_msgTypes[index].name = index + ((MsgType)index).ToString();
			_msgTypes[index].gameObject.SetActive(true);
			_msgTypes[index].text = string.Format(" [u]{0}[/u]", ChattingUI.Instance.GetColorName(grade, itemName));
			_itemNameCollider.size = _msgTypes[index].localSize;

			index = (int)MsgType.kItemNameJosa;
			_msgTypes[index].name = index + ((MsgType)index).ToString();
			_msgTypes[index].gameObject.SetActive(true);
			// GetJosa chooses the particle that fits this item name; the place label below does
			// the same for the place name.
			_msgTypes[index].text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_valueChattingSlotNormalColor"), ChattingUI.Instance.GetJosa(itemName, ChattingUI.JosaType.kItem));

			index = (int)MsgType.kPlaceName;
			_msgTypes[index].name = index + ((MsgType)index).ToString();
			_msgTypes[index].gameObject.SetActive(true);
			_msgTypes[index].text = " " + productLocation;

			index = (int)MsgType.kPlaceNameJosa;
			_msgTypes[index].name = index + ((MsgType)index).ToString();
			_msgTypes[index].gameObject.SetActive(true);
			_msgTypes[index].text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_valueChattingSlotNormalColor"), ChattingUI.Instance.GetJosa(productLocation, ChattingUI.JosaType.kPlace));

			index = (int)MsgType.kChatMsg;
			_msgTypes[index].name = index + ((MsgType)index).ToString();
			_msgTypes[index].gameObject.SetActive(true);
			_msgTypes[index].text = " " + string.Format(InGameMessageTable.GetPropertyFromLanguage("_valueChattingSlotNormalColor"), InGameMessageTable.GetPropertyFromLanguage("_valueChattingGet"));
		}
		break;

			
		// Other languages use the same labels but hide the three particle labels, so the name,
		// item and place run straight into the closing text.
		default: // 다른 언어로 시스템이 설치 되었을때
		{
			int index = (int)MsgType.kUserName;
			_msgTypes[index].name = index + ((MsgType)index).ToString();
			_msgTypes[index].gameObject.SetActive(true);
			_msgTypes[index].text = userName;
			_userNameCollider.size = _msgTypes[index].localSize;

			index = (int)MsgType.kUsernameJosa;
			_msgTypes[index].gameObject.SetActive(false);
			// 일본어의 경우 조사를 배치 하지 않는다

			index = (int)MsgType.kItemName;
			_msgTypes[index].name = index + ((MsgType)index).ToString();
			_msgTypes[index].gameObject.SetActive(true);
			_msgTypes[index].text = string.Format(" [u]{0}[/u]", ChattingUI.Instance.GetColorName(grade, itemName));
			_itemNameCollider.size = _msgTypes[index].localSize;

			index = (int)MsgType.kItemNameJosa;
			_msgTypes[index].gameObject.SetActive(false);
			// 일본어의 경우 조사를 배치 하지 않는다

			index = (int)MsgType.kPlaceName;
			_msgTypes[index].name = index + ((MsgType)index).ToString();
			_msgTypes[index].gameObject.SetActive(true);
			_msgTypes[index].text = " " + productLocation;
			
			index = (int)MsgType.kPlaceNameJosa;
			_msgTypes[index].gameObject.SetActive(false);
			// 일본어의 경우 조사를 배치 하지 않는다

			index = (int)MsgType.kChatMsg;
			_msgTypes[index].name = index + ((MsgType)index).ToString();
			_msgTypes[index].gameObject.SetActive(true);
			_msgTypes[index].text = " " + string.Format(InGameMessageTable.GetPropertyFromLanguage("_valueChattingSlotNormalColor"), InGameMessageTable.GetPropertyFromLanguage("_valueChattingGet"));
		}
		break;
		}

		// The final layout step runs only when this object is itself active, and the coroutine
		// runs only when the object is active in the whole hierarchy.
		if(gameObject.activeSelf)
		{
			_MsgTable.Reposition(); // 위치가 밀리지 않게 한다

			if(gameObject.activeInHierarchy)
			{
				StopCoroutine("textReposition");
				StartCoroutine("textReposition");
			}
		}
	}

	/// <summary>
	/// Opens the info window for the user on this line, but only in the two lobby scenes and only
	/// when both UI singletons exist. It never does so for the local user or when no id or name is
	/// stored.
	/// </summary>
	public void OnClickUserName()
	{
		// UI 프레임웍으로 작업 되고 있지 않은 씬에서는 사용하지 않는다
		if(Application.loadedLevelName == "castle_lobby" ||
		   Application.loadedLevelName == "main_lobby_01")
		{
			if(SomeoneUI.Instance != null &&
				CommonInfoUI.Instance != null &&
				!string.IsNullOrEmpty(_userName) &&
				!string.IsNullOrEmpty(_userId) &&
				!_userId.Equals(ClientSocket.Instance._loginResult.userID))
			{
				CommonInfoUI.Instance.Show(CommonInfoUI.StageTypeEnum.kUserInfo, _userId, _userName);
			}


		}
	}

	public void OnClickItemName()
	{
	}


}
