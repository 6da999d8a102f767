/*
 * Shows the bingo event board and talks to the server for it. Send_BingoEvnet asks for the event
 * state, and Recv_BingoEvent stores the reply in _s2c_BingoEvent. The reply then either opens the
 * board through Show, or, for a lobby request, only clears the lobby's wait flag. Show writes the
 * end date and calls CreateBingoItem, which rebuilds the 6x6 number grid and the line rewards from
 * that snapshot. Buying a number or claiming a reward sends its own request. Each reply shows a
 * message and then asks for the event state again, so the board is redrawn from fresh data.
 */
using UnityEngine;
using System;
using System.Text;

public class BingoEventUI : MonoBehaviour {

	/// <summary>
	/// The board is MAXLINE by MAXLINE, so it has 36 cells, and CreateBingoItem reads that many
	/// entries from bingoAllNumber.
	/// </summary>
	public const int MAXLINE = 6;
	/// <summary>
	/// Distance in local units between neighbouring cells: the cell in column 2, row 1 sits at
	/// (160, -80).
	/// </summary>
	public const int PosSet = 80;
	/// <summary>
	/// lineIdx value of the reward entry that decides whether CreateBingoItem shows
	/// _GetReward_Completed_btnObj.
	/// </summary>
	public const int Max_Reward_Num = 15;

	public static BingoEventUI Instance;

	/// <summary>
	/// Latest event snapshot from the server. Every BingoEvent reply replaces it, lobby replies
	/// included, and Show, CreateBingoItem and OnClickBingoGetInfo read from it.
	/// </summary>
	public S2C_BingoEvnet _s2c_BingoEvent = null;

	public GameObject	_uiObj;

	public UIStretch  _stretch;

	public UILabel _Txt_BingoDay;
	public UILabel _label_BingoDay;
	public UILabel _Txt_MainRewardTitle;
	public UILabel _Txt_BingoGet;
	public GameObject _GetReward_Completed_btnObj;
	public UILabel _Txt_GetReward_btn;
	public UILabel _Txt_GetReward_Completed_Btn;
	public UILabel _Txt_GetBingoInfo_btn;
	
	public GameObject _BongoObjTable;
	public GameObject _obj_BingoNumber;
	public BingoLineReward[] _bingoLineReward;


	/// <summary>
	/// Indexed as [column, row]; it is null whenever no board is built.
	/// </summary>
	public BingoNumber[,] _bingoNumber;
	private bool isLobby = false;					// 로비에서 콜 한건지 여부
	private bool isFirst = true;					// 처음 초기화 했는지

	/// <summary>
	/// Tooltip of the number last requested in Send_GetBingoNumber. Recv_GetBingoNumber puts it
	/// into the success message.
	/// </summary>
	private string saveNumber;

	public GameObject _BingoGetInfoObj;
	public UILabel	_Txt_GetInfoTitle;
	public UILabel _Txt_GetInfo;
	public UILabel[] _label_InfoNumber;
	public UILabel[] _label_InfoContents;

	void Awake()
	{
		// Only the first instance becomes Instance; a later one leaves it as it is.
		if(Instance == null)
			Instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		// The object hides itself during its first Start, so the three handlers are registered
		// once, and after that Show and Hide control whether it is visible.
		_uiObj.SetActive (true);
		gameObject.SetActive(false);

		PacketManager.Instance.AddPacket(PacketType.BingoEvent, Recv_BingoEvent);
		PacketManager.Instance.AddPacket(PacketType.BingoGetCash, Recv_GetBingoNumber);
		PacketManager.Instance.AddPacket(PacketType.BingoGetReward, Recv_GetBingoReward);
	}


