/*
 * Shows the guild members a reward can be transferred to, as a scrolling list that reuses a small
 * pool of slot objects. Show registers the response handler and asks the server for the current
 * guild's list. On success, Recv_S2C_Guild_Make_List keeps the non-null entries, drops the
 * logged-in player, resets the scroll to the top and calls Setup, which builds the seven-slot pool
 * once and binds it to the first entries. While the list is open, Update watches how far the
 * scroll camera has been dragged and moves the window by one entry at a time. Each step destroys
 * the slot at one end and creates a new slot at the other end, so _curStartSlot and _curLastSlot
 * always mark which entries are bound.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildMakeTransferListUI : GuildMakeBase
{
    /// <summary>
    /// Number of slot objects alive at once. Entries beyond this count are reached by recycling
    /// slots in Update, not by creating one slot per entry.
    /// </summary>
    private const int MAX_SLOT = 7;
    /// <summary>
    /// Setup allows vertical dragging only when there are more entries than this.
    /// </summary>
    private const int MAX_VIEW_SLOT = 5;

    public GameObject _slotRoot;
    public GameObject _slotPrefab;

    public UIDraggableCamera _scrollCam;
    public UIViewport _viewport;
   
    /// <summary>
    /// Row pitch in local units, set by CreateBasicSlot. Slot positions and both scroll thresholds
    /// in Update are multiples of it.
    /// </summary>
    private float _prefabHeight = 0f;
    /// <summary>
    /// Index in _slotDataList of the entry bound to the first slot in _slotList.
    /// </summary>
    private int _curStartSlot = 0;
    /// <summary>
    /// Index one past the last entry bound to a slot. Setup and Update advance it as they bind
    /// entries, so after a fresh Setup over seven or more entries it is 7.
    /// </summary>
    private int _curLastSlot = 0;

    /// <summary>
    /// Live slot objects in display order; index 0 is the top row.
    /// </summary>
    private List<GuildMakeSlotUI> _slotList = new List<GuildMakeSlotUI>();
    /// <summary>
    /// Entries that can be shown: the server list without null entries and without the player's own
    /// entry.
    /// </summary>
    private List<GuildMakeListSlotData> _slotDataList = new List<GuildMakeListSlotData>();
    private S2C_Guild_Make_List _prGuildMakeList = null;    

    /////////////////////////////////////////////////////////////////
    // 초기화.
    /////////////////////////////////////////////////////////////////    
    void Start()
    {
        // Points the viewport at the UI camera before the list is used.
        SetupCamera();
    }
    
    // UIViewPort 카메라 셋팅
    void SetupCamera()
    {
        if(_viewport != null)
        {
            string cameraName = "UI Camera1";
            // Searches only when no source camera is set or the one set has a different name.
            if(_viewport.sourceCamera == null || !_viewport.sourceCamera.name.Equals(cameraName))
            {
                // Camera.allCameras lists only enabled cameras. The first one with a matching name
                // is used.
                Camera[] cameraList = Camera.allCameras;
                if(cameraList != null && 0 < cameraList.Length)
                {
                    for(int i = 0; i < cameraList.Length; i++)
                    {
                        if(cameraList[i] != null && cameraList[i].name.Equals(cameraName))
                        {
                            _viewport.sourceCamera = cameraList[i];
                            break;
                        }
                    }
                }
            }
        }
    }

    /////////////////////////////////////////////////////////////////
    // 패킷.
    /////////////////////////////////////////////////////////////////  
    public override void Show()
    {
        base.Show();
        // The list is requested again every time the panel is shown.
        Send_C2S_Guild_Make_List();
    }

    public override void Hide()
    {
        base.Hide();
    }

    // 리스트 가져오기
    public void Send_C2S_Guild_Make_List()
    {
        if (PacketManager.Instance != null)
        {            
            // Removes any existing handler before adding this one, so repeated Show calls leave a
            // single handler for the list packet.
            if (PacketManager.Instance._packetEvent != null && PacketManager.Instance._packetEvent.ContainsKey(PacketType.Guild_Make_List))
                PacketManager.Instance.RemovePacket(PacketType.Guild_Make_List);
        }
        
        PacketManager.Instance.AddPacket(PacketType.Guild_Make_List, new EventHandler(Recv_S2C_Guild_Make_List));        
        // The request needs the current guild's id. If it or the socket is missing, GuildMakeUI
        // reports a client error instead.
        if (GuildMainUI.Instance != null && GuildMainUI.Instance.Guild_Info != null && !string.IsNullOrEmpty(GuildMainUI.Instance.Guild_Info.guild_id) && ClientSocket.Instance != null)
        {
            CPacket msg = new CPacket();
            C2S_Guild_Make_List packet = new C2S_Guild_Make_List();            
            packet.guild_id = GuildMainUI.Instance.Guild_Info.guild_id;
            msg.AddBsonPacket<C2S_Guild_Make_List>(packet, PacketType.Guild_Make_List);

            ClientSocket.Instance.SendPacketWaitRequest(msg);
        }
        else if (GuildMakeUI.Instance != null)
        {
            GuildMakeUI.Instance.ClientError((int)GM98PacketError.Client_ERR_Send_Error_with_No_Guild_ID);
        }
    }

    // S2C 리스트 받기
    public void Recv_S2C_Guild_Make_List(CPacket packet)
    {
        if (packet != null)
        {
            // The decoded response is kept in a field. A null result means the body could not be
            // read.
            _prGuildMakeList = packet.GetBsonPacket<S2C_Guild_Make_List>();
            if (_prGuildMakeList != null)
            {
                switch ((GM98100Error)_prGuildMakeList.result)
                {
                    case GM98100Error.ERR_List_Success_OK:
                        // The entries are cleared only on success, so a failure response leaves
                        // the previous entries in place.
                        _slotDataList.Clear();
                        if (_prGuildMakeList.guild_make_list != null)
                        {
                            if (0 < _prGuildMakeList.guild_make_list.Length)
                            {
                                for (int i = 0; i < _prGuildMakeList.guild_make_list.Length; i++)
                                {
                                    // Null entries from the server are skipped.
                                    if(_prGuildMakeList.guild_make_list[i] != null)
                                        _slotDataList.Add(_prGuildMakeList.guild_make_list[i]);
                                }

                                // 리스트에서 나를 지운다
                                if (ClientSocket.Instance != null && ClientSocket.Instance._loginResult != null)
                                {
                                    string myUID = ClientSocket.Instance._loginResult.userID;
                                    if(!string.IsNullOrEmpty(myUID))
                                    {
                                        // Only the first entry whose user_uid matches the login
                                        // user id is removed.
                                        int index = _slotDataList.FindIndex(delegate(GuildMakeListSlotData user) { return (user.user_uid.Equals(myUID)); });
                                        if (0 <= index)
                                            _slotDataList.RemoveAt(index);
                                    }
                                }

                                if (0 < _slotDataList.Count)
                                {   
                                    // The indexes and camera go back to the top only when an entry
                                    // remains. Destroying the SpringPosition first stops a running
                                    // spring from moving the camera after the reset.
                                    _curStartSlot = 0;
                                    _curLastSlot = 0;
                                    if (_scrollCam != null)
                                    {
                                        SpringPosition springScrool = _scrollCam.GetComponent<SpringPosition>();
                                        if(springScrool != null)
                                            DestroyImmediate(springScrool);
                                    }


                                    _scrollCam.transform.localPosition = Vector3.zero;                        
                                }
                            }

                            // Setup also runs for an empty list, which hides every slot. It does
                            // not run when guild_make_list is null.
                            Setup();
                        }
                        break;
                    // No guild, no member and no permission each show their localized message,
                    // then close the panel through ErrorToClose.
                    case GM98100Error.ERR_List_No_Guild:
                        string strNoGuildError = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuild");
                        if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(strNoGuildError))
                            MessageBoxUI.Instance.PushMessageBox(strNoGuildError);
                        if (GuildMakeUI.Instance != null)
                            GuildMakeUI.Instance.ErrorToClose();
                        break;
                    case GM98100Error.ERR_List_No_Member:
                        string strNoMemberError = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildMember");
                        if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(strNoMemberError))
                            MessageBoxUI.Instance.PushMessageBox(strNoMemberError);
                        if (GuildMakeUI.Instance != null)
                            GuildMakeUI.Instance.ErrorToClose();
                        break;
                    case GM98100Error.ERR_List_No_Guild_Permit:
                        string strNoPermitError = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildPermit");
                        if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(strNoPermitError))
                            MessageBoxUI.Instance.PushMessageBox(strNoPermitError);
                        if (GuildMakeUI.Instance != null)
                            GuildMakeUI.Instance.ErrorToClose();
                        break;
                    default:
                        // Any other result code is formatted into the generic server error text.
                        string strDefaultError = InGameMessageTable.GetPropertyFromLanguage("GuildMake_ServerError");
                        if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(strDefaultError))
                            MessageBoxUI.Instance.PushMessageBox(string.Format(strDefaultError, _prGuildMakeList.result));
                        if (GuildMakeUI.Instance != null)
                            GuildMakeUI.Instance.ErrorToClose();
                        break;
                }
            }
            else if(GuildMakeUI.Instance != null)
            {
                // A body that cannot be decoded is reported as a client error code.
                GuildMakeUI.Instance.ClientError((int)GM98PacketError.Client_ERR_Recv_Json_Parsing);
            }
        }
        else if (GuildMakeUI.Instance != null)
        {
            GuildMakeUI.Instance.ClientError((int)GM98PacketError.Client_ERR_Recv_Packet_Null);
        }
    }    

    /////////////////////////////////////////////////////////////////
    // 기본.
    /////////////////////////////////////////////////////////////////  
    // 슬롯 만들기.
    private void CreateBasicSlot()
    {
        // Creates the pool once. Slots start inactive and are named 00 to 06 by their index.
        for(int i = 0; i < MAX_SLOT; i++)
        {
            GameObject instObj = NGUITools.AddChild(_slotRoot, _slotPrefab);
            instObj.name = string.Format("{0}GuildMakeListSlot", i.ToString("00"));
            GuildMakeSlotUI slotUI = instObj.GetComponent<GuildMakeSlotUI>();
            _slotList.Add(slotUI);
            slotUI.gameObject.SetActive(false);
        }

        // Pitch is the slot background height plus a 2-unit gap: a 130-high background gives 132.
        // The value is 132 when the first slot has no background.
        if (_slotList[0] != null && _slotList[0]._backgroundImg != null)
            _prefabHeight = _slotList[0]._backgroundImg.localSize.y + 2f;
        else
            _prefabHeight = 132f;
    }

    // UI 셋업.
    public void Setup()
    {
        // The response handler can call this while the panel is inactive, so it activates the
        // panel first.
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);

        if(TopInfoUI.Instance != null)
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGuildMakeTransferListUI);

        // Slots are created only on the first Setup and reused afterwards.
        if (_slotList.Count <= 0)
            CreateBasicSlot();

        int maxShow = _slotList.Count;
        for(int i = 0; i < maxShow; i++)
        {
            // Lays out every slot at i times minus the pitch and hides it. With a pitch of 132,
            // slot 3 sits at y = -396.
            _slotList[i].transform.localPosition = new Vector3(0, i * -_prefabHeight, 0f);
            _slotList[i].gameObject.SetActive(false);
        }

        maxShow = 0;       
        // Number of slots to show is the smaller of the entry count and the pool size: 3 entries
        // show 3 slots, 12 entries show 7.
        if(_slotDataList.Count < _slotList.Count)
            maxShow = _slotDataList.Count;
        else
            maxShow = _slotList.Count;

        for (int i = 0; i < maxShow; i++)
        {
            if (!_slotList[i].gameObject.activeSelf)
                _slotList[i].gameObject.SetActive(true);

            // Entries are bound starting from _curLastSlot, which the success path reset to 0 when
            // the list was not empty.
            _slotList[i].Setup(this, GuildMakeSlotUI.SlotType.kTransferList, _slotDataList[_curLastSlot], _scrollCam);
            _curLastSlot++;
        }
        
        // The scroll camera's y scale controls vertical dragging, so five or fewer entries leave
        // the list fixed.
        if(MAX_VIEW_SLOT < _slotDataList.Count)
            _scrollCam.scale.y = 1f; 
        else
            _scrollCam.scale.y = 0f;
    }

    // 업데이트.    
    public void Update()
    {
        // Forward step: only while some entries are not yet bound to a slot.
        if (_curLastSlot < _slotDataList.Count)
        {
            // Triggers after the camera has been dragged down two rows. With a pitch of 132 the
            // threshold is y <= -264, and y = -270 becomes -138. Moving the camera up one row
            // while every slot shifts up one row keeps the visible content in place.
            if (_scrollCam.transform.localPosition.y <= -(_prefabHeight * 2f))
            {
                if (0 < _slotList.Count && _slotDataList[_curLastSlot] != null)
                {
                    _scrollCam.transform.localPosition = new Vector3(0f, _scrollCam.transform.localPosition.y + (_prefabHeight), 0f);
                    Destroy(_slotList[0].gameObject);
                    _slotList.RemoveAt(0);
                    // The top entry leaves the window, so both indexes move forward by one.
                    _curStartSlot++;

                    // 첫번에 지워지면서 한개  갯수 증가.
                    GameObject instObj = NGUITools.AddChild(_slotRoot, _slotPrefab);
                    GuildMakeSlotUI slotUI = instObj.GetComponent<GuildMakeSlotUI>();
                    slotUI.Setup(this, GuildMakeSlotUI.SlotType.kTransferList, _slotDataList[_curLastSlot], _scrollCam);
                    _slotList.Add(slotUI);
                    _curLastSlot++;

                    // 렝킹.
                    for (int i = 0; i < _slotList.Count; i++)
                        _slotList[i].transform.localPosition = new Vector3(0, i * -_prefabHeight, 0f);
                }
                else
                    return;
            }
        }
        
        // Backward step: only when earlier entries exist above the window.
        if (0 < _curStartSlot)
        {
            // Triggers when the camera is within one row of the top. With a pitch of 132, y = -100
            // qualifies and becomes -232 after the camera moves down one row.
            if (_scrollCam.transform.localPosition.y >= -(_prefabHeight))
            {
                if (0 < _slotList.Count && (0 < _slotDataList.Count && (_curStartSlot - 1) < _slotDataList.Count && _slotDataList[_curStartSlot - 1] != null))
                {
                    _scrollCam.transform.localPosition = new Vector3(0f, _scrollCam.transform.localPosition.y - (_prefabHeight), 0f);                    
                    Destroy(_slotList[_slotList.Count - 1].gameObject);
                    _slotList.RemoveAt(_slotList.Count - 1);
                    // Both indexes move back one, so the window now starts at the entry just above
                    // the old top.
                    _curLastSlot--;
                    _curStartSlot--;

                    // 첫번에 지워지면서 한개  갯수 증가.
                    GameObject instObj = NGUITools.AddChild(_slotRoot, _slotPrefab);
                    GuildMakeSlotUI slotUI = instObj.GetComponent<GuildMakeSlotUI>();
                    slotUI.Setup(this, GuildMakeSlotUI.SlotType.kTransferList, _slotDataList[_curStartSlot], _scrollCam);
                    // The new slot goes to the front and is bound to the entry _curStartSlot now
                    // points to.
                    _slotList.Insert(0, slotUI);

                    // 렝킹.
                    for (int i = 0; i < _slotList.Count; i++)
                    {
                        if(_slotList[i] != null)
                            _slotList[i].transform.localPosition = new Vector3(0, i * -_prefabHeight, 0f);
                    }
                }
            }
        }
    }
}
