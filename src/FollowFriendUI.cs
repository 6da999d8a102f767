/*
 * Runs the friend search panel, which has two lists read from UserInfo.Instance: recommended or
 * found users, and incoming friend requests. Show requests both lists from the server and resets
 * the two viewports. The public Update...UI methods rebuild a list only while the panel is active.
 * Each list keeps a pool of slot objects that only grows: existing slots are reused, surplus ones
 * are hidden and missing ones are created from the prefab.
 */
using UnityEngine;

using System.Collections.Generic;

public class FollowFriendUI : MonoBehaviour {
	public static FollowFriendUI Instance;
	
	public GameObject _serchFriendSlotUIRes;
	public UIPanel _searchFriendListPanel;
	public UIDraggableCamera _serchFriendViewport;
	public UIInput _input_SearchFriend;
	
	public GameObject _answerWaitSlotUIRes;
	public UIPanel _answerWaitFriendListPanel;
	public UIDraggableCamera _answerWaitViewport;

	public UILabel _staticLabel_WaitAnserFriend;
	public UILabel _staticLabel_SearchFriend;
	public UILabel _staticLabel_Reflash_Recommand;
	public UILabel _staticLabel_RecommandTitle;

	bool _isFirstShow = true;
	
	List<SearchFriendSlotUI> _searchFriendSlotUIList = new List<SearchFriendSlotUI>();
	List<AnswerWaitFriendSlotUI> _answerWaitFriendSlotUIList = new List<AnswerWaitFriendSlotUI>();
	
	void Awake() {
		Instance = this;
	}
	
	void Localization() {
		_staticLabel_WaitAnserFriend.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_WaitAnserFriend");
		_staticLabel_SearchFriend.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_SearchFriend");
		_input_SearchFriend.value = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_SearchFriend");
		_staticLabel_Reflash_Recommand.text = InGameMessageTable.GetPropertyFromLanguage("gamefriend_recommend_reflash");
		_staticLabel_RecommandTitle.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_RecommandFriend");
		
		_input_SearchFriend.value = string.Empty;
	}
	
	public void UpdateSearchFriendListUI() {
		// While the panel is inactive the refresh is skipped; Show requests the list again when
		// the panel opens.
		if (this.gameObject.activeSelf) {
			UpdateSearchFriendList();
		}
	}

	void UpdateSearchFriendList() {
		// A null list hides every pooled slot and returns without moving the viewport.
		if (UserInfo.Instance.RecommandFriendList.find_friend_list == null){
			for (int i = 0; i < _searchFriendSlotUIList.Count; ++i) {
				_searchFriendSlotUIList[i].gameObject.SetActive(false);
			}
			return;
		}
		
		// Example: with 5 pooled slots and 3 results, slots 3 and 4 are hidden and slots 0 to 2
		// are reused.
		if (_searchFriendSlotUIList.Count > UserInfo.Instance.RecommandFriendList.find_friend_list.Length) {
			for (int i = UserInfo.Instance.RecommandFriendList.find_friend_list.Length; i < _searchFriendSlotUIList.Count; ++i) {
				_searchFriendSlotUIList[i].gameObject.SetActive(false);
			}
		}
		
		for (int i = 0; i < UserInfo.Instance.RecommandFriendList.find_friend_list.Length; ++i) {
			if (i < _searchFriendSlotUIList.Count) {
				_searchFriendSlotUIList[i].gameObject.SetActive(true);
				_searchFriendSlotUIList[i].SetInfo(UserInfo.Instance.RecommandFriendList.find_friend_list[i]);
			}
			else {
				// New slots are appended, so the slot at list position i shows entry i.
				GameObject newChild = NGUITools.AddChild(_searchFriendListPanel.gameObject, _serchFriendSlotUIRes);
				if (newChild) {
					SearchFriendSlotUI slot = newChild.GetComponent<SearchFriendSlotUI>();
					if (slot) {
						slot.SetInfo(UserInfo.Instance.RecommandFriendList.find_friend_list[i]);
						_searchFriendSlotUIList.Add(slot);
					}
				}
			}
			
			// Rows step 113 units down from y 261, so entry 2 lands at y 35.
			_searchFriendSlotUIList[i].gameObject.transform.localPosition = new Vector3(0f, 261-(i*113), 0f);
		}
		// Puts the viewport back at the same x -5000 position that Show uses.
		_serchFriendViewport.transform.localPosition = new Vector3(-5000,0,0);
	}
	