	void Localization()
	{
		_Txt_BingoDay.text = InGameMessageTable.GetPropertyFromLanguage ("_Txt_BingoDay");
		_Txt_MainRewardTitle.text = InGameMessageTable.GetPropertyFromLanguage ("_Txt_MainRewardTitle");
		_Txt_BingoGet.text = InGameMessageTable.GetPropertyFromLanguage ("_Txt_BingoGet");
		_Txt_GetReward_btn.text = InGameMessageTable.GetPropertyFromLanguage ("_Txt_GetReward_btn");
		_Txt_GetReward_Completed_Btn.text = InGameMessageTable.GetPropertyFromLanguage ("_Txt_GetReward_Completed_Btn");
		_Txt_GetBingoInfo_btn.text = InGameMessageTable.GetPropertyFromLanguage ("_Txt_GetBingoInfo_btn");

		// The popup title uses the same text key as the info button.
		_Txt_GetInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage ("_Txt_GetBingoInfo_btn");
		_Txt_GetInfo.text = InGameMessageTable.GetPropertyFromLanguage ("_Txt_GetInfo");

	}

	/// <summary>
	/// 표시
	/// </summary>
	public void Show()
	{
		if (isFirst) {
			Localization ();
		}

		OnCloseBingoGetInfo ();
		gameObject.SetActive(true);

		// The base is the Unix epoch moved 9 hours forward, and endTime is read as seconds (1 s =
		// 10,000,000 ticks), so the time shown is UTC+9. For example, endTime 3600 gives
		// 1970-01-01 10:00.
		long startTime = new System.DateTime (1970, 1, 1, 9, 0, 0, System.DateTimeKind.Utc).Ticks;
		var dt = new System.DateTime(startTime + (_s2c_BingoEvent.endTime * 1000L * 10000L));
		StringBuilder builder = new StringBuilder ();

		builder.Append (string.Format (InGameMessageTable.GetPropertyFromLanguage ("LabelDate"), dt.Year.ToString (), dt.Month.ToString (), dt.Day.ToString ()));
		// Hour and minute are each added only when nonzero: 10:00 shows the date plus the hour,
		// and 00:30 shows the date plus the minutes.
		if(dt.Hour > 0){
			builder.Append (" ");
			builder.Append (dt.Hour.ToString ());
			builder.Append (InGameMessageTable.GetPropertyFromLanguage ("Txt_Hour"));
		}

		if(dt.Minute > 0){
			builder.Append (" ");
			builder.Append (dt.Minute.ToString ());
			builder.Append (InGameMessageTable.GetPropertyFromLanguage ("StaticLabel_Minute"));
		}

		_label_BingoDay.text = builder.ToString();

		// 지웠다가 다시 생성
		CreateBingoItem();
	}

	/// <summary>
	/// Bingo 숫자 생성
	/// </summary>
	private void CreateBingoItem()
	{
		// The old cells are destroyed first, so repeated Show calls after each server refresh do
		// not stack grids on top of each other.
		DestroyBingoItem ();

		_bingoNumber = new BingoNumber[MAXLINE, MAXLINE];

		int count = 0;
		for (int i = 0; i < MAXLINE; ++i) {
			for (int j = 0; j < MAXLINE; ++j) {

				GameObject obj = NGUITools.AddChild(_BongoObjTable, _obj_BingoNumber);
				// The cell at row i, column j takes entry count = i*6+j. For example, row 1,
				// column 2 takes entry 8, so bingoAllNumber must hold at least 36 numbers in row
				// order.
				_bingoNumber[j,i] = obj.GetComponent<BingoNumber>();
				
				int num = _s2c_BingoEvent.bingoAllNumber[count];

				_bingoNumber[j,i].Init(num);
				obj.transform.localPosition = new Vector3 (j * PosSet, - (i * PosSet), 0);
				count++;
			}
		}

		// The button starts hidden and is turned on only when the entry with lineIdx 15 has isGet
		// 0.
		_GetReward_Completed_btnObj.SetActive (false);

		for (int i = 0; i < _s2c_BingoEvent.bingoReward.Length; i++) {

			// _bingoLineReward needs at least as many slots as the server sends reward entries.
			_bingoLineReward[i].init(_s2c_BingoEvent.bingoReward[i]);

			if (_s2c_BingoEvent.bingoReward [i].lineIdx.Equals (Max_Reward_Num)) {
				
				if( _s2c_BingoEvent.bingoReward [i].isGet == 0 ){
					_GetReward_Completed_btnObj.SetActive (true);
				}
			}
		}
	}


