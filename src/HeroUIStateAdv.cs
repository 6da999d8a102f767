/*
 * Drives the adventure-stage preparation screen. A quest click requests the item inventory and
 * polls until it reports updated, then shows the team panel and fills in the stage name, six
 * potion cards and the monster icons for the chosen stage. Potion cards are created once into
 * _portions and refreshed from the inventory on every Setup. SelectPortionText toggles selections,
 * and GetSelectPortion reads them back while also recomputing the experience multiplier exposed
 * through ExpPotionRate. Auto-skill is allowed only if the user's gold covers a price loaded
 * lazily from the global table, unless the user gets it free; a static Instance holds the first
 * live copy.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class HeroUIStateAdv : HeroUIStateBase
{
	#region Define

	/// <summary>
	/// Slot indices into _portions, _selectArrows and the position arguments; PORTION_MAX sizes
	/// every per-potion array.
	/// </summary>
	private const int PORTION_ATTACK = 0;
	private const int PORTION_DEFENSE = 1;
	private const int PORTION_MOVE_SPEED = 2;
	private const int PORTION_ATTACK_SPEED = 3;
    private const int PORTION_EXTRA_GOLD = 4;
    private const int PORTION_EXTRA_EXP = 5;
	private const int PORTION_MAX = 6;
	/// <summary>
	/// Table id of the first potion; slot i uses PORTION_TABLE_ID + i * 10, so slot 2 maps to 8031
	/// and slot 5 to 8061.
	/// </summary>
	private const int PORTION_TABLE_ID = 8011;


    /// <summary>
    /// Indices into _lblVipAutoSkills: VIP_NONE is shown to paying users, VIP_AUTOSKILL to users
    /// with free auto-skill; VIP_MAX is the exact length the array needs before the labels are
    /// toggled.
    /// </summary>
    private const int VIP_NONE = 0;
    private const int VIP_AUTOSKILL = 1;
    private const int VIP_MAX       = 2;


    /// <summary>
    /// Per-slot potion state; as a struct it must be changed through _portions[i] so the array
    /// element itself is updated.
    /// </summary>
    public struct Portion
    {
        private bool _isSelect;
        private ItemInfo _info;
        private HeroPortionCard _card;
        private UISprite _selectImg;

        public bool IsSelect
        {
            // Setting the flag keeps the card's own highlight and the arrow sprite in step with
            // it, each only when assigned.
            set
            {
                _isSelect = value;
                if (_card != null)
                {
                    _card.SelectCard(value);
                }
				
				if (_selectImg != null)
				{
					_selectImg.gameObject.SetActive(value);
				}
            }
            get
            {
                return _isSelect;
            }
        }

        public ItemInfo Info
        {
            set
            {
                _info = value;
            }
            get
            {
                return _info;
            }
        }

        public HeroPortionCard Card
        {
            set
            {
                _card = value;
            }
            get
            {
                return _card;
            }
        }

        public UISprite SelectImg
        {
            set
            {
                _selectImg = value;
            }
            get
            {
                return _selectImg;
            }
        }
    }
	#endregion

	#region Variable

    /// <summary>
    /// Set in Awake by the first instance; other screens reach this one through it.
    /// </summary>
    public static HeroUIStateAdv Instance;

	/// <summary>
	/// Filled by Localization against a five-key list in the same order, so it must hold at most
	/// five labels.
	/// </summary>
	public UILabel[] 		 _staticLabels;

    // 팀 UI
    public HeroUIStateTeam _uiStateTeam;
    public GameObject _uiAdv;

    // 스테이지 이름
    public UILabel _stageName;
	/// <summary>
	/// Index last passed to Setup; OnClickStarAdv hands it to AdvReadyUI.
	/// </summary>
	private int _stageID;

    // 포션 선택 표시
    public bool[]   _selectPortions = new bool[PORTION_MAX];
	public UISprite[] _selectArrows;
    public UILabel _selectExplain;

    // 포션 정보
    private Portion[] _portions;
    public GameObject _portionPrefab;
	public GameObject[] _portionPositions;
    public GameObject[] _potionToolTipPositions;

    // 퀘스트 경험치 비율
    private SecureFloat _expPotionRate = new SecureFloat();

    public SecureFloat ExpPotionRate
    {
        get
        {
            return _expPotionRate;
        }
    }

	// 오토스킬
    public UIToggle _checkAutoSkill;
    /// <summary>
    /// Gold cost of auto-skill; it stays 0 until CheckVipAutoSkill loads it, and 0 is how that
    /// method knows to load it.
    /// </summary>
    private int _priceAutoSkill;
    /// <summary>
    /// True only after OnClickAutoSkill accepted the checked toggle.
    /// </summary>
    private bool _isAutoSkill;

    public bool IsAutoSkill
    {
        get
        {
            return _isAutoSkill;
        }
    }

    // 몬스터 정보
    public UIButton[] _btnMonsters;
    public UISprite[] _imgMonsterAttributes;
    public UILabel[] _lblMonsterTootips;

	/// <summary>
	/// Stage row found by Setup; OnClickMonsterImg reads its monster list, so Setup must run before
	/// monster clicks.
	/// </summary>
	private AdvStageTableData _questData;

    // 카메라
    private Camera _mainCamera;

    // 몇번째 섹션에 들어 왔는지
    private int _advIdx;

    // 오토스킬 vip 텍스트
    public UILabel[] _lblVipAutoSkills;

    #endregion

    #region MonoBehaviour Functions

    /// <summary>
    /// Keeps the first instance and destroys later copies; also starts the EXP multiplier at 1 and
    /// the auto-skill toggle unchecked.
    /// </summary>
    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        Instance = this;

        _expPotionRate.Set(1f);
        _checkAutoSkill.value = false;
    }

    protected override void Start()
    {
        Localization();
    }

    #endregion

    #region Member Functions

    public void Localization()
    {
        string[] sLabels = { 	"Text_HeroUI_Adv_BuyItem",
                                "Text_HeroUI_Adv_MonsterInfo",
								"Text_Button_HeroUI_Adv_Start",
								"_txt_HeroPvp_ManageTeam",
								"HeroUIAdvItemAutoSkill"
							};

        for (int i = 0; i < _staticLabels.Length; ++i)
        {
			// A missing label logs an error and the loop goes on, so the remaining labels are
			// still filled.
			if (_staticLabels[i] != null && sLabels[i] != null)
			{
				_staticLabels[i].text = InGameMessageTable.GetPropertyFromLanguage(sLabels[i]);
			}
			else
				DebugTool.DebugLog.Log("[ERROR] _staticLabels is null. : " + gameObject.name);
		}

    }

	public override void Show()
	{
		base.Show();

        // Setup is re-run only when the manager is showing adventure team content, that is, on
        // return from team management, using the stored _advIdx.
        if (HeroUIManager.Instance._contentType == HeroUIConst.ContentType.kAdvTeam)
		{
            _uiStateTeam.Show();
            _uiAdv.SetActive(true);

            Setup(_advIdx);
		}
	}

	public override void Hide()
	{
		base.Hide();
		_uiAdv.SetActive(false);
	}

	/// <summary>
	/// Closes this screen, the team panel and the hero UI manager together.
	/// </summary>
	public void HideAfterPacket()
	{
		Hide();
		HeroUIStateTeam.Instance.Hide();
		HeroUIManager.Instance.Hide();
    }

    /// <summary>
    /// Asks for a fresh inventory and waits for it. Restarting the coroutine by name keeps a single
    /// wait running on repeated clicks, and _advIdx is stored first so Setup uses the latest click.
    /// </summary>
    public void OnClickQuestButton(int idx)
    {
        if (ItemInven.Instance != null)
        {
            ItemInven.Instance.Send_C2S_Item_Inven();
            _advIdx = idx;

            StopCoroutine("WaitUntilRecvData");
            StartCoroutine("WaitUntilRecvData");
        }
    }

    private IEnumerator WaitUntilRecvData()
    {
        // Polls every 0.1 seconds; if the inventory never reports updated, the screen never opens.
        while (ItemInven.Instance.IsUpdate == false)
        {
            yield return new WaitForSeconds(0.1f);
        }

        _uiAdv.SetActive(true);

        if (TopInfoUI.Instance != null)
        {
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIAdv);
        }

        _uiStateTeam.Show();
        QuestLobbyUI.Instance.Hide();
        Setup(_advIdx);
    }

    /// <summary>
    /// Builds the screen for stage idx in this order: potion cards (created once), their counts
    /// from the inventory, stage name, explanation text, monster icons, then the auto-skill price
    /// and labels.
    /// </summary>
    public void Setup(int idx)
    {
        // 포션 리스트를 현재 인터페이스 창에 보여준다.
        int questID = 0;
        int areaID = 0;
        // idx is also kept in _stageID; the idx parameter itself is reused below as the monster
        // loop counter.
        int stageID = _stageID = idx;

        int tableId = 0;
        ItemInfo itemInfo = null;

        // Cards are instantiated only on the first Setup; later calls only refresh counts and
        // selections.
        if (_portions == null)
        {
			GameObject potionCardParent = null; 

            _portions = new Portion[PORTION_MAX];

			for (int i = 0; i < PORTION_MAX; ++i)
			{
				potionCardParent = NGUITools.AddChild(_portionPositions[i], _portionPrefab);
    		
                if (potionCardParent != null)
                {
                    // For example i = 3 gives 8041; UpdateCard also receives the slot index.
                    tableId = PORTION_TABLE_ID + (i * 10);
    				_portions[i].Card = potionCardParent.GetComponentInChildren<HeroPortionCard>();
    				_portions[i].Card.UpdateCard(tableId, i);
    				_portions[i].SelectImg = _selectArrows[i];
    				_portions[i].IsSelect = false;

    				potionCardParent.name = string.Format("HeroPotionCard{0}", i + 1);
                }
                else
                {
                    DebugTool.DebugLog.Log(string.Format("[HeroUIStateAdv] portion is null : {0}", i));
                }
			}
        }
        
		for (int i = 0; i < PORTION_MAX; ++i)
		{
            tableId = PORTION_TABLE_ID + (i * 10);
            // Array.Find returns null when no inventory item has this table id, which leads to the
            // placeholder branch.
            itemInfo = Array.Find(ItemInven.Instance.ItemInvenData.item, (aInfo) => { return aInfo.item_table_id == tableId; });
			
			if (itemInfo != null)
			{
				// 기본적으로 포션이 있는 경우 포션 정보를 넘겨 준다.
				_portions[i].Info = itemInfo;
				_portions[i].Card.SetCount(itemInfo.stack_count);

				// A held but empty stack is deselected so GetSelectPortion reports 0 for it.
				if(itemInfo.stack_count <= 0)
				{
					_portions[i].IsSelect = false;
				}
			}
			else
			{
                // 포션이 없는 경우는 현재 스텍 카운트가 0으로 나타난다.
                ItemInfo info = new ItemInfo();
                info.item_table_id = tableId;

				_portions[i].Info = info;
                _portions[i].Card.SetCount(0);
                _portions[i].IsSelect = false;
			}
		}

        if (QuestStagePanel.Instance != null)
        {
            if (Table<QuestListTableData>.Count > 0 && Table<AdvStageTableData>.Count > 0 )
            {
                string strStageName = string.Empty;
                areaID = QuestStagePanel.Instance.GetStageIdx();
                // For example areaID 1 and stageID 2 give 10001 + 2 + 10 = 10013; this id drives
                // the last-play index, the stage name and the monster lookup.
                questID = 10001 + stageID + (areaID * 10);

                QuestLobbyUI.Instance.SetLastPlayIndex(questID);

                // The label is only written when the stage row exists; otherwise the previous text
                // stays.
                if (Table<AdvStageTableData>.TableList.Exists((quest) => { return quest.ID == questID; }))
                {
                    strStageName = Table<QuestListTableData>.TableList.Find((data) => { return data.ID == areaID; }).Name;
                    // Numbers are shown 1-based: area 1, stage 2 appears as "Name 2-3".
                    strStageName = string.Format("{0} {1}-{2}", strStageName, areaID + 1, stageID + 1);

                    _stageName.text = strStageName;
                } 
            }
        }

        _selectExplain.text = InGameMessageTable.GetPropertyFromLanguage("HeroUIAdvItemEmpty");

        #region 몬스터 정보

        // questID stays 0 when QuestStagePanel is missing or a table is empty; if no row matches,
        // monsters stays null and every monster button is hidden.
        _questData = Table<AdvStageTableData>.TableList.Find((data) => { return (data.ID == questID); });
        int[] monsters = (_questData != null) ? _questData._MonsterInfo : null;
		int maxMonsterCnt = (monsters != null) ? monsters.Length : 0;

		for(idx = 0; idx < _btnMonsters.Length; ++idx)
		{
			GameObject imgObj = _btnMonsters[idx].gameObject;
			
			// A button is shown only when the stage lists a positive monster id at that index;
			// zero or absent entries hide it.
			if (idx < maxMonsterCnt && 0 < monsters[idx])
			{
				imgObj.SetActive(true);
                
                MonsterTableData mData = Table<MonsterTableData>.GetProperty(monsters[idx]);
				
				if(mData != null)
				{
					_btnMonsters[idx].normalSprite = mData.IconID;
 
					// The attribute icon is optional per slot and hidden when its attribute row is
					// not found.
					if (_imgMonsterAttributes != null && idx < _imgMonsterAttributes.Length && _imgMonsterAttributes[idx] != null)
					{
                        AttributeTableData aData = Table<AttributeTableData>.GetProperty(mData.AttributeID);
						if (aData != null)
						{
							if (!_imgMonsterAttributes[idx].gameObject.activeSelf)
							{
								_imgMonsterAttributes[idx].gameObject.SetActive(true);
							}

							_imgMonsterAttributes[idx].spriteName = aData.IconID;
						}
						else
						{
							if (_imgMonsterAttributes[idx].gameObject.activeSelf)
							{
								_imgMonsterAttributes[idx].gameObject.SetActive(false);
							}
						}
					}
	 			}
	 			else
                    imgObj.SetActive(false);   
			}
			else
				imgObj.SetActive(false);   
		}
		
        // Hides any monster tooltip left open from a previous stage.
        ClearMonsterToolTip();

        #endregion

        // 자동 스킬 비용 설정
        CheckVipAutoSkill();
    }

    /// <summary>
    /// Checks the stage-start payment first; on a shortfall it shows a message box whose button
    /// calls BuyKey on this object by name, and stops.
    /// </summary>
    public void OnClickStarAdv()
    {
        if (QuestStagePanel.Instance != null && AdvReadyUI.Instance != null && AccountUI.Instance != null && HeroUIValidation.Instance != null)
        {
            if (!HeroUIValidation.Instance.CheckPayment(HeroUIValidation.Type.kStartAdv, 1))
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("kNotEnoughPP"), gameObject, "BuyKey", InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_HeroUI_UP_Buy"));
                return;
            }

            AdvReadyUI.Instance.Show(_stageID);

            // Records the account level before the run unless a level-up is already flagged.
            if (AccountUI.Instance != null && !AccountUI.Instance._isAccountLevelUp)
            {
                AccountUI.Instance.SetAdvBeforeLevel();
            }
        }
    }

    public void BuyKey()
    {
        if (TopInfoUI.Instance != null)
        {
            TopInfoUI.Instance.OnKeyButtonClick();
        }
    }

	/// <summary>
	/// Switches the manager to adventure team content; a later Show sees kAdvTeam and re-runs
	/// Setup.
	/// </summary>
	public void OnClickTeamManage()
	{
        HeroUIManager.Instance.Show(HeroUIConst.ContentType.kAdvTeam);
        MainLobbyUI.Instance.Hide();
    }

	/// <summary>
	/// The whole hero UI manager object is deactivated while the shop is open; the top info state
	/// marks the shop as entered from here.
	/// </summary>
	public void OnClickShop()
	{
		if (ShopUI.Instance != null)
		{
			ShopUI.Instance.Show(false);
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIAdvToShop);
            HeroUIManager.Instance.gameObject.SetActive(false);
		}
	}

	public void BuyGold()
	{
        if (ShopUI.Instance != null)
        {
            ShopUI.Instance.OnClickTopGoldButton();
        }
	}

    /// <summary>
    /// Toggles a slot and refreshes the explanation. At most one arrow shows: the toggled slot if
    /// it is now selected, else the first other selected slot, else none. For example, with slots 1
    /// and 3 selected, deselecting 3 moves the arrow and text to slot 1.
    /// </summary>
    public void SelectPortionText(int tableId, int position)
    {
		if (0 < tableId && position < _portions.Length)
		{
	        string strName = string.Empty;
            string strText = string.Empty;
			
			_portions[position].IsSelect = !_portions[position].IsSelect;
			// 선택을 초기화
			for (int i = 0; i < PORTION_MAX; ++i)
				_selectArrows[i].gameObject.SetActive(false);
	
			if(_portions[position].IsSelect)
				_selectArrows[position].gameObject.SetActive(true);
			else
			{
				// -1 means nothing selected and falls to the default text in the switch.
				position = -1;
				for (int i = 0; i < PORTION_MAX; ++i)
				{
					if (_portions[i].IsSelect)
					{
						position = i;
						_selectArrows[i].gameObject.SetActive(true);
						break;
					}
				}
			}
	        
	        switch (position)
	        {
	            case PORTION_ATTACK:
	            case PORTION_DEFENSE:
	            case PORTION_MOVE_SPEED:
	            case PORTION_ATTACK_SPEED:
                case PORTION_EXTRA_GOLD:
                case PORTION_EXTRA_EXP:
	                // Name and tooltip come from the table row of the slot's item.
	                strName = _portions[position].Info.tableData.Name;
                    strText = _portions[position].Info.tableData.ToolTip;
	                break;

                default:
	                strName = InGameMessageTable.GetPropertyFromLanguage("HeroUIAdvItemEmpty");
	                strText = string.Empty;
	                break;
	        }
	
	        _selectExplain.text = strName + "            " + strText;
		}
    }

    /// <summary>
    /// Returns the uid of each selected potion per slot, 0 for unselected ones, and recomputes
    /// ExpPotionRate as a side effect, so it must run before that rate is read.
    /// </summary>
    public int[] GetSelectPortion()
    {
        int[] selects = new int[PORTION_MAX];

        _expPotionRate.Set(1f);

        if (_portions != null && _portions.Length == PORTION_MAX)
        {
			for (int i = 0; i < PORTION_MAX; ++i)
			{
                if (_portions[i].Info != null)
                {
                    selects[i] = _portions[i].IsSelect ? (int)_portions[i].Info.uid : 0;

                    if (0 < selects[i] && _portions[i].Info.tableData.OptionType_1 == OptionTypeEnum.kEXP_RATE)
                    {
                        // OptionPoint_1 is divided by 10000, so 15000 gives 1.5; results at or
                        // below 0 or above 3 fall back to 1. With several selected EXP potions the
                        // last slot wins.
                        _expPotionRate.Set((float)(1.0 * _portions[i].Info.tableData.OptionPoint_1 / 10000.0));
                        if (_expPotionRate.Get() <= 0f || 3f < _expPotionRate.Get())
                        {
                            _expPotionRate.Set(1f);
                        }
                    }
                }
                else
                {
                    selects[i] = 0;
                    selects[i] = 10;
                }
			}
        }

        return selects;
    }

    /// <summary>
    /// Slots whose Info is null leave a null icon name.
    /// </summary>
    public string[] GetPortionIcons()
    {
        string[] icons = new string[PORTION_MAX];

		if (_portions != null && _portions.Length == PORTION_MAX)
		{
			for (int i = 0; i < PORTION_MAX; ++i)
			{
				if (_portions[i].Info != null)
				{
					icons[i] = _portions[i].Info.tableData.IconID;
				}
			}
		}

        return icons;
    }

    /// <summary>
    /// Slots whose Info is null leave a null tooltip.
    /// </summary>
    public string[] GetPotionToolTip()
    {
        string[] strs = new string[PORTION_MAX];

		if (_portions != null && _portions.Length == PORTION_MAX)
		{
			for (int i = 0; i < strs.Length; ++i)
			{
				if (_portions[i].Info != null)
				{
					strs[i] = _portions[i].Info.tableData.ToolTip;
				}
			}
		}

        return strs;
    }

    /// <summary>
    /// Shows the item tooltip anchored at the slot's tooltip position, converted to screen
    /// coordinates through the UI camera; out-of-range positions only log.
    /// </summary>
    public void ClickCardToolTip(ItemTableData itemData, int position)
    {
        if (itemData != null && 0 <= position && position < PORTION_MAX)
        {
            if (_mainCamera == null)
            {
                _mainCamera = Array.Find(Camera.allCameras, (cam) => { return cam.name == "UI Camera1"; });
            }

            if (_mainCamera != null && CommonUI.Instance != null && position < _potionToolTipPositions.Length && _potionToolTipPositions[position] != null)
            {
                CommonUI.Instance.ToolTip(itemData.Name, itemData.ToolTip, _mainCamera.name, _mainCamera.WorldToScreenPoint(_potionToolTipPositions[position].transform.position));
            }
            else
            {
                DebugTool.DebugLog.Log("ToolTip is Failed (HeroUIStateAdv)");
            }
        }
        else
        {
            DebugTool.DebugLog.Log("ItemData is null (HeroUIStateAdv)");
        }
    }

    /// <summary>
    /// Runs on toggle changes. Turning it on loads the price if needed, then rejects the toggle
    /// (unchecks it and offers gold through BuyGold) when gold is below the price and auto-skill is
    /// not free. For example, price 500 with 300 gold and no free use is rejected.
    /// </summary>
    public void OnClickAutoSkill()
    {
        if (_checkAutoSkill.value == true)
        {
            if (_priceAutoSkill <= 0)
            {
                CheckVipAutoSkill();
            }

            if (UserInfo.Instance != null && UserInfo.Instance.UserInfoData.gold < _priceAutoSkill && !UserInfo.Instance.IsAutoSkillFree())
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_valueHeroAdvPriceAutoSkill"), gameObject, "BuyGold", InGameMessageTable.GetPropertyFromLanguage("_valueHeroAdvBuyGold"));
                _checkAutoSkill.value = false;
            }
            else
            {
                _isAutoSkill = true;
            }
        }
        else
        {
            _isAutoSkill = false;
        }
    }

    public void OnClickMonsterImg(GameObject obj)
    {
        if (obj != null && 0 < _lblMonsterTootips.Length)
        {
            // The last character of the object name is the 1-based slot, so "Monster3" gives 3 and
            // index 2; int.Parse throws if that character is not a digit.
            string name = obj.name.Remove(0, obj.name.Length - 1); // 맨 마지막 글자만 남겨서 상대 위치를 파악
            int index = int.Parse(name);
            // Closing first and remembering which tooltip was open lets a second click on the same
            // monster just close it.
            int prevIndex = ClearMonsterToolTip();
            
            // 먼저 on click한 곳에 재 클릭을 한 경우에는 툴팁을 가린다.
            // 그렇지 않으면 이전 위치 정보를 가지고 문제가 생긴다.
            if (0 < index && index <= _lblMonsterTootips.Length && _lblMonsterTootips[index - 1] != null && index <= _questData._MonsterInfo.Length && 0 < _questData._MonsterInfo[index - 1] && prevIndex != (index - 1))
            {
                MonsterTableData mData = Table<MonsterTableData>.GetProperty(_questData._MonsterInfo[index - 1]);

                // 정보를 보여준다.
                _lblMonsterTootips[index - 1].text = string.Format("LV{0} {1}", mData.Level, mData.name);
                _lblMonsterTootips[index - 1].gameObject.SetActive(true);

                // 이미지 가로 길이를 맞춘다.
                UISprite sprite = _lblMonsterTootips[index - 1].gameObject.GetComponentInChildren<UISprite>();
                if (sprite != null)
                {
                    // Widens the background sprite to the label width plus 20.
                    sprite.width = _lblMonsterTootips[index - 1].width + 20;
                }
            }
        }
    }

    /// <summary>
    /// Hides every open monster tooltip and returns the index of the last one that was open, or -1
    /// when none was.
    /// </summary>
    public int ClearMonsterToolTip()
    {
        int index = -1;

        if (0 < _lblMonsterTootips.Length)
        {
            for (int i = 0; i < _lblMonsterTootips.Length; ++i)
            {
                if (_lblMonsterTootips[i] != null && _lblMonsterTootips[i].gameObject.activeSelf == true)
                {
                    _lblMonsterTootips[i].gameObject.SetActive(false);
                    index = i;
                }
            }
        }

        return index;
    }

    #region VIP

    /// <summary>
    /// Loads the price once from the "QuestAutoSkillGoldCount" global row, using 500 when the row
    /// is missing or its Note is not positive, and sets the VIP label text; every call then shows
    /// either the paying or the free label.
    /// </summary>
    public void CheckVipAutoSkill()
    {
        // 자동 스킬 비용 설정
        if (_priceAutoSkill <= 0)
        {
            GlobalTableData globalData = Table<GlobalTableData>.GetProperty("QuestAutoSkillGoldCount");

            if (globalData != null && 0 < globalData.Note)
            {
                _priceAutoSkill = globalData.Note;
            }
            else
            {
                _priceAutoSkill = 500;
            }

            string strText = string.Empty;

            strText = InGameMessageTable.GetPropertyFromLanguage("HeroAdv_VIP_AutoSkill");

            if (!string.IsNullOrEmpty(strText))
            {
                _lblVipAutoSkills[VIP_AUTOSKILL].text = strText;
            }
            else
            {
                _lblVipAutoSkills[VIP_AUTOSKILL].text = "VIP Free";
            }
        }

        // Labels are toggled only when the array has exactly two non-null labels and user info
        // exists.
        if (_lblVipAutoSkills.Length == VIP_MAX && _lblVipAutoSkills[VIP_NONE] != null && _lblVipAutoSkills[VIP_AUTOSKILL] != null && UserInfo.Instance != null)
        {
            if (UserInfo.Instance.IsAutoSkillFree())
            {
                _lblVipAutoSkills[VIP_NONE].gameObject.SetActive(false);
                _lblVipAutoSkills[VIP_AUTOSKILL].gameObject.SetActive(true);
            }
            else
            {
                _lblVipAutoSkills[VIP_NONE].gameObject.SetActive(true);
                _lblVipAutoSkills[VIP_AUTOSKILL].gameObject.SetActive(false);
            }
            
        }
    }

    #endregion

    #endregion
}
