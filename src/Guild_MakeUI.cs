/*
 * Guild creation screen: the player picks a mark from a grid of GuildMarkSlot entries built from
 * GuildMarkTableData and types a name. OnClickMakeGuild checks the name, level and gold on the
 * client before Send_GuildCreate sends the name and chosen mark ID. The reply handler registered
 * in Awake reports each guild_create_result, and on success refreshes user and guild data and
 * hides the screen. While this screen is enabled, the list views of the other guild screens are
 * hidden, and they are shown again when it is disabled.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System.Collections.Generic;

public class Guild_MakeUI : MonoBehaviour 
{
	public static Guild_MakeUI Instance;

	public GameObject _uiObj;
	public UILabel Txt_Title;
	public UISprite _guildMainMark;
	public UILabel _label_RandomButton;
	public UIInput _input_GuildName;
	public UILabel Txt_MakeGuild;
	public UILabel _label_Cost;
	public UILabel Txt_GuildMarkTitle;
	public UITable _listTable;
	public UIDraggableCamera _draggableCamera;

	public GameObject guildMarkSlot;
	
	/// <summary>
	/// Filled by MakeObj in table order. OnClickRandomSelect indexes into it.
	/// </summary>
	List<GuildMarkSlot> allSlot = null;

	/// <summary>
	/// Current mark choice. SetMainSlot and Send_GuildCreate read its Data.
	/// </summary>
	private GuildMarkSlot _selectObj = null;
	public GuildMarkSlot SelectObj
	{
		get { return _selectObj; }
		set { _selectObj = value; }
	}

	private bool _isFirstShow = true;
	/// <summary>
	/// Holds the last requested name until a successful creation clears it.
	/// </summary>
	public string _saveGuildName = string.Empty;

	void Awake()
	{
		Instance = this;

		_uiObj.SetActive(true);

		// Looks for a camera named "UI Camera1" to bind the stretch and drag viewport early. Start
		// later rebinds both to GuildMainUI's UI camera.
		Camera[] cams = Camera.allCameras;

		for (int i = 0; i < cams.Length; i++) {
			if(cams[i].name.Equals("UI Camera1")) {
				UIStretch _stretch = GetComponent<UIStretch>();
				_stretch.uiCamera = cams[i];
				_stretch.enabled = true;

				_draggableCamera.GetComponent<UIViewport>().sourceCamera = cams[i];

				break;
			}
		}

		// The screen deactivates itself after setup, and Awake still goes on to register the
		// create-reply handler.
		gameObject.SetActive(false);
		PacketManager.Instance.AddPacket(PacketType.Guild_Create, new EventHandler(Recv_GuildCreate));
	}

	void Start()
	{
		UIStretch _stretch = GetComponent<UIStretch>();
		_stretch.uiCamera = GuildMainUI.Instance.UI_Camera;
		_stretch.enabled = true;

		_draggableCamera.GetComponent<UIViewport>().sourceCamera = GuildMainUI.Instance.UI_Camera;
	}

	void Localization()
	{
		_input_GuildName.defaultText = InGameMessageTable.GetPropertyFromLanguage("Input_GuildName_Text");
		Txt_Title.text = InGameMessageTable.GetPropertyFromLanguage("static_label_btn_guild_create");
		Txt_MakeGuild.text = InGameMessageTable.GetPropertyFromLanguage("static_label_btn_guild_create");

		Txt_GuildMarkTitle.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Mark");

		_label_RandomButton.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Mark_Random");
	}

	/// <summary>
	/// OnEnable can run before GuildMainUI exists, hence the null check.
	/// </summary>
	void OnEnable(){
		if(GuildMainUI.Instance != null){
			GuildMainUI.Instance._guildList._listObj.SetActive(false);
			GuildMainUI.Instance._guildLobby._listView.SetActive(false);
			GuildMainUI.Instance._guildRankList._listView.SetActive(false);
			GuildMainUI.Instance._guildInviteList._listObj.SetActive(false);
		}
	}

	void OnDisable(){
		if(GuildMainUI.Instance != null){
			GuildMainUI.Instance._guildList._listObj.SetActive(true);
			GuildMainUI.Instance._guildLobby._listView.SetActive(true);
			GuildMainUI.Instance._guildRankList._listView.SetActive(true);
			GuildMainUI.Instance._guildInviteList._listObj.SetActive(true);
		}
	}

	public void Show()
	{
		if(_isFirstShow)
			Localization();
		_isFirstShow = false;
		
		gameObject.SetActive(true);

		MakeObj();
	}

	void MakeObj()
	{
		// The grid is built only once, so later Shows keep the existing slots and selection.
		if(_listTable.transform.childCount > 0)
			return;
		
		GuildMarkTableData[] allData = Table<GuildMarkTableData>.DataList;

		allSlot = new List<GuildMarkSlot> ();

		for (int i = 0; i < allData.Length; i++)
		{
			GuildMarkSlot temp = NGUITools.AddChild(_listTable.gameObject, guildMarkSlot).GetComponent<GuildMarkSlot>();
			temp.Set(allData[i]);

			// Each slot scrolls the shared list camera. The first slot is selected so a mark is
			// chosen from the start when the table has rows.
			temp._dragCam.draggableCamera = _draggableCamera;
			if(i == 0)
				temp.Select();

			allSlot.Add(temp);
		}

		_listTable.repositionNow = true;
	}

	public void SetMainSlot()
	{
		if(_selectObj == null)
			return;

		_guildMainMark.spriteName = _selectObj.Data.Mark_Icon;
	}

	public void OnClickRandomSelect()
	{
		// The int overload of Random.Range excludes the upper bound, so with 12 slots the index is
		// 0 to 11.
		int _randomIndex = Random.Range(0, allSlot.Count);
		
		if(_randomIndex >= allSlot.Count)
			_randomIndex = allSlot.Count - 1;
		
		allSlot[_randomIndex].Select();
	}

	public void OnClickMakeGuild()
	{
		string _guildNameStr = _input_GuildName.value;

		// The trimmed name must be 2 to 10 characters: "  ab " passes as "ab", and "a" is refused.
		_guildNameStr = _guildNameStr.Trim();

		if (string.IsNullOrEmpty(_guildNameStr))
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("input_guildName_Waring"));
			return;
		}

		if(_guildNameStr.Length < 2 || _guildNameStr.Length > 10) {
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Name_Length_Error"));
			return;
		}

		//	Guild made condition
		if(Table<GlobalTableData>.GetProperty("GuildMakeLevel").Note > UserInfo.Instance.UserInfoData.accountInfo.level) {
			MessageBoxUI.Instance.PushMessageBox( string.Format(InGameMessageTable.GetPropertyFromLanguage("GuildMakeFail"), Table<GlobalTableData>.GetProperty("GuildMakeLevel").Note));
			return;
		}

		// The level and gold thresholds come from the global table's Note values. A gold shortfall
		// offers to open the gold shop through MoveShopGoldPanel.
		if(Table<GlobalTableData>.GetProperty("GuildMakeGold").Note > UserInfo.Instance.UserInfoData.gold) {
			MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("guild_create_result.kGoldLack"), gameObject, "MoveShopGoldPanel", InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"));
			return;
		}

		// Line breaks, backslashes and spaces are removed after the length check, so "a b c" (5
		// characters) is sent as "abc".
		_guildNameStr = _guildNameStr.Replace(System.Environment.NewLine, string.Empty);
		_guildNameStr = _guildNameStr.Replace("\\", string.Empty);
		_guildNameStr = _guildNameStr.Replace(" ", string.Empty);

		if (!string.IsNullOrEmpty (_guildNameStr)) {
			if(Table<ChatFilterTableData>.DataList != null) {
				string tempStr = string.Empty;
				// Each filter entry is lowercased and matched as a regular expression against the
				// name, ignoring case. The first match blocks creation.
				for(int i = 0 ;i < Table<ChatFilterTableData>.DataList.Length ; i++) {
					tempStr = Table<ChatFilterTableData>.DataList[i].FilterStr.ToLower ();
					if (Regex.IsMatch (_guildNameStr,  tempStr, RegexOptions.IgnoreCase)) {
						MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("create_guild_name_warning"));
						return;
					}
				}
			}
		}

		Send_GuildCreate(_guildNameStr);
	}

	public void OnClickClose()
	{
		TopInfoUI.Instance.OnBackButtonClick();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void Send_GuildCreate(string guildName)
	{
		CPacket packet = new CPacket();

		C2S_Guild_Create send = new C2S_Guild_Create();
		_saveGuildName = guildName;
		send.guild_name = _saveGuildName;
		// Reads _selectObj, which MakeObj sets to the first slot when the grid is built.
		send.mark_id = _selectObj.Data.ID;

		packet.AddBsonPacket(send, PacketType.Guild_Create);

		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	public void Recv_GuildCreate(CPacket packet)
	{
		if(packet != null)
		{
			S2C_Guild_Create recv = packet.GetBsonPacket<S2C_Guild_Create>();
			if(recv != null)
			{
				// Only kSuccess clears the saved name and closes the screen. Every other result
				// leaves the screen open.
				switch((guild_create_result)recv.result)
				{
				case guild_create_result.kSuccess :
					MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("guild_create_result.kSuccess"));
					UserInfo.Instance.SendUserInfo();
					GuildMainUI.Instance.Send_C2S_Guild_Info();
					_saveGuildName = string.Empty;
					Hide();
					break;
				case guild_create_result.kGuildIn :
					MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("guild_create_result.kGuildIn"));
					break;
				case guild_create_result.kGoldLack :
					MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("guild_create_result.kGoldLack"), gameObject, "MoveShopGoldPanel", InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"));
					break;
				case guild_create_result.kLevelLack :
					MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("GuildMakeFail"));
					break;
				case guild_create_result.kNameErr :
					MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("guild_create_result.kNameErr"));
					break;
				case guild_create_result.kDataErr :
					MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("guild_create_result.kDataEr"));
					break;
				case guild_create_result.kDailyErr :
					MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("guild_create_result.kDailyErr"));
					break;
				default:
					MessageBoxUI.Instance.PushMessageBox("Err Code : " + recv.result);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Hides GuildCreateUI, when present, before opening the gold shop, and does nothing without
	/// TopInfoUI.
	/// </summary>
	public void MoveShopGoldPanel()
	{
		if(TopInfoUI.Instance != null)
		{
			if(GuildCreateUI.Instance != null)
			{
				GuildCreateUI.Instance.Hide();
			}
			TopInfoUI.Instance.OnGoldButtonClick();
		}
	}
}
