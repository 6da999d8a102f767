using UnityEngine;
using System;
using System.Collections.Generic;
#if !NO_USE_PHOTON
#endif

public class SomeoneUI : MonoBehaviour
{
	public static SomeoneUI Instance;

	public GameObject _uiObj;

	int _memoTopInfoNum;
	int _memoStateUI;

	

	[NonSerialized] public TopInfoUI.TopInfoUIState _beforeTopStat;

	bool _isUpdate;

	// 접속 플레이어 정보 받아 옴.
	public S2C_Someone_Hero _prSomeoneHero;
	public Camera _someoneCamera;
	public enum MemoState
	{
		kMainLobby = 0x0002,
		kTownLobbyUI = 0x0004,
		kTownLobbyMain = 0x0008,
        kHeroLobby = 0x0010,
		kHeroLobbyUI = 0x0020,
		kChat = 0x0040,
		kHeroBG = 0x0080,
		kSomeoneLobby = 0x0001 | kHeroBG,
		kDefault = kHeroBG | kMainLobby,
	}

	private Transform[] _ch_Position = new Transform[3];
	public GameObject[] _mainLobby_Obj = new GameObject[3];
	const int _ch_Position_Max = 3;

    bool _isEnable;
    public bool IsUpdate { get { return _isUpdate; } }
    public bool IsEnable { get { return _isEnable; } }

	MemoState _memoState = MemoState.kDefault;

	public UILabel _txtHeroInfo;
	public UILabel _txtRequestFriend;
	public UILabel _txtGoHome;

	string _userId;
	string _userName;

	public string UserId{get{return _userId;}}
	public string UserName{get{return _userName;}}

	bool _isFirstShow = true;

	public UIButton _btnRequestFriend;

	public GameObject _displayUI;
	public int _select_team_num = 0;
	public GameObject _ch_Position_Group;
	public Dictionary<string, GameObject> _mainLobby_Obj_Dic;

	public UISprite _main_heroIcon;
	public UILabel _label_nickName;
	public UILabel _label_account_level;

	public UISprite _expGage;
	public UILabel _label_exp;

	public bool _isGotoMail;
	
	Camera mainCam;
	private string saveSceneName;

	private Camera[] _memoCameras;
	private string _memoSceneName;

	public Camera Main_Cam { get { return mainCam; } }
	
	void Awake()
	{
		if(Instance != null) {
			Destroy(gameObject);
			return;
		}
		
		Instance = this;
		PacketManager.Instance.AddPacket(PacketType.Someone_Hero, Recv_S2C_Someone_Hero);
		this.Hide();
	}

	// Use this for initialization
	void Start ()
	{
		_uiObj.SetActive(true);
		_ch_Position_Group = GameObject.Find("CH_Position_Group");
		if(_ch_Position_Group == null)
		{
			_ch_Position_Group = GameObject.Find("CH_Position_Group");
			if(_ch_Position == null)
			{
				_ch_Position = new Transform[_ch_Position_Max];

				for(int i = 0; i < _ch_Position_Max; ++i)
				{
					_ch_Position[i] = _ch_Position_Group.transform.FindChild(string.Format("CH0{0}", i+1));
				}
			}
		}
	}

	private void Localization()
	{
		_txtHeroInfo.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Hero");
		_txtGoHome.text = InGameMessageTable.GetPropertyFromLanguage("Label_SomeoneUI_GoHome");
		_txtRequestFriend.text = InGameMessageTable.GetPropertyFromLanguage("_valueMessgeBoxRequestFriend");
	}

