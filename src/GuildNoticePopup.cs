/*
 * Edits a guild's introduction, greeting and notice. Show fills three inputs from
 * GuildMainUI.Instance.Guild_Info and uses localized hints where a text is empty. OnClickSave
 * checks each text against the chat filter table, then hands all three to GuildMainUI and closes
 * the popup.
 */
using UnityEngine;

public class GuildNoticePopup : MonoBehaviour
{
	public static GuildNoticePopup Instance;
	
	public GameObject _uiObj;

	public UILabel Txt_Title;

	public UILabel Txt_Introduce;
	public UILabel Txt_Greeting;
	public UILabel Txt_Notice;

	public UIInput _input_Introduce;
	public UIInput _input_Greeting;
	public UIInput _input_Notice;

	public UILabel Txt_Save_Button;

	void Awake()
	{
		Instance = this;
		
		// The inner UI is switched on and the root off, so Show only has to activate the root.
		_uiObj.SetActive(true);

		this.gameObject.SetActive(false);
	}
	
	void Start()
	{

	}

	bool _isFirstShow = true;
	private void Localization()
	{
		Txt_Title.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Message");

		Txt_Introduce.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Introduce");
		Txt_Greeting.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Greeting");
		Txt_Notice.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Notice");
		Txt_Save_Button.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Message_Save");
	}

	public void Show()
	{
		if (_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}

		this.gameObject.SetActive(true);

		S2C_Guild_Info _guild = GuildMainUI.Instance.Guild_Info;

		// An empty message shows a localized hint as defaultText and leaves the input's value
		// untouched; otherwise the saved text becomes both the hint and the value.
		if (string.IsNullOrEmpty(_guild.introduce_msg) == true)
		{
			_input_Introduce.defaultText = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Introduce_Condition");
		}
		else 
		{
			_input_Introduce.defaultText = _guild.introduce_msg;
			_input_Introduce.value = _guild.introduce_msg;
		}

		if (string.IsNullOrEmpty(_guild.greeding_msg) == true)
		{
			_input_Greeting.defaultText = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Introduce_Greeting");
		}
		else 
		{
			_input_Greeting.defaultText = _guild.greeding_msg;
			_input_Greeting.value = _guild.greeding_msg;
		}

		if (string.IsNullOrEmpty(_guild.notice) == true)
		{
			_input_Notice.defaultText = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Introduce_Notice");
		}
		else 
		{
			_input_Notice.defaultText = _guild.notice;
			_input_Notice.value = _guild.notice;
		}
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);
	}

	public void OnClickClose()
	{
		Hide();
	}

	public void OnClickSave()
	{
		// The order introduce, greeting, notice is the order passed to
		// Guild_Manage_Notify_Message.
		string[] saveText = new string[3];
		
		saveText[0] = _input_Introduce.value;
		saveText[1] = _input_Greeting.value;
		saveText[2] = _input_Notice.value;
		
		for (int i = 0; i < saveText.Length; ++i)
		{
			// Only copyString[i] is filled and tested; saveText itself is sent unchanged.
			string[] copyString = new string[3];
			
			copyString[i] = saveText[i].Replace(System.Environment.NewLine, string.Empty);
			copyString[i] = saveText[i].Replace("\\", string.Empty);
			copyString[i] = saveText[i].Replace(" ", string.Empty);
			
			if (Table<ChatFilterTableData>.DataList != null)
			{
				string checkStr = string.Empty;
				
				for (int j = 0; j < Table<ChatFilterTableData>.DataList.Length; ++j)
				{
					// Each filter string is lowercased and used as a regex pattern, matched
					// without regard to case.
					checkStr = Table<ChatFilterTableData>.DataList[j].FilterStr.ToLower();
					
					if (System.Text.RegularExpressions.Regex.IsMatch(copyString[i], checkStr, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
					{
						// The first match in any field shows an error and returns, so nothing is
						// sent.
						MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Notice_String_Error"));
						return;
					}
				}
			}
		}
		
		GuildMainUI.Instance.Guild_Manage_Notify_Message(saveText);
		
		OnClickClose();
	}
}
