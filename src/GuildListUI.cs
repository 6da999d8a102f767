/*
 * Shows the guild ranking list and the guild search. Update watches the vertical position of
 * GuildUI's list camera and asks GuildUI for the next or previous block of kMaxRankSlot ranks once
 * it is scrolled past a limit. Send_C2S_Guild_Search sends the typed name. Recv_S2C_Guild_Search
 * replaces the list with the single returned guild and scrolls back to the top, or shows a failure
 * message.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildListUI : MonoBehaviour
{

    /// <summary>
    /// C2S_Guild_List 참조
    /// </summary>
    public const int kMaxRankSlot = 30;

    public static GuildListUI Instance;

    public List<GuildListUISlot> _listSlot = new List<GuildListUISlot>();

    public GameObject _uiObj;

    public GameObject guildListRootObj;
    public UIDraggableCamera guildListUIDraggableCamera;
    public GameObject guildListSlotObj;
    public UITable guildListTable;
    public UIInput searchInputBox;

    /// <summary>
    /// While true, Update sends no page requests.
    /// </summary>
    public bool _isWaitList;
    /// <summary>
    /// First rank of the block currently shown, starting at 1.
    /// </summary>
    public int _currentStartRankIndex = 1;

    public UILabel static_label_search;
    public UILabel static_label_change;
    public UILabel label_input_guildName;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    private void Start()
    {
        _uiObj.SetActive(true);

        if (label_input_guildName != null)
        {
            label_input_guildName.text = InGameMessageTable.GetPropertyFromLanguage("input_guildName");
        }

        if (guildListRootObj != null)
        {
            // When the root is set, its UITable replaces any table assigned in the inspector.
            guildListTable = guildListRootObj.GetComponent<UITable>();
        }

        if (static_label_change != null)
        {
            static_label_change.text = InGameMessageTable.GetPropertyFromLanguage("static_label_change");
        }

        if (static_label_search != null)
        {
            static_label_search.text = InGameMessageTable.GetPropertyFromLanguage("static_label_search");
        }
    }

    /// <summary>
    /// While _isWaitList is false these checks run every frame, so a request can go out on each
    /// frame the camera stays past a limit.
    /// </summary>
    private void Update()
    {
        // 스크롤 인홀딩
        if (!_isWaitList)
        {
            // Below -2740 requests the following block; from rank 1 that is ranks 31 to 60.
            if (GuildUI.Instance.guildListDraggableCamera.gameObject.transform.localPosition.y < -2740)
            {
                GuildUI.Instance.Send_C2S_Guild_List(_currentStartRankIndex + kMaxRankSlot, _currentStartRankIndex + (kMaxRankSlot * 2) - 1);
            }
            else if (GuildUI.Instance.guildListDraggableCamera.gameObject.transform.localPosition.y > 220)
            {
                // Above 220 requests the previous block clamped to rank 1: from 31 it sends 1 to
                // 30, from 11 it sends 1 to 10, and from 1 the end would be 0, so nothing is sent.
                int startRankIndex = _currentStartRankIndex - kMaxRankSlot;
                int endRankIndex = startRankIndex + kMaxRankSlot - 1;

                if (endRankIndex > 0)
                {
                    if (startRankIndex < 1)
                    {
                        startRankIndex = 1;
                    }

                    GuildUI.Instance.Send_C2S_Guild_List(startRankIndex, endRankIndex);
                }
            }
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
        if (label_input_guildName != null)
        {
            label_input_guildName.text = InGameMessageTable.GetPropertyFromLanguage("input_guildName");
        }
        if (searchInputBox != null)
        {
            searchInputBox.value = string.Empty;
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Send_C2S_Guild_Search()
    {
        CPacket send = new CPacket();

        C2S_Guild_Search sendPacket = new C2S_Guild_Search();

        // Sends the input text as it is, including an empty string.
        sendPacket.guild_name = searchInputBox.value;

        send.AddBsonPacket(sendPacket, PacketType.Guild_Search);

        ClientSocket.Instance.SendPacketWaitRequest(send);
    }

    public void ResetTopCamera()
    {
        // Moves the list camera back to y 0 while keeping its x and z.
        GuildUI.Instance.guildListDraggableCamera.transform.localPosition = new Vector3(GuildUI.Instance.guildListDraggableCamera.transform.localPosition.x, 0, GuildUI.Instance.guildListDraggableCamera.transform.localPosition.z);
    }

    public void Recv_S2C_Guild_Search(CPacket packet)
    {
        if (packet != null)
        {
            S2C_Guild_Search recvPacket = packet.GetBsonPacket<S2C_Guild_Search>();

            if (recvPacket != null)
            {
                if (recvPacket.result == 0) // 성공
                {
                    // 리스트 초기화
                    for (int i = 0; i < GuildUI.Instance._listList.Count; i++)
                    {
                        GuildUI.Instance._listList[i].gameObject.SetActive(false);
                    }

                    // The single search result goes into the first slot, and every other slot
                    // stays hidden.
                    GuildUI.Instance._listList[0].gameObject.SetActive(true);
                    GuildUI.Instance._listList[0].SetData(recvPacket.guildListData);
                    ResetTopCamera();
                }
                else if (recvPacket.result == 2)   // 해당 길드 없음
                {
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_search_result.kUnknownGuild"));
                }
                else
                {
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_search_result.kFail"));
                }
            }
        }
    }
}
