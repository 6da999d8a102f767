/*
 * Drives the hero mix screen. It keeps an array of stage objects with at most one active, and runs
 * several request and reply pairs with the server. Send_ methods build a BSON packet and send it.
 * Recv_ methods parse the reply into fields that later calls read: _packetResult holds the first
 * result hero, _prHeroMixContinue the second, and the confirm reply compares its uid_final against
 * both. _mixSelectState records which path started the flow and decides what a successful confirm
 * does next. Client-side failures go through HeroMixClientError, whose message box leads back to
 * the town lobby.
 */
using UnityEngine;
using System.Collections;

public class HeroUIStateMix : HeroUIStateBase
{
	public static HeroUIStateMix Instance;
	
	public HeroUIManager _manager;
	public HeroUIMix _ui;
	public HeroUIShare _share;
	public GameObject _infoBar;	
	/// <summary>
	/// Index of the currently active stage, or -1 when none is active.
	/// </summary>
	short _stageNum;
	public GameObject[] _stages;
	
	S2C_Hero_Mix _packetResult;
	public S2C_Hero_Mix packetResult { get { return _packetResult; } }
		
	/// <summary>
	/// Base and material uids from the last Send_C2S_Hero_Mix. They are removed from the inventory
	/// when the reply succeeds and then reset to 0.
	/// </summary>
	int[] _uidHeroCards = new int[2];
	
	S2C_Hero_Mix_Continue _prHeroMixContinue;
	public S2C_Hero_Mix_Continue PR_HeroMixContinue { get { return _prHeroMixContinue; } }
	
	S2C_Hero_Mix_Continue_Data _prHeroMixContinueData;
	public S2C_Hero_Mix_Continue_Data PR_HeroMixContinueData { get { return _prHeroMixContinueData; } }
	
	S2C_Hero_Mix_Confirm _prHeroMixConfirm;
	public S2C_Hero_Mix_Confirm PR_HeroMixConfirm { get { return _prHeroMixConfirm; } }
	
	
	/// <summary>
	/// Set as follows: kInProgres after a mix or continue request, kHeroMix after a successful
	/// continue, kTownLobby when pending data is requested, kShopBack via MixSeleteToShopBack. Only
	/// kHeroMix and kTownLobby change what a confirm reply does.
	/// </summary>
	public enum MixSelectType : int
	{
		kUnknown		= 0x0000,
		kInProgres		= 0x0001,
		kShopBack		= 0x0002,
		kHeroMix 		= 0x0003,
		kTownLobby		= 0x0004,
	}
	
	MixSelectType _mixSelectState = MixSelectType.kUnknown;
	public MixSelectType MixSelectState { get { return _mixSelectState; } }
	
	public HeroUIStateMix()
	{
	}
	
	void Awake()
	{
		if( Instance != null)
		{
			GameObject.Destroy(this.gameObject);
		}
		else
		{
			Instance = this;
		}
	}
	
	void Start ()
    {
	}
	
