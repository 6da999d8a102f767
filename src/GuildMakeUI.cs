/*
 * Hosts the guild make panels and switches between them. Each panel sits in _guildMakeTypes at the
 * index given by its GuildMakeType value. Show and ShowFromGuildUI open the state panel. Hide
 * closes every panel. Client-side errors and closing server errors go through ClientError or
 * ErrorToClose, which hide everything and reopen GuildUI. The reward exchange stores the target
 * user id when it sends and compares it with the logged-in user when the success response arrives;
 * a coroutine then shows the matching message one frame later. The dispatch helpers pass calls on
 * to the state and dispatch panels by casting the panel found at their index.
 */
using UnityEngine;
using System.Collections;

public class GuildMakeUI : MonoBehaviour
{
    /// <summary>
    /// kState through kTransferList are 0 to 3 and serve as indexes into _guildMakeTypes. kMax (4)
    /// is the array length SwitchUI requires. kUnknown means no panel is selected.
    /// </summary>
    public enum GuildMakeType
    {
        kUnknown = -1,
        kState,
        kDispatch,
        kDispatchList,
        kTransferList,
        kMax
    }

    /// <summary>
    /// Set by the first instance to run Awake. Other classes reach this panel through it.
    /// </summary>
    public static GuildMakeUI Instance;

    /// <summary>
    /// Panels ordered by GuildMakeType, so the entry at index 3 must be the transfer list panel.
    /// </summary>
    public GuildMakeBase[] _guildMakeTypes;
    
    /// <summary>
    /// Set by SwitchUI to the panel it shows and reset to kUnknown by Hide.
    /// </summary>
    private GuildMakeType _guildMakeState = GuildMakeType.kUnknown;
    public GuildMakeType GuildMakeState { get { return _guildMakeState; } }

    private S2C_Guild_Make_Reward _prGuildMakeReward = null;
    /// <summary>
    /// Target user id from the last reward request. The success handler compares it with the
    /// logged-in user.
    /// </summary>
    private string _strGetRewardUserID = string.Empty;

    /////////////////////////////////////////////////////////////////
    // 초기화.
    /////////////////////////////////////////////////////////////////
    void Awake()
    {
        // The first instance keeps the static reference; later instances do not replace it.
        if (Instance == null)
            Instance = this;
        
        // The host starts inactive until Show or ShowFromGuildUI runs.
        gameObject.SetActive(false);
    }

    void Start()
    {
        
    }

    /////////////////////////////////////////////////////////////////
    // UI 설정.
    /////////////////////////////////////////////////////////////////
    public void Show()
    {
        // UI 활성화
        gameObject.SetActive(true);
        // Show always opens on the state panel.
        SwitchUI(GuildMakeType.kState);
    }

    public void ShowFromGuildUI()
    {   
        gameObject.SetActive(true);
        SwitchUI(GuildMakeType.kState);
    }

    public void Hide()
    {
        // UI 비활성화
        if(_guildMakeTypes != null && 0 < _guildMakeTypes.Length)
        {
            for(int i = 0; i < _guildMakeTypes.Length; i++)
            {   
                if(_guildMakeTypes[i] != null && _guildMakeTypes[i].gameObject.activeSelf)
                    _guildMakeTypes[i].gameObject.SetActive(false);
            }
        }

        if(GuildMakeRewardUI.Instance != null && GuildMakeRewardUI.Instance.gameObject.activeSelf)
            GuildMakeRewardUI.Instance.Hide();

        _guildMakeState = GuildMakeType.kUnknown;
        gameObject.SetActive(false);
    }

    // UI 스위치
    public void SwitchUI(GuildMakeType makeType)
    {
        // kUnknown and kMax are ignored. The array must also have exactly four entries; otherwise
        // nothing is shown and the state stays the same.
        if (makeType != GuildMakeType.kUnknown && makeType != GuildMakeType.kMax)
        {
            if (_guildMakeTypes != null && _guildMakeTypes.Length == (int)GuildMakeType.kMax)
            {
                for (int i = 0; i < _guildMakeTypes.Length; i++)
                {                    
                    if (_guildMakeTypes[i] != null)
                    {
                        if (i == (int)makeType)
                        {
                            _guildMakeState = makeType;
                            // The chosen panel's Show runs even if it is already active. For the
                            // transfer list this sends the list request again.
                            _guildMakeTypes[i].Show();
                        }
                        else
                        {
                            // Other panels are hidden only when they are active.
                            if(_guildMakeTypes[i].gameObject.activeSelf)
                                _guildMakeTypes[i].Hide();
                        }
                    }
                }
            }
        }
    }   

