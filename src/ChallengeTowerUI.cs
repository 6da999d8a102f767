/*
 * Drives a scrolling tower of challenge floors: Show picks the floor to start on from the saved
 * return floor or the player's progress, loads that mode group's level list, builds six reusable
 * slot rows plus a top and bottom frame, and springs the draggable camera to that floor. Each
 * frame, Update compares the camera height with the height last recorded by SlotRefresh;
 * SlotRefresh moves the six rows to follow the camera, and small drags snap back to the nearest
 * floor. Start must run before any packets arrive because it registers the start and secret-key
 * reply handlers that finish Send_ChallengeStart and Send_C2S_Challenge_SecretKey.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class ChallengeTowerUI : MonoBehaviour {
	
	public static ChallengeTowerUI Instance;

	public GameObject _uiObj;							// 최상위 루트

	public UIDraggableCamera _draggableCamera;			// UIDraggableCamera

	private Transform _draggableCameraTrnas; 

	public GameObject _viewSlotObj;						// 여기에 슬롯을 만들어 준다. (겨우 6개)
	public GameObject _slotObj;							// 슬롯
	public GameObject _towerTopObj;						// 탑 상단 탑
	public GameObject _towerBottomObj;					// 탑 하단 테두리

	private bool _isFirst = true;

	public ChallengeModeInfo c_info { get; set; }					
	
	public ChallengeLevelData _data {get;set;}
	
	public int _challengeFloor;

	public bool _secretOpen;
	
	/// <summary>
	/// A second instance destroys itself and the first stays the singleton; the first finds the
	/// camera named "UI Camera1" for stretching, caches the drag camera's transform and starts
	/// hidden until Show activates it.
	/// </summary>
	void Awake()
	{
		if (Instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			Instance = this;
			Camera[] cams = Camera.allCameras;
			if (cams != null)
			{
				for (int cnt = 0; cnt < cams.Length; ++cnt)
				{
					if (cams[cnt].name.Equals("UI Camera1"))
					{
						GetComponent<UIStretch>().uiCamera = cams[cnt];
						break;
					}
				}
			}

			_draggableCameraTrnas = _draggableCamera.transform;
			
			gameObject.SetActive(false);
		}


	}

	/// <summary>
	/// Runs on the first frame after Show first activates the object, so the reply handlers are
	/// registered only from then on.
	/// </summary>
	void Start()
	{
        _uiObj.SetActive ( true );

		PacketManager.Instance.AddPacket ( PacketType.Challenge_Start, new EventHandler ( Recv_ChallengeStart ) );
		PacketManager.Instance.AddPacket ( PacketType.Challenge_SecretKey, new EventHandler ( Recv_S2C_Challenge_SecretKey ) );
	}

	private void Localization() {
		
	}

	/// <summary>
	/// Floor list for the current mode group; index n-1 holds floor n, and its Count is also the
	/// tower height in maxSlotCount.
	/// </summary>
	List<ChallengeLevelData> allChallengeData = new List<ChallengeLevelData>();
	/// <summary>
	/// Order matters here: all old slot objects are destroyed and set to null first, so the six
	/// rows, top and bottom are always rebuilt for the new mode's floor count.
	/// </summary>
	public void Show(ChallengeModeInfo c_info)
	{
		if (_isFirst)
		{
			_isFirst = false;

			UIStretch uiStreth = GetComponent<UIStretch>();

			if(uiStreth != null && MainLobbyUI.Instance._uiCameara1 != null)
			{
				uiStreth.uiCamera = MainLobbyUI.Instance._uiCameara1;
				uiStreth.enabled = true;
			}

			Localization();
		}


		beforeCameraPos = Vector3.zero;
		nowViewFloor = 0;
		
		if(viewSlotObjList != null)
		{
			for(int i=0;i<viewSlotObjList.Count;i++)
			{
				Destroy (viewSlotObjList[i].gameObject);	
			}
			viewSlotObjList = null;
		}
		
		if(bottomSlotObj != null)
		{
			Destroy(bottomSlotObj.gameObject);
			bottomSlotObj = null;
		}
		if(topSlotObj != null)
		{
			Destroy(topSlotObj.gameObject);	
			topSlotObj = null;
		}

		gameObject.SetActive(true);

		this.c_info = c_info;

		// returnFloor above zero means the UI is coming back to a known floor, so the secret-open
		// flag is only reread from c_info when returnFloor is zero or negative.
		if(returnFloor <= 0)
		{
			_secretOpen = c_info.secret_open[c_info.select_difficuty-1];
		}


		// A positive returnFloor is used as the floor; a negative one forces floor 0 (all clear);
		// either way it is consumed by resetting to 0.
		if(returnFloor != 0)
		{
			if(returnFloor < 0)
			{
				_challengeFloor = 0;
			}
			else
			{
				_challengeFloor = returnFloor;
			}
			returnFloor = 0;
		}
		else
		{
			// A saved progress value of 0 means every floor is cleared; otherwise it is a table ID
			// that is mapped to its floor number.
			if(c_info.myfloor[c_info.select_difficuty-1] == 0)
				_challengeFloor = 0;
			else
			_challengeFloor = Table<ChallengeLevelData>.GetProperty(c_info.myfloor[c_info.select_difficuty-1]).ChallengeLevel;
		}
		
		// Floor 0 marks the mode as fully cleared, which shows the per-difficulty clear message
		// and, further down, parks the view on the top floor.
		if(_challengeFloor != 0)
		{
			_isAllclear = false;
		}
		else
		{
			_isAllclear = true;
			
			// CT 도전 모든층 모드 올 클리어
			string modeName = string.Empty ;
			
			if(c_info.select_difficuty == 1)
			{
				modeName = string.Format(InGameMessageTable.GetPropertyFromLanguage("Text_NormalModeClear"),Table<ChallengeModeData>.GetProperty(c_info.challenge_mode_tid).Name);
			}
			else if(c_info.select_difficuty == 2)
			{
				modeName = string.Format(InGameMessageTable.GetPropertyFromLanguage("Text_HardModeClear"),Table<ChallengeModeData>.GetProperty(c_info.challenge_mode_tid).Name);
			}
			else if(c_info.select_difficuty == 3)
			{
				modeName = string.Format(InGameMessageTable.GetPropertyFromLanguage("Text_HellModeClear"),Table<ChallengeModeData>.GetProperty(c_info.challenge_mode_tid).Name);
			}
			
			MessageBoxUI.Instance.PushMessageBox(string.Format("{0}\n{1}",modeName,InGameMessageTable.GetPropertyFromLanguage("Text_TodayCannotPlay")));
		}


		if(challSlotList == null)
		{
			challSlotList = new List<ChallengeSlot>();
		}

		// The list without the secret tower is tried first; the full list is used when the floor
		// lies past its end or the mode is fully cleared.
		allChallengeData = ChallengeLevelTable.GetModeGroupListWithoutSecretTower(c_info._groupID);
		if(allChallengeData.Count < _challengeFloor || _challengeFloor == 0)
		{
			allChallengeData = ChallengeLevelTable.GetModeGroupList (c_info._groupID);
		}
		
		// Example: all clear with 30 floors gives _challengeFloor 30 and _data =
		// allChallengeData[29].
		if(_challengeFloor == 0)
		{
			_challengeFloor = allChallengeData.Count;
		}
		_data = allChallengeData [_challengeFloor - 1];
		maxSlotCount = allChallengeData.Count;

		if(viewSlotObjList == null)
		{
			viewSlotObjList = new List<ChallengeSlot>();
			// Only six rows exist however tall the tower is; SlotRefresh reuses them for whichever
			// floors are on screen.
			for(int i=0;i<6;i++)
			{
				GameObject obj = NGUITools.AddChild ( _viewSlotObj , _slotObj );			
				viewSlotObjList.Add ( obj.GetComponent<ChallengeSlot>() );
			}
		}


		if(bottomSlotObj == null)
		{
			bottomSlotObj = NGUITools.AddChild ( _viewSlotObj , _towerBottomObj );			
			bottomSlotObj.transform.localPosition = new Vector3 (-175f,0,0);
		}
		
		if(topSlotObj == null)
		{
			topSlotObj = NGUITools.AddChild ( _viewSlotObj , _towerTopObj );			
			// The top frame sits above the last floor: with 30 floors its y is 212*29 + 416 + 260
			// = 6824.
			topSlotObj.transform.localPosition = Vector3.up * (slotHeight*(maxSlotCount-1) + slotTopHeight + slotBottomHeight);
			topSlotObj.transform.localPosition = new Vector3 (-175f,topSlotObj.transform.localPosition.y ,0);
		}

		_label_gotoNowFloorBtn.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("ChallengeTowerFloor"),_challengeFloor);
		
		// isSlotRefresh is set here, so Update keeps calling SlotRefresh every frame while the
		// camera springs toward this floor.
		GotoNowChallengeFloor ();
		SlotRefresh ();	
	}



	public UILabel _label_gotoNowFloorBtn;
	/// <summary>
	/// Positive values reopen the UI on that floor; negative values force the all-clear state; zero
	/// uses saved progress.
	/// </summary>
	public int returnFloor;
	private bool _isAllclear;


	/// <summary>
	/// Layout constants in local units: floor n is centred at camera y = 260 + 212*(n-1), for
	/// example floor 6 at 1320.
	/// </summary>
	private float slotTopHeight = 416f;
	private float slotBottomHeight = 260f;
	private float slotHeight = 212f;


	List<ChallengeSlot> challSlotList;

	public List<ChallengeSlot> ViewSlotList
	{
		get {
			return viewSlotObjList;
		}
	}
	
	private GameObject topSlotObj;
	private GameObject bottomSlotObj;

	private Vector3 beforeCameraPos = Vector3.zero;

	private int nowSlotNum;
	private int maxSlotCount;

	/// <summary>
	/// True while the camera is being sprung to _challengeFloor; SlotRefresh clears it once curSlot
	/// reaches that floor.
	/// </summary>
	private bool isSlotRefresh = true;
	
	/// <summary>
	/// beforeCameraPos changes only inside SlotRefresh, so a drag of more than 50 units from it
	/// re-lays the rows, while a drag of 21 to 50 units springs the camera back to curSlot.
	/// </summary>
	void Update()
	{
		if(beforeCameraPos.y > _draggableCameraTrnas.localPosition.y + 50 || 
		   beforeCameraPos.y < _draggableCameraTrnas.localPosition.y - 50  || 
		   isSlotRefresh )
		{
			SlotRefresh();
		}
		else if(beforeCameraPos.y > _draggableCameraTrnas.localPosition.y + 20 || beforeCameraPos.y < _draggableCameraTrnas.localPosition.y - 20)
		{
			GotoNextChallengeFloor(curSlot);
		}
	}


	private bool _isAutoSkill = false;

	public bool IsALLClear {
		get {
			return _isAllclear;
		}
	}

	public bool IsAutoSkill {
		get {
			return _isAutoSkill;
		}
		set {
			_isAutoSkill = value;
		}
	}
	
	private int[] selectPotions_tableID;
	private int[] selectPotions;

	public int[] SelectPotionsTID {
		get {
			return selectPotions_tableID;
		}
	}

	public int[] SelectPotions {
		get {
			return selectPotions;
		}
	}


	private List<ChallengeSlot> viewSlotObjList;
	private int nowViewFloor;

	public int curSlot = 0;
	/// <summary>
	/// Last curSlot that was acted on, so the slot click and snap in SlotRefresh fire only once per
	/// floor change.
	/// </summary>
	private int temp_curSlot = 0;

	private void SlotRefresh()
	{
		if(viewSlotObjList == null)
			return;
		
		beforeCameraPos = _draggableCameraTrnas.localPosition;
		float slot_down_to_pos = beforeCameraPos.y;
		// Lowest visible floor: at camera y 1320, (1320-260)/212 = 5 truncated, minus 1 gives 4,
		// so rows show floors 4 to 9.
		int adjust_slot = (int)((slot_down_to_pos-slotBottomHeight)/slotHeight)-1;
		
		if(adjust_slot <= 0)
		{
			adjust_slot = 1;
		}
		// This clamp is applied after the lower one and keeps the six rows inside the tower; with
		// fewer than six floors it can leave adjust_slot at zero or below, and then the loop skips
		// every row.
		if(adjust_slot >= maxSlotCount-5)
		{
			adjust_slot = maxSlotCount-5;
		}

		if(adjust_slot != nowViewFloor)
		{
			nowViewFloor = adjust_slot;
			for(int i=0;i<viewSlotObjList.Count;i++)
			{
				if(adjust_slot <= 0)
					continue;
				if(adjust_slot > maxSlotCount)
					continue;


				{
					// Each row gets the next floor in turn and is placed at that floor's height;
					// the row that holds curSlot is clicked so it is still selected after the rows
					// are reassigned.
					viewSlotObjList[i].Init ( allChallengeData[adjust_slot-1] );
					if(c_info != null)
					{
						if(viewSlotObjList[i].Data != null)
						{
							if(viewSlotObjList[i]._slot_floor == curSlot)
							{
								viewSlotObjList[i].OnClickedMainSlot();
							}
						}
					}
				}
				viewSlotObjList[i].transform.localPosition = Vector3.up*(slotBottomHeight+slotHeight*(adjust_slot-1));
				adjust_slot = adjust_slot+1;
			}
		
		}
		// The +10 tolerates a camera resting just below a floor's height: y 1320 gives (1070/212)
		// = 5, plus 1, so floor 6, clamped to 1..maxSlotCount.
		curSlot = (int)((slot_down_to_pos-slotBottomHeight + 10)/slotHeight) + 1;

		if(curSlot <= 0)
		{
			curSlot = 1;
		}
		if(curSlot > maxSlotCount)
		{
			curSlot = maxSlotCount;
		}

		if(curSlot != temp_curSlot)
		{
			temp_curSlot = curSlot;

		
			for(int i = 0; i<viewSlotObjList.Count;i ++)
			{
				if(c_info != null)
				{
					if(viewSlotObjList[i].Data != null)
					{
						if(viewSlotObjList[i]._slot_floor == curSlot)
						{
							viewSlotObjList[i].OnClickedMainSlot();
							break;
						}
					}
				}

			}

			// During a user drag a new floor triggers a spring to it; during the spring started by
			// GotoNowChallengeFloor no extra snap is issued, and the refresh mode ends when the
			// target floor is reached.
			if(isSlotRefresh == false)
			{
				GotoNextChallengeFloor(curSlot);
			}
			else
			{
				if(curSlot == _challengeFloor)
				{
					isSlotRefresh = false;
				}
			}
		}


	}


	/// <summary>
	/// Stops any drag and momentum, then springs the camera in local space to _challengeFloor's
	/// height, clamped between 260 and maxSlotCount*212+260.
	/// </summary>
	public void GotoNowChallengeFloor()
	{
		isSlotRefresh = true;
		
		_draggableCamera.mPressed = false;
		_draggableCamera.currentMomentum = Vector2.zero;
		
		SpringPosition sp = _draggableCamera.GetComponent<SpringPosition>();
		if(sp == null)
		{
			sp = _draggableCamera.gameObject.AddComponent<SpringPosition>();
		}
		float slot_height = (_challengeFloor-1)*slotHeight+slotBottomHeight;
		if(slot_height < slotBottomHeight)
		{
			slot_height = slotBottomHeight;
		}


		if(slot_height > maxSlotCount*slotHeight+slotBottomHeight)
		{
			slot_height = maxSlotCount*slotHeight+slotBottomHeight;
		}


		Vector3 wordPosition = _draggableCamera.transform.localPosition;
		wordPosition.y = slot_height;
		sp.worldSpace = false;
		sp.target = wordPosition;	
		sp.strength = 8f;
		sp.onFinished = null;
		
		if(!sp.enabled)
		{
			sp.enabled = true;
		}
		
	}

	
	/// <summary>
	/// Same spring as GotoNowChallengeFloor but to the given floor and without entering the refresh
	/// mode, so Update goes on comparing drag distance.
	/// </summary>
	public void GotoNextChallengeFloor(int nextFloor)
	{
		_draggableCamera.mPressed = false;
		_draggableCamera.currentMomentum = Vector2.zero;
		
		SpringPosition sp = _draggableCamera.GetComponent<SpringPosition>();
		if(sp == null)
		{
			sp = _draggableCamera.gameObject.AddComponent<SpringPosition>();
		}
		float slot_height = (nextFloor-1)*slotHeight+slotBottomHeight;
		if(slot_height < slotBottomHeight)
		{
			slot_height = slotBottomHeight;
		}
		
		
		if(slot_height > maxSlotCount*slotHeight+slotBottomHeight)
		{
			slot_height = maxSlotCount*slotHeight+slotBottomHeight;
		}

		
		Vector3 wordPosition = _draggableCamera.transform.localPosition;
		wordPosition.y = slot_height;
		sp.worldSpace = false;
		sp.target = wordPosition;	
		sp.strength = 8f;
		sp.onFinished = null;
		
		if(!sp.enabled)
		{
			sp.enabled = true;
		}
		
	}
	
	
	
	
	public void SlotSubHide()
	{
		if(viewSlotObjList == null)
			return;

		for(int i=0; i<viewSlotObjList.Count; i++)
		{
			viewSlotObjList[i].subObj.SetActive ( false );
		}
	}

	/// <summary>
	/// Needs Show to have built the rows first, since viewSlotObjList is not null-checked; each row
	/// is reinitialised with its own data to pick up team or secret-floor changes.
	/// </summary>
	public void RefreshTeamSlot()
	{		
		GotoNowChallengeFloor();

		for(int i=0;i<viewSlotObjList.Count;i++)
		{		
			viewSlotObjList[i].Init( viewSlotObjList[i].Data );
		}
	}

	/// <summary>
	/// Restores the top bar state and the UI root that OnClickedTeamManage hid, then refreshes the
	/// rows.
	/// </summary>
	public void AfterTeamFormaition()
	{
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kChallengeTowerUI);

		_uiObj.SetActive(true);

		RefreshTeamSlot();
	}	
	
	public void Hide()
	{
		this.gameObject.SetActive(false);
	}

	#region socket
	public bool IsSendWait { get; set; }
	/// <summary>
	/// The potion arrays are kept so SelectPotions and SelectPotionsTID can be read after the
	/// server accepts the start.
	/// </summary>
	public void Send_ChallengeStart(ChallengeLevelData _data, int[] select_potions, int[] select_potions_tableID)
	{
		CPacket packet = new CPacket();
		C2S_ChallengeStart start = new C2S_ChallengeStart();

		start.challengeIdx = _data.ID;
		start.select_potions = select_potions; 
		selectPotions_tableID = select_potions_tableID;
		selectPotions = select_potions;
		packet.AddBsonPacket(start, PacketType.Challenge_Start);
	
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	S2C_ChallengeStart _ctop_start;

	public S2C_ChallengeStart c_start {
		get {
			return _ctop_start;
		}
	}

	/// <summary>
	/// Reply to Send_ChallengeStart; IsSendWait is cleared first whatever the result, and on
	/// success auto-repeat is turned off before the tower run begins and the lobby, this UI and the
	/// top bar are hidden.
	/// </summary>
	public void Recv_ChallengeStart(CPacket packet)
	{
		IsSendWait = false;
		_ctop_start = packet.GetBsonPacket<S2C_ChallengeStart>();
		ChallengeStartResult result = (ChallengeStartResult)_ctop_start.result;

		switch(result)
		{
		case ChallengeStartResult.kSuccess:
			if(QuestManager.Instance.IsAutoRepeat)
			{
				QuestManager.Instance.IsAutoRepeat = false;
			}
			QuestManager.Instance.StartChallengeTower(_ctop_start.challengeIdx);
			QuestLobbyUI.Instance.Hide();	
			Instance.Hide();
			TopInfoUI.Instance.Hide();
			UserInfo.Instance.SendUserInfo();


			break;
		case ChallengeStartResult.kInvalidAdvIdx:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("label_ChallengeStart_Result_kInvalidAdvIdx"));
			break;

		case ChallengeStartResult.kNotEnoughPP:
			// "BuyKey" is passed to the message box by name with this gameObject, so renaming
			// BuyKey would break the button.
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("kNotEnoughPP"), gameObject,"BuyKey" , null);
			break;

		case ChallengeStartResult.kNotEnoughGold:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Costume_Buy_Result.kNotEnoughGold"));
			break;

		case ChallengeStartResult.kNotEnoughLevel:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ChallengeInfo_Result_2"));
			break;
			
		
		case ChallengeStartResult.kNotEnoughPotion:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("label_ChallengeStart_Result_kNotEnoughPotion"));
			break;
		case ChallengeStartResult.kNotOpenSecretFloor:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("label_ChallengeStart_Result_kNotEnoughPP"));
			break;
		case ChallengeStartResult.kTeamNotExist:
			// Offers a button that calls OnClickedTeamManage by name on this gameObject.
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("label_ChallengeStart_Result_kTeamNotExist"),gameObject,"OnClickedTeamManage" , InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoHeroManage"));
			break;
		default:
			MessageBoxUI.Instance.PushMessageBox("Server Error !!\nCode : " + _ctop_start.result);
			break;
		}		
	}

	void BuyKey()
	{
		TopInfoUI.Instance.OnKeyButtonClick();
	}


	public void OnClickedTeamManage()
	{
		TeamManageUI.Instance.Show (BattleTypeEnum.kChallengeTower,TeamFormationShowType.Normal);
		_uiObj.SetActive ( false );
	}

	/// <summary>
	/// Identifies the secret floor by its level ID and group plus the current mode's tower type, so
	/// c_info must already be set by Show.
	/// </summary>
	public void Send_C2S_Challenge_SecretKey(ChallengeLevelData _data)
	{
		CPacket packet = new CPacket();
		C2S_Challenge_SecretKey command = new C2S_Challenge_SecretKey();
		command.floor_idx = _data.ID;
		command.tower_type = c_info.challenge_mode_tid;
		command.group_id = _data.GroupID;
		packet.AddBsonPacket(command, PacketType.Challenge_SecretKey);
	
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}
	
	/// <summary>
	/// On success the new key count is pushed to the top bar and the select UI's mode data, and the
	/// rows are rebuilt so the opened secret floor shows.
	/// </summary>
	private void Recv_S2C_Challenge_SecretKey(CPacket packet)
	{
		IsSendWait = false;
		S2C_Challenge_SecretKey start = packet.GetBsonPacket<S2C_Challenge_SecretKey>();
		Challenge_SecretKey_Result result = (Challenge_SecretKey_Result)start.result;

		switch(result)
		{
		case Challenge_SecretKey_Result.SUCCESS:
			_secretOpen = true;
			TopInfoUI.Instance.ShowSecretKeyCount(start.secretkey_count);
			ChallengeTowerSelectUI.Instance.ModeInfoData.secretkey_count = start.secretkey_count;
			RefreshTeamSlot();
			break;

		case Challenge_SecretKey_Result.NOT_ENOUGH_KEY:
			MessageBoxUI.Instance.PushMessageBox (InGameMessageTable.GetPropertyFromLanguage("Challenge_SecretKey_Result.NOT_ENOUGH_KEY"));
			break;

		case Challenge_SecretKey_Result.CANNOT_OPEN_SECRET_FLOOR:
			 MessageBoxUI.Instance.PushMessageBox (InGameMessageTable.GetPropertyFromLanguage("Challenge_SecretKey_Result.CANNOT_OPEN_SECRET_FLOOR"));
			break;

		case Challenge_SecretKey_Result.CANNOT_SELECT_DIFFICULTY:
			MessageBoxUI.Instance.PushMessageBox (InGameMessageTable.GetPropertyFromLanguage("Challenge_SecretKey_Result.CANNOT_SELECT_DIFFICULTY"));
			break;

		case Challenge_SecretKey_Result.DB_ERROR:
			MessageBoxUI.Instance.PushMessageBox (string.Format("DBErrorCode {0}",start.result));
			break;

		default:
			MessageBoxUI.Instance.PushMessageBox (string.Format("ErrorCode {0}",start.result));
			break;
		}
	
	}
	#endregion
}
