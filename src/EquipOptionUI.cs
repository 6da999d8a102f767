/*
 * Runs a screen where the player pays gems to reroll the options of one equipment item. Setup
 * shows the chosen item as a base card with its name, opens the equip list with OnClickCard as its
 * callback, and fills the option rows through UpdateDescription. OnClickOptionChange checks the
 * gem balance and opens a confirmation box, which calls OnOptionChange by name. The coroutine then
 * sends the request and waits until OnAfterOptionChange sets _completeChange before it plays the
 * effect and refreshes the rows. A failed result stops the coroutine, restores the hidden UI and
 * passes the code to ClientError.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EquipOptionUI : ManagementBase
{
	/// <summary>
	/// Values match the server result codes checked in OnAfterOptionChange: kNoBaseItem is 1 and
	/// kNoMoney is 2. kServerError (99) is also used for any result code not listed here.
	/// </summary>
	public enum ClientErrorEnum
	{
		kUnknown = 0,
		kNoBaseItem,
		kNoMoney,		
		kServerPass = 98,
		kServerError = 99,
		kPacketValueError = 101,
	};	

	/// <summary>
	/// Index into each option row array: slot 0 is the name label, whose GameObject is toggled to
	/// show or hide the whole row, and slot 1 is the value label.
	/// </summary>
	private const int LABEL_OPTION_NAME = 0;
	private const int LABEL_OPTION_VALUE = 1;
	private const int MAX_OPTION = 6;
	public static EquipOptionUI Instance;	
		
	public EquipListUI _equipListUI;
	
	public GameObject _equipItemPrefab;
	public GameObject _basePosition;
	private ManageItemCard _baseItemCard;
	
	public UILabel[] _lblMainOptions;
	public UILabel[] _lblPrefixOptions;
	public UILabel[] _lblSubOption1s;
	public UILabel[] _lblSubOption2s;
	public UILabel[] _lblSubOption3s;
	public UILabel[] _lblSubOption4s;
	/// <summary>
	/// Built on the first UpdateDescription call. Rows are filled in order from index 0, whichever
	/// option they came from, so the field names do not say what a row shows.
	/// </summary>
	private UILabel[][] _lblAllOptions;
	
	public UILabel _txtTitle;
	public UILabel _lblBaseItemName;
	public UILabel _txtSubTitle;
	public UILabel _txtSubBeforeTitle;
	public UILabel _txtSubAfterTitle;
	public UILabel _txtAfterExplain;
	public UILabel _txtBtnOptionChange;
	public UILabel _lblPrice;
	/// <summary>
	/// Gem cost of one reroll, read once from the global table.
	/// </summary>
	private int _price;
	
	public Animation _aniOptionChange;
	public GameObject _fxOptionChange;
	/// <summary>
	/// Set while the reroll coroutine runs so that repeated button presses are ignored.
	/// </summary>
	private bool isPlayOptionChange = false;
	/// <summary>
	/// Set by the server callback on success, which ends the coroutine's wait loop.
	/// </summary>
	private bool _completeChange = false;
		
	private bool _isFirstShow = true;
	
	/// <summary>
	/// Sets the identity fields inherited from ManagementBase: manage type, NGUI layer and the top
	/// info state.
	/// </summary>
	private EquipOptionUI()
	{
		_manageType = ManagementUI.ManageType.kEquipOptionUI;	
		
		_layerType = ManagementUI.LayerType.kNGUI;
		
		_topInfoData = TopInfoUI.TopInfoUIState.kEquipOptionUI;
	}

	public override void AwakeUI()
	{		
		// Keeps one live instance. Unity's bool conversion treats a destroyed instance as false,
		// so a new copy can take its place.
		if(EquipOptionUI.Instance)
		{
			Destroy(this.gameObject);
		}	
		else
		{			
			EquipOptionUI.Instance = this;
		}		
	}
	
	private void Localization()
	{
		if(_txtTitle != null)
		{
			_txtTitle.text = InGameMessageTable.GetPropertyFromLanguage("EquipOptionUI_txtTitle");
		}
		
		if(_txtSubTitle != null)
		{
			_txtSubTitle.text = InGameMessageTable.GetPropertyFromLanguage("EquipOptionUI_txtSubTitle");
		}
		
		if(_txtSubBeforeTitle != null)
		{
			_txtSubBeforeTitle.text = InGameMessageTable.GetPropertyFromLanguage("EquipOptionUI_txtSubBeforeTitle");
		}
		
		if(_txtSubAfterTitle != null)
		{
			_txtSubAfterTitle.text = InGameMessageTable.GetPropertyFromLanguage("EquipOptionUI_txtSubAfterTitle");
		}
		
		if(_txtAfterExplain != null)
		{
			_txtAfterExplain.text = InGameMessageTable.GetPropertyFromLanguage("EquipOptionUI_txtAfterExplain");
		}
		
		if(_txtBtnOptionChange != null)
		{
			_txtBtnOptionChange.text = InGameMessageTable.GetPropertyFromLanguage("EquipOptionUI_txtBtnOptionChange");
		}
	}
	
	public override void Show()
	{
		// Localized text is applied only on the first Show.
		if(_isFirstShow == true)
		{
			Localization();
			
			_isFirstShow = false;
		}
		
		if(this.gameObject.activeSelf == false)
		{
			this.gameObject.SetActive(true);
		}
	}
	public override void Hide()
	{		
		if(this.gameObject.activeSelf == true)
		{
			this.gameObject.SetActive(false);
		}
		
		// Hiding this screen also hides the attached equip list.
		if(_equipListUI != null)
		{			
			_equipListUI.Hide();
		}
	}
		
	/// <summary>
	/// Does nothing when uid is not positive or no EquipInfo matches it. The base card is
	/// instantiated once under _basePosition and reused on later calls.
	/// </summary>
	public void Setup(int uid)
	{
		if(uid > 0)
		{
			EquipInfo equipInfo = EquipInven.Instance.GetEquipInfo(uid);
			if(equipInfo != null)
			{
				if(_baseItemCard == null)
				{
					if(_equipItemPrefab != null && _basePosition != null)
					{
						GameObject baseCard = NGUITools.AddChild(_basePosition, _equipItemPrefab);
						if(baseCard != null)
						{
							_baseItemCard = baseCard.GetComponent<ManageItemCard>();
							if(_baseItemCard != null)
							{
								_baseItemCard.UpdateCard(uid);	
								
								// The base card is display only, so its collider is turned off and
								// it cannot be clicked.
								_baseItemCard.GetCollider.enabled = false;
							}
						}
					}
				}
				else
				{
					_baseItemCard.UpdateCard(uid);
				}
				
				if(_lblBaseItemName != null)
				{
					if(equipInfo.prefixTableData != null)
					{						
						// The rarity code string is used as a format with the display name as its
						// argument; with a prefix the argument is "Prefix_Text Name".
						_lblBaseItemName.text = string.Format(EquipEnum.GetRarityStringTxtCode(equipInfo.equip_rarity), equipInfo.prefixTableData.Prefix_Text + " " + equipInfo.tableData.Name);
					}
					else
					{
						_lblBaseItemName.text = string.Format(EquipEnum.GetRarityStringTxtCode(equipInfo.equip_rarity), equipInfo.tableData.Name);
					}
				}
				
				// Clears any excluded uids before the list is shown again.
				_equipListUI.SetRemoveUID(new int[]{});
				
				if(_equipListUI != null)
				{
					_equipListUI.SelectCardUID = uid;
					_equipListUI.ShowOption(OnClickCard);
				}
				
				UpdateDescription();
			}
		}
	}
	
	/// <summary>
	/// Marks the uid as selected and updates the card, then Setup updates the card again, reopens
	/// the list and redraws the rows.
	/// </summary>
	private void RefreshCard(int uid)
	{
		_equipListUI.SelectCardUID = uid;
		_baseItemCard.UpdateCard(uid);	
		
		Setup(uid);
	}
	
	/// <summary>
	/// Shows the base item's options in order: prefix attribute, main option, then each sub option
	/// from GetSubOptionMap. All rows are hidden first, and each option found in OptionTable shows
	/// the next row. An option missing from the table is skipped and uses no row.
	/// </summary>
	private void UpdateDescription()
	{
		if(_lblAllOptions == null)
		{
			_lblAllOptions = new UILabel[6][];
			
			_lblAllOptions[0] = _lblMainOptions;
			_lblAllOptions[1] = _lblPrefixOptions;
			_lblAllOptions[2] = _lblSubOption1s;
			_lblAllOptions[3] = _lblSubOption2s;
			_lblAllOptions[4] = _lblSubOption3s;
			_lblAllOptions[5] = _lblSubOption4s;		
			
			GlobalTableData table = Table<GlobalTableData>.GetProperty("EquipOptionChangePrice");
			// Fallback price when the table row is missing.
			_price = 30;
			if(table != null)
			{
				_price = table.Note;
			}
			
			_lblPrice.text = _price.ToString("N0");
		}
		
		for(int i = 0; i < _lblAllOptions.Length; ++i)
		{
			_lblAllOptions[i][LABEL_OPTION_NAME].gameObject.SetActive(false);
		}
		
		if(_baseItemCard != null)
		{
			if(_baseItemCard.Uid > 0)
			{
				OptionTableData optionTable = null;
				
				EquipInfo equipInfo = EquipInven.Instance.GetEquipInfo(_baseItemCard.Uid);
				if(equipInfo != null)
				{
					int idxOption = 0;
					
					if(equipInfo.prefixTableData != null && equipInfo.prefixTableData.Attribute_Type != OptionTypeEnum.kNONE_OPTION)
					{
						optionTable = OptionTable.GetPropertyFromOptionType(equipInfo.prefixTableData.Attribute_Type);
						if(optionTable != null)
						{
							_lblAllOptions[idxOption][LABEL_OPTION_NAME].gameObject.SetActive(true);
							_lblAllOptions[idxOption][LABEL_OPTION_NAME].text = optionTable.Name;
							
							// A Divide_1 of 100 shows the stat as a percentage, for example 1250
							// becomes "12.5%". Any other divisor shows the raw integer.
							if(optionTable.Divide_1 == 100)
							{
								_lblAllOptions[idxOption][LABEL_OPTION_VALUE].text = ((float)equipInfo.prefixTableData.Attribute_Stat / 100f).ToString("0.##")+ "%"; 
								
							}
							else
							{
								_lblAllOptions[idxOption][LABEL_OPTION_VALUE].text = equipInfo.prefixTableData.Attribute_Stat.ToString("N0");
							}
							
							++idxOption;
						}
					}
					
					if(equipInfo.main_option != OptionTypeEnum.kNONE_OPTION)
					{						
						optionTable = OptionTable.GetPropertyFromOptionType(equipInfo.main_option);
						if(optionTable != null)
						{
							_lblAllOptions[idxOption][LABEL_OPTION_NAME].gameObject.SetActive(true);
							_lblAllOptions[idxOption][LABEL_OPTION_NAME].text = optionTable.Name;
							
							if(optionTable.Divide_1 == 100)
							{
								_lblAllOptions[idxOption][LABEL_OPTION_VALUE].text = ((float)equipInfo.main_option_value / 100f).ToString("0.##")+ "%"; 
								
							}
							else
							{
								_lblAllOptions[idxOption][LABEL_OPTION_VALUE].text = equipInfo.main_option_value.ToString("N0");
							}
							
							++idxOption;
						}
					}
					
					Dictionary<OptionTypeEnum, int> subOption = equipInfo.GetSubOptionMap();
					if(subOption != null)
					{
						foreach(KeyValuePair<OptionTypeEnum, int> kvp in subOption)
						{
							optionTable = OptionTable.GetPropertyFromOptionType(kvp.Key);
							if(optionTable != null)
							{
								_lblAllOptions[idxOption][LABEL_OPTION_NAME].gameObject.SetActive(true);
								_lblAllOptions[idxOption][LABEL_OPTION_NAME].text = optionTable.Name;
								
								// Sub options divide by Divide_1 unless it is 1. For example 35
								// with a divisor of 10 shows "3.5%", and 35 with a divisor of 1
								// shows "35".
								if(optionTable.Divide_1 == 1)
								{
									_lblAllOptions[idxOption][LABEL_OPTION_VALUE].text = kvp.Value.ToString("N0"); 									
								}
								else
								{
									_lblAllOptions[idxOption][LABEL_OPTION_VALUE].text = ((float)kvp.Value / (float)optionTable.Divide_1).ToString("0.##") + "%";
								}
									
								++idxOption;
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Only option-list cards other than the current base are handled. The old card is deselected,
	/// the new one selected, and the screen is rebuilt for it.
	/// </summary>
	public void OnClickCard(int cardUid, ManageItemCard.ItemCardType cardType)
	{
		if(cardUid > 0)
		{
			if(cardType == ManageItemCard.ItemCardType.kOptionList)
			{
				if(_baseItemCard.Uid > 0 && _baseItemCard.Uid != cardUid)
				{
					_equipListUI.OnSelectCard(_baseItemCard.Uid, false);
					_equipListUI.OnSelectCard(cardUid, true);
					
					RefreshCard(cardUid);
				}
			}
		}
	}
	
	/// <summary>
	/// Ignored while a reroll plays, and does nothing unless all the needed singletons exist. With
	/// enough gems it asks for confirmation; otherwise it offers a gem purchase through OnBuyGem.
	/// </summary>
	public void OnClickOptionChange()
	{
		if(isPlayOptionChange == true)
		{
			return;
		}
		
		if(	UserInfo.Instance &&
			EquipInven.Instance &&
			MessageBoxUI.Instance &&
			UserInfo.Instance.UserInfoData != null)
		{
			if(UserInfo.Instance.UserInfoData.gem >= _price )
			{
				string msg = InGameMessageTable.GetPropertyFromLanguage("EquipOptionUI_msgAskOptionChange");
				string msgBtn = InGameMessageTable.GetPropertyFromLanguage("EquipOptionUI_msgBtnOptionChange");
				MessageBoxUI.Instance.PushMessageBox(msg, this.gameObject, "OnOptionChange", msgBtn);
			}
			else
			{
				string msg = InGameMessageTable.GetPropertyFromLanguage("EquipOptionUI_msgAskNeedGem");
				string msgBtn = InGameMessageTable.GetPropertyFromLanguage("EquipOptionUI_msgBtnNeedGem");
				MessageBoxUI.Instance.PushMessageBox(msg, this.gameObject, "OnBuyGem", msgBtn);
			}
		}
	}
	
	private void OnBuyGem()
	{
		if(TopInfoUI.Instance)
		{
			TopInfoUI.Instance.OnJewelButtonClick();
		}
	}

	/// <summary>
	/// Stops by string name and then restarts, so only one reroll coroutine runs at a time;
	/// stopping by name works only for coroutines started by name.
	/// </summary>
	void OnOptionChange()
	{
		StopCoroutine("PlayOptionCahngeAni");		
		StartCoroutine("PlayOptionCahngeAni");
	}
	
	/// <summary>
	/// Hides the list camera and the top bar, sends the reroll request, then checks every second
	/// until the server reports success. After that it shows the effect for 1.3 seconds, waits for
	/// the animation to end and restores the hidden UI.
	/// </summary>
	IEnumerator PlayOptionCahngeAni()
	{
		_completeChange = false;
		isPlayOptionChange = true;		
		_equipListUI._scrollItemCamera.gameObject.SetActive(false);
		TopInfoUI.Instance.Hide();
				
		if(_aniOptionChange == null)
		{
			_aniOptionChange = this.gameObject.GetComponent<Animation>();
		}
		
		EquipInven.Instance.OptionChangeItem(OnAfterOptionChange, _baseItemCard.Uid);
		
		while(_completeChange == false)
		{
			yield return new WaitForSeconds(1f);
		}	
		
		if(_fxOptionChange != null)
		{
			_fxOptionChange.SetActive(true);
		}
		
		_aniOptionChange.Play();	
		
		// Redraws the card and option rows with the rerolled values.
		RefreshCard(_baseItemCard.Uid);
		
		yield return new WaitForSeconds(1.3f);
		
		if(_fxOptionChange != null)
		{
			_fxOptionChange.SetActive(false);
		}
		
		while(_aniOptionChange.isPlaying == true)
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		TopInfoUI.Instance.Show();
		_equipListUI._scrollItemCamera.gameObject.SetActive(true);
		isPlayOptionChange = false;
	}
	
	/// <summary>
	/// A non-zero result stops the coroutine and restores the camera, top bar and busy flag,
	/// because the stopped coroutine would otherwise never restore them.
	/// </summary>
	private void OnAfterOptionChange(object packet)
	{
		if(packet != null)
		{
			S2C_Equip_Option_Change rev = (S2C_Equip_Option_Change)packet;
			if(rev != null)
			{
				if(rev.result != 0)
				{
					StopCoroutine("PlayOptionCahngeAni");
					TopInfoUI.Instance.Show();
					_equipListUI._scrollItemCamera.gameObject.SetActive(true);
					isPlayOptionChange = false;
				}
				
				switch(rev.result)
				{
				case 0:
					// Releases the coroutine's wait loop.
					_completeChange = true;
					
					UserInfo.Instance.SendUserInfo();
					
					// Shows a popup comparing the equipment before and after the reroll.
					ManagementPopupUI.Instance.ShowEquipOptionChange(ref rev.oldEquip, ref rev.equip);
					break;
				
				case (int)ClientErrorEnum.kNoBaseItem:
					ClientError(ClientErrorEnum.kNoBaseItem);
					break;
				
				case (int)ClientErrorEnum.kNoMoney:
					ClientError(ClientErrorEnum.kNoMoney);
					break;
				
				case (int)ClientErrorEnum.kServerPass:
					ClientError(ClientErrorEnum.kServerPass);
					break;
				
				case (int)ClientErrorEnum.kPacketValueError:
					ClientError(ClientErrorEnum.kPacketValueError);
					break;
				
				default:
					ClientError(ClientErrorEnum.kServerError);
					break;
				}
			}
		}
	}
	
	
	public override  void TopInfoBack()
	{			
		base.TopInfoBack();
	}

	/// <summary>
	/// kNoMoney opens the purchase prompt and keeps the screen open, and kServerPass shows nothing.
	/// Other errors show a message box and close the screen at once.
	/// </summary>
	public void ClientError(ClientErrorEnum errorType)
	{
		string errorMsg = string.Empty;
		
		switch(errorType)
		{
		case ClientErrorEnum.kNoBaseItem:
			errorMsg = InGameMessageTable.GetPropertyFromLanguage("EquipOptionUI_kNoBaseItem");
			break;
		case ClientErrorEnum.kNoMoney:
			errorMsg = InGameMessageTable.GetPropertyFromLanguage("EquipOptionUI_msgAskNeedGem");
			string msgBtn = InGameMessageTable.GetPropertyFromLanguage("EquipOptionUI_msgBtnNeedGem");
			MessageBoxUI.Instance.PushMessageBox(errorMsg, this.gameObject, "OnBuyGem", msgBtn);
			return;
		case ClientErrorEnum.kServerPass:
			return;
		case ClientErrorEnum.kServerError:
			errorMsg = InGameMessageTable.GetPropertyFromLanguage("ServerError");
			break;
		default:
			// Reached by kUnknown and kPacketValueError; the numeric code, such as 101, is placed
			// into the message.
			errorMsg = InGameMessageTable.GetPropertyFromLanguage("ClientError");
			errorMsg = string.Format(errorMsg, (int)errorType);
			break;
		}
		
		MessageBoxUI.Instance.PushMessageBox(errorMsg, this.gameObject, "ErrorToClose");
		
		ErrorToClose();
	}
	
	/// <summary>
	/// Also called by name when the error message box is closed.
	/// </summary>
	public void ErrorToClose()
	{
		TopInfoBack();
	}
}
