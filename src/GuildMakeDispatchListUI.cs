/*
 * Shows a scrolling list of guild-formation applications that comes from the server. Show does not
 * activate the window itself. It registers Recv_S2C_Guild_Make_List for the Guild_Make_List packet
 * and sends a request with the current guild id. A successful reply refills _slotDataList, sets up
 * the user's own slot, resets the scroll camera to the top and calls Setup, which activates the
 * window. Setup creates a single pool of at most seven slot objects spaced _prefabHeight apart and
 * binds them to the first entries. Update then recycles one slot at a time as the camera scrolls.
 * _curStartSlot and _curLastSlot mark the bound data range: the start index is included and the
 * last index is excluded.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 길드 결성 신청 리스트 UI 클래스.
/// </summary>
public class GuildMakeDispatchListUI : GuildMakeBase
{
    #region constant
    /// <summary>
    /// Number of slot objects the pool holds. Each scroll step in Update destroys one slot and
    /// creates one, so the count stays the same.
    /// </summary>
    private const int MAX_SLOT = 7;     //!< 슬롯 최대 개수.
    /// <summary>
    /// When there are more entries than this, Setup sets the scroll camera's y scale to 1 so it can
    /// drag vertically. Otherwise the scale is set to 0 and the list stays fixed.
    /// </summary>
    private const int MAX_VIEW_SLOT = 4;    //!< 보여지는 슬롯 최대 개수.
    #endregion

    #region variable
    /// <summary>
    /// Filled only when the reply holds an entry whose user_uid equals the logged-in userID.
    /// </summary>
    public GuildMakeSlotUI _slotMyself;         //!< 본인의 슬롯 UI.
    public GameObject _slotRoot;                //!< 슬롯 루트 오브젝트.
    public GameObject _slotPrefab;              //!< 슬롯 프리팹.
    public UIDraggableCamera _scrollCam;        //!< 스크롤 카메라.
    public UIViewport _viewport;

    /// <summary>
    /// Vertical spacing between rows: the background height plus 2, or 132 when no background image
    /// is found.
    /// </summary>
    float _prefabHeight;                        //!< 프리팹의 높이.
    int _curStartSlot;                          //!< 현재 최상단 슬롯의 인덱스.
    int _curLastSlot;                           //!< 현재 최하단 슬롯의 인덱스.

    /// <summary>
    /// The most recent reply; the default error branch formats its result code into the message.
    /// </summary>
    private S2C_Guild_Make_List _prGuildMakeList; //!< 길드 결성 리스트.

    /// <summary>
    /// Live slot objects ordered from top to bottom. The slot at index i sits at y = -i *
    /// _prefabHeight, and every scroll step rebuilds that layout.
    /// </summary>
    private List<GuildMakeSlotUI> _slotList = new List<GuildMakeSlotUI>();
    private List<GuildMakeListSlotData> _slotDataList = new List<GuildMakeListSlotData>();
    #endregion

    #region Unity structure
    // Use this for initialization
    void Start()
    {
        SetupCamera();
    }
    #endregion

    #region private method
    /// <summary>
    /// If the viewport's source camera is missing or not named "UI Camera1", picks the first camera
    /// with that name from Camera.allCameras. If none matches, the source camera is left unchanged.
    /// </summary>
    private void SetupCamera()
    {
        if (null != _viewport)
        {
            string searchName = "UI Camera1";
            if (null == _viewport.sourceCamera || !_viewport.sourceCamera.name.Equals(searchName))
            {
                Camera[] cameraArr = Camera.allCameras;
                if (null != cameraArr && 0 < cameraArr.Length)
                {
                    for (int i = 0; i < cameraArr.Length; ++i)
                    {
                        if (null != cameraArr[i] && cameraArr[i].name.Equals(searchName))
                        {
                            _viewport.sourceCamera = cameraArr[i];
                            break;
                        }
                    }
                }
            }
        }
    }
    #endregion

    #region public method
    /// <summary>
    /// 길드 관리 창을 보여준다.
    /// </summary>
    public override void Show()
    {
        // The base Show is not called; the window appears only when a reply reaches Setup.
        Send_C2S_Guild_Make_List();
    }

    /// <summary>
    /// 길드 관리 창을 숨긴다.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
    }

    public void Send_C2S_Guild_Make_List()
    {
		// Any earlier handler is removed first, so repeated Show calls leave exactly one handler
		// registered.
		if (PacketManager.Instance != null && PacketManager.Instance._packetEvent != null && PacketManager.Instance._packetEvent.ContainsKey(PacketType.Guild_Make_List))
		{
        	PacketManager.Instance.RemovePacket(PacketType.Guild_Make_List);
		}
        PacketManager.Instance.AddPacket(PacketType.Guild_Make_List, Recv_S2C_Guild_Make_List);

        // 송신.
        if (GuildMainUI.Instance != null && GuildMainUI.Instance.Guild_Info != null && !string.IsNullOrEmpty(GuildMainUI.Instance.Guild_Info.guild_id) && ClientSocket.Instance != null)
        {
            CPacket packet = new CPacket();
            C2S_Guild_Make_List prGuildMakeList = new C2S_Guild_Make_List();
		
			prGuildMakeList.guild_id = GuildMainUI.Instance.Guild_Info.guild_id;
			
			packet.AddBsonPacket(prGuildMakeList, PacketType.Guild_Make_List);
			ClientSocket.Instance.SendPacketWaitRequest(packet);
        }
        else
        {
            if (GuildMakeUI.Instance != null)
            {
                GuildMakeUI.Instance.ClientError(13);
            }
        }
    }

    /// <summary>
    /// Result 0 fills the list. Results 1, 2, 3 and any other value each push a localized message
    /// and call ErrorToClose. A packet that cannot be read as S2C_Guild_Make_List gives code 15,
    /// and a null packet gives code 14.
    /// </summary>
    public void Recv_S2C_Guild_Make_List(CPacket packet)
    {
        if (packet != null)
        {
            _prGuildMakeList = packet.GetBsonPacket<S2C_Guild_Make_List>();
            if (_prGuildMakeList != null)
            {
                switch (_prGuildMakeList.result)
                {
                    case 0:
                        {
                            // Cleared before refilling so entries from an earlier reply do not
                            // remain; null entries in the array are skipped.
                            _slotDataList.Clear();
                            if (_prGuildMakeList.guild_make_list != null)
                            {
                                if (0 < _prGuildMakeList.guild_make_list.Length)
                                {
                                    for (int i = 0; i < _prGuildMakeList.guild_make_list.Length; ++i)
                                    {
                                        if (_prGuildMakeList.guild_make_list[i] != null)
                                        {
                                            _slotDataList.Add(_prGuildMakeList.guild_make_list[i]);
                                        }
                                    }

                                    // 본인의 정보를 구한다.
                                    if (null != ClientSocket.Instance && null != ClientSocket.Instance._loginResult)
                                    {
                                        string myUID = ClientSocket.Instance._loginResult.userID;
                                        if (!string.IsNullOrEmpty(myUID))
                                        {
                                            // Matches the login userID against user_uid; only the
                                            // first match is used for _slotMyself.
                                            int idx = _slotDataList.FindIndex(user => user.user_uid.Equals(myUID));
                                            if (0 <= idx)
                                            {
                                                _slotMyself.Setup(this, GuildMakeSlotUI.SlotType.kDispatchList, _slotDataList[idx], _scrollCam);
                                            }
                                        }
                                    }

                                    // 처음 상황으로 돌린다.
                                    if (0 < _slotDataList.Count)
                                    {
                                        // The window is reset to the top before Setup, which
                                        // starts binding at _curLastSlot.
                                        _curStartSlot = 0;
                                        _curLastSlot = 0;

                                        if (null != _scrollCam)
                                        {
                                            SpringPosition springPos = _scrollCam.GetComponent<SpringPosition>();
                                            if (null != springPos)
                                            {
                                                // DestroyImmediate removes any running
                                                // SpringPosition in the same frame, so it cannot
                                                // pull the camera away from the zero position set
                                                // next.
                                                DestroyImmediate(springPos);
                                            }
                                        }
                                        _scrollCam.transform.localPosition = Vector3.zero;
                                    }
                                }

                                // UI를 셋업한다.
                                Setup();
                            }
                        }
                        break;
                    // 길드 정보가 없다.
                    case 1:
                        {
                            string strMsg = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuild");
                            if (null != MessageBoxUI.Instance && !string.IsNullOrEmpty(strMsg))
                            {
                                MessageBoxUI.Instance.PushMessageBox(strMsg);
                            }

                            if (null != GuildMakeUI.Instance)
                            {
                                GuildMakeUI.Instance.ErrorToClose();
                            }
                        }
                        break;
                    // 길드 멤버가 아니다.
                    case 2:
                        {
                            string strMsg = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildMember");
                            if (null != MessageBoxUI.Instance && !string.IsNullOrEmpty(strMsg))
                            {
                                MessageBoxUI.Instance.PushMessageBox(strMsg);
                            }

                            if (null != GuildMakeUI.Instance)
                            {
                                GuildMakeUI.Instance.ErrorToClose();
                            }
                        }
                        break;
                    // 권한이 없다.
                    case 3:
                        {
                            string strMsg = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildPermit");
                            if (null != MessageBoxUI.Instance && !string.IsNullOrEmpty(strMsg))
                            {
                                MessageBoxUI.Instance.PushMessageBox(strMsg);
                            }

                            if (null != GuildMakeUI.Instance)
                            {
                                GuildMakeUI.Instance.ErrorToClose();
                            }
                        }
                        break;
                    default:
                        {
                            string strMsg = InGameMessageTable.GetPropertyFromLanguage("GuildMake_ServerError");
                            if (null != MessageBoxUI.Instance && !string.IsNullOrEmpty(strMsg))
                            {
                                // The numeric result code is inserted into the generic
                                // server-error message.
                                MessageBoxUI.Instance.PushMessageBox(string.Format(strMsg, _prGuildMakeList.result));
                            }

                            if (null != GuildMakeUI.Instance)
                            {
                                GuildMakeUI.Instance.ErrorToClose();
                            }
                        }
                        break;
                }
            }
            else
            {
                if (GuildMakeUI.Instance != null)
                {
                    GuildMakeUI.Instance.ClientError(15);
                }
            }
        }
        else
        {
            if (GuildMakeUI.Instance != null)
            {
                GuildMakeUI.Instance.ClientError(14);
            }
        }
    }

    /// <summary>
    /// 슬롯들의 간단한 세팅을 진행한다.
    /// </summary>
    private void CreateBasicSlot()
    {
        // 슬롯을 세팅한다.
        for (int i = 0; i < MAX_SLOT; ++i)
        {
            // Instantiates the prefab under _slotRoot. The name gets a two-digit prefix, for
            // example "03GuildMakeListSlot" for index 3.
            GameObject slotObj = NGUITools.AddChild(_slotRoot, _slotPrefab);
            slotObj.name = string.Format("{0}GuildMakeListSlot", i.ToString("00"));

            GuildMakeSlotUI slotUI = slotObj.GetComponent<GuildMakeSlotUI>();

            _slotList.Add(slotUI);
            slotUI.gameObject.SetActive(false);
        }

        // 슬롯의 배열을 계산한다.
        if (null != _slotList[0] && null != _slotList[0]._backgroundImg)
        {
            // A background 100 units tall, for example, gives a spacing of 102, leaving a 2-unit
            // gap between rows.
            _prefabHeight = (float)_slotList[0]._backgroundImg.localSize.y + 2f;
        }
        else
        {
            _prefabHeight = 132f;
        }
    }
    #endregion

    #region event
    /// <summary>
    /// 셋업 진행 작업.
    /// </summary>
    public void Setup()
    {
        // UI 창을 킨다.
        if (gameObject.activeSelf == false)
        {
            // The window is activated here, not in Show, so it opens only after a successful
            // reply.
            gameObject.SetActive(true);
        }

        if (null != TopInfoUI.Instance)
        {
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGuildMakeDispatchListUI);
        }

        // 기본 슬롯을 만든다.
        if (_slotList.Count <= 0)
        {
            // The pool is created only once; later replies reuse the same slot objects.
            CreateBasicSlot();
        }

        // 슬롯을 초기화한다.
        int slotCount = _slotList.Count;
        for (int i = 0; i < slotCount; ++i)
        {
            // Every slot is placed and hidden first, so slots that get no data in this call stay
            // hidden. With a spacing of 132, slot 3 sits at y = -396.
            _slotList[i].transform.localPosition = new Vector3(0f, ((float)i * -_prefabHeight), 0f);
            _slotList[i].gameObject.SetActive(false);
        }

        // 슬롯을 만든다.
        slotCount = 0;
        // slotCount is the smaller of the entry count and the pool size. With 3 entries, 3 slots
        // are shown and 4 stay hidden. With 10 entries, all 7 slots bind entries 0 to 6 and
        // _curLastSlot ends at 7.
        if (_slotDataList.Count < _slotList.Count)
        {
            slotCount = _slotDataList.Count;
        }
        else
        {
            slotCount = _slotList.Count;
        }

        for (int i = 0; i < slotCount; ++i)
        {
            if (_slotList[i].gameObject.activeSelf == false)
            {
                _slotList[i].gameObject.SetActive(true);
            }

            // Binds data starting at _curLastSlot, so this relies on the reply handler having just
            // reset it to 0.
            _slotList[i].Setup(this, GuildMakeSlotUI.SlotType.kDispatchList, _slotDataList[_curLastSlot], _scrollCam);
            ++_curLastSlot;
        }

        // 슬롯이 4개 보다 많다면.
        if (MAX_VIEW_SLOT < _slotDataList.Count)
        {
            _scrollCam.scale.y = 1f;
        }
        else
        {
            _scrollCam.scale.y = 0f;
        }
    }

    /// <summary>
    /// Update 구조.
    /// </summary>
    public void Update()
    {
        // 아래쪽으로 돌릴때.
        if (_curLastSlot < _slotDataList.Count)
        {
            // Moves one row down once the camera has scrolled two rows past the top; with a
            // spacing of 132 that means y <= -264. The camera moves back up one row, the top slot
            // is destroyed, and a slot for entry _curLastSlot is appended. Re-laying out the slots
            // shifts the content up one row to match the camera, so the view does not jump.
            if (_scrollCam.transform.localPosition.y <= (-_prefabHeight * 2f))
            {
                // Stops if the pool is empty or the next entry is null, leaving the camera where
                // it is.
                if (0 >= _slotList.Count || _slotDataList[_curLastSlot] == null)
                {
                    return;
                }

                _scrollCam.transform.localPosition = new Vector3(0f, _scrollCam.transform.localPosition.y + _prefabHeight, 0f);
                Destroy(_slotList[0].gameObject);
                _slotList.RemoveAt(0);

                // With 10 entries and 7 slots, one step down changes the bound range from 0..7 to
                // 1..8.
                ++_curStartSlot;

                // 슬롯을 만든다.
                GameObject slotObj = NGUITools.AddChild(_slotRoot, _slotPrefab);
                GuildMakeSlotUI slotUI = slotObj.GetComponent<GuildMakeSlotUI>();

                slotUI.Setup(this, GuildMakeSlotUI.SlotType.kDispatchList, _slotDataList[_curLastSlot], _scrollCam);
                _slotList.Add(slotUI);
                ++_curLastSlot;

                int slotCount = _slotList.Count;
                for (int i = 0; i < slotCount; ++i)
                {
                    _slotList[i].transform.localPosition = new Vector3(0f, ((float)i * -_prefabHeight), 0f);
                }
            }
        }

        // 위쪽으로 돌릴떄.
        if (0 < _curStartSlot)
        {
            // Moves one row up once the camera comes within one row of the top, provided earlier
            // entries exist. The camera moves down one row, the bottom slot is destroyed, and a
            // slot for entry _curStartSlot - 1 is inserted at the front.
            if (_scrollCam.transform.localPosition.y >= -_prefabHeight)
            {
                // Makes sure the entry about to be bound at the front exists and is not null
                // before anything is destroyed.
                if (0 >= _slotList.Count || 0 >= _slotDataList.Count || (_curStartSlot - 1) >= _slotDataList.Count || _slotDataList[_curStartSlot - 1] == null)
                {
                    return;
                }

                _scrollCam.transform.localPosition = new Vector3(0f, _scrollCam.transform.localPosition.y - _prefabHeight, 0f);
                Destroy(_slotList[(_slotList.Count - 1)].gameObject);
                _slotList.RemoveAt(_slotList.Count - 1);

                --_curLastSlot;
                // Both bounds move together, so the number of bound entries stays equal to the
                // pool size.
                --_curStartSlot;

                // 슬롯을 만든다.
                GameObject slotObj = NGUITools.AddChild(_slotRoot, _slotPrefab);
                GuildMakeSlotUI slotUI = slotObj.GetComponent<GuildMakeSlotUI>();

                slotUI.Setup(this, GuildMakeSlotUI.SlotType.kDispatchList, _slotDataList[_curStartSlot], _scrollCam);
                // Inserted at index 0 so that list order still matches the top-to-bottom layout
                // rebuilt below.
                _slotList.Insert(0, slotUI);

                int slotCount = _slotList.Count;
                for (int i = 0; i < slotCount; ++i)
                {
                    if (null != _slotList[i])
                    {
                        _slotList[i].transform.localPosition = new Vector3(0f, ((float)i * -_prefabHeight), 0f);
                    }
                }
            }
        }
    }
    #endregion
}
