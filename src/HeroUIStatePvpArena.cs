/*
 * Drives the PvP arena preparation screen with the same flow as the adventure screen: each Show
 * requests the item inventory, polls until it reports updated, hides the arena lobby and shows the
 * team panel and four potion cards. The cards reuse HeroUIStateAdv.Portion and are created once,
 * then refreshed from the inventory on every Setup. SelectPortionText toggles selections and moves
 * the single arrow, and GetSelectPortion reads them back as item uids. A static Instance holds the
 * first live copy.
 */
using UnityEngine;
using System.Collections;
using System;

public class HeroUIStatePvpArena : HeroUIStateBase
{
	#region Define

	private const int PORTION_ATTACK = 0;
	private const int PORTION_DEFENSE = 1;
	private const int PORTION_MOVE_SPEED = 2;
	private const int PORTION_ATTACK_SPEED = 3;
	/// <summary>
	/// Four slots, so table ids run 8011, 8021, 8031 and 8041.
	/// </summary>
	private const int PORTION_MAX = 4;
	private const int PORTION_TABLE_ID = 8011;

	#endregion

	#region Variable

    public static HeroUIStatePvpArena Instance;

    public UILabel[]        _staticLabels;

    // 팀 UI
    public HeroUIStateTeam _uiStateTeam;
    public GameObject _uiPvpArena;

    // 포션 선택 표시
    public bool[]   _selectPortions = new bool[PORTION_MAX];
	public UISprite[] _selectArrows;
    public UILabel  _selectExplain;

	// 포션 정보
	public HeroUIStateAdv.Portion[] _portions;
    public GameObject _portionPrefab;
	public GameObject[] _portionPositions;
    public GameObject[] _potionToolTipPositions;

    // 카메라
    private Camera _mainCamera;

	public UILabel _label_pvpTeam_manager;
    #endregion

    #region MonoBehaviour Functions