	private void DestroyBingoItem()
	{
		// Null means no grid was built; otherwise every one of the 36 cells is expected to exist.
		if (_bingoNumber != null) {
			for (int i = 0; i < MAXLINE; ++i) {
				for (int j = 0; j < MAXLINE; ++j) {
					Destroy (_bingoNumber [j, i].gameObject);
				}
			}
		}
		_bingoNumber = null;
	}


	/// <summary>
	/// 숨기기
	/// </summary>
	public void Hide()
	{
		DestroyBingoItem ();
		_bingoNumber = null;
		gameObject.SetActive(false);
	}

	public void OnClickBingoGetInfo()
	{
		_BingoGetInfoObj.SetActive (true);

		// Each row gets "min~max" from the two item tooltips plus the content name. Rows past the
		// end of getInfo, or with a null entry, are blanked so text from a wider earlier reply
		// does not stay. _label_InfoContents must be at least as long as _label_InfoNumber.
		for (int i = 0; i < _label_InfoNumber.Length; ++i) {
			if (_s2c_BingoEvent.getInfo.Length > i && _s2c_BingoEvent.getInfo[i] != null) {
				ContentsTableData Property = Table<ContentsTableData>.GetProperty (_s2c_BingoEvent.getInfo [i].contentsType);
				ItemTableData minItem = Table<ItemTableData>.GetProperty(_s2c_BingoEvent.getInfo [i].min);
				ItemTableData maxItem = Table<ItemTableData>.GetProperty(_s2c_BingoEvent.getInfo [i].max); 

				_label_InfoNumber[i].text = string.Format("{0}~{1}", minItem.ToolTip, maxItem.ToolTip); 
				_label_InfoContents[i].text = Property.Name; 
			} else {
				_label_InfoNumber[i].text = string.Empty;
				_label_InfoContents[i].text = string.Empty; 
			}
		}
	}

	public void OnCloseBingoGetInfo()
	{
		_BingoGetInfoObj.SetActive (false);
	}

	#region send recv 통신
	/// <summary>
	/// 패킷 보내기
	/// </summary>
	public void Send_BingoEvnet(bool isLobby = false)		// 로비에서 콜하는 코드 이면 true
	{
		// Recv_BingoEvent reads this flag to decide whether the reply opens the board.
		this.isLobby = isLobby;
		CPacket msg = new CPacket();
		C2S_BingoEvent sendData = new C2S_BingoEvent();
		msg.AddBsonPacket(sendData, PacketType.BingoEvent);
		ClientSocket.Instance.SendPacketWaitRequest(msg);
	}

	/// <summary>
	/// 받음 처리
	/// </summary>
	/// <param name="packet">Packet.</param>
	public void Recv_BingoEvent(CPacket packet)
	{
		_s2c_BingoEvent = packet.GetBsonPacket<S2C_BingoEvnet>();

		// The snapshot is already stored above, so the lobby still gets the data without the board
		// opening.
		if (isLobby) {	// 로비에서 호출한경우는 아래 처리를 하지 않음.
			MainLobbyUI.Instance.isWaitBingoEventPacket = false;
			return;
		}

		// Result 0 opens the board, 1 means no event is running, and any other code is shown as a
		// raw number.
		if (_s2c_BingoEvent.result == 0) {
			TopInfoUI.Instance.ChangeState (TopInfoUI.TopInfoUIState.kBingoEventUI);
			Show ();
		} else if (_s2c_BingoEvent.result == 1) {
			MessageBoxUI.Instance.PushMessageBox (InGameMessageTable.GetPropertyFromLanguage ("_Msg_NotBingoEvent"));
		} else {
			MessageBoxUI.Instance.PushMessageBox (string.Format("Error Code : {0}",_s2c_BingoEvent.result));
		}
	}

