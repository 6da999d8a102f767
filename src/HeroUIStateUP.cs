/*
 * Drives the hero enchant screen. Show opens the UI, the shared hero list and the top bar, then
 * opens stage 0. Stages are child objects, and at most one is switched on at a time.
 * Send_C2S_Hero_Enchant registers the reply handler once and sends the base and material uids. The
 * reply is stored for packetResult.
 */
using UnityEngine;

public class HeroUIStateUP : HeroUIStateBase
{
	public static HeroUIStateUP Instance = null;
	public HeroUIManager		_manager;
	public HeroUIUP				_ui;
	public HeroUIShare			_share;
	public GameObject	_infoBar;
	private short	_stageNum;
	public GameObject [] _stages;
	/// <summary>
	/// Holds the base uid at index 0 and the material uid at index 1 from the last send.
	/// </summary>
	int[]	_uidHeroCards =new int[2];

	S2C_Hero_Enchant _packetResult;
	
	public	S2C_Hero_Enchant	packetResult { get { return _packetResult; } }

	void Awake()
	{
		if(Instance)
		{
			Destroy(gameObject);
			return ;
		}
		Instance = this;
	}
		
	void Start()
	{
	}

	public override void Show()
	{
		if(_manager != null && _ui != null && _share != null)
		{
			base.Show();
			_ui.gameObject.SetActive(true);
			HeroUIShareList.Instance.Show();
			HeroUIShare.Instance.Setup();

            if(TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kHeroUIUp)
            {
                TopInfoUI.Instance.Show();
            }
            else
            {
                TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIUp);
            }

			SwitchStage(0);
		}
	}

	public override void Hide()
	{
		if(_manager != null && _ui.gameObject.activeSelf )
		{
			base.Hide();

			CloseStage();
            
            TopInfoUI.Instance.Hide();

			HeroUIShareList.Instance.Hide();
			_ui.gameObject.SetActive(false);
		}
	}

	//--------------------------------------------
	//---------------stage
	//--------------------------------------------
	
	void StageUpdate ()
	{
		_stageNum = -1;
	}

	public void SwitchStage( short stageNum )
	{
		// Stage numbers outside 0 to _stages.Length - 1 are ignored and change nothing.
		if(stageNum > -1 && stageNum < _stages.Length)
		{
			// Resets _stageNum to -1 first. If the requested stage was already on, _stageNum stays
			// -1 and SetupStage is not sent.
			StageUpdate ();
			for (short i = 0; i < _stages.Length; i++)
			{
				if (i  == stageNum)
				{
					if (!_stages[i].activeSelf)
					{
						_stages[i].SetActive (true);
						_stageNum = i;
							// Example: SwitchStage(1) with three stages turns stage 1 on and 0 and
							// 2 off, sets _stageNum to 1 and sends SetupStage(1) to _ui.
							_ui.SendMessage ("SetupStage", _stageNum);

					}
				}
				else
				{
					if (_stages[i].activeSelf)
					{
						_stages[i].SetActive (false);
					}
				}
			}
		}
	}
	
	public void CloseStage()
	{
		if(_manager != null)
		{
			if(_ui.gameObject.activeSelf)
			{
				for (short i = 0; i < _stages.Length; i++)
				{
					if (_stages[i].activeSelf)
					{
						_stages[i].SetActive (false);
					}
				}
				
				_stageNum = -1;
			}
		}
	}

	public short GetStage()
	{
		return _stageNum;
	}

	//--------------------------------------------
	//---------------packet
	//--------------------------------------------
	
	public void Send_C2S_Hero_Enchant(int baseHero, int materialHero)
	{
		// Both heroes must be in the inventory's InfoLists; otherwise no packet is sent and the
		// stored uids stay unchanged.
		if(HeroInven.Instance.InfoLists.ContainsKey(baseHero) && HeroInven.Instance.InfoLists.ContainsKey(materialHero))
		{
			_uidHeroCards[0] = baseHero;
			_uidHeroCards[1] = materialHero;

			// The handler is added only when none is registered for this packet type, so repeated
			// sends do not stack handlers.
			if(PacketManager.Instance._packetEvent.ContainsKey(PacketType.Hero_Enchant) == false)
				PacketManager.Instance.AddPacket(PacketType.Hero_Enchant, new EventHandler(Recv_S2C_Hero_Enchant));

			CPacket packet = new CPacket();
			C2S_Hero_Enchant data = new C2S_Hero_Enchant();
			data.base_uid = baseHero;
			data.material_uids = new int[] { materialHero };
			packet.AddBsonPacket(data, PacketType.Hero_Enchant);
			
			ClientSocket.Instance.SendPacketWaitRequest(packet);
		}
	}
	
	public void Recv_S2C_Hero_Enchant(CPacket packet)
	{
		// A null packet leaves the previous result in place.
		if(packet != null)
		{
			_packetResult = packet.GetBsonPacket<S2C_Hero_Enchant>();
		}
	}
}