    /// <summary>
    /// Keeps the first instance and destroys later copies.
    /// </summary>
    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        Instance = this;
    }

    protected override void Start()
    {
        Localization();
    }

    #endregion

    #region Member Functions

    /// <summary>
    /// Six keys are matched to _staticLabels by position, so that array must hold at most six
    /// labels.
    /// </summary>
    public void Localization()
    {
		string[] sLabels = { 	"Text_HeroUI_PvpArena_Title",
								"Text_HeroUI_PvpArena_BuyItem",
                                "Text_Button_HeroUI_PvpArena_Shop",
								"Text_Button_HeroUI_PvpArena_Start",
								"Text_HeroUI_PvpArena_BackSub",
								"_txt_HeroPvp_ManageTeam"};

		for (int i = 0; i < _staticLabels.Length; ++i)
		{
			if (_staticLabels[i] != null && sLabels[i] != null)
			{
                _staticLabels[i].text = InGameMessageTable.GetPropertyFromLanguage(sLabels[i]);
			}
			else
				DebugTool.DebugLog.Log("[ERROR] _staticLabels is null.   : " + gameObject.name);
		}
    }

	/// <summary>
	/// Every Show re-requests the inventory and rebuilds the potion cards.
	/// </summary>
	public override void Show()
	{
		base.Show();
        OnPvpArenaStartClick();
    }

	public override void Hide()
	{
		base.Hide();
        _uiPvpArena.SetActive(false);
	}

	public void HideAfterPacket()
	{
		Hide();
		HeroUIStateTeam.Instance.Hide();
		HeroUIManager.Instance.Hide();
	}

    /// <summary>
    /// Restarting the coroutine by name keeps a single wait running on repeated calls.
    /// </summary>
    public void OnPvpArenaStartClick()
    {
        if (ItemInven.Instance != null)
        {
            ItemInven.Instance.Send_C2S_Item_Inven();

            StopCoroutine("WaitUntilRecvData");
            StartCoroutine("WaitUntilRecvData");
        }
    }

    private IEnumerator WaitUntilRecvData()
    {
        // Polls every 0.1 seconds; the screen opens only once the inventory reports updated.
        while (ItemInven.Instance.IsUpdate == false)
        {
            yield return new WaitForSeconds(0.1f);
        }

        PvpArenaUI.Instance.Hide();

		if (TopInfoUI.Instance != null)
		{
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIPvpArena);
		}

        _uiPvpArena.SetActive(true);
        _uiStateTeam.Show();

        Setup();
    }

    /// <summary>
    /// Same potion refresh as the adventure screen, without stage or monster information.
    /// </summary>
    public void Setup()
    {
        // 포션 리스트를 현재 인터페이스 창에 보여준다.
		int tableId = 0;
		ItemInfo itemInfo = null;

		if (_portions == null)
		{
			GameObject potionCardParent = null; 

            _portions = new HeroUIStateAdv.Portion[PORTION_MAX];

			for (int i = 0; i < PORTION_MAX; ++i)
			{
				potionCardParent = NGUITools.AddChild(_portionPositions[i], _portionPrefab);
    		
				if (potionCardParent != null)
				{
                    tableId = PORTION_TABLE_ID + (i * 10);
					
					_portions[i].Card = potionCardParent.GetComponentInChildren<HeroPortionCard>();
					_portions[i].Card.UpdateCard(tableId, i);

                    _portions[i].SelectImg = _selectArrows[i];
					_portions[i].IsSelect = false;
				}
			}
		}

		for (int i = 0; i < PORTION_MAX; ++i)
		{
            tableId = PORTION_TABLE_ID + (i * 10);
            // Array.Find returns null when no inventory item has this table id.
            itemInfo = Array.Find(ItemInven.Instance.ItemInvenData.item, (aInfo) => { return aInfo.item_table_id == tableId; });
			
			if (itemInfo != null)
			{
				// 기본적으로 포션이 있는 경우 포션 정보를 넘겨 준다.
				_portions[i].Info = itemInfo;
				_portions[i].Card.SetCount(itemInfo.stack_count);

                // Empty stacks are deselected so they report 0 in GetSelectPortion.
                if (itemInfo.stack_count <= 0)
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

        _selectExplain.text = InGameMessageTable.GetPropertyFromLanguage("HeroUIPvpArenaItemEmpty");
    }

    public void OnClickStart()
    {
    }

	public void OnClickTeamManage()
	{
        HeroUIManager.Instance.Show(HeroUIConst.ContentType.kPvpArenaTeam);
        MainLobbyUI.Instance.Hide();
    }

	public void OnClickShop()
	{
		if (ShopUI.Instance != null)
		{
			ShopUI.Instance.Show(false);
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIPvpArenaToShop);
            HeroUIManager.Instance.gameObject.SetActive(false);
		}
	}

    /// <summary>
    /// Toggles a slot and shows one arrow: the toggled slot if now selected, else the first other
    /// selected slot; with none left, position becomes -1 and the default text is shown.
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
                strName = _portions[position].Info.tableData.Name;
                strText = _portions[position].Info.tableData.ToolTip;
                break;

            default:
                strName = InGameMessageTable.GetPropertyFromLanguage("HeroUIPvpArenaItemEmpty");
                strText = string.Empty;
                break;
        }


        _selectExplain.text = strName + "            "+ strText;
		}
    }

    /// <summary>
    /// Returns the uid of each selected potion per slot and 0 otherwise; unlike the adventure
    /// screen it has no EXP-rate side effect.
    /// </summary>
    public int[] GetSelectPortion()
    {
        int[] selects = new int[PORTION_MAX];

		if (_portions != null && _portions.Length == PORTION_MAX)
		{
			for (int i = 0; i < PORTION_MAX; ++i)
			{
				if (_portions[i].Info != null)
					selects[i] = _portions[i].IsSelect ? (int)_portions[i].Info.uid : 0;
				else
					selects[i] = 0;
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
    /// Shows the item tooltip at the slot's anchor converted to screen coordinates through the
    /// named UI camera, found once and cached; failures only log.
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
                DebugTool.DebugLog.Log("ToolTip is Failed (HeroUIStatePvpArena)");
            }
        }
        else
        {
            DebugTool.DebugLog.Log("ItemData is null (HeroUIStatePvpArena)");
        }
    }

    #endregion
}