	public void Show()
	{
		if(_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}

		_ch_Position_Group = GameObject.Find("CH_Position_Group");
		_ch_Position = new Transform[_ch_Position_Max];
		if(_ch_Position_Group != null)
		{
			for(int i = 0; i < _ch_Position_Max; ++i)
			{
				_ch_Position[i] = _ch_Position_Group.transform.FindChild(string.Format("CH0{0}", i+1));
			}
		}
        
		destroyHeroObj();
		gameObject.SetActive(true);
        
		if(SomeoneHeroInfo.Instance != null) {
			SomeoneHeroInfo.Instance.Hide();
		}
    }

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void Send_C2S_Someone_Hero(string userId, string userName)
	{
		if(string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(userName))
			return;

		if(ClientSocket.Instance == null)
		{
			return;
		}

		if(ClientSocket.Instance._loginResult.userID == userId)
		{
			return;
		}

		Show();
		ui_Enabled(false);
		OnUpdateStart();
		_userId = userId;
		_userName = userName;
        
        if (PacketManager.Instance != null && ClientSocket.Instance != null)
        {
            CPacket packet = new CPacket();
            C2S_Someone_Hero data = new C2S_Someone_Hero();
            data.user_id = userId;
            packet.AddBsonPacket<C2S_Someone_Hero>(data, PacketType.Someone_Hero);
            ClientSocket.Instance.SendPacketWaitRequest(packet);
        }
	}

	void Recv_S2C_Someone_Hero(CPacket packet)
	{
        if (packet != null)
        {
			ui_Enabled(true);

			_prSomeoneHero = null;
			

			_prSomeoneHero = packet.GetBsonPacket<S2C_Someone_Hero>();
			OnUpdateFinish();

			if(_prSomeoneHero != null)
			{
				if(_prSomeoneHero.result == 99 && _prSomeoneHero.heros.Length <= 0) {
					return;
				}

				if(_btnRequestFriend != null)
				{
					if(0 < _prSomeoneHero.friend_request_possible)
						_btnRequestFriend.gameObject.SetActive(false);
					else
						_btnRequestFriend.gameObject.SetActive(true);
				}

				if(_prSomeoneHero.leader_table_id > 0)
				{
					HeroTableData leaderProperty = Table<HeroTableData>.GetProperty(_prSomeoneHero.leader_table_id);

					if(leaderProperty != null)
					{
						_main_heroIcon.spriteName = leaderProperty.IconID;
					}
					else
					{
						_main_heroIcon.spriteName = "E01_01";
					}
				}
				else
				{
					_main_heroIcon.spriteName = "E01_01";
				}

				_label_account_level.text = _prSomeoneHero.account_level.ToString();
				_label_nickName.text = UserName;

				StatusMemorise();

				_select_team_num = 0;
			}
		}
	}

	public void DisableRequestFriend()
	{
		if(this.gameObject.activeSelf == true)
		{
			if(_btnRequestFriend != null)
			{
				if(_btnRequestFriend.gameObject.activeSelf == true)
				{
					_btnRequestFriend.gameObject.SetActive(false);
				}
			}
		}
	}

	void OnUpdateStart()
	{
		_isUpdate = false;
	}

	void OnUpdateFinish()
	{
		_isUpdate = true;
	}

	public SomeoneInfo GetProperty(int uid)
	{
		SomeoneInfo information = null;
		
		if(0 < uid && _prSomeoneHero != null && _prSomeoneHero.heros != null)
		{
			information = Array.Find(_prSomeoneHero.heros, data=>data.uid == uid);
		}

		return information;
	}

	public void StatusMemorise()
	{
		_memoCameras = null;
		_memoTopInfoNum = -1;
		_memoStateUI = 0;
		_isEnable = true;

		_memoCameras = Camera.allCameras;
		_memoSceneName = LoadingUI.Instance._loadSceneName;

		StatusLoadScene();
	}

	public void StatusLoadScene()
	{
		MainLobbyUI.Instance.Hide();

		UICamera _cam = null;

		for(var i = 0; i < _memoCameras.Length; i++)
		{
			if(_memoCameras[i].name == "SomeoneCamera")
			{
				_memoCameras[i].enabled = true;
				
				_cam = _memoCameras[i].GetComponent<UICamera>();
				
				if(_cam != null)
				{
					_cam.enabled = true;
				}
			}

			if (_memoCameras[i] != null)
			{
				if (_memoCameras[i].name.Equals("UI Camera3")) // 배틀 끝났을 때 UICamera 3은 비활성화
					continue;
				
				if (_memoCameras[i].tag.Equals("MainCamera"))
					continue;
				
				_memoCameras[i].enabled = false;

				_cam = _memoCameras[i].GetComponent<UICamera>();
				
				if(_cam != null)
				{
					_cam.enabled = false;
				}
			}
		}

		_beforeTopStat = TopInfoUI.Instance._state;
		LoadingUI.Instance.LoadSecene("main_lobby_01", LoadingUI.LoadingUIState.kSomeoneHeroBG);
	}