    // 클라이언트 에러 처리.
    public void ClientError(int code)
    {
        string msg = InGameMessageTable.GetPropertyFromLanguage("GuildMake_ClientError");
        // The client error text is a format template, and the numeric code is placed into it.
        msg = string.Format(msg, code);

        // Hands the message box this object and the method name ErrorToClose together with the
        // text.
        MessageBoxUI.Instance.PushMessageBox(msg, gameObject, "ErrorToClose");
    }
    
    // 에러에 의해 닫기.
    public void ErrorToClose()
    {
        // Closes every make panel and returns to the main guild UI if it exists.
        Hide();        
        if (GuildUI.Instance != null)
            GuildUI.Instance.Show();
    }
    
    // 각 UI 를 가져옴.
    public GuildMakeBase GetGuildMakeUI(GuildMakeType type)
    {
        // Returns null for kUnknown, kMax, an index beyond the array or an empty entry.
        if(type != GuildMakeType.kUnknown && type != GuildMakeType.kMax && (int)type < _guildMakeTypes.Length)
        {
            if(_guildMakeTypes[(int)type] != null)
                return _guildMakeTypes[(int)type];
        }        

        return null;
    }
    #region 리워드 다루기
    /////////////////////////////////////////////////////////////////
    // 리워드.
    /////////////////////////////////////////////////////////////////
    public void Send_C2S_Guild_Make_Reward(string userID)
    {
        if (PacketManager.Instance != null)
        {
            // The reward handler is added only when none is registered yet. It is not replaced,
            // unlike the list handler.
            if (PacketManager.Instance._packetEvent != null && !PacketManager.Instance._packetEvent.ContainsKey(PacketType.Guild_Make_Reward))
                PacketManager.Instance.AddPacket(PacketType.Guild_Make_Reward, new EventHandler(Recv_S2C_Guild_Make_Reward));
        }
               
        // An empty target id is reported as a client error and nothing is sent.
        if (!string.IsNullOrEmpty(userID))
        {
            if (GuildMainUI.Instance != null && GuildMainUI.Instance.Guild_Info != null && ClientSocket.Instance != null)
            {
                // The target is stored before sending so the response handler can tell whose
                // reward it was.
                _strGetRewardUserID = userID;
                CPacket msg = new CPacket();
                C2S_Guild_Make_Reward packet = new C2S_Guild_Make_Reward();
                packet.guild_id = GuildMainUI.Instance.Guild_Info.guild_id;
                packet.transfer_user_uid = userID;
                msg.AddBsonPacket<C2S_Guild_Make_Reward>(packet, PacketType.Guild_Make_Reward);

                ClientSocket.Instance.SendPacketWaitRequest(msg);
            }
            else if (Instance != null)
            {
                Instance.ClientError((int)GM98PacketError.Client_ERR_Send_Error_with_No_User_UID);
            }
        }
        else if(Instance != null)
        {
            Instance.ClientError((int)GM98PacketError.Client_ERR_Send_Error_with_No_Target_UID);
        }
    }

