/*
 * Lists the town's resource stock and one slot per town object, and hands off to the detail
 * panels. Show localizes once, sets the top bar state, and fills the resource counters and slots.
 * InDepthHide hides the list while flagging that a detail panel is open. Hide returns the top bar
 * to the castle lobby.
 */
using UnityEngine;

// 마을 정보 UI
// 마을 시설 슬롯을 출력
// 선택시 TownObjectInfoUI로 이동
// 자원 출력
public class TownInfoUI : MonoBehaviour
{
    public static TownInfoUI Instance;
    public GameObject _uiObj;
    
    // 재료 수
    public UILabel _staticLabel_Materiels;
    public UILabel[] _materielsCount;

    // 마을 시설 정보
    public TownInfoObjectSlotUI[] _slots;

    /// <summary>
    /// True only after InDepthHide; Show and Hide reset it.
    /// </summary>
    public bool _isInDepth; // 한단객묻혀 드러가는거

	bool _isFirstShow = true;


	public UILabel _Txt_Left_Top_Title;
	public UILabel _Txt_Left_Top_Desc;
	public UILabel _Txt_Left_Bottom_Title;
	public UILabel _Txt_Left_Bottm_Desc;
	public UILabel _Txt_Right_Top_Title;
	public UILabel _Txt_Right_Top_Desc;
	public UILabel _Txt_TownObject_Placement_Btn;

    void Awake()
    {
        // Assigned on every Awake, unlike the gate panel, which keeps the first instance.
        Instance = this;

        _uiObj.SetActive(true);
        gameObject.SetActive(false);

        _isInDepth = false;
    }

    void Localization()
    {
        _staticLabel_Materiels.text = InGameMessageTable.GetPropertyFromLanguage("static_label_townInfo_title");

		_Txt_Left_Top_Title.text = InGameMessageTable.GetPropertyFromLanguage("static_label_townInfo_top_title");
		_Txt_Left_Top_Desc.text = InGameMessageTable.GetPropertyFromLanguage("static_label_townInfo_top_desc");
		_Txt_Left_Bottom_Title.text = InGameMessageTable.GetPropertyFromLanguage("static_label_townInfo_bottom_title");
		_Txt_Left_Bottm_Desc.text = InGameMessageTable.GetPropertyFromLanguage("static_label_townInfo_bottom_desc");
		_Txt_Right_Top_Title.text = InGameMessageTable.GetPropertyFromLanguage("static_label_townInfo_right_title");
		_Txt_Right_Top_Desc.text = InGameMessageTable.GetPropertyFromLanguage("static_label_townInfo_right_desc");
        _Txt_TownObject_Placement_Btn.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_TownObjectPlacement");
    }

    public void UpdateUI()
    {
        for(TownObjectTypeEnum e = TownObjectTypeEnum.kTree; e <= TownObjectTypeEnum.kForge; e = e + 1)
        {
            // Counters are indexed by type value minus one. save_point uses #,##0, so zero prints
            // as "0", while MaxKeep uses #,##, which prints zero as an empty string.
            _materielsCount[((int)e-1)].text = string.Format("{0}/{1}", TownInfo.Instance.GetTownObjectFromType(e).save_point.ToString("#,##0"), TownInfo.Instance.GetTownObjectFromType(e).tableData.MaxKeep.ToString("#,##"));
        }
    }

    public void Show()
    {
		if (_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}
        _isInDepth = false;
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kTownInfoUI); ;
        gameObject.SetActive(true);

        UpdateUI();

        // Facility slots sit at type value minus one for each type from kTree below kMax; the gate
        // slots below use type value minus two.
        for (TownObjectTypeEnum e = TownObjectTypeEnum.kTree; e < TownObjectTypeEnum.kMax; e = e + 1)
        {
            _slots[((int)e - 1)].SetInfo(TownInfo.Instance.GetTownObjectFromType(e));
        }

        for (TownObjectTypeEnum e = TownObjectTypeEnum.kGate1; e <= TownObjectTypeEnum.kGate3; e = e + 1)
        {
            _slots[((int)e - 2)].SetInfo(TownInfo.Instance.GetTownObjectFromType(e));
        }
    }

    public void InDepthHide() // 한단깊숙히 드러가는거
    {
        _isInDepth = true;
        // Leaves the top bar state untouched, unlike Hide.
        gameObject.SetActive(false);
    }

    public void Hide()
    {
        _isInDepth = false;
        gameObject.SetActive(false);
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleLobby); ;
    }

    public void ShowTownObjectInfo(TownObjectInfo info)
    {
        // Hides the list without setting _isInDepth.
        gameObject.SetActive(false);
        if (TownObjectInfoUI.Instance)
        {
            TownObjectInfoUI.Instance.Show(info);
        }
    }

	public void OnPlacementClick()
	{
        // Hide resets the top bar to the lobby before placement starts.
        Hide();
        CastleLobbyUI.Instance.OnPlacementButtonClick();

	}
}