	public void StatusShowHeros()
	{
		// CH_Position 그륩 새로 찾아야 한다.
		_ch_Position_Group = GameObject.Find("CH_Position_Group");
		_ch_Position = new Transform[_ch_Position_Max];

		for(int i = 0; i < _ch_Position_Max; ++i)
		{
			_ch_Position[i] = _ch_Position_Group.transform.FindChild(string.Format("CH0{0}", i+1));
		}

		destroyHeroObj();
		setTeamHeroObject();

		// 메인 카메라 여러 개 인식되는 문제에 대한 어쩔 수 없는 예외처리 코드
		if(mainCam == null)
		{
			mainCam = Camera.main;
			
			if(mainCam == null)
			{
				if(MainLobbyUI.Instance != null)
				{
					mainCam = MainLobbyUI.Instance.LobbyMainCamera;
				}
				
				if(mainCam == null)
				{
					Camera[] allCameras = Camera.allCameras;
					for(int i = 0; i < allCameras.Length; i++)
					{
						if(allCameras[i].tag.Equals("MainCamera"))
						{
							mainCam = allCameras[i];
							break;
						}
					}
				}
			}
		}
		
		// 메인 카메라 여러 개 인식되는 문제에 대한 어쩔 수 없는 예외처리 코드
		if(mainCam != null)
		{
			mainCam.enabled = true;
			
			if(mainCam.animation != null)
			{
				mainCam.animation.Play();
			}
		}

		if(MainLobbyUI.Instance != null)
		{
			if(MainLobbyUI.Instance.LobbyMainCamera != null)
			{
				MainLobbyUI.Instance.LobbyMainCamera.enabled = true;
			}
		}


		if(_someoneCamera	!= null)
		{
			_someoneCamera.enabled = true;
			_someoneCamera.GetComponent<UICamera>().enabled = true;
		}
		_someoneCamera.gameObject.SetActive(true);

		TopInfoUI.Instance.transform.localPosition = this.gameObject.transform.localPosition;
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kSomeoneUI);
	}

	public void StatusRecoveryScene()
	{
		_someoneCamera.gameObject.SetActive(false);

		destroyHeroObj();
		
		
		// 이전 카메라 복구
		UICamera _cam = null;
		for(var i = 0; i < _memoCameras.Length; i++)
		{
			if (_memoCameras[i] != null)
			{
				_memoCameras[i].enabled = true;
				
				_cam = _memoCameras[i].GetComponent<UICamera>();
				
				if(_cam != null)
				{
					_cam.enabled = true;
				}
			}
		}
		
		if(_memoSceneName == "main_lobby_01")
		{
			TopInfoUI.Instance._ppGameObject.SetActive(true);
			TopInfoUI.Instance._goldGameObject.SetActive(true);
			TopInfoUI.Instance._gemGameObject.SetActive(true);
            TopInfoUI.Instance._friendshipGameObject.SetActive(true);
            TopInfoUI.Instance._button_BackButton.gameObject.SetActive(true);
            TopInfoUI.Instance._label_TopInfoTitle.gameObject.SetActive(true);
            
			LoadingUI.Instance.LoadSecene(_memoSceneName, LoadingUI.LoadingUIState.kSomeoneToLobby);
		} else if(_memoSceneName == "castle_lobby")
		{
			TopInfoUI.Instance._ppGameObject.SetActive(true);
			TopInfoUI.Instance._goldGameObject.SetActive(true);
			TopInfoUI.Instance._gemGameObject.SetActive(true);
			TopInfoUI.Instance._friendshipGameObject.SetActive(true);
            
			LoadingUI.Instance.LoadSecene(_memoSceneName, LoadingUI.LoadingUIState.kSomeoneToCastle);
		}
	}

	public void StatusRecoveryMemorise()
	{
		if(_memoCameras != null)
		{
			UICamera _cam = null;
			for(var i = 0; i < _memoCameras.Length; i++)
			{
				if (_memoCameras[i] != null)
				{
					_memoCameras[i].enabled = true;
					
					_cam = _memoCameras[i].GetComponent<UICamera>();
					
					if(_cam != null)
					{
						_cam.enabled = true;
					}
				}
			}
		}
		
		_isEnable = false;
		this.Hide();
	}


	public void setTeamHeroObject()
	{
		if(_mainLobby_Obj_Dic == null) {
			_mainLobby_Obj_Dic = new Dictionary<string, GameObject>();
		}

		if(_mainLobby_Obj == null) {
			_mainLobby_Obj = new GameObject[_ch_Position_Max];
		}

		for(var i = 0; i < _mainLobby_Obj.Length; ++i)
		{
			if(_mainLobby_Obj[i] != null)
			{
				_mainLobby_Obj[i].SetActive(false);
			}
		}

		int[] _partys = _prSomeoneHero.party[_select_team_num];
		for(var i = 0; i < _prSomeoneHero.heros.Length; i++)
		{
			for(var j = 0; j < _partys.Length; j++)
			{
				if(_prSomeoneHero.heros[i].uid == _partys[j])
				{
					SetHeroObj(_prSomeoneHero.heros[i], j);
				}
			}
		}
	}

	void destroyHeroObj()
	{
		for(var i = 0; i < _ch_Position.Length; i++)
		{
			if(_ch_Position[i] != null)
			{
				if(_ch_Position[i].childCount > 0)
				{
					for(var j = 0; j < _ch_Position[i].childCount; j++)
					{
						if(_ch_Position[i].GetChild(j).gameObject != null)
						{
							Destroy(_ch_Position[i].GetChild(j).gameObject);
						}
					}
				}
			}
		}

		_mainLobby_Obj_Dic = new Dictionary<string, GameObject>();
		_mainLobby_Obj = new GameObject[_ch_Position_Max];
	}

	void SetHeroObj(SomeoneInfo _info, int idx)
	{
		HeroTableData heroData = Table<HeroTableData>.GetProperty(_info.hero_table_id);

		string _objFileName = heroData.DataCode;

		if(string.IsNullOrEmpty(_objFileName))
		{
			return;
		}

		if(!_mainLobby_Obj_Dic.ContainsKey(_objFileName) || _mainLobby_Obj_Dic[_objFileName] == null)
		{
			string prefabPath = ResourceManager.CharacterPath() + _objFileName;

			// 영웅의 현재 의상 데이터 조회
			CostumeTableData costumeData = UserInfo.Instance.GetEquipCostume(_info.costume_table_id);
			if (costumeData != null)
			{
				prefabPath = ResourceManager.CharacterPath() + costumeData.CostumePrefab;
				_objFileName = costumeData.CostumePrefab;
			}
			
			GameObject _obj = ResourceManager.Instance.RetrieveObject<GameObject>(prefabPath);

			if(_obj != null)
			{
				_obj = (GameObject) UnityEngine.Object.Instantiate(_obj);
				_obj.transform.parent = _ch_Position[idx];
				
				_obj.transform.localPosition = Vector3.zero;
		        _obj.transform.localScale = Vector3.one;
		        _obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
		        _obj.name = _obj.name.Replace("(Clone)", string.Empty);
		        
		        // 등장식 + 공격모션등을 위해
		        UICharacter _uiCharacter = _obj.AddComponent<UICharacter>();
		        _uiCharacter._showShadow = false;
		        _uiCharacter._enableNavmesh = false;
				
				_obj.SetActive(true);
				_uiCharacter.SetParticleScale(252f);
			}
            
            if(_mainLobby_Obj_Dic.ContainsKey(_objFileName)) {
				_mainLobby_Obj_Dic[_objFileName] = _obj;
			} else {
				_mainLobby_Obj_Dic.Add(_objFileName, _obj);
			}
			
			_mainLobby_Obj[idx] = _obj;
		}
		else
		{
			GameObject _obj = _mainLobby_Obj_Dic[_objFileName];
			_obj.transform.parent = _ch_Position[idx];
				_obj.transform.transform.localPosition = Vector3.zero;
			
			_obj.SetActive(true);
			
			_mainLobby_Obj[idx] = _obj;
		}
	}

	public void OnClickHeroButton()
	{
		SomeoneHeroInfo.Instance.Show();
	}

	public void ui_Enabled(bool isEnable)
	{
		_displayUI.SetActive(isEnable);

		for(var i = 0; i < _ch_Position.Length; i++)
		{
			if(_ch_Position[i] != null)
			{
				_ch_Position[i].gameObject.SetActive(isEnable);
			}
		}
	}
	
	public void gotoMailUI()
	{
		
		// 이전 카메라 복구
		if(_memoCameras != null)
		{
			UICamera _cam = null;
			for(var i = 0; i < _memoCameras.Length; i++)
			{
				if (_memoCameras[i] != null)
				{
					_memoCameras[i].enabled = true;
					
					_cam = _memoCameras[i].GetComponent<UICamera>();
					
					if(_cam != null)
					{
						_cam.enabled = true;
					}
				}
			}
		}
		
		if(FriendUI.Instance != null && FriendUI.Instance.gameObject.activeSelf)
		{
			FriendUI.Instance.gameObject.SetActive(false);
		}
		
		TopInfoUI.Instance.transform.localPosition = Vector3.zero;
		
		_isGotoMail = true;
		
		this.Hide();
	}
	
	public void returnSomeOneUI()
	{		
		_isGotoMail = false;
		
		if(FriendUI.Instance != null && FriendUI.Instance.gameObject.activeSelf == false)
		{
			FriendUI.Instance.gameObject.SetActive(true);
		}
		
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kSomeoneUI);
		
		TopInfoUI.Instance.transform.localPosition = this.gameObject.transform.localPosition;
		
		// 이전 카메라 복구
		UICamera _cam = null;
		for(var i = 0; i < _memoCameras.Length; i++)
		{
			if (_memoCameras[i] != null)
			{
				if(_memoCameras[i].name == "SomeoneCamera")
				{
					_memoCameras[i].enabled = true;
					
					_cam = _memoCameras[i].GetComponent<UICamera>();
					
					if(_cam != null)
					{
						_cam.enabled = true;
					}
				}
				else if (_memoCameras[i] != null)
				{
					if (_memoCameras[i].name.Equals("UI Camera3")) // 배틀 끝났을 때 UICamera 3은 비활성화
						continue;
					
					if (_memoCameras[i].tag.Equals("MainCamera"))
						continue;
					
					_memoCameras[i].enabled = false;
					
					_cam = _memoCameras[i].GetComponent<UICamera>();
					
					if(_cam != null)
					{
						_cam.enabled = false;
					}
				}
			}
		}
		
		if(MainLobbyUI.Instance != null)
		{
			if(MainLobbyUI.Instance.LobbyMainCamera != null)
			{
				MainLobbyUI.Instance.LobbyMainCamera.enabled = true;
			}
		}
		
		this.gameObject.SetActive(true);
		
		if(SomeoneHeroInfo.Instance != null) {
			SomeoneHeroInfo.Instance.Hide();
		}
		
		setTeamHeroObject();
	}

	public void OnClickRequestFriend()
	{
		if(MessageBoxUI.Instance != null)
			MessageBoxUI.Instance.PushMessageBoxForRequestFriend(true, Instance.UserId, Instance.UserName);
	}

	public void OnGoHomeClick()
	{
		destroyHeroObj();
		TopInfoUI.Instance.OnBackButtonClick();
	}
}