    public void Recv_S2C_Guild_Make_Reward(CPacket packet)
    {
        if (packet != null)
        {
            _prGuildMakeReward = packet.GetBsonPacket<S2C_Guild_Make_Reward>();
            if (_prGuildMakeReward != null)
            {
                switch ((GM98100Error)_prGuildMakeReward.result)
                {
                    case GM98100Error.ERR_Reward_Success_OK:
                        // Success needs the stored target and a login result. Without them, a
                        // client error code is shown instead.
                        if (!string.IsNullOrEmpty(_strGetRewardUserID) && ClientSocket.Instance != null && ClientSocket.Instance._loginResult != null)
                        {
                            // 정보 갱신.
                            UserInfo.Instance.SendUserInfo();
                            // Stops any pending message coroutine before starting a new one, so
                            // each success shows a single message. The flag is true when the
                            // reward went to the logged-in player.
                            StopCoroutine("WaitSendRewardMessage");
                            StartCoroutine("WaitSendRewardMessage", _strGetRewardUserID.Equals(ClientSocket.Instance._loginResult.userID));
                        }
                        else if (Instance != null)
                            Instance.ClientError((int)GM98PacketError.Client_ERR_Reward_Recv_Error_with_No_User_UID);
                        break;
                    // No guild, no member, no permission and unknown codes close the panel after
                    // their message.
                    case GM98100Error.ERR_Reward_No_Guild:
                        string strNoGuildError = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuild");
                        if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(strNoGuildError))
                            MessageBoxUI.Instance.PushMessageBox(strNoGuildError);
                        if (Instance != null)
                            Instance.ErrorToClose();
                        break;
                    case GM98100Error.ERR_Reward_No_Guild_Member:
                        string strNoMemberError = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildMember");
                        if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(strNoMemberError))
                            MessageBoxUI.Instance.PushMessageBox(strNoMemberError);
                        if (Instance != null)
                            Instance.ErrorToClose();
                        break;
                    case GM98100Error.ERR_Reward_No_Guild_Permit:
                        string strNoPermitError = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildPermit");
                        if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(strNoPermitError))
                            MessageBoxUI.Instance.PushMessageBox(strNoPermitError);
                        if (Instance != null)
                            Instance.ErrorToClose();
                        break;
                    // This case and the rejection cases after it show a message only, and the
                    // panel stays open.
                    case GM98100Error.ERR_Reward_Standby_State:
                        string strStanbyMessage = InGameMessageTable.GetPropertyFromLanguage("GuildMakeReward_ClientError_StanbyState");
                        if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(strStanbyMessage))
                            MessageBoxUI.Instance.PushMessageBox(strStanbyMessage);
                        break;
                    case GM98100Error.ERR_Reward_Progress_State:
                        string strProgressMessage = InGameMessageTable.GetPropertyFromLanguage("GuildMakeReward_ClientError_ProgressState");
                        if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(strProgressMessage))
                            MessageBoxUI.Instance.PushMessageBox(strProgressMessage);
                        break;
                    case GM98100Error.ERR_Reward_No_Transfer_User:
                        string strNoTransferUserMessage = InGameMessageTable.GetPropertyFromLanguage("GuildMakeReward_ClientError_NoTransferUser");
                        if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(strNoTransferUserMessage))
                            MessageBoxUI.Instance.PushMessageBox(strNoTransferUserMessage);
                        break;
                    case GM98100Error.ERR_Reward_Transfer_User_Is_Not_Member:
                        string strNoMemberMessage = InGameMessageTable.GetPropertyFromLanguage("GuildMakeReward_ClientError_TransferUserIsNotMember");
                        if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(strNoMemberMessage))
                            MessageBoxUI.Instance.PushMessageBox(strNoMemberMessage);
                        break;
                    case GM98100Error.ERR_Reward_No_Special_Item:
                        string strNoSpecialItemMessage = InGameMessageTable.GetPropertyFromLanguage("GuildMakeReward_ClientError_NoSpecialItem");
                        if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(strNoSpecialItemMessage))
                            MessageBoxUI.Instance.PushMessageBox(strNoSpecialItemMessage);
                        break;
                    case GM98100Error.ERR_Reward_Already_Get_Reward:
                        string strAreadyGetRewordMessage = InGameMessageTable.GetPropertyFromLanguage("GuildMakeReward_ClientError_AlreadyGetReward");
                        if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(strAreadyGetRewordMessage))
                            MessageBoxUI.Instance.PushMessageBox(strAreadyGetRewordMessage);
                        break;
                    default:
                        // Unknown result codes are formatted into this generic text, then the
                        // panel is closed.
                        string strDefaultError = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ServerError");
                        if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(strDefaultError))
                            MessageBoxUI.Instance.PushMessageBox(string.Format(strDefaultError, _prGuildMakeReward.result));
                        if (Instance != null)
                            Instance.ErrorToClose();
                        break;
                }
            }
            else if (Instance != null)
            {
                Instance.ClientError((int)GM98PacketError.Client_ERR_Reward_Recv_Json_Parsing);
            }
        }
        else if (Instance != null)
        {
            Instance.ClientError((int)GM98PacketError.Client_ERR_Reward_Recv_Packet_Null);
        }
    }       
    #endregion

    #region 파견 체크
    public int[] GetDispatchHeroes()
    {
        // Forwards to the state panel, cast to GuildMakeStateUI. Returns null when that panel is
        // missing.
        if (_guildMakeTypes != null && 0 < _guildMakeTypes.Length && _guildMakeTypes[(int)GuildMakeType.kState] != null)
            return ((GuildMakeStateUI)_guildMakeTypes[(int)GuildMakeType.kState]).GetDispatchHeroes();

        return null;
    }

    public void SetDispatchHeroes(int[] dispatchHeroes)
    {
        // Ignores null or any array that does not have exactly two entries.
        if(dispatchHeroes != null && dispatchHeroes.Length == 2)
        {
            if (_guildMakeTypes != null && 0 < _guildMakeTypes.Length && _guildMakeTypes[(int)GuildMakeType.kState] != null)
                ((GuildMakeStateUI)_guildMakeTypes[(int)GuildMakeType.kState]).SetDispatchHeroes(dispatchHeroes);
        }
    }

    public int GetDispatchHeroPower()
    {
        // Returns 0 when the state panel is missing.
        if (_guildMakeTypes != null && 0 < _guildMakeTypes.Length && _guildMakeTypes[(int)GuildMakeType.kState] != null)
            return ((GuildMakeStateUI)_guildMakeTypes[(int)GuildMakeType.kState]).GetDispatchHeroePower();

        return 0;
    }
    #endregion

    #region 파견 영웅 리스트 갱신
    public void OnDispatchHero(int dispatch_power)
    {
        // Refreshes the dispatch panel's slots with the given power value.
        if (_guildMakeTypes.Length > (int)GuildMakeType.kDispatch && _guildMakeTypes[(int)GuildMakeType.kDispatch] != null)
            ((GuildMakeDispatchUI)_guildMakeTypes[(int)GuildMakeType.kDispatch]).RefreshSlot(dispatch_power);
    }

    public void RefreshDispatchHeroList()
    {
        // Shows the dispatch panel again so it rebuilds its hero list.
        if (_guildMakeTypes != null && (int)GuildMakeType.kDispatch < _guildMakeTypes.Length && _guildMakeTypes[(int)GuildMakeType.kDispatch] != null)
            ((GuildMakeDispatchUI)_guildMakeTypes[(int)GuildMakeType.kDispatch]).Show();
    }
    #endregion   

    IEnumerator WaitSendRewardMessage(bool isMyself)
    {
        // The message is pushed one frame after the success response, not inside the packet
        // handler.
        yield return new WaitForEndOfFrame();
        if(isMyself)
        {
            string msg = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildMake_GetRewardMySelf");
            if (!string.IsNullOrEmpty(msg))
            {
                // For the player's own reward, the box is given the reward popup and its
                // OnClickClose method name. The state is then requested again from the server.
                MessageBoxUI.Instance.PushMessageBox(msg, GuildMakeRewardUI.Instance.gameObject, "OnClickClose");

                // 스타트 부터 다시 한다.
                if (1 < _guildMakeTypes.Length && _guildMakeTypes[(int)GuildMakeType.kState] != null)
                    ((GuildMakeStateUI)_guildMakeTypes[(int)GuildMakeType.kState]).Send_C2S_Guild_Make_Get();
            }                
        }
        else
        {
            string msg = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildMake_TransferReward");
            if(!string.IsNullOrEmpty(msg))
                MessageBoxUI.Instance.PushMessageBox(msg, TopInfoUI.Instance.gameObject, "OnBackButtonClick");
        }
    }
}
