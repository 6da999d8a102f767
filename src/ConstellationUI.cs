/*
 * Drives the constellation screen: twelve zodiac pages, each holding a group of star entries that
 * are opened in order by paying essence and gold. Show finds the next entry to open from the
 * user's constellationID, and ConstellationSet draws the page for its star level, while the arrows
 * move between pages. OnClickConstellationOpen checks both costs and sends the request.
 * RefreshData plays the success or fail effect and, after two seconds, calls Show again through
 * waitingShow. SetConstellationBuff sums the options of every opened entry for
 * GetConstellationBuff, which ConstellationPopup reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ConstellationUI : MonoBehaviour
{
	public static ConstellationUI Instance;
	public SelectType _selectType;

	public Transform[] _starTrans;
	public GameObject[] _starIcon;
	public GameObject[] _selectIcon;
	public GameObject[] _successEffect;
	public GameObject[] _failEffect;

	public GameObject _successLabel;
	public GameObject _failLabel;
	public UILabel _label_Success;
	public UILabel _label_Fail;

	public UISprite _constellation_Img;

	public UILabel _Txt_MyCostTitle;
	public UISprite _myCost_Icon;
	public UILabel _label_MyCost;

	public UISprite _const_Icon;
	public UILabel _label_const;

	public UILabel _Txt_StatTitle;
	public UILabel _Txt_Stat;
	public UILabel _label_Stat;

	public UILabel _Txt_Add_StatTitle;
	public UILabel _Txt_Add_Stat;
	public UILabel _label_Add_Stat;

	public UILabel _Txt_Need_Cost_Title;
	public UISprite _need_Cost_Icon;
	public UILabel _label_Need_Cost;

	public UISprite _need_Gold_Icon;
	public UILabel _label_need_Gold;

	public UILabel _Txt_Rate_Title;
	public UILabel _label_Rate;

	public GameObject _open_Button;
	public UILabel _label_Open_Button;

	public GameObject _lockObj;
	public UILabel _label_lock_open_info;

	public GameObject _nextArrow;
	public GameObject _beforeArrow;
	
	public Animation _pageEffectAnim;
	private bool _IsPageAnimPlay;

	public GameObject _bgObject;
	
	// use this for Constellation
	public List<List<ConstellationTableData>> _constell_All_List;
	/// <summary>
	/// The group for the page on screen, set by ConstellationSet.
	/// </summary>
	List<ConstellationTableData> _NowConstell_List;
	/// <summary>
	/// The next entry to open, or the last table row once the chain has ended; every page reads its
	/// costs and its main option from it.
	/// </summary>
	ConstellationTableData _NowConstell_Data;

	private bool isButtonBlock;
	
	/// <summary>
	/// Id of the next entry to open. A value of 0 means the chain has ended, which lights every
	/// star and hides the open button.
	/// </summary>
	public int nowConstell_ID = 1001;

	/// <summary>
	/// Per option type, the sum of Option_Count, plus Add_Option_Count for qualifying entries, over
	/// all opened entries; it is built lazily.
	/// </summary>
	private Dictionary<OptionTypeEnum, int> _constellationBuff;
	
	void Awake()
	{
		// A second instance destroys its object, but it still reaches Hide below.
		if (Instance == null)
		{
			Instance = this;
		}
		else
		{
			Destroy(this.gameObject);
		}
		
		Hide();
	}
	
	public enum SelectType : int
	{
		kAries = 0,
		kTaurus,
		kGemini,
		kCancer,
		kLeo,
		kVirgo,
		kLibra,
		kScorpio,
		kSagittarius,
		kCapricorn,
		kAquarius,
		kPisces,
		
		kMax,
	};

	void Start ()
	{
	}

	bool _isFirstShow = true;
	private void Localization()
	{
		_Txt_StatTitle.text = InGameMessageTable.GetPropertyFromLanguage("_label_Constell_Stat_title");
		_Txt_Need_Cost_Title.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Constell_Need_Cost_Title");
		_Txt_Rate_Title.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Constell_Rate_Title");
		_label_Open_Button.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Constell_Open_Button");
		_label_Success.text = InGameMessageTable.GetPropertyFromLanguage("Txt_ConstellationSuccess");
		_label_Fail.text = InGameMessageTable.GetPropertyFromLanguage("Txt_ConstellationFail");
	}

	void OnDisable()
	{
		// Unity stops this object's coroutines when it is disabled, so pending timers would never
		// hide these effects and labels, and waitingShow would never clear isButtonBlock; they are
		// reset here instead.
		for (int i = 0; i < _successEffect.Length; ++i)
		{
			_successEffect[i].SetActive(false);
			_failEffect[i].SetActive(false);
		}
		_successLabel.SetActive(false);
		_failLabel.SetActive(false);

		TownInfo.Instance.ConstellUpdate = 0;
		isButtonBlock = false;
	}
	
	public void Show()
	{
		if (_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}

		// If the groups are not built yet, Hide runs first, which also clears the page-animation
		// state; the object is then activated in either case.
		if (_constell_All_List == null)
		{
			Hide();
		}
		this.gameObject.SetActive(true);
		
		dataSetting();
		
		// An ID below the table's first ID means nothing is opened yet, so the first entry is
		// next; otherwise the next entry is the Next_ID of the last opened one.
		if (UserInfo.Instance.UserInfoData.constellationID < ConstellationTable.GetMinTableID())
		{
			nowConstell_ID = ConstellationTable.GetMinTableID();
		}
		else
		{
			ConstellationTableData data = Table<ConstellationTableData>.GetProperty(UserInfo.Instance.UserInfoData.constellationID);
			if (data == null)
			{
				// A saved ID that is missing from the table backs out of the screen through
				// TopInfoUI.
				TopInfoUI.Instance.OnBackButtonClick();
			}
			else
			{
				nowConstell_ID = data.Next_ID;
			}
		}
		
		// Next_ID 0 marks the end of the chain, so the last row of the table is shown.
		if (nowConstell_ID == 0)
		{
			_NowConstell_Data = Table<ConstellationTableData>.DataList[Table<ConstellationTableData>.DataList.Length - 1];
		}
		else
		{
			_NowConstell_Data = Table<ConstellationTableData>.GetProperty(nowConstell_ID);
		}

		// Star_Level is 1-based: Star_Level 3 gives index 2, which is kGemini.
		_selectType = (SelectType)(_NowConstell_Data.Star_Level - 1);

		ConstellationSet(_selectType);
	}

	public void RefreshData(bool result)
	{
		UserInfo.Instance.SendUserInfo();
		_successLabel.SetActive(false);
		_failLabel.SetActive(false);

		// On success the opened entry becomes the saved constellationID, and the buff totals are
		// rebuilt before the effects play.
		if (result)
		{
			UserInfo.Instance.UserInfoData.constellationID = _NowConstell_Data.ID;
			SetConstellationBuff();

			// Star_No is 1-based: Star_No 4 lights _successEffect[3].
			_successEffect[_NowConstell_Data.Star_No - 1].SetActive(true);

			// The coroutines are started by name so they can be stopped by name; restarting
			// showLabel cancels a label still pending from an earlier result.
			StopCoroutine("showLabel");
			StartCoroutine("showLabel", _successLabel);
			StartCoroutine("showEffect", _successEffect[_NowConstell_Data.Star_No - 1]);

			// Clicks on the open button are ignored until waitingShow ends two seconds later.
			isButtonBlock = true;
			StopCoroutine("waitingShow");
			StartCoroutine("waitingShow");
		}
		else
		{
			_failEffect[_NowConstell_Data.Star_No - 1].SetActive(true);
			
			StopCoroutine("showLabel");
			StartCoroutine("showLabel", _failLabel);
			StartCoroutine("showEffect", _failEffect[_NowConstell_Data.Star_No - 1]);

			isButtonBlock = true;
			StopCoroutine("waitingShow");
			StartCoroutine("waitingShow");
		}
	}

	IEnumerator showEffect(GameObject obj)
	{
		yield return new WaitForSeconds(2.0f);

		obj.SetActive(false);
	}
	
	IEnumerator showLabel(GameObject obj)
	{
		// The label appears one second after the result and hides two seconds later, three seconds
		// in all.
		yield return new WaitForSeconds(1.0f);

		obj.SetActive(true);
		yield return new WaitForSeconds(2.0f);

		obj.SetActive(false);
	}

	IEnumerator waitingShow()
	{
		yield return new WaitForSeconds(2.0f);

		isButtonBlock = false;

		// Show re-reads constellationID, so after a success the screen moves on to the next entry.
		Show();
	}

	//data Set for UI
	void dataSetting()
	{
		// The groups are built once and then kept.
		if (_constell_All_List != null)
		{
			return;
		}

		_constell_All_List = new List<List<ConstellationTableData>>();

		List<ConstellationTableData> constell = new List<ConstellationTableData>();

		for (int i = 0; i < ConstellationTable.TableList.Count; ++i)
		{
			// A new group starts whenever Star_Level rises from one row to the next: levels
			// 1,1,2,2,2 give groups of two rows and three rows. The last row closes the final
			// group. ConstellationSet indexes the groups by page number, so their order follows
			// table order.
			if (i > 0 && ConstellationTable.TableList[i - 1].Star_Level < ConstellationTable.TableList[i].Star_Level)
			{
				_constell_All_List.Add(constell);
				constell = new List<ConstellationTableData>();
			}
			
			constell.Add(ConstellationTable.TableList[i]);
			
			if (i == ConstellationTable.TableList.Count - 1)
			{
				_constell_All_List.Add(constell);
			}
		}
	}
	
	public void Hide()
	{
		// The flag is cleared here because hiding stops pageEffectPlay before it can reset it.
		_IsPageAnimPlay = false;
		if (_pageEffectAnim.gameObject.activeSelf)
			_pageEffectAnim.gameObject.SetActive(false);
		this.gameObject.SetActive(false);
	}

	public void OnClickNext()
	{
		// Paging is ignored while the page animation plays.
		if (_IsPageAnimPlay == true)
			return;
		int temp = (int)_selectType;
		if (temp < (int)SelectType.kMax)
		{
			ConstellationSet((SelectType)(++temp));
		}

		StopCoroutine("pageEffectPlay");
		StartCoroutine("pageEffectPlay");
	}

	public void OnClickBefore()
	{
		if (_IsPageAnimPlay == true)
			return;
		int temp = (int)_selectType;
		if (temp > (int) SelectType.kAries)
		{
			ConstellationSet((SelectType)(--temp));
		}

		StopCoroutine("pageEffectPlay");
		StartCoroutine("pageEffectPlay");
	}

	IEnumerator pageEffectPlay()
	{
		_IsPageAnimPlay = true;
		_pageEffectAnim.gameObject.SetActive(true);

		// Polls every 0.1 s until the Animation stops, then hides it and allows paging again.
		while(_pageEffectAnim.isPlaying)
		{
			yield return new WaitForSeconds(0.1f);
		}

		_pageEffectAnim.gameObject.SetActive(false);
		_IsPageAnimPlay = false;
	}

	//each constellation data Set
	void ConstellationSet(SelectType _selectType)
	{
		bool _isOpenAbleConstellation = false;

		this._selectType = _selectType;

		int selectTemp = (int)_selectType;
		
		// The arrows hide on the first and last zodiac pages.
		_nextArrow.SetActive(selectTemp < (int)SelectType.kPisces);
		_beforeArrow.SetActive(selectTemp > (int)SelectType.kAries);
		
		// Owned essence comes from the town object that makes this entry's EssenceID; without such
		// an object the label keeps its previous text.
		TownObjectInfo TownObjectData = TownInfo.Instance.GetTownObjectFromMakePoint(_NowConstell_Data.EssenceID);
		if (TownObjectData != null)
		{
			_label_MyCost.text = TownObjectData.save_point.ToString();
		}
		
		_Txt_MyCostTitle.text = Table<ItemTableData>.GetProperty(_NowConstell_Data.EssenceID).Name;
		
		_NowConstell_List = _constell_All_List[selectTemp];
		
		if (_NowConstell_List.Count <= 0)
			return;
		if (_NowConstell_List[0] == null)
			return;

		ConstellationTableData lastLevelConstell = _NowConstell_List[_NowConstell_List.Count - 1];

		// A page can be opened only if the account reaches the Open_Level of its last entry and
		// the page index is below the current Star_Level. For example, Star_Level 3 opens pages 0
		// to 2.
		if (UserInfo.Instance.UserInfoData.accountInfo.level >= lastLevelConstell.Open_Level)
		{
			if (selectTemp < _NowConstell_Data.Star_Level)
			{
				// open able constellation
				_isOpenAbleConstellation = true;
			}
			else
			{
				_isOpenAbleConstellation = false;
				_label_lock_open_info.text = InGameMessageTable.GetPropertyFromLanguage("_label_lock_open_info_before_level");
			}
		}
		else
		{
			_isOpenAbleConstellation = false;
			_label_lock_open_info.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_label_lock_open_info_account_level"), lastLevelConstell.Open_Level);
		}

		_lockObj.SetActive(!_isOpenAbleConstellation);

		// The picture, symbol and name come from the group's last entry.
		_constellation_Img.spriteName = lastLevelConstell.Constellation_Image;
		_const_Icon.spriteName = lastLevelConstell.Simbol_Icon;
		_label_const.text = lastLevelConstell.Name;

		_Txt_Add_StatTitle.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Txt_Constell_Add_StatTitle"), lastLevelConstell.Name);

		// Star positions are keyed by page number plus one, with one position per entry in the
		// group; _starTrans, _starIcon and _selectIcon need as many slots.
		Vector3[] posArray = Table<ConstellationStarPosTableData>.GetProperty((selectTemp + 1)).Posistion;

		if (_NowConstell_Data != null)
		{
			for (int i = 0; i < _NowConstell_List.Count; ++i)
			{
				_starTrans[i].localPosition = posArray[i];
				
				// Entries with IDs below the next one are already open and show a star, the next
				// one shows the select icon, and later ones show neither. With nowConstell_ID 0
				// every star is lit.
				if (nowConstell_ID == 0 || nowConstell_ID > _NowConstell_List[i].ID)
				{
					_starIcon[i].SetActive(true);
					_selectIcon[i].SetActive(false);
				}
				else if (nowConstell_ID == _NowConstell_List[i].ID)
				{
					_starIcon[i].SetActive(false);
					_selectIcon[i].SetActive(true);
				}
				else
				{
					_starIcon[i].SetActive(false);
					_selectIcon[i].SetActive(false);
				}
			}
		}

		// The main stat always describes the next entry, whichever page is shown. When Divide_1 is
		// above 1 it shows Option_Count / 100 as a percent, so 150 becomes "1.5%".
		OptionTableData data = OptionTable.GetPropertyFromOptionType(_NowConstell_Data.OptionType);
		
		_Txt_Stat.text = data.Name;
		
		_label_Stat.text = data.Divide_1 > 1 ? 
			string.Format("{0}%", _NowConstell_Data.Option_Count / 100f) : _NowConstell_Data.Option_Count.ToString();

		// Only the page holding the next entry shows real costs, the rate and the open button.
		// Other open pages show zeros, and locked pages hide the bonus value.
		if (_isOpenAbleConstellation == true && selectTemp == _NowConstell_Data.Star_Level - 1)
		{
			data = OptionTable.GetPropertyFromOptionType(_NowConstell_Data.OptionType);
			string str = string.Empty;
			
			str = data.Divide_1 > 1 ? 
				string.Format("{0}%", _NowConstell_Data.Option_Count / 100f) : _NowConstell_Data.Option_Count.ToString();
			
			// The extra bonus comes from the Add_Option fields of the group's last entry.
			data = OptionTable.GetPropertyFromOptionType(lastLevelConstell.Add_Option_Type);
			str = string.Empty;
			
			str = data.Divide_1 > 1 ? 
				string.Format("{0}%", lastLevelConstell.Add_Option_Count / 100f) : lastLevelConstell.Add_Option_Count.ToString();
			
			_Txt_Add_Stat.text = data.Name;
			_label_Add_Stat.text = str;
					
			_label_Need_Cost.text = _NowConstell_Data.Essence.ToString();
			_label_need_Gold.text = _NowConstell_Data.Gold.ToString();
			// Rate is stored in hundredths of a percent: 3500 shows "35%".
			_label_Rate.text = string.Format("{0}%", ((_NowConstell_Data.Rate) * 0.01f).ToString());

			// The button stays hidden once the chain has ended.
			_open_Button.SetActive(nowConstell_ID > 0);
		}
		else if (_isOpenAbleConstellation == true)
		{
			data = OptionTable.GetPropertyFromOptionType(lastLevelConstell.OptionType);
			string str = string.Empty;
			
			data = OptionTable.GetPropertyFromOptionType(lastLevelConstell.Add_Option_Type);
			str = string.Empty;
					
			str = data.Divide_1 > 1 ?
				string.Format("{0}%", lastLevelConstell.Add_Option_Count / 100f) : lastLevelConstell.Add_Option_Count.ToString();

			_Txt_Add_Stat.text = data.Name;
			_label_Add_Stat.text = str;
					
			_label_Need_Cost.text = "0";
			_label_need_Gold.text = "0";
			_label_Rate.text = "0%";

			_open_Button.SetActive(false);
		}
		else
		{
			// set data for name and pic only
			ConstellationTableData temp = _NowConstell_List[0];
			
			data = OptionTable.GetPropertyFromOptionType(temp.OptionType);
			data = OptionTable.GetPropertyFromOptionType(lastLevelConstell.Add_Option_Type);
			
			_Txt_Add_Stat.text = data.Name;
			// Locked pages show the bonus name with its value hidden.
			_label_Add_Stat.text = "?????";
			
			_label_Need_Cost.text = "0";
			_label_need_Gold.text = "0";
			_label_Rate.text = "0%";

			_open_Button.SetActive(false);
		}
	}

	public void OnClickConstellationOpen()
	{
		if(isButtonBlock)
		{
			return;
		}
		
		// Owned essence counts as 0 when there is no town object.
		TownObjectInfo TownObjectData = TownInfo.Instance.GetTownObjectFromMakePoint(_NowConstell_Data.EssenceID);
		int enoughCost = 0;

		if (TownObjectData != null)
		{
			enoughCost = TownObjectData.save_point;
		}
		
		if (_NowConstell_Data.Essence > enoughCost)
		{
			MessageBoxUI.Instance.PushMessageBox(
				InGameMessageTable.GetPropertyFromLanguage("_label_Constell_NotEnough_Cost"));
			return;
		}
				
		if (_NowConstell_Data.Gold > UserInfo.Instance.UserInfoData.gold)
		{
			// The message box gets this object and the name BuyGold, together with a shop label.
			MessageBoxUI.Instance.PushMessageBox(
				InGameMessageTable.GetPropertyFromLanguage("_label_Constell_NotEnough_Gold"), gameObject, "BuyGold",
				 InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Shop"));

			return;
		}
		
		// Both costs are checked only here, on the client, before the request is handed to
		// TownInfo.
		TownInfo.Instance.Senc_C2S_ConstellationOpen();
	}

	public void BuyGold()
	{
		if(ShopUI.Instance != null)
			ShopUI.Instance.OnClickTopGoldButton();
	}
	
	public float GetConstellationBuff(OptionTypeEnum _type)
	{
		// The totals are built on the first query and rebuilt after each successful open.
		if (_constellationBuff == null)
		{
			SetConstellationBuff();
		}
		
		if (_constellationBuff.ContainsKey(_type))
		{
			return _constellationBuff[_type];
		}
		else
		{
			// Types with no entry give 0, and the stored ints are returned as float.
			return 0.0f;
		}
	}
		
	public void SetConstellationBuff()
	{
		_constellationBuff = new Dictionary<OptionTypeEnum, int>();
		
		// An entry counts as opened when its ID is at or below the saved constellationID, so IDs
		// must rise along the opening order.
		List<ConstellationTableData> dataList = ConstellationTable.TableList.FindAll(
			delegate(ConstellationTableData val)
		{
			return val.ID <= UserInfo.Instance.UserInfoData.constellationID;
		});
		
		for (int i = 0; i < dataList.Count; ++i)
		{
			if (_constellationBuff.ContainsKey(dataList[i].OptionType))
			{
				_constellationBuff[dataList[i].OptionType] += dataList[i].Option_Count;
			}
			else
			{
				_constellationBuff.Add(dataList[i].OptionType, dataList[i].Option_Count);
			}
			
			// Entries whose ID ends in 10, such as 1010 but not 1009, also add their
			// Add_Option_Count.
			if (dataList[i].ID % 100 == 10)
			{
				if (_constellationBuff.ContainsKey(dataList[i].Add_Option_Type))
				{
					_constellationBuff[dataList[i].Add_Option_Type] += dataList[i].Add_Option_Count;
				}
				else
				{
					_constellationBuff.Add(dataList[i].Add_Option_Type, dataList[i].Add_Option_Count);
				}
			}
		}
	}

	public void SetActive_BG(bool isbool)
	{
		_bgObject.SetActive(isbool);
	}

	public void OnClickStatAll()
	{
		ConstellationPopup.Instance.Show();
	}
}