	public void UpdateWaitAnswerFriendListUI() {
		if (this.gameObject.activeSelf) {
			UpdateWaitAnswerFriendList();
		}
	}

	void UpdateWaitAnswerFriendList() {
		// A null request list hides all slots and returns before CheckFriendRequestSign runs.
		if (UserInfo.Instance.FriendRequestList.friend_request_list == null) {
			for (int i = 0; i < _answerWaitFriendSlotUIList.Count; ++i) {
				_answerWaitFriendSlotUIList[i].gameObject.SetActive(false);
			}
			return;
		}
		
		if (UserInfo.Instance.FriendRequestList.friend_request_list != null) {
			if (_answerWaitFriendSlotUIList.Count > UserInfo.Instance.FriendRequestList.friend_request_list.Length) {
				for (int i = UserInfo.Instance.FriendRequestList.friend_request_list.Length; i < _answerWaitFriendSlotUIList.Count; ++i) {
					_answerWaitFriendSlotUIList[i].gameObject.SetActive(false);
				}
			}
			
			for (int i = 0; i < UserInfo.Instance.FriendRequestList.friend_request_list.Length; ++i) {
				if (i < _answerWaitFriendSlotUIList.Count) {
					_answerWaitFriendSlotUIList[i].gameObject.SetActive(true);
					_answerWaitFriendSlotUIList[i].SetInfo(UserInfo.Instance.FriendRequestList.friend_request_list[i]);
				}
				else {
					GameObject newChild = NGUITools.AddChild(_answerWaitFriendListPanel.gameObject, _answerWaitSlotUIRes);
					if (newChild) {
						AnswerWaitFriendSlotUI slot = newChild.GetComponent<AnswerWaitFriendSlotUI>();
						if (slot) {
							slot.SetInfo(UserInfo.Instance.FriendRequestList.friend_request_list[i]);
							_answerWaitFriendSlotUIList.Add(slot);
						}
					}
				}
				
				// Request rows start at y 140 and step 113 down, so entry 1 sits at y 27.
				_answerWaitFriendSlotUIList[i].gameObject.transform.localPosition = new Vector3(0f, 140-(i*113), 0f);
			}
		}
		
		// After the list is rebuilt, FriendUI is asked to recheck its friend request sign.
		FriendUI.Instance.CheckFriendRequestSign();
		_answerWaitViewport.transform.localPosition =new Vector3(-7000,0,0);
	}
	
	public void Show() {
		if(_isFirstShow) {
			Localization();
			_isFirstShow = false;
		}
		
		this.gameObject.SetActive(true);

		// Both lists are requested on every open, after the panel has been made active, so a
		// refresh through the Update...UI methods is no longer skipped.
		UserInfo.Instance.Send_C2S_RecommandFriendList();
		UserInfo.Instance.Send_C2S_FriendRequestList();
		
		_serchFriendViewport.transform.localPosition =new Vector3(-5000,0,0);
		_serchFriendViewport.Scroll(0.01f);
		_answerWaitViewport.transform.localPosition =new Vector3(-7000,0,0);
		_answerWaitViewport.Scroll(0.01f);
	}
	
	public void Hide() {
		this.gameObject.SetActive(false);
	}
	
	public void Send_C2S_SearchFriend() {
		CPacket send = new CPacket();
		C2S_FriendFind output = new C2S_FriendFind();
		// The raw input text is sent as the nickname, with no check for an empty value.
		output.nickname = _input_SearchFriend.value;
		send.AddBsonPacket (output, PacketType.Friend_Find);
		ClientSocket.Instance.SendPacketWaitRequest (send);
	}
	
	public void RecommandFriendButtonClick() {
		UserInfo.Instance.Send_C2S_RecommandFriendList();
	}
}
