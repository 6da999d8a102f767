/*
 * Shows the hero team screen and sends team changes to the server. Show activates the team UI and
 * starts a coroutine. The coroutine picks the team tab, from the saved party on the first show or
 * from the current selection later. After one frame it sets up the tab, the shared hero list and
 * the top bar for the current content type. Send_C2S_Hero_Team checks the request and sends the
 * packet. WaitUntilRecvData then waits for HeroTeamUI to flag an update before saving the chosen
 * party and switching tabs.
 */
using UnityEngine;
using System.Collections;
using System;

public class HeroUIStateTeam : HeroUIStateBase
{
	/// <summary>
	/// Records which kind of team request was sent last: kMember for a full replacement, kParty for
	/// a single party.
	/// </summary>
	public enum LocalState
	{
		Unknown,
		kParty,
		kMember,
		kSell,
	}
	public enum SellType
	{
		kSuccess,
		kNotForSale
	}
	public static HeroUIStateTeam Instance = null;
	HeroUIStateTeam.LocalState	_localPacketType;

	public HeroUIManager _manager;
	public HeroUITeam _ui;
	public HeroUIShareList _uiShareList;
	public bool _isUpdate = false;
	int			_selectParty;
	/// <summary>
	/// The saved party in HeroInvenData is zero-based, while teamNum and the tabs here count from
	/// one.
	/// </summary>
	int[][] _recvPartyData;

	void Awake()
	{
		if(Instance)
		{
            Destroy(gameObject);
            return;
		}
		Instance = this;
	}

	protected override void Start ()
	{
		base.Start();

        if (HeroTeamUI.Instance != null)
        {
            HeroTeamUI.Instance.Start();
        }

		// Makes the first show use the saved party instead of the current selection.
		_ui._isFirstShow = true;
	}

    public override void Show()
    {
        base.Show();

        // WaitUntilShowUI() 에서 Inactive 된 UI ref 에 접근하여 NullReferenceException 발생하므로 여기에 옮겨 놓음
        _ui.gameObject.SetActive(true);

        StopCoroutine("WaitUntilShowUI");
        StartCoroutine("WaitUntilShowUI");
    }

