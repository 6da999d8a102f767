/*
 * Shows the present panel and builds one slot per friend. Show activates the panel and requests
 * the friend list. UpdateFriendList matches the pooled slots in _friendList to
 * UserInfo.Instance.FriendList, reusing, hiding or instantiating them, and then repositions the
 * child UITable.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopUIPresentPanel : MonoBehaviour
{
	public static ShopUIPresentPanel Instance;

    public GameObject _slotUI;
    public GameObject _friendListPanel;
    public UIDraggableCamera _dragCamera;
    public UIInput _inputField;
    private List<ShopUIPresentSlot> _friendList = new List<ShopUIPresentSlot>();

    // Use this for initialization
    void Awake(){
		if(Instance)
		{
			Destroy(this.gameObject);
			return;
		}
		Instance = this;
	}

	void OnEnable () 
	{
    }

    public void Show(){
		this.gameObject.SetActive(true);
        UserInfo.Instance.Send_C2S_FriendList();
    }
	public void Hide(){
		if( this.gameObject.activeSelf )
		{
			this.gameObject.SetActive(false);
		}
	}

    /// <summary>
    /// With 5 pooled slots and 3 friends, slots 3 and 4 hide and slots 0 to 2 are refreshed. With 2
    /// pooled slots and 3 friends, the third slot is instantiated from _slotUI and added. An
    /// instance without ShopUIPresentSlot is never pooled.
    /// </summary>
    public void UpdateFriendList()
    {
        if(_friendList.Count > UserInfo.Instance.FriendList.friend_list.Length)
        {
            for(int i = UserInfo.Instance.FriendList.friend_list.Length; i < _friendList.Count; i++)
            {
                _friendList[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < UserInfo.Instance.FriendList.friend_list.Length; i++)
        {
            if(_friendList.Count > i)
            {
                _friendList[i].gameObject.SetActive(true);
                _friendList[i].SetInfo(UserInfo.Instance.FriendList.friend_list[i], _dragCamera);
            }
            else
            {
                GameObject go = NGUITools.AddChild(_friendListPanel.gameObject, _slotUI);
                if (go)
                {
                    ShopUIPresentSlot slot = go.GetComponent<ShopUIPresentSlot>();
                    if (slot)
                    {
                        slot.SetInfo(UserInfo.Instance.FriendList.friend_list[i], _dragCamera);
                        _friendList.Add(slot);
                    }
                }
            }
        }

        GetComponentInChildren<UITable>().Reposition();
    }
}
