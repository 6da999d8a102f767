/*
 * Runs the game-friend panel. It draws UserInfo.Instance.FriendList into a pool of reusable slots
 * and handles the server replies for sending friendship points, deleting a friend and sending to
 * all. Awake registers the reply handlers with PacketManager. Show requests a fresh friend list,
 * and UpdateSearchFriendList renders whatever list UserInfo currently holds. Each reply handler
 * hides ConnectUI and shows a message box. Successful deletes and send-all re-request the friend
 * list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameFriendUI : MonoBehaviour
{
    public static GameFriendUI Instance;

    public GameObject _friendSlotUIRes;
    public UIPanel _friendListPanel;
    public UIDraggableCamera _gameFriendViewport;

    public UILabel _label_Friend_Count;
    public UILabel _staticLabel_FriendInfo;
    public UILabel _staticLabel_SortName;
    public UILabel _staticLabel_SortConnectTime;

    /// <summary>
    /// The slot whose point send is pending. A success reply marks and redraws only this slot.
    /// </summary>
    public FriendSlotUI send_user_slot;

    bool _isFirstShow = true;

    /// <summary>
    /// Slot pool that only grows. Slots beyond the current list length are deactivated, not
    /// destroyed.
    /// </summary>
    private List<FriendSlotUI> _friendSlotListUI = new List<FriendSlotUI>();

    void Awake()
    {
        Instance = this;

        // Registered in Awake, so the handlers exist once this object has awakened. Friend_Pvp
        // replies go to PvpTeamManager, not to this class.
        PacketManager.Instance.AddPacket(PacketType.Friend_Send_Point, new EventHandler(Recv_S2C_SendFriendshipPoint));
        PacketManager.Instance.AddPacket(PacketType.Friend_Delete, new EventHandler(Recv_S2C_DeleteGameFriend));

        PacketManager.Instance.AddPacket(PacketType.Friend_Send_All, new EventHandler(Recv_S2C_Friend_Send_All));
        PacketManager.Instance.AddPacket(PacketType.Friend_Pvp, new EventHandler(PvpTeamManager.Instance.PvpTeamStart_Recv));
    }

    void Start()
    {
    }

    void Localization()
    {
        // Shows 0 friends against the MaxGameFriend value until UpdateSearchFriendList fills in
        // the real count.
        _label_Friend_Count.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_label_Friend_Count"), 0, Table<GlobalTableData>.GetProperty("MaxGameFriend").Note);
        _staticLabel_FriendInfo.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_FriendInfo");
        _staticLabel_SortName.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_SortName");
        _staticLabel_SortConnectTime.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_SortConnectTime");
    }

    public void Show()
    {
        if (_isFirstShow)
        {
            Localization();
            _isFirstShow = false;
        }

        // Drops any slot remembered from before, so a point reply cannot update it after the
        // window is reopened.
        send_user_slot = null;

        gameObject.SetActive(true);

        // Only sends the request; the slots are not rebuilt here.
        UserInfo.Instance.Send_C2S_FriendList();

        // Moves the viewport camera to a fixed position and then applies a small scroll.
        _gameFriendViewport.gameObject.transform.localPosition = new Vector3(2000, -10000, 0);
        _gameFriendViewport.Scroll(0.01f);

    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void UpdateSearchFriendList()
    {
        // Hides surplus slots: with 5 pooled slots and 3 friends, slots 3 and 4 are deactivated.
        if (_friendSlotListUI.Count > UserInfo.Instance.FriendList.friend_list.Length)
        {
            for (int i = UserInfo.Instance.FriendList.friend_list.Length; i < _friendSlotListUI.Count; i++)
            {
                _friendSlotListUI[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < UserInfo.Instance.FriendList.friend_list.Length; i++)
        {
            // Existing slots are reused; a new one is instantiated from the prefab under the list
            // panel only when the pool is too short.
            if (i < _friendSlotListUI.Count)
            {
                _friendSlotListUI[i].gameObject.SetActive(true);
                _friendSlotListUI[i].SetInfo(UserInfo.Instance.FriendList.friend_list[i]);
            }
            else
            {
                GameObject tmpObj = NGUITools.AddChild(_friendListPanel.gameObject, _friendSlotUIRes);
                if (tmpObj)
                {
                    FriendSlotUI friendSlotUI = tmpObj.GetComponent<FriendSlotUI>();
                    if (friendSlotUI)
                    {
                        friendSlotUI.SetInfo(UserInfo.Instance.FriendList.friend_list[i]);
                        _friendSlotListUI.Add(friendSlotUI);
                    }
                }
            }
            // Rows are 113 units apart from y = 137, so i = 0 sits at 137 and i = 2 at -89.
            _friendSlotListUI[i].gameObject.transform.localPosition = new Vector3(0, (137 - (i * 113)), 0);
        }

        _label_Friend_Count.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_label_Friend_Count"), UserInfo.Instance.FriendList.friend_list.Length, Table<GlobalTableData>.GetProperty("MaxGameFriend").Note);

    }
    private void Recv_S2C_SendFriendshipPoint(CPacket packet)
    {
        ConnectUI.Instance.Hide();

        S2C_SendFriendshipPoint result = packet.GetBsonPacket<S2C_SendFriendshipPoint>();

        switch ((SendFriendshipPointResult)result.result)
        {
            case SendFriendshipPointResult.kSuccess:
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("SendFriendshipPointResult.kSuccess"));
                if (send_user_slot != null)
                {
                    // Writes 1 into the slot's last-send time and re-applies its info, so the slot
                    // redraws from that value without a list refresh.
                    send_user_slot.Info.last_send_friendship_point_time = 1;
                    send_user_slot.SetInfo(send_user_slot.Info);
                }
                break;
            case SendFriendshipPointResult.kWaitTime:
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("SendFriendshipPointResult.kWaitTime"));
                break;
        }
    }
    private void Recv_S2C_DeleteGameFriend(CPacket packet)
    {
        ConnectUI.Instance.Hide();

        S2C_DeleteGameFriend result = packet.GetBsonPacket<S2C_DeleteGameFriend>();

        // Result codes other than the two cases shown produce no message.
        switch ((DeleteGameFriendResult)result.result)
        {
            case DeleteGameFriendResult.kSuccess:
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("DeleteGameFriendResult.kSuccess"));
                UserInfo.Instance.Send_C2S_FriendList();
                break;
            case DeleteGameFriendResult.kInvalidError:
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("DeleteGameFriendResult.kInvalidError"));
                break;
        }
    }

    public void SortNameButtonClick()
    {
        // Sorts the locally held list and redraws at once, without a server request.
        UserInfo.Instance.FriendListSortName();
        UpdateSearchFriendList();
    }
    public void SortConnectTimeButtonClick()
    {
        UserInfo.Instance.FriendListSortConnectTime();
        UpdateSearchFriendList();
    }
    public void Send_C2S_Friend_Send_All()
    {
        // The request carries no fields. The reply is handled by Recv_S2C_Friend_Send_All.
        C2S_SendFriendAll send = new C2S_SendFriendAll();

        CPacket packet = new CPacket();
        packet.AddBsonPacket(send, PacketType.Friend_Send_All);
        ClientSocket.Instance.SendPacketWaitRequest(packet);

    }

    public void Recv_S2C_Friend_Send_All(CPacket packet)
    {
        ConnectUI.Instance.Hide();

        // For a null packet, ConnectUI is still hidden but no message is shown.
        if (packet != null)
        {
            S2C_SendFriendAll recvResult = packet.GetBsonPacket<S2C_SendFriendAll>();

            switch ((SendFriendAllResult)recvResult.result)
            {
                case SendFriendAllResult.kSuccess:
                    UserInfo.Instance.Send_C2S_FriendList();
                    // On success, a user value of zero picks the NoUser message instead of the
                    // success message.
                    if (recvResult.user == 0)
                    {
                        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("SendFriendAllResult.NoUser"));
                    }
                    else
                    {
                        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("SendFriendAllResult.kSuccess"));
                    }
                    break;
                case SendFriendAllResult.kFail:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("SendFriendAllResult.kFail"));
                    break;
                default:
                    // Any unlisted result code is shown as its raw number.
                    MessageBoxUI.Instance.PushMessageBox(string.Format("ErrCode : {0}", recvResult.result));
                    break;
            }
        }
    }
}