	public override void Show()
	{
		if( _manager != null && _ui != null && _share != null)
		{
			base.Show();
			_ui.gameObject.SetActive(true);
			HeroUIShareList.Instance.Show();
			HeroUIShare.Instance.Setup();
			// Cancels a pending wait for the shop's top info, so it cannot fire after returning to
			// this screen.
			StopCoroutine( "ShowShopTopInfo" );
			if( TopInfoUI.Instance != null )
			{
				// The bar's state is switched when it differs; if the state already matches, the
				// bar is only re-shown when inactive.
				if( TopInfoUI.Instance._state != TopInfoUI.TopInfoUIState.kHeroUIMix )
				{
					TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIMix);
				}
				else if( !TopInfoUI.Instance.gameObject.activeSelf )
				{
					TopInfoUI.Instance.Show();
				}
			}
			
			// Every stage is turned off first, because SwitchStage only activates and sets up a
			// stage that is currently inactive; otherwise stage 0 might be skipped.
			for( int i = 0; i < _stages.Length; ++i )
			{
				if( _stages[i] != null)
				{
					_stages[i].gameObject.SetActive(false);
				}
				else
				{
				}
			}
			_mixSelectState = MixSelectType.kUnknown;
			SwitchStage(0);
		}
	}
	
	/// <summary>
	/// Entry path that hides the share panel, the top bar and all stages, then asks the server for
	/// pending mix data. The reply is handled in Recv_S2C_Hero_Mix_Continue_Data.
	/// </summary>
	public void ShowHeroMixSelect()
	{
		_ui.gameObject.SetActive(true);
		_share.gameObject.SetActive(false);
		
		if( TopInfoUI.Instance != null && TopInfoUI.Instance.gameObject.activeSelf)
		{
			TopInfoUI.Instance.gameObject.SetActive(false);
		}
		
		for( int i = 0; i < _stages.Length; ++i )
		{
			if( _stages[i] != null)
			{
				_stages[i].gameObject.SetActive(false);
			}
			else
			{
			}
		}
		
		Send_C2S_Hero_Mix_Continue_Data();
	}
	
	public override void Hide()
	{
		if( _manager != null && _ui.gameObject.activeSelf && _ui.gameObject.activeSelf )
		{
			base.Hide();
			CloseStage();
			TopInfoUI.Instance.Hide();
			HeroUIShareList.Instance.Hide();
			_ui.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// _stageNum is reset before each switch, so it stays -1 when the requested stage was already
	/// active. Example: SwitchStage(2) with stage 2 already on leaves _stageNum at -1, turns the
	/// others off and sends no SetupStage.
	/// </summary>
	void StageUpdate()
	{
		_stageNum = -1;
	}
	
	public void SwitchStage(short stageNum)
	{
		// An index below 0 or at or above _stages.Length is ignored, and nothing changes.
		if( -1 < stageNum && stageNum < _stages.Length)
		{
			StageUpdate();
			for( short _stageIdx = 0; _stageIdx < _stages.Length; ++_stageIdx )
			{
				if( _stageIdx == stageNum)
				{
					if( !_stages[_stageIdx].activeSelf)
					{
						_stages[_stageIdx].SetActive(true);
						_stageNum = _stageIdx;
						// SetupStage is invoked on _ui by name through Unity's SendMessage, with
						// the new index as its argument.
						_ui.SendMessage("SetupStage", _stageNum);
					}
				}
				else
				{
					if( _stages[_stageIdx].activeSelf)
					{
						_stages[_stageIdx].SetActive(false);
					}
				}
			}
		}
	}
	
	public void CloseStage()
	{
		if( _manager != null && _ui.gameObject.activeSelf)
		{
			for( short i = 0; i < _stages.Length; ++i )
			{
				if( _stages[i].activeSelf)
				{
					_stages[i].SetActive(false);
				}
			}
			_stageNum = -1;
		}
	}			
	
	public short GetStage()
	{
		return _stageNum;		
	}
	
	/// <summary>
	/// Nothing is sent unless both uids are in the inventory. The reply handler is added only when
	/// PacketManager has none for Hero_Mix yet.
	/// </summary>
	public void Send_C2S_Hero_Mix(int baseHero, int materialHero)
	{
		StopCoroutine("ShowShopTopInfo");
		if( HeroInven.Instance.InfoLists.ContainsKey(baseHero) && HeroInven.Instance.InfoLists.ContainsKey(materialHero))
		{
			_uidHeroCards[0] = baseHero;
			_uidHeroCards[1] = materialHero;
			
			if( !PacketManager.Instance._packetEvent.ContainsKey(PacketType.Hero_Mix))
			{
				PacketManager.Instance.AddPacket(PacketType.Hero_Mix, new EventHandler(Recv_S2C_Hero_Mix));
			}		
			
			CPacket packet = new CPacket();
			C2S_Hero_Mix cmd = new C2S_Hero_Mix();
			cmd.uidBase = baseHero;
			cmd.uidMaterial = materialHero;
			cmd.isTutorial = false;	
			// The request is flagged as tutorial when the tutorial's current action event is
			// kHeroMix.
			if(TutorialUI.Instance && TutorialUI.Instance.ActionEvent == TutorialUI.TutorialActionEventEnum.kHeroMix)			
			{
				cmd.isTutorial = true;
			}
			packet.AddBsonPacket(cmd, PacketType.Hero_Mix);
			ClientSocket.Instance.SendPacketWaitRequest(packet);		
		}
		else
		{
		}
	}
	
	/// <summary>
	/// On success, the new hero becomes active, both consumed heroes are removed, the new hero is
	/// added under its uid, stage 2 is shown and user info is refreshed. A missing packet, a
	/// missing hero, a uid of 0 or less, or a missing UserInfo all report code 12.
	/// </summary>
	public void Recv_S2C_Hero_Mix (CPacket packet)
	{
		if( packet != null)
		{
			_packetResult = packet.GetBsonPacket<S2C_Hero_Mix>();
			
			if( _packetResult != null && _packetResult.hero != null)
			{
				int  uid = packetResult.hero.uid;
				if( 0 < uid && UserInfo.Instance != null )
				{
					HeroInven.Instance.ActiveHero = _packetResult.hero;	
					HeroInven.Instance.InfoLists.Remove(_uidHeroCards[0]);
					HeroInven.Instance.InfoLists.Remove(_uidHeroCards[1]);
					_uidHeroCards[0] = 0;
					_uidHeroCards[1] = 0;
					HeroInven.Instance.InfoLists.Add(uid, packetResult.hero);				
					SwitchStage(2);
					UserInfo.Instance.SendUserInfo();
					_mixSelectState = MixSelectType.kInProgres;
				}
				else
				{
					HeroMixClientError(12);
				}
			}
			else
			{
				HeroMixClientError(12);
			}
		}
		else
		{
			HeroMixClientError(12);	
		}
	}
	
	/// <summary>
	/// Reads the uid from _packetResult, so a mix reply or rebuilt pending data must already be
	/// stored. Unlike the other requests, it uses SendPacket rather than SendPacketWaitRequest.
	/// </summary>
	public void Send_C2S_Hero_Mix_Ok()
	{
		StopCoroutine("ShowShopTopInfo");
		CPacket packet = new CPacket();
		C2S_Hero_Mix_Ok cmd = new C2S_Hero_Mix_Ok();
		cmd.uid = _packetResult.hero.uid;
		packet.AddBsonPacket(cmd, PacketType.Hero_Mix_Ok);
		ClientSocket.Instance.SendPacket(packet);
	}
	
	public void Send_C2S_Hero_Mix_Continue( int uid_first )
	{
		StopCoroutine("ShowShopTopInfo");
		// The checks run in order: inventory present, then uid positive, then uid owned. The first
		// one that fails reports its code: 1, 2 or 3.
		if( HeroInven.Instance != null )
		{
			if( 0 < uid_first )
			{
				if( HeroInven.Instance.InfoLists.ContainsKey( uid_first ) )
				{
					_mixSelectState = MixSelectType.kInProgres;
					CPacket packet = new CPacket();
					C2S_Hero_Mix_Continue cmd = new C2S_Hero_Mix_Continue();
					cmd.uid_first = uid_first;
					packet.AddBsonPacket( cmd, PacketType.Hero_Mix_Continue );
					ClientSocket.Instance.SendPacketWaitRequest(packet);
				}
				else
				{
					HeroMixClientError(3);	
				}
			}
			else
			{
				HeroMixClientError(2);
			}
		}
		else
		{
			HeroMixClientError(1);
		}
	}
	
	/// <summary>
	/// Result 0 moves to stage 4 in state kHeroMix and refreshes user info. Result 1 offers a gem
	/// purchase. Results 2, 3, 4 and 99 each show a localized message. Any other result does
	/// nothing. A reply without a hero shows the generic mix error.
	/// </summary>
	public void Recv_S2C_Hero_Mix_Continue( CPacket packet )
	{
		if( packet != null )
		{
			_prHeroMixContinue = packet.GetBsonPacket<S2C_Hero_Mix_Continue>();
			
			if( _prHeroMixContinue != null && _prHeroMixContinue.hero != null )
			{				
				if( _prHeroMixContinue.result == 0 )
				{
					_mixSelectState = MixSelectType.kHeroMix;
					SwitchStage(4);
					UserInfo.Instance.SendUserInfo();
				}
				else if( _prHeroMixContinue.result == 1 )
				{
					string message = InGameMessageTable.GetPropertyFromLanguage("HeroMix_SelectHero_NotEnoughGem");
					if( MessageBoxUI.Instance != null && !string.IsNullOrEmpty(message))
					{
						// Passes this GameObject, the method name HeroMixBuyGem and a localized
						// button label to the message box.
						MessageBoxUI.Instance.PushMessageBox(message, base.gameObject, "HeroMixBuyGem", InGameMessageTable.GetPropertyFromLanguage("_valueHeroAdvBuyGold"));
					}
				}
				else if( _prHeroMixContinue.result == 2 )
				{
					string message = InGameMessageTable.GetPropertyFromLanguage("HeroMix_SelectHero_NoUid");
					if( MessageBoxUI.Instance != null && !string.IsNullOrEmpty(message))
					{
						MessageBoxUI.Instance.PushMessageBox(message);
					}
				}
				else if( _prHeroMixContinue.result == 3 )
				{
					string message = InGameMessageTable.GetPropertyFromLanguage("HeroMix_SelectHero_AlreadyHaveSelectHero");
					if( MessageBoxUI.Instance != null && !string.IsNullOrEmpty(message))
					{
						MessageBoxUI.Instance.PushMessageBox(message);
					}
				}
				else if( _prHeroMixContinue.result == 4 )
				{
					string message = InGameMessageTable.GetPropertyFromLanguage("HeroMix_SelectHero_LimitGrade");
					if( MessageBoxUI.Instance != null && !string.IsNullOrEmpty(message))
					{
						MessageBoxUI.Instance.PushMessageBox(message);
					}
				}
				else if( _prHeroMixContinue.result == 99 )
				{
					string message = InGameMessageTable.GetPropertyFromLanguage("eroMix_SelectHero_ServerError");
					if( MessageBoxUI.Instance != null && !string.IsNullOrEmpty(message))
					{
						MessageBoxUI.Instance.PushMessageBox(message);
					}
				}
			}
			else
			{
				if( MessageBoxUI.Instance != null )
				{
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_txtHeroMixError"));
				}
			}
		}
	}
	
	
	public void Send_C2S_Hero_Mix_Continue_Data( )
	{		
		CPacket packet = new CPacket();
		C2S_Hero_Mix_Continue_Data cmd = new C2S_Hero_Mix_Continue_Data();
		packet.AddBsonPacket( cmd, PacketType.Hero_Mix_Continue_Data );
		ClientSocket.Instance.SendPacketWaitRequest(packet);
		// The state is set after sending, so a later successful confirm on this path rebuilds the
		// hero UI.
		_mixSelectState = MixSelectType.kTownLobby;
	}
	
	public void Recv_S2C_Hero_Mix_Continue_Data( CPacket packet )
	{
		if( packet != null )
		{
			_prHeroMixContinueData = packet.GetBsonPacket<S2C_Hero_Mix_Continue_Data>();
			
			// Each array must hold exactly two entries: a uid above 0, then a table id above 1.
			// Example: hero_first {57, 1} fails because 1 is not above 1, and reports code 11.
			if( _prHeroMixContinueData != null && _prHeroMixContinueData.hero_first != null && _prHeroMixContinueData.hero_first.Length == 2
				&& 0 < _prHeroMixContinueData.hero_first[0] && 1 < _prHeroMixContinueData.hero_first[1]
				&& _prHeroMixContinueData.hero_second != null && _prHeroMixContinueData.hero_second.Length == 2
				&& 0 < _prHeroMixContinueData.hero_second[0] && 1 < _prHeroMixContinueData.hero_second[1]	)
			{				
				if( _prHeroMixContinueData.result == 0 )
				{
					// Rebuilds both result holders as level 1 heroes from the uid and table id
					// pairs. Confirm and Ok then work as if both mix replies had been received in
					// this session.
					_packetResult = new S2C_Hero_Mix();
					_packetResult.hero = new HeroInfo();
					_packetResult.hero.uid = _prHeroMixContinueData.hero_first[0];
					_packetResult.hero.hero_table_id = _prHeroMixContinueData.hero_first[1];
					_packetResult.hero.level = 1;
					
					_prHeroMixContinue = new S2C_Hero_Mix_Continue();
					_prHeroMixContinue.hero = new HeroInfo();
					_prHeroMixContinue.hero.uid = _prHeroMixContinueData.hero_second[0];
					_prHeroMixContinue.hero.hero_table_id = _prHeroMixContinueData.hero_second[1];
					_prHeroMixContinue.hero.level = 1;					
					_ui.OnClickMixAgainSelect();
				}
				else if( _prHeroMixContinueData.result == 99 )
				{
					string message = InGameMessageTable.GetPropertyFromLanguage("eroMix_SelectHero_ServerError");
					if( MessageBoxUI.Instance != null && !string.IsNullOrEmpty(message))
					{
						MessageBoxUI.Instance.PushMessageBox(message);
					}
				}
			}
			else
			{
				HeroMixClientError(11);
			}
		}
		else
		{
			if( MessageBoxUI.Instance != null )
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_txtHeroMixError"));
			}
		}
	}
	
	/// <summary>
	/// Both uids must be positive, otherwise code 9 is reported and nothing is sent.
	/// </summary>
	public void Send_C2S_Hero_Mix_Confirm( int uid_select, int uid_remove  )
	{
		if( 0 < uid_select && 0 < uid_remove  )
		{
			CPacket packet = new CPacket();
			C2S_Hero_Mix_Confirm cmd = new C2S_Hero_Mix_Confirm();
			cmd.uid_confirm = uid_select;
			cmd.uid_remove = uid_remove;
			packet.AddBsonPacket( cmd, PacketType.Hero_Mix_Confirm );
			ClientSocket.Instance.SendPacketWaitRequest(packet);
		}
		else
		{
			HeroMixClientError(9);
		}
	}
	
	public void Recv_S2C_Hero_Mix_Confirm( CPacket packet )
	{
		if( packet != null )
		{
			_prHeroMixConfirm = packet.GetBsonPacket<S2C_Hero_Mix_Confirm>();
			
			if( _prHeroMixConfirm != null && 0 < _prHeroMixConfirm.uid_final )
			{
				if( _prHeroMixConfirm.result == 0 )
				{
					if( _packetResult != null && _packetResult.hero != null 
						&& 0 < _packetResult.hero.uid
						&& _prHeroMixContinue != null && _prHeroMixContinue.hero != null
						&& 0 < _prHeroMixContinue.hero.uid	)
					{
						// If the first hero is kept, the inventory is left as is. If the second is
						// kept, it becomes active, the first is removed and the second is added.
						if( _prHeroMixConfirm.uid_final == _packetResult.hero.uid)
						{
						}
						else if( _prHeroMixConfirm.uid_final == _prHeroMixContinue.hero.uid)
						{
							HeroInven.Instance.ActiveHero = _prHeroMixContinue.hero;
							HeroInven.Instance.InfoLists.Remove( _packetResult.hero.uid );
							HeroInven.Instance.InfoLists.Add( _prHeroMixContinue.hero.uid, _prHeroMixContinue.hero );				
						}
						
						// Mixing from within the screen finishes through _ui.OnClickOK. The lobby
						// path hides and re-shows the hero UI to rebuild it. Other states get no
						// follow-up.
						if( _mixSelectState == MixSelectType.kHeroMix)
						{
							_ui.OnClickOK();
						}					
						else if( _mixSelectState == MixSelectType.kTownLobby ) 
						{
							HeroUIManager.Instance.Hide();
							HeroUIModelManager.Instance.Hide();
							HeroUIManager.Instance.Show();
						}
					}
					else
					{
						// Reached when either stored result hero is missing or has a uid of 0 or
						// less.
						HeroMixClientError(10);
					}	
				}
				else if( _prHeroMixConfirm.result == 1 )
				{
					string message = InGameMessageTable.GetPropertyFromLanguage("HeroMix_SelectHero_NoUid");
					if( MessageBoxUI.Instance != null && !string.IsNullOrEmpty(message))
					{
						MessageBoxUI.Instance.PushMessageBox(message);
					}
				}
				else if( _prHeroMixConfirm.result == 99 )
				{
					string message = InGameMessageTable.GetPropertyFromLanguage("eroMix_SelectHero_ServerError");
					if( MessageBoxUI.Instance != null && !string.IsNullOrEmpty(message))
					{
						MessageBoxUI.Instance.PushMessageBox(message);
					}
				}
			}
			else
			{
				if( MessageBoxUI.Instance != null )
				{
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_txtHeroMixError"));
				}
			}
		}
	}
	
	/// <summary>
	/// Appends the code on a new line, so code 12 yields the localized text followed by "(Code:
	/// 12)". The box calls ErrorToGoTownLobby on this object, and the main lobby is flagged to
	/// block mix selection.
	/// </summary>
	public void HeroMixClientError(int code)
	{	
		string message = InGameMessageTable.GetPropertyFromLanguage("HeroMix_ClientError");	
		message += string.Format("\n(Code: {0})", code);	
		MessageBoxUI.Instance.PushMessageBox( message, base.gameObject, "ErrorToGoTownLobby");		
		
		if( MainLobbyUI.Instance != null )
		{
			MainLobbyUI.Instance.PreventHeroMixSelect = true;
		}
	}
	
	/// <summary>
	/// Tears down the hero UI, its model and the common UI before loading the town lobby.
	/// </summary>
	public void ErrorToGoTownLobby()
	{
		HeroUIManager.Instance.Hide();
		HeroUIModelManager.Instance.Hide();
		CommonUI.Instance.Hide();
		TownInfo.Instance.LoadTownLobby();		
	}
	
	public void HeroMixBuyGem()
	{
		// The coroutine is stopped and started by name, because Unity's StopCoroutine(string) only
		// stops coroutines started with a string. This keeps at most one wait running.
		StopCoroutine("ShowShopTopInfo");
		if( CommonUI.Instance != null )
		{
			CommonUI.Instance.Hide();
		}
		if( ShopUI.Instance != null )
		{
			ShopUI.Instance.OnClickTopJewelButton();
			StartCoroutine( "ShowShopTopInfo" );
		}		
	}
	
	/// <summary>
	/// Does nothing if the shop is not active when started. Otherwise it polls every 0.1 s until
	/// ShopUI.IsUpdate is true, then turns on the shop's top info.
	/// </summary>
	IEnumerator ShowShopTopInfo()
	{
		if( ShopUI.Instance != null && ShopUI.Instance.gameObject.activeSelf )
		{
			while( !ShopUI.Instance.IsUpdate )
			{
				yield return new WaitForSeconds(0.1f);
			}
			ShopUI.Instance.ShopTopInfoOn();
		}		
	}	
	

	/// <summary>
	/// Calls SetupStage(3) on the UI directly without activating any stage object or changing
	/// _stageNum.
	/// </summary>
	public void MixSeleteToShopBack()
	{
		_mixSelectState = MixSelectType.kShopBack;
		_ui.SetupStage(3);
	}
}
