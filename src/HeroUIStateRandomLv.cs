/*
 * Singleton screen state for random hero level. On show, it reads the active hero from HeroInven,
 * places that hero's model and opens stage 0. Hiding removes the model and closes every stage.
 * Send_C2S_Hero_RandomLv clears _isUpdate, registers the reply handler once and sends the hero
 * uid.
 */
using UnityEngine;

public class HeroUIStateRandomLv : HeroUIStateBase
{
	public static HeroUIStateRandomLv Instance;
	public HeroUIManager _manager;
	public HeroUIRandomLv _ui;
	
	public HeroInfo _activeHero;
	public GameObject[] _stages;
	GameObject _heros;
	
	/// <summary>
	/// Index of the active stage, or -1 when none is active.
	/// </summary>
	short _stageNum;	
	bool _isUpdate;	
	public bool isUpdate { get { return _isUpdate; } }
	
	S2C_Hero_RandomLv _packetResult;
	public S2C_Hero_RandomLv packetResult { get { return _packetResult; } }
	
	void Awake () 
    {
		// Uses UnityEngine.Object's bool conversion, which is false for a destroyed instance, so a
		// destroyed singleton is replaced.
		if( Instance)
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
		base.Start();
	}
	
	public override void Show()
	{
		if( _manager != null && _ui != null  && this.IsActive() == false && _ui.gameObject.activeSelf == false)  
		{
			base.Show();
			_ui.gameObject.SetActive(true);
			StageUpdate();
			
			SwitchStage(0);
		}
	}
	public override void Hide()
	{
		if( _manager != null && _ui != null && IsActive() && this._ui.gameObject.activeSelf)
		{
			base.Hide();
			HeroUIModelManager.Instance.Hide( );
			CloseStage();	
			this._ui.gameObject.SetActive(false);
			NGUITools.SetActive(this._ui.gameObject, false);
		}
	}
	
	/// <summary>
	/// Resets the model reference and stage index before rebuilding the model from the current
	/// active hero. With no active hero, no model is shown.
	/// </summary>
	void StageUpdate()
	{
		_heros = null;
		
		_activeHero = HeroInven.Instance.ActiveHero;			
		
		_stageNum = -1;
		
		if( _activeHero != null)
		{
			CreateModel(_activeHero.tableData);	
			
		}
		else
		{
		}
	}
	
	void CreateModel(HeroTableData heroTableData)
	{
		if( heroTableData != null)
		{
			HeroUIModelManager.Instance.Show( HeroUIConst.ModelType.Hero );
			_heros = HeroUIModelManager.Instance.GetHeros( HeroUIConst.ModelType.Hero, heroTableData );			
			if( _heros != null)
			{
				// Positions the parent of the returned model, turned 160 degrees on Y.
				_heros.transform.parent.localPosition = new Vector3(-370f, -228f, 0f);
				_heros.transform.parent.localScale = new Vector3(200f, 200f, 200f);
				_heros.transform.parent.localRotation = Quaternion.Euler(0f, 160f, 0f);
			}
			else
			{
			}
		}
	}
	
	/// <summary>
	/// Unlike the mix screen, the target stage is activated and set up on every call, even when it
	/// is already active.
	/// </summary>
	public void SwitchStage(short stageNum)
	{
		if( stageNum < _stages.Length)
		{
			for( short _stageIdx = 0; _stageIdx < _stages.Length; ++_stageIdx )
			{
				if( _stageIdx == stageNum)
				{
					_stages[_stageIdx].SetActive(true);
					_stageNum = _stageIdx;
					_ui.SetupStage(_stageIdx);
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
	
	public void Send_C2S_Hero_RandomLv( int baseHero )
	{
		OnUpdate();
		if( !PacketManager.Instance._packetEvent.ContainsKey(PacketType.Hero_RandomLv))
		{
			// The handler is added only when PacketManager has none for Hero_RandomLv yet.
			PacketManager.Instance.AddPacket(PacketType.Hero_RandomLv, new EventHandler(Recv_S2C_Hero_randomLv));
		}		
	
		CPacket packet = new CPacket();
		C2S_Hero_RandomLv cmd = new C2S_Hero_RandomLv();
		cmd.uid = baseHero;		
		packet.AddBsonPacket(cmd, PacketType.Hero_RandomLv);
		ClientSocket.Instance.SendPacketWaitRequest(packet);		
	}
	
	public void Recv_S2C_Hero_randomLv (CPacket packet)
	{
	}
	
	void OnUpdate()
	{
		_isUpdate = false;
	}
	
}
