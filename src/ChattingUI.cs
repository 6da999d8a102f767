using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class ChattingUI : MonoBehaviour
{
    /// <summary>
    /// The size of each slot list. The add methods assume each list holds exactly this many
    /// entries.
    /// </summary>
    public const int MaxChatMsgLine = 30;
    private const int CHAT_NORMAL = 0;
    private const int CHAT_GUILD = 1;

    public static ChattingUI Instance;

    private ShowType _showState;

    public GameObject[] _chatWindows;
    public UIInput _uiInput;
    public UILabel _channelLabel;
    public UIInput _channelChangeInput;

    private float _currentMsgTime;
    private float _lastChatTime;
    private float _chatInterval;

    public UILabel[] _simpleWindowLabels;
    public UITable _simpleWindowRoot;

    private S2C_Chat_Channel _prChattingChannel;
    private S2C_Chat_Recv _prChattingRecvChat;
    private S2C_Chat_Notice _prChattingNoticeChat;
    private S2C_Chat_Guild_Notice _prChattingGuildNoticeChat;
    private S2C_Chat_Guild_Recv _prChattingGuildRecvChat;
    private S2C_Chat_Guild_Channel _prChattingGuildChannel;

    public GameObject _chatMsgPrefab;
    public UITable _chatMsgRoot;
    public UIDraggableCamera _draggableCamera;
    public SpringPosition _springPosition;
    private int _currentChatLine;

    public UILabel _txtChangeChannel;
    public UILabel _txtChatInput;

    private int _chatRestrictionInputTimeRange;
    private int _chatRestrictionInputCount;
    private int _chatRestrictionSameCount;
    private int _chatRestrictionTime;
    private int _restrictInputCount;
    private int _restrictSameCount;
    private float _restrictLastCahtTime;

    private bool _isWarningChat;
    private string[] _warningMsg;

    public UILabel _lblNotice;
    public UIDraggableCamera _dragCameraNotice;

    private bool _isBlockUser;
    private bool _isShow;

    public UIToggle[] _tglChatTypes;
    public GameObject[] _objChatTypes;
    public UISprite _sprChatTypeGuildHide;

    public UILabel _lblGuildNotice;
    public UIDraggableCamera _dragCameraGuildNotice;
    public UITextList _txtListGuildActivity;
    public UITable _chatGuildMsgRoot;
    public UIDraggableCamera _draggableGuildCamera;
    public SpringPosition _springGuildPosition;
    private int _currentGuildChatLine;

    public UILabel _lblGuildActivity;
    public UIDraggableCamera _draggableGuildActivityCamera;
    public SpringPosition _springGuildActivityPosition;

    private string _strGuildUserName;
    private string _strSimpleGuildUserName;

    private int _chatTypeState = -1;

    public UILabel[] _tab_ChatTypes;
    public UILabel _label_ChatGuildNotice_Title;
    public UILabel _label_ChatGuildActiveity_Title;
    public UILabel _label_ChatGuildChat_Title;

    private bool _isJoinChannel = false;
    private bool _isFirstShow = true;

    private int _chatChannel = -1;
    private string _chatSendMsg = string.Empty;
    private string _chatSendMsgBefore = string.Empty;

    private List<ChattingUISlot> _chatMsgSlotList = new List<ChattingUISlot>();

    private string KEY_BLOCKLIST = "_ChatBlockList";
    private List<string> _blockList = new List<string>();
    private string _blockUserName = string.Empty;

    private List<ChattingUISlot> _chatMsgGuildSlotList = new List<ChattingUISlot>();
    private string _chatGuildChannel = string.Empty;
    private string _strGuildIdForClear = string.Empty;

    public enum ChatType
    {
        kUnknown = 0,
        kNotify = 1,
        kNotice = 2,
        kTip = 3,
        kAchievement = 4,
        kChat = 11,
        kGetDrawHero = 21,              //뽑기
        kGetDrawPet = 22,
        kGetDrawItem = 23,
        kGetMixHero = 31,               //조합
        kGetMixItem = 32,
        kGetEvolHero = 33,              //진화
        kGetAdvHero = 41,               //모힘위임
        kGetAdvPet = 42,
        kGetAdvItem = 43,
        kRestrictChat = 91,
        kWarningChat = 92,
    }

    public enum ChatGuildType
    {
        kUnknown = 0,
        kNotify = 1,
        kGuildChat = 11,
        kRestrictChat = 91,
        kWarningChat = 92,
        kGuildJoin = 101,
        kGuildLeave,
        kGuildConnect,
        kGuildDisConnect,
        kGuildReject,
        kGuildBeLeader,
        kGuildBeViceLeader,
        kGuildBeMember,
        kGuildStartProduct,
        kGuildAssistHero,
        kGuildRequestAssistHero,
        kGuildBuyItem,
        kGuildStarDungen,
        kGuildClearDungen,
        kGuildStartWar,
        kGuildFinishWar,
        kGuildWarWin,
        kGuildWarLose,
        kGuildGuildRank,
        kGuildBeAce,
    }

    public enum JosaType
    {
        kUnknown = 0,
        kItem,
        kPlace
    }

    public enum ResultType
    {
        kConnect = -1,
        kSuccess = 0,
        kFail = 1,
        kChannelUnknown = 11,
        kChannelFull = 12,
        kChannelOver = 13,
    }

    public ShowType GetShowState
    {
        get
        {
            return _showState;
        }
    }

    public enum ShowType
    {
        kUnKnown = 0,
        kTopInfo
    }

    public bool IsBlockUser
    {
        set
        {
            _isBlockUser = value;
        }

        get
        {
            return _isBlockUser;
        }
    }

    public bool IsShow
    {
        get
        {
            return _isShow;
        }
    }

    private void Awake()
    {
        // Only one instance is kept. A second copy destroys itself, and Instance stays the first
        // one.
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;

            _showState = ShowType.kUnKnown;

            _isWarningChat = false;
        }
    }

    private void Start()
    {
        // Slots must exist before any packet handler runs, because the add methods index the slot
        // lists directly.
        CreateChatSlot();

        Hide();

        PacketManager.Instance.AddPacket(PacketType.Chat_Channel, new EventHandler(Recv_S2C_Chat_Channel));
        PacketManager.Instance.AddPacket(PacketType.Chat_Recv, new EventHandler(Recv_S2C_Chat_Recv));
        PacketManager.Instance.AddPacket(PacketType.Chat_Guild_Recv, new EventHandler(Recv_S2C_Chat_Guild_Recv));
        PacketManager.Instance.AddPacket(PacketType.Chat_Notice, new EventHandler(Recv_S2C_Chat_Notice));
        PacketManager.Instance.AddPacket(PacketType.Chat_Guild_Notice, new EventHandler(Recv_S2C_Chat_Guild_Notice));
        PacketManager.Instance.AddPacket(PacketType.Chat_Guild_Channel, new EventHandler(Recv_S2C_Chat_Guild_Channel));

        // Joins only after the handlers are registered, so the join replies are not missed.
        Instance.FirstChannelJoin();

        // The block list key depends on the logged-in user id, so the list is loaded only when a
        // login result exists.
        SetBlockUserData();

        LoadGlobalValue();
    }

    private void Localization()
    {
        _txtChangeChannel.text = InGameMessageTable.GetPropertyFromLanguage("_txtChatChangeChannel");
        _txtChatInput.text = InGameMessageTable.GetPropertyFromLanguage("_txtChatInput");
        _tab_ChatTypes[CHAT_NORMAL].text = InGameMessageTable.GetPropertyFromLanguage("Tab_Label_Chat_Normal");
        _tab_ChatTypes[CHAT_GUILD].text = InGameMessageTable.GetPropertyFromLanguage("Tab_Label_Chat_Guild");
        _label_ChatGuildNotice_Title.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Notice");
        _label_ChatGuildActiveity_Title.text = InGameMessageTable.GetPropertyFromLanguage("_label_ChatGuildActiveity_Title");
        _label_ChatGuildChat_Title.text = InGameMessageTable.GetPropertyFromLanguage("Tab_Label_Chat_Guild");
    }

    public void SetBlockUserData()
    {
        if (ClientSocket.Instance != null && ClientSocket.Instance._loginResult != null)
        {
            if (string.IsNullOrEmpty(ClientSocket.Instance._loginResult.userID) == false)
            {
                string UserId = ClientSocket.Instance._loginResult.userID;
                // Blocked names are stored per account: the user id is put in front of the base
                // key.
                KEY_BLOCKLIST = UserId + KEY_BLOCKLIST;

                GetBlockChatUser();
            }
        }
    }

    private void LoadGlobalValue()
    {
        // Table values are whole numbers. Any value of 0 or less falls back to the defaults below:
        // a 10 s window, 5 sends, 3 repeats, a 300 s block and a 1 s interval.
        _chatRestrictionInputTimeRange = Table<GlobalTableData>.GetProperty("ChatRestrictionInputTimeRange").Note;
        _chatRestrictionInputCount = Table<GlobalTableData>.GetProperty("ChatRestrictionInputCount").Note;
        _chatRestrictionSameCount = Table<GlobalTableData>.GetProperty("ChatRestrictionSameTextInputCount").Note;
        _chatRestrictionTime = Table<GlobalTableData>.GetProperty("ChatRestrictionTime").Note;

        _chatInterval = Table<GlobalTableData>.GetProperty("ChatInterval").Note;

        if (_chatRestrictionInputTimeRange <= 0)
        {
            _chatRestrictionInputTimeRange = 10;
        }

        if (_chatRestrictionInputCount <= 0)
        {
            _chatRestrictionInputCount = 5;
        }

        if (_chatRestrictionSameCount <= 0)
        {
            _chatRestrictionSameCount = 3;
        }

        if (_chatRestrictionTime <= 0)
        {
            _chatRestrictionTime = 300;
        }

        if (_chatInterval <= 0)
        {
            _chatInterval = 1;
        }
    }

    public void Show()
    {
        if (_isFirstShow)
        {
            Localization();
            _isFirstShow = false;
        }

        _isShow = true;

        _chatWindows[CHAT_NORMAL].SetActive(true);
        _chatWindows[CHAT_GUILD].SetActive(false);

        // With no tab chosen yet, the first tab is switched on and the method returns.
        // OnClickChatType then sets the state and calls Show again.
        if (_chatTypeState < 0)
        {
            if (_tglChatTypes != null && 0 < _tglChatTypes.Length)
            {
                _tglChatTypes[0].value = true;
            }
            else
            {
                // Without tab toggles, the panel cannot show any content, so it closes again.
                _isShow = false;
                Hide();
            }
            return;
        }
        else
        {
            SlotReposition();

            if (_chatTypeState == CHAT_NORMAL)
            {
                for (int i = 0; i < MaxChatMsgLine; i++)
                {
                    _chatMsgSlotList[i]._MsgTable.Reposition();
                }

                Send_C2S_Chat_Notice();
            }
            else if (_chatTypeState == CHAT_GUILD)
            {
                if (UserInfo.Instance != null && UserInfo.Instance.UserInfoData != null && string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id) == false)
                {
                    for (int i = 0; i < MaxChatMsgLine; i++)
                    {
                        _chatMsgGuildSlotList[i]._MsgTable.Reposition();
                    }

                    Send_C2S_Chat_Guild_Notice();
                }
                else
                {
                    // The guild tab was chosen but the player has no guild, so the state is reset
                    // and the public tab shown instead.
                    _chatTypeState = -1;
                    Show();
                    return;
                }
            }

            // The guild tab is enabled only while the player has a guild id. Losing the guild
            // clears the guild notice, activity and chat slots once, when the tab goes from
            // enabled to disabled.
            if (ClientSocket.Instance != null && UserInfo.Instance != null && UserInfo.Instance.UserInfoData != null && string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id) == false)
            {
                if (_tglChatTypes != null && 1 < _tglChatTypes.Length)
                {
                    if (_tglChatTypes[1] != null && _tglChatTypes[1].enabled == false)
                    {
                        _tglChatTypes[1].enabled = true;
                    }
                }

                if (_sprChatTypeGuildHide != null && _sprChatTypeGuildHide.gameObject.activeSelf)
                {
                    _sprChatTypeGuildHide.gameObject.SetActive(false);
                }
            }
            else
            {
                if (_tglChatTypes != null && 1 < _tglChatTypes.Length)
                {
                    if (_tglChatTypes[1] != null && _tglChatTypes[1].enabled)
                    {
                        _tglChatTypes[1].enabled = false;

                        if (_lblGuildNotice != null)
                        {
                            _lblGuildNotice.text = string.Empty;
                        }

                        if (_txtListGuildActivity != null)
                        {
                            _txtListGuildActivity.Clear();
                        }

                        if (_chatMsgGuildSlotList != null && 0 < _chatMsgGuildSlotList.Count)
                        {
                            for (int i = 0; i < _chatMsgGuildSlotList.Count; i++)
                            {
                                if (_chatMsgGuildSlotList[i] != null)
                                {
                                    _chatMsgGuildSlotList[i].ClearMsg();
                                }
                            }
                        }
                    }
                }

                if (_sprChatTypeGuildHide != null && _sprChatTypeGuildHide.gameObject.activeSelf == false)
                {
                    _sprChatTypeGuildHide.gameObject.SetActive(true);
                }
            }
        }
    }

    public void Show(ShowType showType)
    {
        if (showType != ShowType.kUnKnown)
        {
            _showState = showType;

            // Opening from the top info bar hides it. Hide shows it again only for this show
            // state.
            if (showType == ShowType.kTopInfo)
            {
                if (TopInfoUI.Instance != null)
                {
                    TopInfoUI.Instance.Hide();
                }
            }
        }

        Show();
    }

    public void Hide()
    {
        _isShow = false;

        _chatWindows[CHAT_NORMAL].SetActive(false);
        _chatWindows[CHAT_GUILD].SetActive(false);

        if (_showState != ShowType.kUnKnown)
        {
            if (_showState == ShowType.kTopInfo)
            {
                if (TopInfoUI.Instance != null)
                {
                    TopInfoUI.Instance.Show();
                }
            }

            _showState = ShowType.kUnKnown;
        }

        // Closing outside the shop UI lets the current management screen refresh through
        // AfterShop.
        if (TopInfoUI.Instance != null && TopInfoUI.Instance._state != TopInfoUI.TopInfoUIState.kShopUI)
        {
            if (ManagementUI.Instance != null && ManagementUI.Instance.CurrentManageType != ManagementUI.ManageType.kUnknown &&
                ManagementUI.Instance.CurrentManageUI != null)
            {
                ManagementUI.Instance.CurrentManageUI.AfterShop();
            }
        }
    }

    public void HideSimpleChat()
    {
        // The CHAT_GUILD window entry is the simple popup window. This hides only the popup and
        // leaves the panel as it is.
        if (CHAT_GUILD < _chatWindows.Length)
        {
            if (_chatWindows[CHAT_GUILD] != null)
            {
                _chatWindows[CHAT_GUILD].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Builds MaxChatMsgLine slots each for public and guild chat. Any failure stops early and
    /// leaves the lists short.
    /// </summary>
    private void CreateChatSlot()
    {
        if (_chatMsgPrefab != null)
        {
            GameObject child = null;
            ChattingUISlot slot = null;

            for (int i = 0; i < MaxChatMsgLine; i++)
            {
                child = NGUITools.AddChild(_chatMsgRoot.gameObject, _chatMsgPrefab);

                if (child != null)
                {
                    slot = child.GetComponent<ChattingUISlot>();

                    if( slot != null)
                    {
                        _chatMsgSlotList.Add(slot);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }

            for (int i = 0; i < MaxChatMsgLine; i++)
            {
                child = NGUITools.AddChild(_chatGuildMsgRoot.gameObject, _chatMsgPrefab);

                if (child != null)
                {
                    slot = child.GetComponent<ChattingUISlot>();

                    if (slot != null)
                    {
                        _chatMsgGuildSlotList.Add(slot);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
        }
    }

    public void OnChatInputSubmit()
    {
        if (_uiInput != null)
        {
            string currentChat = _uiInput.value;
            _currentMsgTime = Time.realtimeSinceStartup;

            _chatSendMsg = string.Empty;

            // Only leading whitespace is trimmed. Input that is all whitespace becomes empty and
            // is dropped without starting the interval timer.
            currentChat = Regex.Replace(currentChat, @"^\s+", "");

            if (currentChat.Length <= 0)
            {
                _uiInput.value = string.Empty;
                _uiInput.isSelected = false;
                return;
            }

            // A fallback in case Start has not loaded the table values yet. An interval of 0 would
            // let every send through.
            if (_chatInterval <= 0)
            {
                LoadGlobalValue();
            }

            // The minimum gap between sends. With the default of 1, a second send within 1 s is
            // refused and the input cleared.
            if (_currentMsgTime - _lastChatTime < _chatInterval)
            {
                AddChatMessage(ChatType.kNotify, string.Format(InGameMessageTable.GetPropertyFromLanguage("ChattingUI_Main_InputChatDelay"), _chatInterval));

                _uiInput.value = string.Empty;
                _uiInput.isSelected = false;
                return;
            }

            // Counts consecutive identical messages. With the default of 3, the counter reaches 2
            // on the third identical send. After that, every send is refused until
            // ChatRestrictionTime has passed since _restrictLastCahtTime.
            if (_restrictSameCount < (_chatRestrictionSameCount - 1))
            {
                if (_chatSendMsgBefore == currentChat)
                {
                    _restrictSameCount++;
                }
                else
                {
                    _restrictSameCount = 0;
                }
            }
            else
            {
                // The block lasts from the start of the rate window, not from the refused send.
                // With defaults, the remaining time is 300 minus the seconds since the window
                // started.
                float durationTime = _currentMsgTime - _restrictLastCahtTime;

                if (durationTime < _chatRestrictionTime)
                {
                    AddChatMessage(ChatType.kNotify, string.Format(InGameMessageTable.GetPropertyFromLanguage("ChatRestriction_Input"), GameUtil.GetTimeString((int)(_chatRestrictionTime - durationTime))));

                    _uiInput.value = string.Empty;
                    _uiInput.isSelected = false;
                    return;
                }
                else
                {
                    // Once the restriction time has passed, the counter resets and this send goes
                    // through.
                    _restrictSameCount = 0;
                }
            }

            // Sends are counted within ChatRestrictionInputTimeRange seconds of the window start.
            // With defaults of 10 s and 5, after 5 counted sends in that window the next one is
            // refused for 300 s from the window start.
            if (_restrictInputCount < (_chatRestrictionInputCount))
            {
                if (_currentMsgTime - _restrictLastCahtTime < _chatRestrictionInputTimeRange)
                {
                    _restrictInputCount++;
                }
                else
                {
                    // A send after the window has passed resets the count. Line 675 then starts a
                    // new window at this send.
                    _restrictInputCount = 0;
                }
            }
            else
            {
                float durationTime = _currentMsgTime - _restrictLastCahtTime;

                if (durationTime < _chatRestrictionTime)
                {
                    AddChatMessage(ChatType.kNotify, string.Format(InGameMessageTable.GetPropertyFromLanguage("ChatRestriction_Input"), GameUtil.GetTimeString((int)(_chatRestrictionTime - durationTime))));

                    _uiInput.value = string.Empty;
                    _uiInput.isSelected = false;
                    return;
                }
                else
                {
                    _restrictInputCount = 0;
                }
            }

            // Strips NGUI markup so players cannot inject colour or other tags into other clients'
            // labels.
            if (currentChat.Contains("["))
            {
                currentChat = NGUIText.StripSymbols(currentChat);
            }

            // Removes the literal two-character sequence backslash-n, not a real newline.
            if (currentChat.Contains("\\n"))
            {
                currentChat = currentChat.Replace(@"\n", string.Empty);
            }

            if (Table<ChatFilterTableData>.DataList != null)
            {
                string filter = string.Empty;

                for (int i = 0; i < Table<ChatFilterTableData>.DataList.Length; i++)
                {
                    // Each filter string is used as a regular expression. Lowercasing it makes no
                    // difference to matching because IgnoreCase is also set. Every match is
                    // replaced with "***".
                    filter = Table<ChatFilterTableData>.DataList[i].FilterStr.ToLower();

                    if (Regex.IsMatch(currentChat, filter, RegexOptions.IgnoreCase))
                    {
                        currentChat = Regex.Replace(currentChat, filter, "***", RegexOptions.IgnoreCase);

                        if (_isWarningChat == false)
                        {
                            // Remembered until the player's own message comes back, which then
                            // shows the warning lines.
                            _isWarningChat = true;
                        }
                    }
                }
            }

            GlobalTableData maxChatSize = Table<GlobalTableData>.GetProperty("MaxChatSize");

            // 35 is used when the table has no MaxChatSize row. A 40-character text becomes its
            // first 35 characters plus "...".
            int maxChat = 35;

            if (maxChatSize != null)
            {
                maxChat = maxChatSize.Note;
            }

            if (maxChat < currentChat.Length)
            {
                currentChat = string.Format("{0}...", currentChat.Remove(maxChat));
            }

            if (!string.IsNullOrEmpty(currentChat))
            {
                _chatSendMsg = currentChat;

                _uiInput.value = string.Empty;
                _uiInput.isSelected = false;

                // The interval and window times are only advanced when a message is actually sent,
                // not on refused attempts.
                _lastChatTime = _currentMsgTime;

                if (_restrictInputCount == 0)
                {
                    _restrictLastCahtTime = _currentMsgTime;
                }

                if (_chatTypeState == CHAT_NORMAL)
                {
                    Send_C2S_Chat_Send(_chatSendMsg);
                }
                else if (_chatTypeState == CHAT_GUILD)
                {
                    Send_C2S_Chat_Guild_Send(_chatSendMsg);
                }
                else
                {
                    // With no tab selected, nothing is sent and the previous-message record is
                    // left as it was.
                    return;
                }

                // Stored after filtering and truncation, so the identical-message check compares
                // what was actually sent.
                _chatSendMsgBefore = currentChat;
            }
        }
    }

    private void Send_C2S_Chat_Channel(int channel)
    {
        CPacket packet = new CPacket();

        C2S_Chat_Channel bsonChannel = new C2S_Chat_Channel();
        bsonChannel.channel = channel.ToString();

        packet.AddBsonPacket(bsonChannel, PacketType.Chat_Channel);
        ClientSocket.Instance.SendPacket(packet);
    }

    private void Recv_S2C_Chat_Channel(CPacket packet)
    {
        if (packet != null)
        {
            _prChattingChannel = packet.GetBsonPacket<S2C_Chat_Channel>();

            int oldChatChannel = -1;

            // Only a positive channel counts as joined, so a change from an unset value of -1
            // still announces the new channel.
            if (0 < _chatChannel)
            {
                oldChatChannel = _chatChannel;
            }

            // A channel reply is applied on success, or on any result while the first join is
            // still pending. int.Parse throws if the channel text is not numeric.
            if (_prChattingChannel.result == ResultType.kSuccess || _isJoinChannel == false)
            {
                if (string.IsNullOrEmpty(_prChattingChannel.channel) == false)
                {
                    _chatChannel = int.Parse(_prChattingChannel.channel);
                }

                // The join notice is shown only when the channel actually changed. A reply for the
                // current channel adds nothing.
                if (0 < _chatChannel && _chatChannel != oldChatChannel)
                {
                    _channelLabel.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("ChattingUI_Main_ChatChannel"), _chatChannel);
                    AddChatMessage(ChatType.kNotify, string.Format(InGameMessageTable.GetPropertyFromLanguage("ChattingUI_Main_JoinChatChannel"), _chatChannel));

                    string chatIntro = InGameMessageTable.GetPropertyFromLanguage("ChattingUI.ChatChannelIntro");
                    if (string.IsNullOrEmpty(chatIntro) == false)
                    {
                        AddChatMessage(ChatType.kWarningChat, chatIntro);
                    }
                }
            }
        }
        else
        {
        }
    }

    private void Send_C2S_Chat_Send(string str)
    {
        CPacket packet = new CPacket();

        C2S_Chat_Send bsonChatSend = new C2S_Chat_Send();
        bsonChatSend.type = (int)ChatType.kChat;
        // Sends the field _chatSendMsg, which OnChatInputSubmit sets just before the call, not the
        // str parameter.
        bsonChatSend.sendMsg = _chatSendMsg;

        packet.AddBsonPacket(bsonChatSend, PacketType.Chat_Send);
        ClientSocket.Instance.SendPacket(packet);
    }

    private void Recv_S2C_Chat_Recv(CPacket packet)
    {
        if (packet != null)
        {
            _prChattingRecvChat = packet.GetBsonPacketCrypt<S2C_Chat_Recv>();

            if (_prChattingRecvChat != null)
            {
                if (string.IsNullOrEmpty(_prChattingRecvChat.userName) == false && _blockList != null && 0 < _blockList.Count)
                {
                    for (int i = 0; i < _blockList.Count; i++)
                    {
                        if (string.IsNullOrEmpty(_blockList[i]) == false)
                        {
                            // Exact, case-sensitive match on the user name. A blocked sender's
                            // message is dropped before it takes a slot.
                            if (string.Equals(_prChattingRecvChat.userName, _blockList[i]))
                            {
                                return;
                            }
                        }
                    }
                }

                AddChatMessage((ChatType)_prChattingRecvChat.type, _prChattingRecvChat.recvChatMsg);
            }
        }
        else
        {
        }
    }

    private void Send_C2S_Chat_Notice()
    {
        CPacket packet = new CPacket();

        C2S_Chat_Notice bsonChatNotice = new C2S_Chat_Notice();

        packet.AddBsonPacket(bsonChatNotice, PacketType.Chat_Notice);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    private void Recv_S2C_Chat_Notice(CPacket packet)
    {
        if (packet != null)
        {
            _prChattingNoticeChat = packet.GetBsonPacket<S2C_Chat_Notice>();

            if (_prChattingNoticeChat != null)
            {
                if (string.IsNullOrEmpty(_prChattingNoticeChat.notice))
                {
                    _prChattingNoticeChat.notice = string.Empty;
                }

                if (_lblNotice != null && _dragCameraNotice != null)
                {
                    // Trailing newlines are removed so they do not add empty lines to the height
                    // used for the line count.
                    _lblNotice.text = _prChattingNoticeChat.notice.TrimEnd('\n');

                    // Lines are worked out from the label height. For example, height 96 with 20
                    // plus 4 per line gives 4 lines. More than 3 lines turns on vertical dragging;
                    // otherwise dragging stays off.
                    int label_line = _lblNotice.height / (_lblNotice.fontSize + _lblNotice.spacingY);

                    if (3 < label_line)
                    {
                        _dragCameraNotice.scale.y = 1;
                    }
                    else
                    {
                        _dragCameraNotice.scale.y = 0;
                    }
                }

                if (_dragCameraNotice != null)
                {
                    SpringPosition s = _dragCameraNotice.GetComponent<SpringPosition>();
                    if (s != null)
                    {
                        // The running spring tween is removed at once so it cannot move the camera
                        // away from the reset position on the same frame.
                        DestroyImmediate(s);
                    }

                    _dragCameraNotice.transform.localPosition = Vector3.zero;
                }
            }
        }
        else
        {
        }
    }

    private void Send_C2S_Chat_Guild_Notice()
    {
        if (ClientSocket.Instance != null && UserInfo.Instance != null && UserInfo.Instance.UserInfoData != null)
        {
            CPacket packet = new CPacket();

            C2S_Chat_Guild_Notice bsonChatGuildNotice = new C2S_Chat_Guild_Notice();
            bsonChatGuildNotice.guild_id = UserInfo.Instance.UserInfoData.guild_id;

            // The first guild id seen is remembered. When a later request uses a different id, the
            // old guild's activity list is cleared.
            if ( string.IsNullOrEmpty(_strGuildIdForClear) )
            {
                if (string.IsNullOrEmpty(bsonChatGuildNotice.guild_id) == false )
                {
                    _strGuildIdForClear = bsonChatGuildNotice.guild_id;
                }
            }
            else
            {
                if ( _strGuildIdForClear.Equals(bsonChatGuildNotice.guild_id) == false )
                {
                    _strGuildIdForClear = bsonChatGuildNotice.guild_id;
                    ClearGuildActivityMessage();
                }
            }

            packet.AddBsonPacket(bsonChatGuildNotice, PacketType.Chat_Guild_Notice);
            ClientSocket.Instance.SendPacketWaitRequest(packet);
        }
        else
        {
        }
    }

    private void Recv_S2C_Chat_Guild_Notice(CPacket packet)
    {
        if (packet != null)
        {
            _prChattingGuildNoticeChat = packet.GetBsonPacket<S2C_Chat_Guild_Notice>();

            if (_prChattingGuildNoticeChat != null)
            {
                if (string.IsNullOrEmpty(_prChattingGuildNoticeChat.notice))
                {
                    _prChattingGuildNoticeChat.notice = string.Empty;
                }

                if (_lblGuildNotice != null && _dragCameraGuildNotice != null)
                {
                    _lblGuildNotice.text = _prChattingGuildNoticeChat.notice.TrimEnd('\n');

                    int label_line = _lblGuildNotice.height / (_lblGuildNotice.fontSize + _lblGuildNotice.spacingY);

                    if (3 < label_line)
                    {
                        _dragCameraGuildNotice.scale.y = 1;
                    }
                    else
                    {
                        _dragCameraGuildNotice.scale.y = 0;
                    }
                }

                if (_dragCameraGuildNotice != null)
                {
                    SpringPosition s = _dragCameraGuildNotice.GetComponent<SpringPosition>();
                    if (s != null)
                    {
                        DestroyImmediate(s);
                    }

                    _dragCameraGuildNotice.transform.localPosition = Vector3.zero;
                }
            }
        }
        else
        {
        }
    }

    private void Send_C2S_Chat_Guild_Send(string str)
    {
        CPacket packet = new CPacket();

        C2S_Chat_Guild_Send bsonChatGuildSend = new C2S_Chat_Guild_Send();
        bsonChatGuildSend.type = (int)ChatGuildType.kGuildChat;
        bsonChatGuildSend.sendMsg = str;

        packet.AddBsonPacket(bsonChatGuildSend, PacketType.Chat_Guild_Send);
        ClientSocket.Instance.SendPacket(packet);
    }

    private void Recv_S2C_Chat_Guild_Recv(CPacket packet)
    {
        if (packet != null)
        {
            _prChattingGuildRecvChat = packet.GetBsonPacketCrypt<S2C_Chat_Guild_Recv>();

            if (_prChattingGuildRecvChat != null)
            {
                if (string.IsNullOrEmpty(_prChattingGuildRecvChat.user_name) == false && _blockList != null && 0 < _blockList.Count)
                {
                    for (int i = 0; i < _blockList.Count; i++)
                    {
                        if (string.IsNullOrEmpty(_blockList[i]) == false)
                        {
                            if (string.Equals(_prChattingGuildRecvChat.user_name, _blockList[i]))
                            {
                                return;
                            }
                        }
                    }
                }

                AddGuildChatMessage((ChatGuildType)_prChattingGuildRecvChat.type, _prChattingGuildRecvChat.recv_chat_msg);
            }
        }
        else
        {
        }
    }

    public void Chat_Guild_Channel_Join( string channel )
    {
        // A join request is sent only when the guild id differs from the current one, so repeated
        // calls with the same id cost nothing.
        if ( _chatGuildChannel.Equals(channel) == false)
        {
            _chatGuildChannel = channel;

            if ( ClientSocket.Instance != null )
            {
                CPacket packet = new CPacket();

                C2S_Chat_Guild_Channel bsonChatGuildChannel = new C2S_Chat_Guild_Channel();
                bsonChatGuildChannel.guild_id = _chatGuildChannel;

                packet.AddBsonPacket(bsonChatGuildChannel, PacketType.Chat_Guild_Channel);
                ClientSocket.Instance.SendPacket(packet);
            }
        }
    }

    private void Send_C2S_Chat_Guild_Channel()
    {
        if (ClientSocket.Instance != null && UserInfo.Instance != null && UserInfo.Instance.UserInfoData != null)
        {
            // The current guild id is always taken from the user data. With no guild, no request
            // is sent.
            _chatGuildChannel = UserInfo.Instance.UserInfoData.guild_id;
            if ( string.IsNullOrEmpty(_chatGuildChannel) == false )
            {
                CPacket packet = new CPacket();

                C2S_Chat_Guild_Channel bsonChatGuildChannel = new C2S_Chat_Guild_Channel();
                bsonChatGuildChannel.guild_id = _chatGuildChannel;

                packet.AddBsonPacket(bsonChatGuildChannel, PacketType.Chat_Guild_Channel);
                ClientSocket.Instance.SendPacket(packet);
            }
        }
        else
        {
        }
    }

    /// <summary>
    /// The reply is read without a null check on the result, unlike the other handlers.
    /// </summary>
    private void Recv_S2C_Chat_Guild_Channel(CPacket packet)
    {
        if (packet != null)
        {
            _prChattingGuildChannel = packet.GetBsonPacket<S2C_Chat_Guild_Channel>();

            // The join intro and the channel warning are added only on a successful join.
            if (_prChattingGuildChannel.result == ResultType.kSuccess)
            {
                if (string.IsNullOrEmpty(_prChattingGuildChannel.guild_name) == false)
                {
                    string chatGuildIntro = InGameMessageTable.GetPropertyFromLanguage("Chatting_Guild_JoinChannel");
                    if (string.IsNullOrEmpty(chatGuildIntro) == false)
                    {
                        AddGuildChatMessage(ChatGuildType.kNotify, string.Format(chatGuildIntro, _prChattingGuildChannel.guild_name));
                    }
                }

                string chatIntro = InGameMessageTable.GetPropertyFromLanguage("ChattingUI.ChatChannelIntro");
                if (string.IsNullOrEmpty(chatIntro) == false)
                {
                    AddGuildChatMessage(ChatGuildType.kWarningChat, chatIntro);
                }
            }
        }
        else
        {
        }
    }

    private IEnumerator HideSimpleChatWindow()
    {
        // Waits two frames so NGUI has laid out the new label texts before the table repositions
        // them.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        _simpleWindowRoot.Reposition();

        // The popup stays up for 3 seconds unless a newer message restarts this coroutine.
        yield return new WaitForSeconds(3.0f);

        _chatWindows[CHAT_GUILD].SetActive(false);
    }

    private void AddChatMessage(ChatType type, string msg)
    {
        bool isAnnounce = false;

        ChattingUISlot slot = null;

        int index = 0;

        // Recycles the oldest slot as the newest: the last entry moves to the front and the list
        // stays at MaxChatMsgLine entries. This needs CreateChatSlot to have filled all 30 slots,
        // or the index goes out of range.
        slot = _chatMsgSlotList[MaxChatMsgLine - 1];
        _chatMsgSlotList.Insert(0, slot);
        _chatMsgSlotList.RemoveAt(MaxChatMsgLine);

        // MaxChatMsgLine * 0.4 is 12. The first 12 lines only count up; from then on vertical
        // dragging is switched on, so older lines can be scrolled to.
        if (_currentChatLine < (MaxChatMsgLine * 0.4f))
        {
            _currentChatLine++;
        }
        else
        {
            if (_draggableCamera.scale.y == 0 && (MaxChatMsgLine * 0.4f) <= _currentChatLine)
            {
                _draggableCamera.scale.y = 1;
            }
        }

        // Slots are renamed in list order (ChattingUISlot00, 01, ...) so the table, which sorts
        // children by name, shows the newest message first.
        for (int i = 0; i < MaxChatMsgLine; i++)
        {
            _chatMsgSlotList[i].name = string.Format("ChattingUISlot{0}", i.ToString("00"));
        }

        if (string.IsNullOrEmpty(msg) == false)
        {
            // Every popup label is cleared and renamed with its index prefix first, so text from
            // the previous message never leaks into this one and the labels keep a fixed order.
            for (index = 0; index < (int)ChattingUISlot.MsgType.KMaxItem; index++)
            {
                _simpleWindowLabels[index].name = (index).ToString() + (ChattingUISlot.MsgType)index;
                _simpleWindowLabels[index].text = string.Empty;
            }

            index = 0;

            if (type == ChatType.kNotify)
            {
                slot.Setup(msg);

                index = (int)ChattingUISlot.MsgType.KFriendMsg;
                _simpleWindowLabels[index].text = string.Format(InGameMessageTable.GetPropertyFromLanguage("ChattingUI_Main_ChatMsgNotify"), msg);
            }
            else if (type == ChatType.kTip)
            {
                slot.Setup(msg);

                index = (int)ChattingUISlot.MsgType.KFriendMsg;
                _simpleWindowLabels[index].text = string.Format(InGameMessageTable.GetPropertyFromLanguage("ChattingUI_Main_ChatMsgTip"), msg);
            }
            else if (type == ChatType.kAchievement)
            {
                slot.Setup(msg);

                index = (int)ChattingUISlot.MsgType.KFriendMsg;
                _simpleWindowLabels[index].text = string.Format(InGameMessageTable.GetPropertyFromLanguage("ChattingUI_Main_ChatMsgAchievement"), msg);
            }
            else if (type == ChatType.kChat)
            {
                // The kChat branch reads the sender from _prChattingRecvChat, not from its
                // arguments. It is only valid when called from the receive handler right after
                // that field is set.
                slot.Setup(_prChattingRecvChat.userID, _prChattingRecvChat.userName, msg, _draggableCamera);

                index = (int)ChattingUISlot.MsgType.KFriendMsg;
                _simpleWindowLabels[index].text = string.Format(InGameMessageTable.GetPropertyFromLanguage("ChattingUI_Main_ChatMsgChat"), _prChattingRecvChat.userName, msg);

                // Only the echo of the local player's own message triggers the warning, and only
                // if the last sent text had a filter hit. The flag is cleared afterwards, so the
                // warning appears once per filtered message.
                if (_isWarningChat && _prChattingRecvChat.userID.Equals(ClientSocket.Instance._loginResult.userID))
                {
                    if (_warningMsg == null)
                    {
                        string warningChat = InGameMessageTable.GetPropertyFromLanguage("ChattingUI.kWarningChat");
                        if (string.IsNullOrEmpty(warningChat) == false)
                        {
                            // The warning text may hold several lines separated by '|'. Each
                            // non-empty part becomes its own kWarningChat line. The parsed result
                            // is cached for later use.
                            _warningMsg = warningChat.Split('|');
                        }
                    }

                    if (_warningMsg != null && 0 < _warningMsg.Length)
                    {
                        for (int i = 0; i < _warningMsg.Length; i++)
                        {
                            if (string.IsNullOrEmpty(_warningMsg[i]) == false)
                            {
                                // This is a recursive call. Each warning line rotates another slot
                                // and, because kWarningChat sets isAnnounce, never opens the
                                // popup.
                                AddChatMessage(ChatType.kWarningChat, _warningMsg[i]);
                            }
                        }
                    }

                    _isWarningChat = false;
                }
            }
            else if (type == ChatType.kRestrictChat)
            {
                // For kRestrictChat the message body is a remaining time in seconds. int.Parse
                // throws if it is not an integer.
                int remainTime = int.Parse(msg);
                msg = GameUtil.GetTimeString(remainTime);
                slot.Setup(string.Format(InGameMessageTable.GetPropertyFromLanguage("ChatRestriction_Tool"), msg));

                index = (int)ChattingUISlot.MsgType.KFriendMsg;
                _simpleWindowLabels[index].text = string.Empty;
            }
            else if (type == ChatType.kWarningChat)
            {
                slot.Setup(msg);

                index = (int)ChattingUISlot.MsgType.KFriendMsg;
                _simpleWindowLabels[index].text = string.Empty;

                // Warning lines are marked as announcements so they stay in the panel and never
                // pop up the simple window.
                isAnnounce = true;
            }
        }
        else
        {
            // An empty message body means an acquisition announcement. The item comes from
            // _prChattingRecvChat.tableID, and a tableID of 0 or less shows nothing.
            if (_prChattingRecvChat != null)
            {
                string name = _prChattingRecvChat.userName;

                if (0 < _prChattingRecvChat.tableID)
                {
                    int grade = 0;
                    string itemName = string.Empty;
                    string posName = string.Empty;

                    // The local player's own acquisitions are treated as announcements, so no
                    // popup is shown for them.
                    if (ClientSocket.Instance != null && _prChattingRecvChat.userID == ClientSocket.Instance._loginResult.userID)
                    {
                        isAnnounce = true;
                    }

                    if (type == ChatType.kGetDrawHero)
                    {
                        HeroTableData hero = Table<HeroTableData>.GetProperty(_prChattingRecvChat.tableID);

                        if (hero != null)
                        {
                            grade = hero.Grade ;
                            itemName = hero.name;
                            posName = InGameMessageTable.GetPropertyFromLanguage("ChattingUI_Main_GetLocationDraw");

                            slot.Setup(_prChattingRecvChat.userID, _prChattingRecvChat.userName, type, hero, posName, _draggableCamera);
                        }
                        else
                        {
                            // If the table row is missing, the method returns before the popup and
                            // before _isJoinChannel is set. The recycled slot keeps its old
                            // content.
                            return;
                        }
                    }
                    else if (type == ChatType.kGetDrawItem)
                    {
                        // Unlike the other branches, a missing equip row here does not return.
                        // Grade and name stay empty and the popup still gets built.
                        EquipItemTableData equipItem = Table<EquipItemTableData>.GetProperty(_prChattingRecvChat.tableID);

                        if (equipItem != null)
                        {
                            grade = equipItem.Star;
                            itemName = equipItem.name;
                            posName = InGameMessageTable.GetPropertyFromLanguage("ChattingUI_Main_GetLocationDraw");

                            slot.Setup(_prChattingRecvChat.userID, _prChattingRecvChat.userName, type, equipItem, posName, _draggableCamera);
                        }
                    }
                    else if (type == ChatType.kGetAdvHero)
                    {
                        HeroTableData hero = Table<HeroTableData>.GetProperty(_prChattingRecvChat.tableID);

                        if (hero != null)
                        {
                            grade = hero.Grade;
                            itemName = hero.name;
                            posName = InGameMessageTable.GetPropertyFromLanguage("ChattingUI_Main_GetLocationAdv");

                            slot.Setup(_prChattingRecvChat.userID, _prChattingRecvChat.userName, type, hero, posName, _draggableCamera);
                        }
                        else
                        {
                            return;
                        }
                    }
                    else if (type == ChatType.kGetAdvItem)
                    {
                        EquipItemTableData equipItem = Table<EquipItemTableData>.GetProperty(_prChattingRecvChat.tableID);

                        if (equipItem != null)
                        {
                            grade = equipItem.Star;
                            itemName = equipItem.name;
                            posName = InGameMessageTable.GetPropertyFromLanguage("ChattingUI_Main_GetLocationAdv");

                            slot.Setup(_prChattingRecvChat.userID, _prChattingRecvChat.userName, type, equipItem, posName, _draggableCamera);
                        }
                        else
                        {
                            return;
                        }
                    }
                    else if (type == ChatType.kGetMixHero)
                    {
                        HeroTableData hero = Table<HeroTableData>.GetProperty(_prChattingRecvChat.tableID);

                        if (hero != null)
                        {
                            grade = hero.Grade;
                            itemName = hero.name;

                            posName = InGameMessageTable.GetPropertyFromLanguage("ChattingUI_Main_GetLocationMixHero");

                            slot.Setup(_prChattingRecvChat.userID, _prChattingRecvChat.userName, type, hero, posName, _draggableCamera);
                        }
                        else
                        {
                            return;
                        }
                    }
                    else if (type == ChatType.kGetEvolHero)
                    {
                        HeroTableData hero = Table<HeroTableData>.GetProperty(_prChattingRecvChat.tableID);

                        if (hero != null)
                        {
                            grade = hero.Grade;
                            itemName = hero.name;
                            posName = InGameMessageTable.GetPropertyFromLanguage("ChattingUI_Main_GetLocationEvolHero");

                            slot.Setup(_prChattingRecvChat.userID, _prChattingRecvChat.userName, type, hero, posName, _draggableCamera);
                        }
                        else
                        {
                            return;
                        }
                    }
                    else if (type == ChatType.kGetMixItem)
                    {
                        EquipItemTableData equipItem = Table<EquipItemTableData>.GetProperty(_prChattingRecvChat.tableID);

                        if (equipItem != null)
                        {
                            grade = equipItem.Star;
                            itemName = equipItem.name;

                            posName = InGameMessageTable.GetPropertyFromLanguage("ChattingUI_Main_GetLocationMixItem");

                            slot.Setup(_prChattingRecvChat.userID, _prChattingRecvChat.userName, type, equipItem, posName, _draggableCamera);
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        // Acquisition types without a branch here (for example kGetDrawPet and
                        // kGetAdvPet) return silently.
                        return;
                    }

                    if (GameOptionsUI.Instance != null)
                    {
                        switch (GameOptionsUI.Instance.GetLanguage())
                        {
                            // Korean fills the particle labels (KJosa_User, KJosa_Item, KJosa_Pos)
                            // chosen from the final consonant of the item and place names. Other
                            // languages leave those labels empty.
                            case CountryTypeEnum.kKorea:
                                index = (int)ChattingUISlot.MsgType.KFriendName;
                                _simpleWindowLabels[index].name = (index).ToString() + (ChattingUISlot.MsgType)index;
                                _simpleWindowLabels[index].text = string.Empty;

                                index = (int)ChattingUISlot.MsgType.KUser_NickName;
                                _simpleWindowLabels[index].name = (index).ToString() + (ChattingUISlot.MsgType)index;
                                _simpleWindowLabels[index].text = string.Format("{0}", name);

                                index = (int)ChattingUISlot.MsgType.KJosa_User;
                                _simpleWindowLabels[index].name = (index).ToString() + (ChattingUISlot.MsgType)index;
                                _simpleWindowLabels[index].text = InGameMessageTable.GetPropertyFromLanguage("KoreanJosa_user");

                                index = (int)ChattingUISlot.MsgType.KHero_Name;
                                _simpleWindowLabels[index].name = (index).ToString() + (ChattingUISlot.MsgType)index;
                                _simpleWindowLabels[index].text = string.Format(" {0}", GetColorName(grade, itemName));

                                index = (int)ChattingUISlot.MsgType.KJosa_Item;
                                _simpleWindowLabels[index].name = (index).ToString() + (ChattingUISlot.MsgType)index;
                                _simpleWindowLabels[index].text = GetJosa(itemName, JosaType.kItem);

                                index = (int)ChattingUISlot.MsgType.KCommandStr;
                                _simpleWindowLabels[index].name = (index).ToString() + (ChattingUISlot.MsgType)index;
                                _simpleWindowLabels[index].text = string.Format(" {0}", posName);

                                index = (int)ChattingUISlot.MsgType.KJosa_Pos;
                                _simpleWindowLabels[index].name = (index).ToString() + (ChattingUISlot.MsgType)index;
                                _simpleWindowLabels[index].text = GetJosa(posName, JosaType.kPlace);

                                index = (int)ChattingUISlot.MsgType.KValueMsg;
                                _simpleWindowLabels[index].name = (index).ToString() + (ChattingUISlot.MsgType)index;
                                _simpleWindowLabels[index].text = " " + InGameMessageTable.GetPropertyFromLanguage("_valueChattingGet");
                                break;

                            case CountryTypeEnum.kChina:
                            case CountryTypeEnum.kJapan:
                            case CountryTypeEnum.kUSA:
                            default:
                                index = (int)ChattingUISlot.MsgType.KFriendName;
                                _simpleWindowLabels[index].name = (index).ToString() + (ChattingUISlot.MsgType)index;
                                _simpleWindowLabels[index].text = string.Empty;

                                index = (int)ChattingUISlot.MsgType.KUser_NickName;
                                _simpleWindowLabels[index].name = (index).ToString() + (ChattingUISlot.MsgType)index;
                                _simpleWindowLabels[index].text = string.Format("{0}", name);

                                index = (int)ChattingUISlot.MsgType.KJosa_User;
                                _simpleWindowLabels[index].name = (index).ToString() + (ChattingUISlot.MsgType)index;
                                _simpleWindowLabels[index].text = string.Empty;

                                index = (int)ChattingUISlot.MsgType.KHero_Name;
                                _simpleWindowLabels[index].name = (index).ToString() + (ChattingUISlot.MsgType)index;
                                _simpleWindowLabels[index].text = string.Format(" {0}", GetColorName(grade, itemName));

                                index = (int)ChattingUISlot.MsgType.KJosa_Item;
                                _simpleWindowLabels[index].name = (index).ToString() + (ChattingUISlot.MsgType)index;
                                _simpleWindowLabels[index].text = string.Empty;

                                index = (int)ChattingUISlot.MsgType.KCommandStr;
                                _simpleWindowLabels[index].name = (index).ToString() + (ChattingUISlot.MsgType)index;
                                _simpleWindowLabels[index].text = string.Format(" {0}", posName);

                                index = (int)ChattingUISlot.MsgType.KJosa_Pos;
                                _simpleWindowLabels[index].name = (index).ToString() + (ChattingUISlot.MsgType)index;
                                _simpleWindowLabels[index].text = string.Empty;

                                index = (int)ChattingUISlot.MsgType.KValueMsg;
                                _simpleWindowLabels[index].name = (index).ToString() + (ChattingUISlot.MsgType)index;
                                _simpleWindowLabels[index].text = " " + InGameMessageTable.GetPropertyFromLanguage("_valueChattingGet");
                                break;
                        }
                    }
                    else
                    {
                        index = (int)ChattingUISlot.MsgType.KFriendName;
                        _simpleWindowLabels[index].name = (index).ToString() + (ChattingUISlot.MsgType)index;
                        _simpleWindowLabels[index].text = string.Empty;

                        index = (int)ChattingUISlot.MsgType.KUser_NickName;
                        _simpleWindowLabels[index].name = (index).ToString() + (ChattingUISlot.MsgType)index;
                        _simpleWindowLabels[index].text = string.Format("{0}", name);

                        index = (int)ChattingUISlot.MsgType.KJosa_User;
                        _simpleWindowLabels[index].name = (index).ToString() + (ChattingUISlot.MsgType)index;
                        _simpleWindowLabels[index].text = string.Empty;

                        index = (int)ChattingUISlot.MsgType.KHero_Name;
                        _simpleWindowLabels[index].name = (index).ToString() + (ChattingUISlot.MsgType)index;
                        _simpleWindowLabels[index].text = string.Format(" {0}", GetColorName(grade, itemName));

                        index = (int)ChattingUISlot.MsgType.KJosa_Item;
                        _simpleWindowLabels[index].name = (index).ToString() + (ChattingUISlot.MsgType)index;
                        _simpleWindowLabels[index].text = string.Empty;

                        index = (int)ChattingUISlot.MsgType.KCommandStr;
                        _simpleWindowLabels[index].name = (index).ToString() + (ChattingUISlot.MsgType)index;
                        _simpleWindowLabels[index].text = string.Format(" {0}", posName);

                        index = (int)ChattingUISlot.MsgType.KJosa_Pos;
                        _simpleWindowLabels[index].name = (index).ToString() + (ChattingUISlot.MsgType)index;
                        _simpleWindowLabels[index].text = string.Empty;

                        index = (int)ChattingUISlot.MsgType.KValueMsg;
                        _simpleWindowLabels[index].name = (index).ToString() + (ChattingUISlot.MsgType)index;
                        _simpleWindowLabels[index].text = " " + InGameMessageTable.GetPropertyFromLanguage("_valueChattingGet");
                    }
                }
            }
        }

        BattleTypeEnum battleType = BattleTypeEnum.kBattleTypeNone;

        if (BattleManager.Instance != null)
        {
            battleType = BattleManager.Instance.GetCurrentBattleType();
        }

        // When the full panel is open, the new line is shown there and no popup is needed.
        // Otherwise a popup is shown only for non-announcement, non-chat messages, and only after
        // the first channel join.
        if (_chatWindows[CHAT_NORMAL].activeSelf == true)
        {
            SlotReposition();
        }
        else if (isAnnounce == false && _isJoinChannel && type != ChatType.kChat)
        {
            // The popup only appears over the screens listed here. It is skipped during scenario
            // tutorials for the adventure and town battle screens.
            if ((TopInfoUI.Instance != null && TopInfoUI.Instance.gameObject.activeSelf && TopInfoUI.Instance._chatGameObject != null && TopInfoUI.Instance._chatGameObject.activeSelf) ||
                ((battleType == BattleTypeEnum.kBattleTypeNone || battleType == BattleTypeEnum.kChallengeTower) && AdvQuestUI.Instance != null && AdvQuestUI.Instance.IsShowUI && ScenarioTutorialManager.Instance != null && ScenarioTutorialManager.Instance._isScenarioTutorialPlay == false) ||
                (battleType == BattleTypeEnum.kPvpTeam && PvpTeamBattleUI.Instance != null && PvpTeamBattleUI.Instance.IsShowUI) ||
                (battleType == BattleTypeEnum.kTownBattle && TownBattleUI.Instance != null && TownBattleUI.Instance.IsShowUI && ScenarioTutorialManager.Instance != null && ScenarioTutorialManager.Instance._isScenarioTutorialPlay == false) ||
                (battleType == BattleTypeEnum.kPvpArena && PvpArenaBattleUI.Instance != null && PvpArenaBattleUI.Instance.IsShowUI))
            {
                _chatWindows[CHAT_GUILD].SetActive(true);

                bool stage_irregular = false;

                // Shrinks the popup until the eight labels together are at most 540 wide. This
                // relies on NGUI updating a label's width as soon as its text is set.
                while ((int)(_simpleWindowLabels[0].width + _simpleWindowLabels[1].width + _simpleWindowLabels[2].width + _simpleWindowLabels[3].width +
                       _simpleWindowLabels[4].width + _simpleWindowLabels[5].width + _simpleWindowLabels[6].width + _simpleWindowLabels[7].width) > 540 || stage_irregular == true)
                {
                    // Labels are trimmed from the end of the sentence backwards: value, place,
                    // item name, nickname, then message.
                    stage_irregular = false;

                    if (0 < _simpleWindowLabels[(int)ChattingUISlot.MsgType.KValueMsg].text.Length)
                    {
                        // Dropping 4 characters and adding "..." shortens the text by one
                        // character per pass. For example, a 10-character text becomes 6
                        // characters plus "..." (9 in all).
                        if (_simpleWindowLabels[(int)ChattingUISlot.MsgType.KValueMsg].text.Length > 4)
                        {
                            msg = _simpleWindowLabels[(int)ChattingUISlot.MsgType.KValueMsg].text;
                            msg = msg.Remove(msg.Length - 4);
                            _simpleWindowLabels[(int)ChattingUISlot.MsgType.KValueMsg].text = string.Format("{0}...", msg);
                        }
                        else
                        {
                            // Once the value text is 4 characters or fewer, it is cleared together
                            // with its particle. stage_irregular forces one more pass even if the
                            // width now fits, so the next label is checked.
                            _simpleWindowLabels[(int)ChattingUISlot.MsgType.KJosa_Pos].text = string.Empty;
                            _simpleWindowLabels[(int)ChattingUISlot.MsgType.KValueMsg].text = string.Empty;
                            stage_irregular = true;
                        }
                    }
                    else if (0 < _simpleWindowLabels[(int)ChattingUISlot.MsgType.KCommandStr].text.Length)
                    {
                        if (_simpleWindowLabels[(int)ChattingUISlot.MsgType.KCommandStr].text.Length > 4)
                        {
                            msg = _simpleWindowLabels[(int)ChattingUISlot.MsgType.KCommandStr].text;
                            msg = msg.Remove(msg.Length - 4);
                            _simpleWindowLabels[(int)ChattingUISlot.MsgType.KCommandStr].text = string.Format("{0}...", msg);
                        }
                        else
                        {
                            _simpleWindowLabels[(int)ChattingUISlot.MsgType.KJosa_Item].text = string.Empty;
                            _simpleWindowLabels[(int)ChattingUISlot.MsgType.KCommandStr].text = string.Empty;
                            stage_irregular = true;
                        }
                    }
                    else if (0 < _simpleWindowLabels[(int)ChattingUISlot.MsgType.KHero_Name].text.Length)
                    {
                        if (_simpleWindowLabels[(int)ChattingUISlot.MsgType.KHero_Name].text.Length > 4)
                        {
                            msg = _simpleWindowLabels[(int)ChattingUISlot.MsgType.KHero_Name].text;
                            msg = msg.Remove(msg.Length - 4);
                            _simpleWindowLabels[(int)ChattingUISlot.MsgType.KHero_Name].text = string.Format("{0}...", msg);
                        }
                        else
                        {
                            _simpleWindowLabels[(int)ChattingUISlot.MsgType.KJosa_User].text = string.Empty;
                            _simpleWindowLabels[(int)ChattingUISlot.MsgType.KHero_Name].text = string.Empty;
                            stage_irregular = true;
                        }
                    }
                    else if (0 < _simpleWindowLabels[(int)ChattingUISlot.MsgType.KUser_NickName].text.Length)
                    {
                        if (_simpleWindowLabels[(int)ChattingUISlot.MsgType.KUser_NickName].text.Length > 4)
                        {
                            msg = _simpleWindowLabels[(int)ChattingUISlot.MsgType.KUser_NickName].text;
                            msg = msg.Remove(msg.Length - 4);
                            _simpleWindowLabels[(int)ChattingUISlot.MsgType.KUser_NickName].text = string.Format("{0}...", msg);
                        }
                        else
                        {
                            _simpleWindowLabels[(int)ChattingUISlot.MsgType.KUser_NickName].text = string.Empty;
                        }
                    }
                    else if (0 < _simpleWindowLabels[(int)ChattingUISlot.MsgType.KFriendMsg].text.Length)
                    {
                        if (_simpleWindowLabels[(int)ChattingUISlot.MsgType.KFriendMsg].text.Length > 4)
                        {
                            msg = _simpleWindowLabels[(int)ChattingUISlot.MsgType.KFriendMsg].text;
                            msg = msg.Remove(msg.Length - 4);
                            _simpleWindowLabels[(int)ChattingUISlot.MsgType.KFriendMsg].text = string.Format("{0}...", msg);
                        }
                        else
                        {
                            _simpleWindowLabels[(int)ChattingUISlot.MsgType.KFriendMsg].text = string.Empty;
                        }
                    }
                    else
                    {
                        _simpleWindowLabels[(int)ChattingUISlot.MsgType.KFriendName].text = "...";
                    }
                }

                // StopCoroutine with a string only stops coroutines started with the same string,
                // so both calls must keep using the name. Restarting resets the 3-second hide
                // timer.
                StopCoroutine("HideSimpleChatWindow");
                StartCoroutine("HideSimpleChatWindow");
            }
        }

        // Set at the end of every call, so the messages produced by the first channel join never
        // open the popup.
        _isJoinChannel = true;
    }

    private void AddGuildChatMessage(ChatGuildType type, string msg)
    {
        bool isAnnounce = false;

        ChattingUISlot slot = null;

        int index = 0;

        // Only non-empty messages take a chat slot. Empty ones are guild activity events and go to
        // the activity list instead.
        if (string.IsNullOrEmpty(msg) == false)
        {
            slot = _chatMsgGuildSlotList[MaxChatMsgLine - 1];
            _chatMsgGuildSlotList.Insert(0, slot);
            _chatMsgGuildSlotList.RemoveAt(MaxChatMsgLine);

            if (_currentGuildChatLine < (MaxChatMsgLine * 0.4f))
            {
                _currentGuildChatLine++;
            }
            else
            {
                if (_draggableGuildCamera.scale.y == 0 && (MaxChatMsgLine * 0.4f) <= _currentGuildChatLine)
                {
                    _draggableGuildCamera.scale.y = 1;
                }
            }

            for (int i = 0; i < MaxChatMsgLine; i++)
            {
                _chatMsgGuildSlotList[i].name = string.Format("ChattingUISlot{0}", i.ToString("00"));
            }

            for (index = 0; index < (int)ChattingUISlot.MsgType.KMaxItem; index++)
            {
                _simpleWindowLabels[index].name = (index).ToString() + (ChattingUISlot.MsgType)index;
                _simpleWindowLabels[index].text = string.Empty;
            }

            index = 0;

            if (type == ChatGuildType.kNotify)
            {
                slot.Setup(msg);

                index = (int)ChattingUISlot.MsgType.KFriendMsg;
                _simpleWindowLabels[index].text = string.Format(InGameMessageTable.GetPropertyFromLanguage("ChattingUI_Main_ChatMsgNotify"), msg);
            }
            else if (type == ChatGuildType.kGuildChat)
            {
                string chatGuildName = string.Empty;
                string simpleGuildName = string.Empty;

                // The name formats are loaded lazily from the message table and cached. If the
                // table entry is empty, the lookup runs again on the next message.
                if(string.IsNullOrEmpty(_strGuildUserName) == true )
                {
                    _strGuildUserName = InGameMessageTable.GetPropertyFromLanguage("Chatting_AddGuildChatMessage_ColorName");
                }

                if( string.IsNullOrEmpty(_strGuildUserName) == false )
                {
                    // The panel slot shows the name through the colour format. The popup uses the
                    // simple format with name and message as {0} and {1}.
                    chatGuildName = string.Format(_strGuildUserName, _prChattingGuildRecvChat.user_name);
                }
                else
                {
                    chatGuildName = _prChattingGuildRecvChat.user_name;
                }

                if( string.IsNullOrEmpty(_strSimpleGuildUserName) == true )
                {
                    _strSimpleGuildUserName = InGameMessageTable.GetPropertyFromLanguage("Chatting_AddGuildChatMessage_SimpleColorName");
                }

                slot.Setup(_prChattingGuildRecvChat.user_id, chatGuildName, msg, _draggableGuildCamera);

                index = (int)ChattingUISlot.MsgType.KFriendMsg;
                _simpleWindowLabels[index].text = string.Format(_strSimpleGuildUserName, _prChattingGuildRecvChat.user_name, msg);

                // Same warning echo as the public chat: shown only for the local player's own
                // message when the last text sent was filtered.
                if (_isWarningChat && _prChattingGuildRecvChat.user_id.Equals(ClientSocket.Instance._loginResult.userID))
                {
                    if (_warningMsg == null)
                    {
                        string warningChat = InGameMessageTable.GetPropertyFromLanguage("ChattingUI.kWarningChat");
                        if (string.IsNullOrEmpty(warningChat) == false)
                        {
                            _warningMsg = warningChat.Split('|');
                        }
                    }

                    if (_warningMsg != null && 0 < _warningMsg.Length)
                    {
                        for (int i = 0; i < _warningMsg.Length; i++)
                        {
                            if (string.IsNullOrEmpty(_warningMsg[i]) == false)
                            {
                                AddGuildChatMessage(ChatGuildType.kWarningChat, _warningMsg[i]);
                            }
                        }
                    }

                    _isWarningChat = false;
                }
            }
            else if (type == ChatGuildType.kRestrictChat)
            {
                int remainTime = int.Parse(msg);
                msg = GameUtil.GetTimeString(remainTime);
                slot.Setup(string.Format(InGameMessageTable.GetPropertyFromLanguage("ChatRestriction_Tool"), msg));

                index = (int)ChattingUISlot.MsgType.KFriendMsg;
                _simpleWindowLabels[index].text = string.Empty;
            }
            else if (type == ChatGuildType.kWarningChat)
            {
                slot.Setup(msg);

                index = (int)ChattingUISlot.MsgType.KFriendMsg;
                _simpleWindowLabels[index].text = string.Empty;

                isAnnounce = true;
            }
        }
        else
        {
            // Activity events are always treated as announcements, so they never pop up the simple
            // window.
            isAnnounce = true;

            if (_prChattingGuildRecvChat != null && _txtListGuildActivity != null)
            {
                if (type == ChatGuildType.kGuildJoin)
                {
                    if (string.IsNullOrEmpty(_prChattingGuildRecvChat.user_name) == false)
                    {
                        // Each event looks up its template by the enum value. kGuildJoin (101)
                        // reads the guild message row 101, and so on.
                        GuildMessageTableData guildData = Table<GuildMessageTableData>.GetProperty((int)ChatGuildType.kGuildJoin);
                        if (guildData != null)
                        {
                            AddGuildActivitymessage(string.Format(guildData.Message, _prChattingGuildRecvChat.user_name));
                        }
                    }
                }
                else if (type == ChatGuildType.kGuildLeave)
                {
                    if (string.IsNullOrEmpty(_prChattingGuildRecvChat.user_name) == false)
                    {
                        GuildMessageTableData guildData = Table<GuildMessageTableData>.GetProperty((int)ChatGuildType.kGuildLeave);
                        if (guildData != null)
                        {
                            AddGuildActivitymessage(string.Format(guildData.Message, _prChattingGuildRecvChat.user_name));
                        }
                    }
                }
                else if (type == ChatGuildType.kGuildConnect)
                {
                    if (string.IsNullOrEmpty(_prChattingGuildRecvChat.user_name) == false)
                    {
                        GuildMessageTableData guildData = Table<GuildMessageTableData>.GetProperty((int)ChatGuildType.kGuildConnect);
                        if (guildData != null)
                        {
                            AddGuildActivitymessage(string.Format(guildData.Message, _prChattingGuildRecvChat.user_name));
                        }
                    }
                }
                else if (type == ChatGuildType.kGuildDisConnect)
                {
                    if (string.IsNullOrEmpty(_prChattingGuildRecvChat.user_name) == false)
                    {
                        GuildMessageTableData guildData = Table<GuildMessageTableData>.GetProperty((int)ChatGuildType.kGuildDisConnect);
                        if (guildData != null)
                        {
                            AddGuildActivitymessage(string.Format(guildData.Message, _prChattingGuildRecvChat.user_name));
                        }
                    }
                }
                else if (type == ChatGuildType.kGuildReject)
                {
                    if (string.IsNullOrEmpty(_prChattingGuildRecvChat.user_name) == false)
                    {
                        GuildMessageTableData guildData = Table<GuildMessageTableData>.GetProperty((int)ChatGuildType.kGuildReject);
                        if (guildData != null)
                        {
                            AddGuildActivitymessage(string.Format(guildData.Message, _prChattingGuildRecvChat.user_name));
                        }
                    }
                }
                else if (type == ChatGuildType.kGuildBeLeader)
                {
                    if (string.IsNullOrEmpty(_prChattingGuildRecvChat.user_name) == false)
                    {
                        GuildMessageTableData guildData = Table<GuildMessageTableData>.GetProperty((int)ChatGuildType.kGuildBeLeader);
                        if (guildData != null)
                        {
                            AddGuildActivitymessage(string.Format(guildData.Message, _prChattingGuildRecvChat.user_name));
                        }
                    }
                }
                else if (type == ChatGuildType.kGuildBeViceLeader)
                {
                    if (string.IsNullOrEmpty(_prChattingGuildRecvChat.user_name) == false)
                    {
                        GuildMessageTableData guildData = Table<GuildMessageTableData>.GetProperty((int)ChatGuildType.kGuildBeViceLeader);
                        if (guildData != null)
                        {
                            AddGuildActivitymessage(string.Format(guildData.Message, _prChattingGuildRecvChat.user_name));
                        }
                    }
                }
                else if (type == ChatGuildType.kGuildBeMember)
                {
                    if (string.IsNullOrEmpty(_prChattingGuildRecvChat.user_name) == false)
                    {
                        GuildMessageTableData guildData = Table<GuildMessageTableData>.GetProperty((int)ChatGuildType.kGuildBeMember);
                        if (guildData != null)
                        {
                            AddGuildActivitymessage(string.Format(guildData.Message, _prChattingGuildRecvChat.user_name));
                        }
                    }
                }
                else if (type == ChatGuildType.kGuildBeAce)
                {
                    if (string.IsNullOrEmpty(_prChattingGuildRecvChat.user_name) == false)
                    {
                        GuildMessageTableData guildData = Table<GuildMessageTableData>.GetProperty((int)ChatGuildType.kGuildBeAce);
                        if (guildData != null)
                        {
                            AddGuildActivitymessage(string.Format(guildData.Message, _prChattingGuildRecvChat.user_name));
                        }
                    }
                }
                else if (type == ChatGuildType.kGuildStartProduct)
                {
                    if (string.IsNullOrEmpty(_prChattingGuildRecvChat.user_name) == false)
                    {
                        GuildMessageTableData guildData = Table<GuildMessageTableData>.GetProperty((int)ChatGuildType.kGuildStartProduct);
                        if (guildData != null)
                        {
                            AddGuildActivitymessage(string.Format(guildData.Message, _prChattingGuildRecvChat.user_name));
                        }
                    }
                }
                else if (type == ChatGuildType.kGuildAssistHero)
                {
                    // The assist event needs both names: {0} is the user and {1} is the assisted
                    // user.
                    if (string.IsNullOrEmpty(_prChattingGuildRecvChat.user_name) == false && string.IsNullOrEmpty(_prChattingGuildRecvChat.assist_user_name) == false)
                    {
                        GuildMessageTableData guildData = Table<GuildMessageTableData>.GetProperty((int)ChatGuildType.kGuildAssistHero);
                        if (guildData != null)
                        {
                            AddGuildActivitymessage(string.Format(guildData.Message, _prChattingGuildRecvChat.user_name, _prChattingGuildRecvChat.assist_user_name));
                        }
                    }
                }
                else if (type == ChatGuildType.kGuildRequestAssistHero)
                {
                    if (string.IsNullOrEmpty(_prChattingGuildRecvChat.user_name) == false)
                    {
                        GuildMessageTableData guildData = Table<GuildMessageTableData>.GetProperty((int)ChatGuildType.kGuildRequestAssistHero);
                        if (guildData != null)
                        {
                            AddGuildActivitymessage(string.Format(guildData.Message, _prChattingGuildRecvChat.user_name));
                        }
                    }
                }
                else if (type == ChatGuildType.kGuildBuyItem)
                {
                    if (string.IsNullOrEmpty(_prChattingGuildRecvChat.user_name) == false && 0 < _prChattingGuildRecvChat.table_id)
                    {
                        GuildMessageTableData guildData = Table<GuildMessageTableData>.GetProperty((int)ChatGuildType.kGuildBuyItem);
                        ItemTableData itemData = Table<ItemTableData>.GetProperty(_prChattingGuildRecvChat.table_id);
                        if (guildData != null && itemData != null)
                        {
                            // Only the existence of the item row is checked. The text is filled
                            // from the guild message row's own Name.
                            AddGuildActivitymessage(string.Format(guildData.Message, _prChattingGuildRecvChat.user_name, guildData.Name));
                        }
                    }
                }
                else if (type == ChatGuildType.kGuildStarDungen)
                {
                    if (string.IsNullOrEmpty(_prChattingGuildRecvChat.user_name) == false)
                    {
                        GuildMessageTableData guildData = Table<GuildMessageTableData>.GetProperty((int)ChatGuildType.kGuildStarDungen);
                        if (guildData != null)
                        {
                            AddGuildActivitymessage(string.Format(guildData.Message, _prChattingGuildRecvChat.user_name));
                        }
                    }
                }
            }
        }

        BattleTypeEnum battleType = BattleTypeEnum.kBattleTypeNone;

        if (BattleManager.Instance != null)
        {
            battleType = BattleManager.Instance.GetCurrentBattleType();
        }

        if (_chatWindows[CHAT_NORMAL].activeSelf == true)
        {
            SlotReposition();
        }
        else if (isAnnounce == false && _isJoinChannel)
        {
            if ((TopInfoUI.Instance != null && TopInfoUI.Instance.gameObject.activeSelf && TopInfoUI.Instance._chatGameObject != null && TopInfoUI.Instance._chatGameObject.activeSelf) ||
                ((battleType == BattleTypeEnum.kBattleTypeNone || battleType == BattleTypeEnum.kChallengeTower) && AdvQuestUI.Instance != null && AdvQuestUI.Instance.IsShowUI && ScenarioTutorialManager.Instance != null && ScenarioTutorialManager.Instance._isScenarioTutorialPlay == false) ||
                (battleType == BattleTypeEnum.kPvpTeam && PvpTeamBattleUI.Instance != null && PvpTeamBattleUI.Instance.IsShowUI) ||
                (battleType == BattleTypeEnum.kTownBattle && TownBattleUI.Instance != null && TownBattleUI.Instance.IsShowUI && ScenarioTutorialManager.Instance != null && ScenarioTutorialManager.Instance._isScenarioTutorialPlay == false) ||
                (battleType == BattleTypeEnum.kPvpArena && PvpArenaBattleUI.Instance != null && PvpArenaBattleUI.Instance.IsShowUI))
            {
                _chatWindows[CHAT_GUILD].SetActive(true);

                bool stage_irregular = false;

                // Same width-fitting loop as the public popup: trim from the last label backwards
                // until the total is at most 540.
                while ((int)( _simpleWindowLabels[0].width + _simpleWindowLabels[1].width + _simpleWindowLabels[2].width + _simpleWindowLabels[3].width +
                       _simpleWindowLabels[4].width + _simpleWindowLabels[5].width + _simpleWindowLabels[6].width + _simpleWindowLabels[7].width ) > 540 || stage_irregular == true )
                {
                    stage_irregular = false;

                    if ( 0 < _simpleWindowLabels[ (int)ChattingUISlot.MsgType.KValueMsg ].text.Length )
                    {
                        if (_simpleWindowLabels[(int)ChattingUISlot.MsgType.KValueMsg].text.Length > 4)
                        {
                            msg = _simpleWindowLabels[(int)ChattingUISlot.MsgType.KValueMsg].text;
                            msg = msg.Remove(msg.Length - 4);
                            _simpleWindowLabels[(int)ChattingUISlot.MsgType.KValueMsg].text = string.Format("{0}...", msg);
                        }
                        else
                        {
                            _simpleWindowLabels[(int)ChattingUISlot.MsgType.KJosa_Pos].text = string.Empty;
                            _simpleWindowLabels[(int)ChattingUISlot.MsgType.KValueMsg].text = string.Empty;
                            stage_irregular = true;
                        }
                    }
                    else if (0 < _simpleWindowLabels[(int)ChattingUISlot.MsgType.KCommandStr].text.Length)
                    {
                        if (_simpleWindowLabels[(int)ChattingUISlot.MsgType.KCommandStr].text.Length > 4)
                        {
                            msg = _simpleWindowLabels[(int)ChattingUISlot.MsgType.KCommandStr].text;
                            msg = msg.Remove(msg.Length - 4);
                            _simpleWindowLabels[(int)ChattingUISlot.MsgType.KCommandStr].text = string.Format("{0}...", msg);
                        }
                        else
                        {
                            _simpleWindowLabels[(int)ChattingUISlot.MsgType.KJosa_Item].text = string.Empty;
                            _simpleWindowLabels[(int)ChattingUISlot.MsgType.KCommandStr].text = string.Empty;
                            stage_irregular = true;
                        }
                    }
                    else if (0 < _simpleWindowLabels[(int)ChattingUISlot.MsgType.KHero_Name].text.Length)
                    {
                        if (_simpleWindowLabels[(int)ChattingUISlot.MsgType.KHero_Name].text.Length > 4)
                        {
                            msg = _simpleWindowLabels[(int)ChattingUISlot.MsgType.KHero_Name].text;
                            msg = msg.Remove(msg.Length - 4);
                            _simpleWindowLabels[(int)ChattingUISlot.MsgType.KHero_Name].text = string.Format("{0}...", msg);
                        }
                        else
                        {
                            _simpleWindowLabels[(int)ChattingUISlot.MsgType.KJosa_User].text = string.Empty;
                            _simpleWindowLabels[(int)ChattingUISlot.MsgType.KHero_Name].text = string.Empty;
                            stage_irregular = true;
                        }
                    }
                    else if (0 < _simpleWindowLabels[(int)ChattingUISlot.MsgType.KUser_NickName].text.Length)
                    {
                        if (_simpleWindowLabels[(int)ChattingUISlot.MsgType.KUser_NickName].text.Length > 4)
                        {
                            msg = _simpleWindowLabels[(int)ChattingUISlot.MsgType.KUser_NickName].text;
                            msg = msg.Remove(msg.Length - 4);
                            _simpleWindowLabels[(int)ChattingUISlot.MsgType.KUser_NickName].text = string.Format("{0}...", msg);
                        }
                        else
                        {
                            _simpleWindowLabels[(int)ChattingUISlot.MsgType.KUser_NickName].text = string.Empty;
                        }
                    }
                    else if (0 < _simpleWindowLabels[(int)ChattingUISlot.MsgType.KFriendMsg].text.Length)
                    {
                        if (_simpleWindowLabels[(int)ChattingUISlot.MsgType.KFriendMsg].text.Length > 4)
                        {
                            msg = _simpleWindowLabels[(int)ChattingUISlot.MsgType.KFriendMsg].text;
                            msg = msg.Remove(msg.Length - 4);
                            _simpleWindowLabels[(int)ChattingUISlot.MsgType.KFriendMsg].text = string.Format("{0}...", msg);
                        }
                        else
                        {
                            _simpleWindowLabels[(int)ChattingUISlot.MsgType.KFriendMsg].text = string.Empty;
                        }
                    }
                    else
                    {
                        _simpleWindowLabels[(int)ChattingUISlot.MsgType.KFriendName].text = "...";
                    }
                }

                StopCoroutine("HideSimpleChatWindow");
                StartCoroutine("HideSimpleChatWindow");
            }
        }

        _isJoinChannel = true;
    }

    public void AddGuildActivitymessage(string msg)
    {
        if (_lblGuildActivity != null)
        {
            // The line count comes from label height divided by line height. For example, fontSize
            // 20 plus spacingY 4 gives 24; a height of 120 is 5 lines, or 6 once the new one is
            // counted.
            int lblHeight = _lblGuildActivity.fontSize + _lblGuildActivity.spacingY;
            int nowHeight = _lblGuildActivity.height;
            int nowLine = nowHeight / lblHeight;

            if (string.IsNullOrEmpty(_lblGuildActivity.text) == false)
            {
                nowLine++;
            }

            // Clamped to the text list's paragraphHistory, since older paragraphs are dropped
            // beyond that.
            if (_txtListGuildActivity.paragraphHistory < nowLine)
            {
                nowLine = _txtListGuildActivity.paragraphHistory;
            }

            _lblGuildActivity.height = (nowLine * lblHeight);
            _txtListGuildActivity.Add(msg);

            if (3 < nowLine)
            {
                if (_draggableGuildActivityCamera.scale.y == 0)
                {
                    _draggableGuildActivityCamera.scale.y = 1;
                }

                if (_draggableGuildActivityCamera != null && _springGuildActivityPosition != null)
                {
                    _springGuildActivityPosition.enabled = false;
                    // Beyond 3 visible lines the camera scrolls to the newest line. With 6 lines
                    // of 24, y becomes -((6-3)*24) = -72. The spring is disabled so it does not
                    // pull the view back.
                    _draggableGuildActivityCamera.transform.localPosition = new Vector3(0, (-((nowLine - 3) * lblHeight)), 0);
                }
            }
        }
    }

    public void ClearGuildActivityMessage()
    {
        if (_txtListGuildActivity != null)
        {
            _txtListGuildActivity.Clear();
        }

        if (_draggableGuildActivityCamera != null && _springGuildActivityPosition != null)
        {
            // Turns dragging off and returns the view to the top, matching an empty list.
            _draggableGuildActivityCamera.scale.y = 0;
            _springGuildActivityPosition.enabled = false;
            _draggableGuildActivityCamera.transform.localPosition = Vector3.zero;
        }
    }

    public void OnChatChannelChange()
    {
        string changeChat = _channelChangeInput.value;

        if (string.IsNullOrEmpty(changeChat) == false)
        {
            // int.Parse throws on text that is not a whole number. A negative entry is flipped to
            // positive, so -5 requests channel 5.
            int changeChannel = int.Parse(changeChat);

            if (changeChannel < 0)
            {
                changeChannel *= -1;
            }

            Send_C2S_Chat_Channel(changeChannel);
        }

        _channelChangeInput.value = string.Empty;
    }

    /// <summary>
    /// Unused placeholder that does nothing.
    /// </summary>
    private void Josa(string txt)
    {

    }

    public void FirstChannelJoin()
    {
        // Resetting the flag first makes Recv_S2C_Chat_Channel accept the next reply even if it is
        // not kSuccess. It also keeps popups off until that join message arrives.
        _isJoinChannel = false;

        if (_isJoinChannel == false)
        {
            // -1 is sent as the first-join channel request. The actual channel number comes back
            // in the reply.
            Send_C2S_Chat_Channel(-1);
            Send_C2S_Chat_Guild_Channel();
        }
    }

    private void SlotReposition()
    {
        if (_chatTypeState == CHAT_NORMAL)
        {
            _chatMsgRoot.repositionNow = true;
            _springPosition.enabled = false;
            _draggableCamera.transform.localPosition = Vector3.zero;
        }
        else if (_chatTypeState == CHAT_GUILD)
        {
            _chatGuildMsgRoot.repositionNow = true;
            _springGuildPosition.enabled = false;
            _draggableGuildCamera.transform.localPosition = Vector3.zero;
        }

    }

    public string GetJosa(string koreanWord, JosaType josaType)
    {
        if (string.IsNullOrEmpty(koreanWord) == false && josaType != JosaType.kUnknown)
        {
            bool haveJongseong = false;

            char lastChar = koreanWord[koreanWord.Length - 1];

            // This is the Hangul syllable block U+AC00 to U+D7A3. Any other last character counts
            // as having no final consonant.
            if (0xAC00 <= lastChar && lastChar <= 0xD7A3)
            {
                // Each initial-plus-vowel group spans 28 code points, and offset 0 within the
                // group is the form with no final consonant. For example, U+AC00 gives 0 (none)
                // and U+AC01 gives 1 (has one).
                if (((lastChar - 0xAC00) % 28) != 0)
                {
                    haveJongseong = true;
                }
            }

            switch (josaType)
            {
                case JosaType.kItem:
                case JosaType.kPlace:
                    // This returns only the particle, not the word plus particle. The caller puts
                    // it in its own label.
                    if (haveJongseong)
                    {
                        koreanWord = InGameMessageTable.GetPropertyFromLanguage("KoreanJosa_eul");
                    }
                    else
                    {
                        koreanWord = InGameMessageTable.GetPropertyFromLanguage("KoreanJosa_reul");
                    }
                    break;
            }
        }

        // For an empty word or kUnknown, the input comes back unchanged.
        return koreanWord;
    }

    public string GetColorName(int grade, string name)
    {
        string result = string.Empty;

        // Without a positive grade, a name, or a colour row for that grade, the plain name is
        // returned.
        if (0 < grade && string.IsNullOrEmpty(name) == false)
        {
            string key = ("HeroGradeColor_" + grade);
            GlobalTableData data = Table<GlobalTableData>.GetProperty(key);
            if(data != null)
            {
                key = data.StringNote;
            }
            else
            {
                key = null;
            }
            if (string.IsNullOrEmpty(key) == false)
            {
                // The colour code opens the NGUI colour and [-] closes it. For example, grade 5
                // and name N give "<colour>★5(N)[-]".
                result = string.Format("{0}★{1}({2})[-]", key, grade, name);
            }
            else
            {
                result = name;
            }
        }
        else
        {
            result = name;
        }

        return result;
    }

    void LateUpdate()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (_isShow)
            {
                // Escape closes the topmost layer first: message box, then item popup, then common
                // UI, and only then the chat panel. It does nothing while help is open.
                if (SomeoneUI.Instance != null && SomeoneUI.Instance.gameObject.activeSelf &&
                    SomeoneHeroInfo.Instance != null && SomeoneHeroInfo.Instance.gameObject.activeSelf)
                {
                    if (MessageBoxUI.Instance != null && MessageBoxUI.Instance.gameObject.activeSelf)
                    {
                        MessageBoxUI.Instance.Hide();
                    }
                    else
                    {
                        if (HelpUI.Instance != null && HelpUI.Instance.gameObject.activeSelf)
                        {
                            return;
                        }
                        else if (CommonUI.Instance != null && CommonUI.Instance._s4ItemInfoPopup != null &&
                            CommonUI.Instance._s4ItemInfoPopup.gameObject.activeSelf)
                        {
                            CommonUI.Instance._s4ItemInfoPopup.Hide();
                        }
                        else if (CommonUI.Instance != null && CommonUI.Instance.gameObject.activeSelf)
                        {
                            CommonUI.Instance.Hide();
                        }
                        else
                        {
                            Hide();
                        }
                    }
                }
                else if (CommonInfoUI.Instance != null && CommonInfoUI.Instance.gameObject.activeSelf)
                {
                    if (CommonUI.Instance != null && CommonUI.Instance.gameObject.activeSelf)
                    {
                        CommonUI.Instance.Hide();
                    }

                    CommonInfoUI.Instance.Hide();
                }
                else if (MessageBoxUI.Instance != null && MessageBoxUI.Instance.gameObject.activeSelf)
                {
                    MessageBoxUI.Instance.Hide();
                }
                else
                {
                    Hide();
                }
            }
            else if (SomeoneUI.Instance != null && SomeoneUI.Instance.gameObject.activeSelf &&
                     SomeoneHeroInfo.Instance != null && SomeoneHeroInfo.Instance.gameObject.activeSelf)
            {
                if (MessageBoxUI.Instance != null && MessageBoxUI.Instance.gameObject.activeSelf)
                {
                    MessageBoxUI.Instance.Hide();
                }
                else
                {
                    if (HelpUI.Instance != null && HelpUI.Instance.gameObject.activeSelf)
                    {
                        return;
                    }
                    else if (CommonUI.Instance != null && CommonUI.Instance._s4ItemInfoPopup != null &&
                        CommonUI.Instance._s4ItemInfoPopup.gameObject.activeSelf)
                    {
                        CommonUI.Instance._s4ItemInfoPopup.Hide();
                    }
                    else if (CommonUI.Instance != null && CommonUI.Instance.gameObject.activeSelf)
                    {
                        CommonUI.Instance.Hide();
                    }
                }
            }
        }
    }

    public void AskBlockChatUser(string userName)
    {
        string notice = InGameMessageTable.GetPropertyFromLanguage("CommonInfo_BlockChatUserConfirm");
        string ok = InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok");

        if (string.IsNullOrEmpty(notice) == false && string.IsNullOrEmpty(ok) == false && string.IsNullOrEmpty(userName) == false)
        {
            // The name is kept until the confirm button calls AddBlockChatUser with no arguments,
            // which clears it after use.
            _blockUserName = userName;

            notice = string.Format(notice, userName);
            MessageBoxUI.Instance.PushMessageBox(notice, gameObject, "AddBlockChatUser", ok);
        }
    }

    public void ShowBlockChatUserList()
    {
        if (_blockList != null && 0 < _blockList.Count)
        {
            if (CommonInfoUI.Instance != null)
            {
                CommonInfoUI.Instance.Show(CommonInfoUI.StageTypeEnum.kChatBlockInfo, _blockList);
            }
        }
    }

    public void GetBlockChatUser()
    {
        _isBlockUser = false;

        if (_blockList != null)
        {
            _blockList.Clear();

            // Stored as one comma-separated string. Empty parts are skipped when loading.
            string blockStr = PlayerPrefs.GetString(KEY_BLOCKLIST);

            if (string.IsNullOrEmpty(blockStr) == false)
            {
                string[] splitStr = blockStr.Split(',');

                if( 0 < splitStr.Length )
                {
                    for (int i = 0; i < splitStr.Length; i++)
                    {
                        if (string.IsNullOrEmpty(splitStr[i]) == false)
                        {
                            _blockList.Add(splitStr[i]);
                        }
                    }
                }
            }

            if( 0 < _blockList.Count )
            {
                _isBlockUser = true;
            }
        }
    }

    public void NoBlockChatuser()
    {
        string msg = InGameMessageTable.GetPropertyFromLanguage("CommonInfo_NoBlockChatUserList");

        if (string.IsNullOrEmpty(msg) == false)
        {
            AddChatMessage(ChatType.kNotify, msg);
        }
    }

    public void AddBlockChatUser()
    {
        if (string.IsNullOrEmpty(_blockUserName) == false)
        {
            AddBlockChatUser(_blockUserName);
            _blockUserName = string.Empty;
        }
    }

    public bool AddBlockChatUser(string userName)
    {
        bool result = false;

        if (string.IsNullOrEmpty(userName) == false && _blockList != null)
        {
            // A name already in the list only produces the "already blocked" notice and is not
            // saved again.
            if (_blockList.Contains(userName) == false)
            {
                string strBlcokList = PlayerPrefs.GetString(KEY_BLOCKLIST);

                // The first name is stored alone; later names are appended after a comma.
                if (string.IsNullOrEmpty(strBlcokList))
                {
                    PlayerPrefs.SetString(KEY_BLOCKLIST, userName);
                }
                else
                {
                    PlayerPrefs.SetString(KEY_BLOCKLIST, strBlcokList + "," + userName);
                }

                _blockList.Add(userName);

                PlayerPrefs.Save();

                AddChatMessage(ChatType.kNotify, string.Format(InGameMessageTable.GetPropertyFromLanguage("ChattingUI_BlockChatUser"), userName));

                if (_isBlockUser == false)
                {
                    _isBlockUser = true;
                }

                bool positiveCheck = true;
                // true tells the block list view that an entry was added; false at 2329 means one
                // was removed.
                CommonInfoUI.Instance.ChatBlockListScroll(positiveCheck);

                result = true;
            }
            else
            {
                string msg = InGameMessageTable.GetPropertyFromLanguage("CommonInfo_BlcokChatuserAready");

                if (string.IsNullOrEmpty(msg) == false)
                {
                    AddChatMessage(ChatType.kNotify, msg);
                }
            }
        }

        return result;
    }

    public bool RemoveBlockChatUSer(string userName)
    {
        bool result = false;

        if (string.IsNullOrEmpty(userName) == false && _blockList != null && 0 < _blockList.Count)
        {
            if (_blockList.Contains(userName))
            {
                string strBlcokList = string.Empty;

                _blockList.Remove(userName);

                // The stored string is rebuilt from what is left in the list. An empty list saves
                // an empty string.
                for (int i = 0; i < _blockList.Count; i++)
                {
                    if (string.IsNullOrEmpty(_blockList[i]) == false)
                    {
                        if (i == 0)
                        {
                            strBlcokList = _blockList[i];
                        }
                        else
                        {
                            strBlcokList = (strBlcokList + "," + _blockList[i]);
                        }
                    }
                }

                PlayerPrefs.SetString(KEY_BLOCKLIST, strBlcokList);
                PlayerPrefs.Save();

                AddChatMessage(ChatType.kNotify, string.Format(InGameMessageTable.GetPropertyFromLanguage("ChattingUI_UnBlockChatUser"), userName));

                bool positiveCheck = false;
                CommonInfoUI.Instance.ChatBlockListScroll(positiveCheck);

                result = true;
            }
        }

        // When the last blocked name has been removed, the flag is cleared and false is returned,
        // even though the removal itself succeeded.
        if (_isBlockUser)
        {
            if (_blockList.Count <= 0)
            {
                _isBlockUser = false;
                return false;
            }
        }

        return result;
    }

    public void OnClickChatType()
    {
        if (_tglChatTypes != null && 1 < _tglChatTypes.Length)
        {
            // Only the selected tab's toggle and label are shown in white. The other is dimmed,
            // with 100/255 for each sprite channel.
            if (_tglChatTypes[CHAT_NORMAL] != null && _tglChatTypes[CHAT_NORMAL].value)
            {
                _chatTypeState = CHAT_NORMAL;

                _tglChatTypes[CHAT_NORMAL].GetComponent<UISprite>().color = Color.white;
                _tglChatTypes[CHAT_GUILD].GetComponent<UISprite>().color = new Color(100.0f / 255f, 100.0f / 255f, 100.0f / 255f, 1.0f);

                _tab_ChatTypes[CHAT_NORMAL].color = Color.white;
                _tab_ChatTypes[CHAT_GUILD].color = new Color(100.0f / 255f, 86.0f / 255f, 61.0f / 255f);

                if (_objChatTypes != null && 1 < _objChatTypes.Length)
                {
                    _objChatTypes[CHAT_NORMAL].gameObject.SetActive(true);
                    _objChatTypes[CHAT_GUILD].gameObject.SetActive(false);

                    Show();
                }
            }
            else if (_tglChatTypes[CHAT_GUILD] != null && _tglChatTypes[CHAT_GUILD].value)
            {
                _chatTypeState = CHAT_GUILD;

                _tglChatTypes[CHAT_NORMAL].GetComponent<UISprite>().color = new Color(100.0f / 255f, 100.0f / 255f, 100.0f / 255f, 1.0f);
                _tglChatTypes[CHAT_GUILD].GetComponent<UISprite>().color = Color.white;

                _tab_ChatTypes[CHAT_NORMAL].color = new Color(100.0f / 255f, 86.0f / 255f, 61.0f / 255f);
                _tab_ChatTypes[CHAT_GUILD].color = Color.white;

                if (_objChatTypes != null && 1 < _objChatTypes.Length)
                {
                    _objChatTypes[CHAT_NORMAL].gameObject.SetActive(false);
                    _objChatTypes[CHAT_GUILD].gameObject.SetActive(true);

                    Show();
                }
            }
        }
    }
}