	/// <summary>
	/// 빙고 숫자 젬 주고 얻기
	/// </summary>
	public void Send_GetBingoNumber(ItemTableData itemdata)
	{
		CPacket msg = new CPacket();
		C2S_GetBingoNumber sendData = new C2S_GetBingoNumber ();
		sendData.number = itemdata.ID;
		// The reply does not carry the number, so it is kept here for the success message.
		saveNumber = itemdata.ToolTip;
		msg.AddBsonPacket(sendData, PacketType.BingoGetCash);
		ClientSocket.Instance.SendPacketWaitRequest(msg);
	}

	/// <summary>
	/// 빙고 숫자 받음 처리
	/// </summary>
	/// <param name="packet">Packet.</param>
	public void Recv_GetBingoNumber(CPacket packet)
	{
		S2C_GetBingoNumber _GetBingoNumber = packet.GetBsonPacket<S2C_GetBingoNumber>();
		// Results other than 0 to 2 show no message, but user info and the event are refreshed in
		// every case.
		if (_GetBingoNumber.result == 0) {
			MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage ("_Msg_BingoNumberGemGetCompleted"), saveNumber));
		} else if (_GetBingoNumber.result == 1) {
			// This object and the method name "GoToGemShop" are passed along with the extra button
			// label, and that name matches the method below.
			MessageBoxUI.Instance.PushMessageBox (InGameMessageTable.GetPropertyFromLanguage ("GuardianUpgradeImmediate.kNotEnoughGem"),gameObject,"GoToGemShop",InGameMessageTable.GetPropertyFromLanguage ("_Txt_GotoCashShop"));
		} else if (_GetBingoNumber.result == 2) {
			MessageBoxUI.Instance.PushMessageBox (InGameMessageTable.GetPropertyFromLanguage ("_Msg_BingoNumberAlreadyGet"));
		}

		UserInfo.Instance.SendUserInfo ();
		// Asking again with isLobby false makes the reply go through Show, so the board is redrawn
		// with the new state.
		Send_BingoEvnet (false);
	}

	/// <summary>
	/// Opens the gem purchase flow through the top bar's jewel button.
	/// </summary>
	public void GoToGemShop()
	{
		TopInfoUI.Instance.OnJewelButtonClick ();
	}

	/// <summary>
	/// 보상 주고 받기
	/// </summary>
	public void Send_GetBingoReward(int num)
	{
		CPacket msg = new CPacket();
		C2S_GetBingoReward sendData = new C2S_GetBingoReward ();
		sendData.lineIdx = num;
		msg.AddBsonPacket(sendData, PacketType.BingoGetReward);
		ClientSocket.Instance.SendPacketWaitRequest(msg);
	}

	/// <summary>
	/// 보상 받음 처리
	/// </summary>
	/// <param name="packet">Packet.</param>
	public void Recv_GetBingoReward(CPacket packet)
	{
		S2C_GetBingoReward _GetBingoReward = packet.GetBsonPacket<S2C_GetBingoReward>();
		// Results 0 to 3 map to fixed messages; any other code is shown raw.
		if (_GetBingoReward.result == 0) {
			MessageBoxUI.Instance.PushMessageBox (InGameMessageTable.GetPropertyFromLanguage ("_Msg_BingoRewardGet"));
		} else if (_GetBingoReward.result == 1) {
			MessageBoxUI.Instance.PushMessageBox (InGameMessageTable.GetPropertyFromLanguage ("_Msg_BingoNotLineCompleted"));
		} else if (_GetBingoReward.result == 2) {
			MessageBoxUI.Instance.PushMessageBox (InGameMessageTable.GetPropertyFromLanguage ("_Msg_BingoAlreadyGet"));
		}else if (_GetBingoReward.result == 3) {
			MessageBoxUI.Instance.PushMessageBox (InGameMessageTable.GetPropertyFromLanguage ("_Msg_BingoNotAllCompleted"));
		}else {
			MessageBoxUI.Instance.PushMessageBox ("ErrorCode : " + _GetBingoReward.result);
		}
		// The board is requested again so claimed lines show their new state.
		Send_BingoEvnet (false);
	}
	#endregion
}