    /// <summary>
    /// Runs only if every reference is set and the state is active; otherwise the coroutine ends
    /// without touching the UI.
    /// </summary>
    IEnumerator WaitUntilShowUI()
    {
        if (_manager != null && _ui != null && _uiShareList != null && IsActive())
        {
            int teamNum = 1;

            if(_ui._isFirstShow)
            {
                // Example: a saved selectPartyNumber of 2 gives team 3, which later selects
                // _tabs[2].
                teamNum = HeroInven.Instance.HeroInvenData.selectPartyNumber + 1;

                if(HeroTeamUI.Instance != null)
                {
                    HeroTeamUI.Instance.SetSelectTeam(teamNum);
                }
                else if(HeroUIManager.Instance != null)
                {
                    HeroUIStateBase s = HeroUIManager.Instance.GetState(HeroUIConst.StateType.kTeam);
                    if(s != null)
                    {
                        // The team state is a HeroTeamUI; an unrelated type here throws
                        // InvalidCastException.
                        HeroTeamUI hero = (HeroTeamUI)s;

                        hero.SetSelectTeam(teamNum);
                    }
                }
            }
            else
            {
                if(HeroTeamUI.Instance != null)
                    teamNum = HeroTeamUI.Instance.GetSelectTeam();
            }

            // The tab and team setup wait until the end of the frame.
            yield return new WaitForEndOfFrame();

            _ui._tabs[teamNum - 1].value = true;

            _ui.Setup(teamNum);

            if(HeroUIManager.Instance != null && TopInfoUI.Instance != null)
            {
                HeroUIConst.StateType stateType = HeroUIManager.Instance.GetState();

                if(stateType == HeroUIConst.StateType.kStateTeam)
                {
                    _uiShareList.Show();
                    _uiShareList._ui.Setup();
                }

                // For hero content the top bar changes whatever the current state is. The other
                // content types change it only while the manager is in the team state.
                if(HeroUIManager.Instance._contentType == HeroUIConst.ContentType.kHero)
                {
                    TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUITeam);
                }
                else if(HeroUIManager.Instance._contentType == HeroUIConst.ContentType.kAdv)
                {
                    if(stateType == HeroUIConst.StateType.kStateTeam)
                    {
                        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIAdvTeam);
                    }
                }
                else if(HeroUIManager.Instance._contentType == HeroUIConst.ContentType.kPvpTeam)
                {
                    if(stateType == HeroUIConst.StateType.kStateTeam)
                    {
                        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIPvpTeamTeam);
                    }
                }
                else if(HeroUIManager.Instance._contentType == HeroUIConst.ContentType.kPvpArena)
                {
                    if(stateType == HeroUIConst.StateType.kStateTeam)
                    {
                        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIPvpArenaTeam);
                    }
                }
                else if(HeroUIManager.Instance._contentType == HeroUIConst.ContentType.kTownBattle)
                {
                    if(stateType == HeroUIConst.StateType.kStateTeam)
                    {
                        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUITownBattleTeam);
                    }
                }
            }
        }
    }

    public override void Hide()
    {
        // All references must be set and the state active, so hiding twice does nothing.
        if (_manager != null && _ui != null && _uiShareList != null && IsActive())
        {
            base.Hide();

            TopInfoUI.Instance.Hide();
            _uiShareList.Hide();

			NGUITools.SetActiveSelf(_ui.gameObject, false);
        }
	}

    public void Send_C2S_Hero_Team(int selectParty, int[][] party)
    {
        // -1 replaces every party; 0 to 2 replace one party; any other value sends nothing.
        if(selectParty == -1)  // 전체 교체하기
        {
            // In the -1 branch _selectParty is set from the leader check below when the inventory
            // exists.
            _localPacketType = HeroUIStateTeam.LocalState.kMember;

            if(HeroInven.Instance != null)
            {
                // 방어코드
                int heroUID = party[0][0];
                if(heroUID <= 0)  // 팀의 리더는 편성중인 히어로가 없다면 움직일수 없다
                {
                    selectParty = 0;
                }
                else
                {
                    // Example: leader uid 57 and saved selectPartyNumber 1 send team 1. A leader
                    // uid of 0 sends team 0, although the leader check below then stops the send.
                    selectParty = HeroInven.Instance.HeroInvenData.selectPartyNumber;
                }
                // If HeroInven.Instance is null, _selectParty keeps its value from the last
                // request.
                _selectParty = selectParty;
            }
        }
        else if((0 <= selectParty) && (selectParty <= 2))  // 일부 교체하기
        {
            _localPacketType = HeroUIStateTeam.LocalState.kParty;
            _selectParty = selectParty;
        }
        else
        {
            return;
        }

        // 방어코드
        int hero1UID = party[0][0];
        if(hero1UID <= 0)  // 팀의 리더는 편성중인 히어로가 없다면 움직일수 없다
        {
            return;
        }

        // Clearing the flag first makes WaitUntilRecvData wait for this request's reply, not an
        // earlier one.
        HeroTeamUI.Instance._isUpdate = false;

		CPacket packet = new CPacket();
        C2S_Hero_Team data = new C2S_Hero_Team();
		data.team = _selectParty;
		data.party = party;
        packet.AddBsonPacket(data, PacketType.Hero_Team);
		
		ClientSocket.Instance.SendPacketWaitRequest(packet);

        StopCoroutine("WaitUntilRecvData");
        StartCoroutine("WaitUntilRecvData");
    }

    /// <summary>
    /// Polls every 0.5 s and has no time limit; it ends only once HeroTeamUI.Instance._isUpdate
    /// becomes true.
    /// </summary>
    IEnumerator WaitUntilRecvData()
    {
        while(!HeroTeamUI.Instance._isUpdate)
        {
            yield return new WaitForSeconds(0.5f);
        }
        
        if(HeroInven.Instance != null)
        {
            // A sent party of 0 to 2 updates the saved selection and switches the visible tab,
            // shown one-based.
            if( (0 <= _selectParty) && (_selectParty <= 2) )  // 일부 교체하기
            {
                HeroInven.Instance.HeroInvenData.selectPartyNumber = _selectParty;

                _ui.teamChange(_selectParty + 1);
            }
        }
    }

    /// <summary>
    /// Clears this class's own flag, not the HeroTeamUI flag that WaitUntilRecvData polls.
    /// </summary>
    public void OnUpdate()
    {
        _isUpdate = false;
    }
}
