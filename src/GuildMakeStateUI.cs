/*
 * Drives the guild production screen: it asks the server for the guild's make state, then draws
 * either a standby view or a running/finished view, counts down the remaining time, and lets the
 * user start a normal or special run paid in guild coin or gems. Show sends the get request, and a
 * successful reply opens the surrounding panels and calls Setup, which reads the stored reply in
 * _prGuildMakeGet. Starting a run goes through OnClickGuildMakeStart's confirmation, whose OK
 * callback runs the OnGuildMakeStart coroutine; that coroutine either sends the start request or
 * opens a gem-payment dialog. A successful start reply, and a countdown reaching zero, both send
 * the get request again, so the screen is redrawn only through the reply path. Prices loaded once
 * in Start and the special checkbox flag are shared by the dialogs and the balance checks.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// Screen panel under GuildMakeBase; GuildMakeUI.Instance receives its client error codes and close
/// requests, and message boxes call back into it by method name on this GameObject.
/// </summary>
public class GuildMakeStateUI : GuildMakeBase {
    
    /// <summary>
    /// Mirrors the integer state in the get reply. Setup treats 0 as standby and 1 to 4 as running
    /// or finished; special runs are 1 and 3, normal runs 2 and 4. Any other value makes Setup
    /// return early and leaves the screen as it was.
    /// </summary>
    public enum GuildMakeType {
		kUnknown	                    = -1,
		kStanby		                    =  0,
		kSpecialProgress	            =  1,
		kNormalProgress		            =  2,
		kSpecialFinish		            =  3,
		kNormalFinish		            =  4,
	}

    /// <summary>
    /// Cast to int and sent as the state field of the start request, so kNormalWithGem goes out as
    /// 4. kUnknown is refused before sending and reported as ClientError(5).
    /// </summary>
    public enum GuildMakeStartType {
		kUnknown	                    =  0,
		kSpecialWithCoin                =  1,
		kNormalWithCoin		            =  2,
		kSpecialWithGem		            =  3,
		kNormalWithGem		            =  4,
	}

    public GuildMakeType _getPacketType = GuildMakeType.kSpecialProgress;

    /// <summary>
    /// Last decoded get reply. It is stored before its result code is checked, so it holds error
    /// replies too. Setup, the reward button and the dispatch getters and setter all read it.
    /// </summary>
    private S2C_Guild_Make_Get _prGuildMakeGet = null;
    /// <summary>
    /// Last decoded start reply; only used inside Recv_S2C_Guild_Make_Start, for example to put the
    /// raw result code into the server error message.
    /// </summary>
    private S2C_Guild_Make_Start _prGuildMakeStart = null;

    /// <summary>
    /// Guild coin cost of a run, set in InitGlobalValue only when _lblGuildMakePrice is assigned,
    /// because the table read sits inside that label's null check. Otherwise it stays 0.
    /// </summary>
    private int _startPriceGuildCoin = 0;
    /// <summary>
    /// Gem cost of a run when the coin balance is short; read without any label check and shown
    /// only through the gem dialogs in OnGuildMakeStart.
    /// </summary>
    private int _startPriceGem = 0;
    /// <summary>
    /// Extra gem charge for a special run, added on top of either payment path. Like the coin
    /// price, it is only set when its label (_lblGuildMakeSpecialPrice) is assigned.
    /// </summary>
    private int _specialPriceGem = 0;

    /// <summary>
    /// Container for the running/finished view; Setup hides it for standby and shows it for states
    /// 1 to 4.
    /// </summary>
    public GameObject _objGuildMakeState = null;

    public UILabel _txtGuildMakeStanby = null;

    public UILabel _lblGuildMakePrice = null;
    public UILabel _lblGuildMakeSpecialPrice = null;
	public UILabel _lblGuildMakeContributeScore = null;
    public UILabel _txtIsGuildMakeSpecial = null;

    public UIButton _btnGuildMakeStart = null;
    public UIButton _btnGuildMakeReward = null;
    public UIButton _btnGuildMakeSpecial = null;
    public UISprite _sprGuildMakeSpecialCheck = null;
    /// <summary>
    /// Whether a special run is selected. InitGlobalValue clears it, OnClickGuildMakeSpecial
    /// toggles it in standby, and Setup overwrites it from the server state while a run exists.
    /// OnClickGuildMakeStart and OnGuildMakeStart read it to pick prices and dialogs.
    /// </summary>
    private bool _isCheckGuildMakeSpecial = false;

    public UILabel _lblGuildDispatchHeroCnt = null;
    public UILabel _lblGuildProductive = null;
    public UILabel _lblGuildMakeRequireTime = null;
    public UILabel _lblEachProductCnt = null;

    /// <summary>
    /// Portrait slots filled by index from the reply's dispatch hero uids in SetupDispatchHero.
    /// </summary>
    public GuildMakeHeroPortrait[] _heroPortraits = null;
    /// <summary>
    /// Slots filled by index from the reply's special items while a run is active.
    /// </summary>
    public GuildMakeSpecialItem[] _specialItems = null;

    /// <summary>
    /// Seconds left as reported by the server when the countdown started; each tick recomputes the
    /// remainder from it instead of decrementing.
    /// </summary>
    private long _svrRemainTime = 0;
    /// <summary>
    /// UTC moment the countdown began. The elapsed time is measured against it, so late
    /// WaitForSeconds ticks do not add up to display drift.
    /// </summary>
    private System.DateTime _startRemainTime;

    public UILabel _txtMakeLeftTitle = null;
    public UILabel _txtMakeLeftSubTitle = null;
    public UILabel _txtStartPriceGuildCoin = null;
    public UILabel _txtMakeExplain = null;
    public UILabel _txtBtnMakeStart = null;
    public UILabel _txtMakeRightTitle = null;
    public UILabel _txtMakeRightSubTitle = null;
    public UILabel _txtDispatchHeroContribute = null;
    public UILabel _txtBtnDispatchHero = null;
    public UILabel _txtBtnReward = null;
    public UILabel _txtMakeRightSubTitleMake = null;
    public UILabel _txtGuildDispatchHeroCnt = null;
    public UILabel _txtGuildProductive = null;
    public UILabel _txtRequireTime = null;
    public UILabel _txtGuildEachProduceCnt = null;
    public UILabel _txtBtnDispatchDetail = null;

    void Start()
    {
        // Runs once when Unity starts the component. Localization only sets static captions;
        // InitGlobalValue then writes the price labels and price fields that the dialogs need.
        Localization();
        InitGlobalValue();
	}

    // text localization
    void Localization()
    {
        // Each caption follows the same rule: the label is overwritten only when it is assigned
        // and the lookup returned non-empty text; otherwise it keeps the text set in the scene.
        // One variable is reused for every lookup.
        string _localizeString = string.Empty;
        _localizeString = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeState_Stanby");
        if (_txtGuildMakeStanby != null && !string.IsNullOrEmpty(_localizeString))
        {
            _txtGuildMakeStanby.text = _localizeString;
        }
        _localizeString = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeState_LeftTitle");
        if (_txtMakeLeftTitle != null && !string.IsNullOrEmpty(_localizeString))
        {
            _txtMakeLeftTitle.text = _localizeString;
        }
        _localizeString = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeState_LeftSubTitle");
        if (_txtMakeLeftSubTitle != null && !string.IsNullOrEmpty(_localizeString))
        {
            _txtMakeLeftSubTitle.text = _localizeString;
        }
        _localizeString = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeState_StartPriceGuildCoin");
        if (_txtStartPriceGuildCoin != null && !string.IsNullOrEmpty(_localizeString))
        {
            _txtStartPriceGuildCoin.text = _localizeString;
        }
        _localizeString = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeState_MakeExplain");
        if (_txtMakeExplain != null && !string.IsNullOrEmpty(_localizeString))
        {
            _txtMakeExplain.text = _localizeString;
        }
        _localizeString = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeState_BtnMakeStart");
        if (_txtBtnMakeStart != null && !string.IsNullOrEmpty(_localizeString))
        {
            _txtBtnMakeStart.text = _localizeString;
        }
        _localizeString = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeState_RightTitle");
        if (_txtMakeRightTitle != null && !string.IsNullOrEmpty(_localizeString))
        {
            _txtMakeRightTitle.text = _localizeString;
        }
        _localizeString = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeState_RightSubTitle");
        if (_txtMakeRightSubTitle != null && !string.IsNullOrEmpty(_localizeString))
        {
            _txtMakeRightSubTitle.text = _localizeString;
        }
        _localizeString = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeState_DispatchHeroContribute");
        if (_txtDispatchHeroContribute != null && !string.IsNullOrEmpty(_localizeString))
        {
            _txtDispatchHeroContribute.text = _localizeString;
        }
        _localizeString = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeState_BtnDispatchHero");
        if (_txtBtnDispatchHero != null && !string.IsNullOrEmpty(_localizeString))
        {
            _txtBtnDispatchHero.text = _localizeString;
        }
        _localizeString = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeState_BtnReward");
        if (_txtBtnReward != null && !string.IsNullOrEmpty(_localizeString))
        {
            _txtBtnReward.text = _localizeString;
        }
        _localizeString = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeState_RightSubTitleMake");
        if (_txtMakeRightSubTitleMake != null && !string.IsNullOrEmpty(_localizeString))
        {
            _txtMakeRightSubTitleMake.text = _localizeString;
        }
        _localizeString = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeState_GuildDispatchHeroCnt");
        if (_txtGuildDispatchHeroCnt != null && !string.IsNullOrEmpty(_localizeString))
        {
            _txtGuildDispatchHeroCnt.text = _localizeString;
        }
        _localizeString = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeState_GuildProductive");
        if (_txtGuildProductive != null && !string.IsNullOrEmpty(_localizeString))
        {
            _txtGuildProductive.text = _localizeString;
        }
        _localizeString = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeState_RequireTime");
        if (_txtRequireTime != null && !string.IsNullOrEmpty(_localizeString))
        {
            _txtRequireTime.text = _localizeString;
        }
        _localizeString = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeState_GuildEachProduceCnt");
        if (_txtGuildEachProduceCnt != null && !string.IsNullOrEmpty(_localizeString))
        {
            _txtGuildEachProduceCnt.text = _localizeString;
        }
        _localizeString = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeState_BtnDispatchDetail");
        if (_txtBtnDispatchDetail != null && !string.IsNullOrEmpty(_localizeString))
        {
            _txtBtnDispatchDetail.text = _localizeString;
        }
        _localizeString = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeState_SpecialProduce");
        if (_txtIsGuildMakeSpecial != null && !string.IsNullOrEmpty(_localizeString))
        {
            // Only the caption is set here; Setup decides whether this label is visible.
            _txtIsGuildMakeSpecial.text = _localizeString;
        }
    }

    // init value;
    void InitGlobalValue()
    {
        // Reads the three prices from the global table, using each entry's integer Note and
        // hard-coded defaults when an entry is missing.
        GlobalTableData GTData = null;
        if(_lblGuildMakePrice != null)
        {
            GTData = Table<GlobalTableData>.GetProperty("GuildkMakeStartCoin");
            if(GTData != null)
            {
                // N0 adds thousand separators for the current culture, so a Note of 1000 shows as
                // 1,000 in en-US, matching the fallback text below.
                _lblGuildMakePrice.text = GTData.Note.ToString("N0");
                _startPriceGuildCoin = GTData.Note;
            }
            else
            {
                _lblGuildMakePrice.text = "1,000";
                _startPriceGuildCoin = 1000;
            }
        }

        if (_lblGuildMakeSpecialPrice != null)
        {
            // The special price label is built in two steps: first the bare number, then, if the
            // localized pattern exists, that number is passed into it as argument {0}. With a Note
            // of 100 and no pattern, the label shows just "100".
            GTData = Table<GlobalTableData>.GetProperty("GuildUnickCount");
            if (GTData != null)
            {                
                _lblGuildMakeSpecialPrice.text = GTData.Note.ToString("N0");
                _specialPriceGem = GTData.Note;
                string _localize = InGameMessageTable.GetPropertyFromLanguage("Lbl_GuildMakeState_SpecialPrice");
                if (!string.IsNullOrEmpty(_localize))
                {
                    _lblGuildMakeSpecialPrice.text = string.Format(_localize, _lblGuildMakeSpecialPrice.text);
                }
            }
            else
            {
                _lblGuildMakeSpecialPrice.text = "100";
                _specialPriceGem = 100;
                string _localize = InGameMessageTable.GetPropertyFromLanguage("Lbl_GuildMakeState_SpecialPrice");
                if (!string.IsNullOrEmpty(_localize))
                {
                    _lblGuildMakeSpecialPrice.text = string.Format(_localize, _lblGuildMakeSpecialPrice.text);
                }
            }
        }
        // The gem price has no label of its own, so it is loaded regardless of which labels are
        // assigned.
        GTData = Table<GlobalTableData>.GetProperty("GuildMakeJewelCount");
        if (GTData != null)
        {
            _startPriceGem = GTData.Note;
        }
        else
        {
            _startPriceGem = 100;
        }
        GTData = null;

        // Every start of the component begins with the special option unchecked, until a reply for
        // a running special run sets it.
        _isCheckGuildMakeSpecial = false;
    }
    
	public override void Show()
    {
        // Both coroutines are started with the string overload, which is the only form
        // StopCoroutine(string) can stop. Stopping them first keeps an old countdown or start
        // check from running against a state that is about to be replaced.
        StopCoroutine("OnGuildMakeStart");
        StopCoroutine("UpdateRemainTime");
        // Nothing is drawn here; the screen becomes visible and current only when
        // Recv_S2C_Guild_Make_Get succeeds and calls Setup.
        Send_C2S_Guild_Make_Get();
    }

    public override void Hide()
    {
        // Passes straight to the base class; the running countdown is not stopped here.
        base.Hide();
    }

    #region Packet

    public void Send_C2S_Guild_Make_Get()
    {
		// Registers the reply handler only if none is stored for this packet type yet, so repeated
		// sends add no second registration.
		if(PacketManager.Instance != null && PacketManager.Instance._packetEvent != null && PacketManager.Instance._packetEvent.ContainsKey(PacketType.Guild_Make_Get) == false) {
			PacketManager.Instance.AddPacket(PacketType.Guild_Make_Get, new EventHandler(Recv_S2C_Guild_Make_Get));
		}
        // The request needs the current guild id and a socket; otherwise GuildMakeUI gets
        // ClientError(1), and if that panel is also missing the call does nothing.
        if(GuildMainUI.Instance != null && 
            GuildMainUI.Instance.Guild_Info != null &&
            string.IsNullOrEmpty(GuildMainUI.Instance.Guild_Info.guild_id) == false &&
            ClientSocket.Instance != null)
        {
            CPacket msg = new CPacket();
            C2S_Guild_Make_Get _getmake = new C2S_Guild_Make_Get();
            _getmake.guild_id = GuildMainUI.Instance.Guild_Info.guild_id;
            msg.AddBsonPacket(_getmake, PacketType.Guild_Make_Get);
            ClientSocket.Instance.SendPacketWaitRequest(msg);
        }
		else if(GuildMakeUI.Instance != null )
		{
			GuildMakeUI.Instance.ClientError(1);
		}
    }

	public void Recv_S2C_Guild_Make_Get(CPacket packet)
	{
		// Failures are handled in three layers: a null packet gives ClientError(2), an undecodable
		// body gives ClientError(3), and a non-success result code shows a localized message and
		// closes through ErrorToClose.
		if(packet != null) {
            _prGuildMakeGet = packet.GetBsonPacket<S2C_Guild_Make_Get> ();
            if (_prGuildMakeGet != null)
            {
                switch ((GuildMakeGetResult)_prGuildMakeGet.result)
                {
                    case GuildMakeGetResult.kSuccess:
                        // On success the guild info panel is hidden, the make panel is activated
                        // and the top bar is switched to this screen's state. Only then does Setup
                        // draw from the stored reply.
                        if(GuildUI.Instance != null && GuildUI.Instance.obj_guild_infoUI != null && GuildUI.Instance.obj_guild_infoUI.activeSelf)
                        {
                            GuildUI.Instance.obj_guild_infoUI.SetActive(false);
                        }
                        if (GuildMakeUI.Instance != null && GuildMakeUI.Instance.gameObject.activeSelf == false)
                        {
                            GuildMakeUI.Instance.gameObject.SetActive(true);
                        }
                        if (TopInfoUI.Instance != null && TopInfoUI.Instance._state != TopInfoUI.TopInfoUIState.kGuildMakeStateUI)
                        {
                            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGuildMakeStateUI);
                        }
                        Setup();
                        break;
                    case GuildMakeGetResult.kErrorNoGuild:
                        // For each known error the message is pushed only when both the text and
                        // the message box exist, but ErrorToClose runs either way.
                        string _localizeNoGuild = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuild");
                        if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(_localizeNoGuild))
                        {
                            MessageBoxUI.Instance.PushMessageBox(_localizeNoGuild);
                        }
                        if (GuildMakeUI.Instance != null)
                        {
                            GuildMakeUI.Instance.ErrorToClose();
                        }
                        break;
                    case GuildMakeGetResult.kErrorNoGuildMember:
                        string _localizeNoGuildMember = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildMember");
                        if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(_localizeNoGuildMember))
                        {
                            MessageBoxUI.Instance.PushMessageBox(_localizeNoGuildMember);
                        }
                        if (GuildMakeUI.Instance != null)
                        {
                            GuildMakeUI.Instance.ErrorToClose();
                        }
                        break;
                    case GuildMakeGetResult.kErrorGuildPermit:
                        string _localizeGuildPermit = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildPermit");
                        if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(_localizeGuildPermit))
                        {
                            MessageBoxUI.Instance.PushMessageBox(_localizeGuildPermit);
                        }
                        if (GuildMakeUI.Instance != null)
                        {
                            GuildMakeUI.Instance.ErrorToClose();
                        }
                        break;
                    default:
                        string _localizeWrong = InGameMessageTable.GetPropertyFromLanguage("GuildMake_ServerError");
                        if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(_localizeWrong))
                        {
                            // Unknown result codes fill the {0} slot of the generic server error
                            // text with the raw numeric result.
                            MessageBoxUI.Instance.PushMessageBox(string.Format(_localizeWrong, _prGuildMakeGet.result));
                        }
                        if (GuildMakeUI.Instance != null)
                        {
                            GuildMakeUI.Instance.ErrorToClose();
                        }
                        break;
                }
                
            }
            else
            {
                if (GuildMakeUI.Instance != null )
                {
                    GuildMakeUI.Instance.ClientError(3);
                }
            }
		}
        else
        {
			if (GuildMakeUI.Instance != null )
			{
				GuildMakeUI.Instance.ClientError(2);
			}
		}
	}

    public void Send_C2S_Guild_Make_Start(GuildMakeStartType makeType)
    {
		// Registers the reply handler on first use, before the type check, so even a refused
		// request leaves the handler in place.
		if(PacketManager.Instance != null && PacketManager.Instance._packetEvent != null && PacketManager.Instance._packetEvent.ContainsKey(PacketType.Guild_Make_Start) == false) {
			PacketManager.Instance.AddPacket(PacketType.Guild_Make_Start, new EventHandler(Recv_S2C_Guild_Make_Start));
		}
        if (makeType != GuildMakeStartType.kUnknown)
        {
            if (GuildMainUI.Instance != null &&
                GuildMainUI.Instance.Guild_Info != null &&
                string.IsNullOrEmpty(GuildMainUI.Instance.Guild_Info.guild_id) == false &&
                ClientSocket.Instance != null)
            {
                CPacket msg = new CPacket();
                C2S_Guild_Make_Start _startmake = new C2S_Guild_Make_Start();
                _startmake.guild_id = GuildMainUI.Instance.Guild_Info.guild_id;
                _startmake.state = (int)makeType;
                msg.AddBsonPacket(_startmake, PacketType.Guild_Make_Start);
                // The reply goes to Recv_S2C_Guild_Make_Start through the handler registered
                // above.
                ClientSocket.Instance.SendPacketWaitRequest(msg);
            }
			else if(GuildMakeUI.Instance != null )
			{
				GuildMakeUI.Instance.ClientError(4);
			}
        }
		else if(GuildMakeUI.Instance != null )
		{
			GuildMakeUI.Instance.ClientError(5);
		}
    }

	public void Recv_S2C_Guild_Make_Start(CPacket packet)
	{
		if(packet != null) {
            _prGuildMakeStart = packet.GetBsonPacket<S2C_Guild_Make_Start> ();
			if(_prGuildMakeStart != null) {
				switch((GuildMakeStartResult)_prGuildMakeStart.result)
				{
					// Refreshes user info through UserInfo.SendUserInfo and asks for the make
					// state again, so Setup redraws the screen for the new run.
					case GuildMakeStartResult.kSuccess:
                        UserInfo.Instance.SendUserInfo();
                        Send_C2S_Guild_Make_Get();
						break;
                    case GuildMakeStartResult.kErrorNoGuild:
                        string _localizeNoGuild = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuild");
                        if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(_localizeNoGuild))
                        {
                            MessageBoxUI.Instance.PushMessageBox(_localizeNoGuild);
                        }
                        if (GuildMakeUI.Instance != null)
                        {
                            GuildMakeUI.Instance.ErrorToClose();
                        }
                        break;
                    case GuildMakeStartResult.kErrorNoGuildMember:
                        string _localizeNoGuildMember = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildMember");
                        if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(_localizeNoGuildMember))
                        {
                            MessageBoxUI.Instance.PushMessageBox(_localizeNoGuildMember);
                        }
                        if (GuildMakeUI.Instance != null)
                        {
                            GuildMakeUI.Instance.ErrorToClose();
                        }
                        break;
                    case GuildMakeStartResult.kErrorGuildPermit:
                        string _localizeGuildPermit = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildPermit");
                        if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(_localizeGuildPermit))
                        {
                            MessageBoxUI.Instance.PushMessageBox(_localizeGuildPermit);
                        }
                        if (GuildMakeUI.Instance != null)
                        {
                            GuildMakeUI.Instance.ErrorToClose();
                        }
                        break;
                    // Coin and gem shortages only show a message and leave the screen open, unlike
                    // the other errors, which close it.
                    case GuildMakeStartResult.kErrorCoin:
                        string _localizeCoin = InGameMessageTable.GetPropertyFromLanguage("GuildMakeStart_ClientError_NeedGuildCoin");
                        if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(_localizeCoin))
                        {
                            MessageBoxUI.Instance.PushMessageBox(_localizeCoin);
                        }
                        break;
                    case GuildMakeStartResult.kErrorRuby:
                        string _localizeRuby = InGameMessageTable.GetPropertyFromLanguage("GuildMakeStart_ClientError_NeedGem");
                        if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(_localizeRuby))
                        {
                            MessageBoxUI.Instance.PushMessageBox(_localizeRuby);
                        }
                        break;
					default:
                        string _localizeWrong = InGameMessageTable.GetPropertyFromLanguage("GuildMake_ServerError");
                        if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(_localizeWrong))
                        {
                            MessageBoxUI.Instance.PushMessageBox(string.Format(_localizeWrong, _prGuildMakeStart.result));
                        }
                        if (GuildMakeUI.Instance != null)
                        {
                            GuildMakeUI.Instance.ErrorToClose();
                        }
						break;
				}
			} else {
				if (GuildMakeUI.Instance != null )
				{
					GuildMakeUI.Instance.ClientError(7);
				}
			}
		} else {
			if (GuildMakeUI.Instance != null )
			{
				GuildMakeUI.Instance.ClientError(6);
			}
		}
	}

    #endregion

    /// <summary>
    /// Draws the stored get reply; does nothing if no reply is stored. It activates this GameObject
    /// itself, then chooses a view by state and finally fills the shared fields used in both
    /// standby and running states.
    /// </summary>
    private void Setup()
    {
        if(_prGuildMakeGet != null)
        {
            if(this.gameObject.activeSelf == false)
            {
                this.gameObject.SetActive(true);
            }
            // Standby: progress view hidden, special and start buttons enabled, reward disabled.
            // The checkmark shows the user's own choice, which is kept from earlier toggling.
            if (_prGuildMakeGet.state == 0)
            {
                if (_objGuildMakeState != null && _objGuildMakeState.activeSelf)
                {
                    _objGuildMakeState.SetActive(false);
                }
                if (_txtGuildMakeStanby != null && _txtGuildMakeStanby.gameObject.activeSelf == false)
                {
                    _txtGuildMakeStanby.gameObject.SetActive(true);
                }
                if (_btnGuildMakeSpecial != null && _btnGuildMakeSpecial.isEnabled == false)
                {
                    _btnGuildMakeSpecial.isEnabled = true;
                }
                if (_sprGuildMakeSpecialCheck != null)
                {
                    _sprGuildMakeSpecialCheck.gameObject.SetActive(_isCheckGuildMakeSpecial);
                }
                if (_btnGuildMakeStart != null && _btnGuildMakeStart.isEnabled == false)
                {
                    _btnGuildMakeStart.isEnabled = true;
                }
                if (_btnGuildMakeReward != null && _btnGuildMakeReward.isEnabled)
                {
                    _btnGuildMakeReward.isEnabled = false;
                }
            }
            else if((_prGuildMakeGet.state >= (int)GuildMakeType.kSpecialProgress) && (_prGuildMakeGet.state <= (int)GuildMakeType.kNormalFinish))
            {
                if (_objGuildMakeState != null && _objGuildMakeState.activeSelf == false)
                {
                    _objGuildMakeState.SetActive(true);
                }
                if (_txtGuildMakeStanby != null && _txtGuildMakeStanby.gameObject.activeSelf)
                {
                    _txtGuildMakeStanby.gameObject.SetActive(false);
                }
                if (_btnGuildMakeSpecial != null && _btnGuildMakeSpecial.isEnabled)
                {
                    _btnGuildMakeSpecial.isEnabled = false;
                }
                if (_btnGuildMakeStart != null && _btnGuildMakeStart.isEnabled)
                {
                    _btnGuildMakeStart.isEnabled = false;
                }
                if (_lblGuildDispatchHeroCnt != null)
                {
                    _lblGuildDispatchHeroCnt.text = _prGuildMakeGet.guild_dispatch_hero_cnt.ToString();
                }
                if (_lblGuildProductive != null)
                {
                    _lblGuildProductive.text = _prGuildMakeGet.guild_productive_score.ToString("N0");
                }
                if (_lblEachProductCnt != null)
                {
                    _lblEachProductCnt.text = _prGuildMakeGet.guild_productive_score_each.ToString("N0");
                }
                // The static Clear runs before the slots are refilled. Slots are paired by index
                // up to the shorter of the two arrays, so with 4 slots and 2 items only slots 0
                // and 1 get Setup here.
                GuildMakeSpecialItem.Clear();
                if (_specialItems != null && 0 < _specialItems.Length && 
                    _prGuildMakeGet.special_items != null && 0 < _prGuildMakeGet.special_items.Length)
                {
                    for (int itr = 0; itr < _specialItems.Length; itr++)
                    {
                        if (itr < _specialItems.Length && _specialItems[itr] != null &&
                            itr < _prGuildMakeGet.special_items.Length && _prGuildMakeGet.special_items[itr] != null)
                        {
                            _specialItems[itr].Setup(_prGuildMakeGet.special_items[itr]);
                        }
                    }
                }
                // Here the server state replaces the user's toggle: states 1 and 3 check the
                // special box, states 2 and 4 clear it. This keeps the checkmark and the special
                // caption true to the run.
                if (_prGuildMakeGet.state == (int)GuildMakeType.kSpecialProgress || _prGuildMakeGet.state == (int)GuildMakeType.kSpecialFinish)
                {
                    _isCheckGuildMakeSpecial = true;
                }
                else if (_prGuildMakeGet.state == (int)GuildMakeType.kNormalProgress || _prGuildMakeGet.state == (int)GuildMakeType.kNormalFinish)
                {
                    _isCheckGuildMakeSpecial = false;
                }
                if (_sprGuildMakeSpecialCheck != null)
                {
                    _sprGuildMakeSpecialCheck.gameObject.SetActive(_isCheckGuildMakeSpecial);
                }
                if (_txtIsGuildMakeSpecial != null)
                {
                    _txtIsGuildMakeSpecial.gameObject.SetActive(_isCheckGuildMakeSpecial);
                }
                // The timer and done text are set inside the reward button's null check, so
                // without that button neither is updated.
                if (_btnGuildMakeReward != null)
                {
                    if(_prGuildMakeGet.state == (int)GuildMakeType.kSpecialProgress || _prGuildMakeGet.state == (int)GuildMakeType.kNormalProgress)
                    {
                        if (_btnGuildMakeReward.isEnabled)
                        {
                            _btnGuildMakeReward.isEnabled = false;
                        }
                        if (_lblGuildMakeRequireTime != null)
                        {
                            // A running state starts or restarts the countdown from the server's
                            // require_time. When that countdown ends, it asks for the state again.
                            StartUpdateRemainTime(_prGuildMakeGet.require_time);
                        }
                    }
                    else if (_prGuildMakeGet.state == (int)GuildMakeType.kSpecialFinish || _prGuildMakeGet.state == (int)GuildMakeType.kNormalFinish)
                    {
                        if (_btnGuildMakeReward.isEnabled == false)
                        {
                            _btnGuildMakeReward.isEnabled = true;
                        }
                        if (_lblGuildMakeRequireTime != null)
                        {
                            // Finished states enable the reward button and replace the timer with
                            // the localized done text, or "-" when the text is missing.
                            string _localize = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeState_RequireTimeDone");
                            if(!string.IsNullOrEmpty(_localize))
                            {
                                _lblGuildMakeRequireTime.text = _localize;
                            }
                            else
                            {
                                _lblGuildMakeRequireTime.text = "-";
                            }
                        }
                    }
                }
            }
            else
            {
                // A state outside 0 to 4 stops here, so the contribution score and portraits keep
                // their previous values.
                return;
            }
			if(_lblGuildMakeContributeScore != null) {
				_lblGuildMakeContributeScore.text = _prGuildMakeGet.contribute_score.ToString("N0");
			}

            // Runs for both standby and running states; a null uid array leaves the portraits
            // untouched.
            SetupDispatchHero(_prGuildMakeGet.dispatch_hero_uids);
        }
    }

    /// <summary>
    /// Fills each assigned portrait with the uid at the same index, and uses 0 for slots past the
    /// array. Example: with 3 portraits and uids {11, 12}, the slots get 11, 12 and 0.
    /// </summary>
    void SetupDispatchHero(int[] uids)
    {
        if (_heroPortraits != null && uids != null && 0 < _heroPortraits.Length)
        {
            for (int itr = 0; itr < _heroPortraits.Length; itr++)
            {
                if (_heroPortraits[itr] != null)
                {
                    if (itr < uids.Length)
                    {
                        _heroPortraits[itr].Setup(uids[itr]);
                    }
                    else
                    {
                        _heroPortraits[itr].Setup(0);
                    }
                }
            }
        }
    }
    // btn

    public void OnClickGuildMakeSpecial()
    {
        // Toggles only when the checkmark sprite is assigned, so the flag and its sprite always
        // change together. While a run exists the button is disabled and Setup sets the flag from
        // the server.
        if (_sprGuildMakeSpecialCheck != null)
        {
            _isCheckGuildMakeSpecial = !_isCheckGuildMakeSpecial;
            _sprGuildMakeSpecialCheck.gameObject.SetActive(_isCheckGuildMakeSpecial);
        }
    }

    public void OnBuyGem()
    {
    }

    /// <summary>
    /// The two coin variants are called directly from OnGuildMakeStart once the balance check
    /// passes.
    /// </summary>
    public void OnStartSpecialWithGuildCoin()
    {
        Send_C2S_Guild_Make_Start(GuildMakeStartType.kSpecialWithCoin);
    }

    public void OnStartNormalWithGuildCoin()
    {
        Send_C2S_Guild_Make_Start(GuildMakeStartType.kNormalWithCoin);
    }

    /// <summary>
    /// The gem variants are named as strings in the gem dialogs built by OnGuildMakeStart, so
    /// renaming them silently breaks those dialogs.
    /// </summary>
    public void OnStartSpecialWithGem()
    {
        Send_C2S_Guild_Make_Start(GuildMakeStartType.kSpecialWithGem);
    }

    public void OnStartNormalWithGem()
    {
        Send_C2S_Guild_Make_Start(GuildMakeStartType.kNormalWithGem);
    }

    public void OnGuildMakeStartWait()
    {
        // Named OK callback of the first confirmation dialog. It stops any pending check so that
        // only one OnGuildMakeStart coroutine runs.
        StopCoroutine("OnGuildMakeStart");
        StartCoroutine("OnGuildMakeStart");
    }

    /// <summary>
    /// Waits one frame, then checks balances against the prices loaded in InitGlobalValue and picks
    /// one of six outcomes. Example with coin 1000, special 100 and gem start 100: a user with 500
    /// coin, 250 gems and special checked is short on coin, but 250 &gt;= 200, so they get the ask
    /// dialog showing 200 and wired to OnStartSpecialWithGem. With 150 gems instead they get the
    /// buy-gem dialog.
    /// </summary>
    IEnumerator OnGuildMakeStart()
    {
        // for ui fold
        yield return new WaitForEndOfFrame();

        // With enough coin, a normal run is sent at once; the price was already confirmed in
        // OnClickGuildMakeStart. A special run also needs _specialPriceGem gems on hand.
        if (_startPriceGuildCoin <= UserInfo.Instance.UserInfoData.guild_coin)
        {
            if (_isCheckGuildMakeSpecial)
            {
                if (_specialPriceGem <= UserInfo.Instance.UserInfoData.gem)
                {
                    OnStartSpecialWithGuildCoin();
                }
                else
                {
                    string strBuyGem = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildMakeState_BuyGem");
                    string strBuyGemOK = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildMakeState_BuyGemOK");
                    if(!string.IsNullOrEmpty(strBuyGem) && !string.IsNullOrEmpty(strBuyGemOK))
                    {
                        // Shown only when both texts exist; its OK button calls OnBuyGem on this
                        // GameObject by name.
                        MessageBoxUI.Instance.PushMessageBox(strBuyGem, this.gameObject, "OnBuyGem", strBuyGemOK);
                    }
                }
            }
            else
            {
                OnStartNormalWithGuildCoin();
            }
        }
        else
        {
            // With too little coin, the run must be paid fully in gems. A special run needs the
            // start gem price plus the special charge, a normal run only the start gem price.
            if (_isCheckGuildMakeSpecial)
            {
                if (_startPriceGem + _specialPriceGem <= UserInfo.Instance.UserInfoData.gem)
                {
                    MessageBoxState2 msgState2 = new MessageBoxState2();
                    msgState2.strNeedCoin = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildMakeState2_NeedCoin");
                    msgState2.strAsk = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildMakeState2_AskSpecial");
					if(!string.IsNullOrEmpty(msgState2.strAsk)) {
						msgState2.strAsk = string.Format(msgState2.strAsk, (_startPriceGem + _specialPriceGem).ToString("N0"));
					}
					// A null strBuyGem marks the affordable case; the dialog's OK starts the run
					// with gems.
					msgState2.strBuyGem = null;
                    msgState2.target = this.gameObject;
                    msgState2.method = "OnStartSpecialWithGem";
                    msgState2.strOK = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildMakeState2_OK");
                    MessageBoxUI.Instance.MessageBoxForGuildState(msgState2);
                }
                else
                {
                    MessageBoxState2 msgState2 = new MessageBoxState2();
                    msgState2.strNeedCoin = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildMakeState2_NeedCoin");
                    msgState2.strAsk = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildMakeState2_SaySpecial");
					if(!string.IsNullOrEmpty(msgState2.strAsk)) {
						msgState2.strAsk = string.Format(msgState2.strAsk, (_startPriceGem + _specialPriceGem).ToString("N0"));
					}
					// When gems are also short, the dialog offers buying gems, and its callback is
					// OnBuyGem instead of a start method.
					msgState2.strBuyGem = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildMakeState2_BuyGem");
                    msgState2.target = this.gameObject;
                    msgState2.method = "OnBuyGem";
                    msgState2.strOK = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildMakeState2_BuyGemOK");
                    MessageBoxUI.Instance.MessageBoxForGuildState(msgState2);
                }
            }
            else
            {
                if (_startPriceGem <= UserInfo.Instance.UserInfoData.gem)
                {
                    MessageBoxState2 msgState2 = new MessageBoxState2();
                    msgState2.strNeedCoin = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildMakeState2_NeedCoin");
                    msgState2.strAsk = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildMakeState2_AskNormal");
					if(!string.IsNullOrEmpty(msgState2.strAsk)) {
                        msgState2.strAsk = string.Format(msgState2.strAsk, _startPriceGem.ToString("N0"));
					}
					msgState2.strBuyGem = null;
                    msgState2.target = this.gameObject;
                    msgState2.method = "OnStartNormalWithGem";
                    msgState2.strOK = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildMakeState2_OK");
                    MessageBoxUI.Instance.MessageBoxForGuildState(msgState2);
                }
                else
                {
                    MessageBoxState2 msgState2 = new MessageBoxState2();
                    msgState2.strNeedCoin = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildMakeState2_NeedCoin");
                    msgState2.strAsk = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildMakeState2_SayNormal");
					if(!string.IsNullOrEmpty(msgState2.strAsk)) {
                        msgState2.strAsk = string.Format(msgState2.strAsk, _startPriceGem.ToString("N0"));
					}
					msgState2.strBuyGem = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildMakeState2_BuyGem");
                    msgState2.target = this.gameObject;
                    msgState2.method = "OnBuyGem";
                    msgState2.strOK = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildMakeState2_BuyGemOK");
                    MessageBoxUI.Instance.MessageBoxForGuildState(msgState2);
                }
            }
            
        }
    }

    /// <summary>
    /// First confirmation of a start. It lists the coin price, plus the gem surcharge for a special
    /// run, and its OK calls OnGuildMakeStartWait by name; balances are only checked after that.
    /// </summary>
    public void OnClickGuildMakeStart()
    {
        if (_isCheckGuildMakeSpecial)
        {
            MessageBoxState1 msgState1 = new MessageBoxState1();
            msgState1.strCoin = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildMakeState1_CoinWith");
			if(!string.IsNullOrEmpty(msgState1.strCoin)) {
                msgState1.strCoin = string.Format(msgState1.strCoin, _startPriceGuildCoin.ToString("N0"));
			}
			msgState1.strGem =  InGameMessageTable.GetPropertyFromLanguage("Msg_GuildMakeState1_Gem");
			if(!string.IsNullOrEmpty(msgState1.strGem)) {
                msgState1.strGem = string.Format(msgState1.strGem, _specialPriceGem.ToString("N0"));
			}
            msgState1.strAsk = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildMakeState1_AskSpecial");
            msgState1.target = this.gameObject;
            msgState1.method = "OnGuildMakeStartWait";
            msgState1.strOK = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildMakeState1_OK");
            MessageBoxUI.Instance.MessageBoxForGuildState(msgState1);
        }
        else
        {
            MessageBoxState1 msgState1 = new MessageBoxState1();
            msgState1.strCoin = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildMakeState1_Coin");
			if(!string.IsNullOrEmpty(msgState1.strCoin)) {
                msgState1.strCoin = string.Format(msgState1.strCoin, _startPriceGuildCoin.ToString("N0"));
			}
			// Null marks a normal run, which has no gem line in this dialog.
			msgState1.strGem = null;
            msgState1.strAsk = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildMakeState1_AskNormal");
            msgState1.target = this.gameObject;
            msgState1.method = "OnGuildMakeStartWait";
            msgState1.strOK = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildMakeState1_OK");
			MessageBoxUI.Instance.MessageBoxForGuildState(msgState1);
        }
    }
    /// <summary>
    /// Opens the reward popup with the per-item score, product count and special item id and count
    /// from the last reply; does nothing if there is no reply or no popup.
    /// </summary>
    public void OnClickGuildMakeReward()
    {
        if (GuildMakeRewardUI.Instance != null && _prGuildMakeGet != null)
        {
            GuildMakeRewardUI.Instance.Setup(_prGuildMakeGet.guild_productive_score_each
                , _prGuildMakeGet.get_product_cnt
                , _prGuildMakeGet.get_special_item_id
                , _prGuildMakeGet.get_special_item_cnt);
        }
    }

    /// <summary>
    /// Hands control to GuildMakeUI, which switches to the dispatch sub-screen.
    /// </summary>
    public void OnClickDispatchHero()
    {
        if (GuildMakeUI.Instance != null)
        {
            GuildMakeUI.Instance.SwitchUI(GuildMakeUI.GuildMakeType.kDispatch);
        }
    }
    /// <summary>
    /// Same as OnClickDispatchHero but opens the dispatch list sub-screen.
    /// </summary>
    public void OnClickDispatchHeroDetail()
    {        
        if (GuildMakeUI.Instance != null)
        {
            GuildMakeUI.Instance.SwitchUI(GuildMakeUI.GuildMakeType.kDispatchList);
        }
    }
    
    /// <summary>
    /// Returns the reply's own array, not a copy, so changes by the caller also change the stored
    /// reply. Without a reply it returns a new two-element array of zeros.
    /// </summary>
    public int[] GetDispatchHeroes()
    {
        if (_prGuildMakeGet != null)
        {
            return _prGuildMakeGet.dispatch_hero_uids;
        }
        else
        {
            return new int[2];
        }
    }


    /// <summary>
    /// Copies the first two entries into the stored reply in place, only when a reply exists and
    /// the array lengths are equal. The portraits are not redrawn here.
    /// </summary>
    public void SetDispatchHeroes(int[] dispatchHeroes)
    {
        if (_prGuildMakeGet != null && _prGuildMakeGet.dispatch_hero_uids.Length == dispatchHeroes.Length)
        {
            _prGuildMakeGet.dispatch_hero_uids[0] = dispatchHeroes[0];
            _prGuildMakeGet.dispatch_hero_uids[1] = dispatchHeroes[1];
        }
    }

    /// <summary>
    /// Returns the dispatched heroes' power from the last reply, or 0 before any reply has arrived.
    /// </summary>
    public int GetDispatchHeroePower()
    {
        if (_prGuildMakeGet != null)
        {
            return _prGuildMakeGet.dispatch_hero_power;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Stops any running countdown first so that two never write the label. A zero or negative time
    /// shows "-" and asks the server for the state again at once.
    /// </summary>
    private void StartUpdateRemainTime(long time)
    {
        if (_lblGuildMakeRequireTime != null)
        {
            StopCoroutine("UpdateRemainTime");
            if (time <= 0)
            {
                _svrRemainTime = 0;
                _lblGuildMakeRequireTime.text = "-";
                Send_C2S_Guild_Make_Get();
            }
            else
            {
                _svrRemainTime = time;
                StartCoroutine("UpdateRemainTime");
            }
        }
    }

    /// <summary>
    /// Each tick subtracts the whole elapsed seconds from the server value: with 125 seconds left
    /// and 3.4 seconds elapsed, floor gives 3 and the label shows 122. The loop writes the label
    /// before testing, so the last value shown is zero or below.
    /// </summary>
    IEnumerator UpdateRemainTime()
    {
        if (_lblGuildMakeRequireTime != null)
        {
            if (0 < _svrRemainTime)
            {
                _startRemainTime = System.DateTime.UtcNow;
                long remainTime = 0;
                do
                {
                    System.TimeSpan diff = System.DateTime.UtcNow - _startRemainTime;
                    remainTime = _svrRemainTime - (long)System.Math.Floor(diff.TotalSeconds);
                    // The remainder is cast to int before formatting, so it must fit in an int.
                    _lblGuildMakeRequireTime.text = GameUtil.GetTimeString((int)remainTime);
                    yield return new WaitForSeconds(1.0f);
                } while (0 < remainTime);
            }
            // When time runs out, any pending start check is dropped and the state is requested
            // again, so Setup can switch to the finished view.
            StopCoroutine("OnGuildMakeStart");
            Send_C2S_Guild_Make_Get();
        }
    }

    /// <summary>
    /// Contents of the first confirmation dialog passed to MessageBoxUI.MessageBoxForGuildState.
    /// The method name is called on target when OK is pressed.
    /// </summary>
    public class MessageBoxState1
    {
        public string strCoin;
        public string strGem;
        public string strAsk;
        public GameObject target;
        public string method;
        public string strOK;
    }

    /// <summary>
    /// Contents of the gem-payment dialog. strBuyGem is null when the user can afford the run, and
    /// method names either a gem start method or OnBuyGem.
    /// </summary>
    public class MessageBoxState2
    {
        public string strNeedCoin;
        public string strAsk;
        public string strBuyGem;
        public GameObject target;
        public string method;
        public string strOK;
    }
}
