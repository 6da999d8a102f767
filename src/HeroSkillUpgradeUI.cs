/*
 * Shows a hero's skill upgrade screen. HeroSkillUpgradeUI.Show stores the hero, switches the top
 * bar to its skill upgrade state, hides the hero state panel and fills one HeroSkillUpgradeSlotUI
 * per skill entry, and Hide reverses those panel changes. Each slot shows its skill's name, icon,
 * description, level checks and grade effect, and disables its upgrade button at max level.
 */
using UnityEngine;

public class HeroSkillUpgradeSlotUI : MonoBehaviour 
{
    public UILabel _staticLabel_Upgrade1;
    public UILabel _staticLabel_Upgrade2;
    public UILabel _staticLabel_Upgrade;

    public UILabel _label_SkillName;
    public UILabel _label_SkillTooltip;
    public UISprite _sprite_SkillIcon;
    public UILabel _label_Up1Text;
    public UILabel _label_Up1NeedHeart;
    public UISprite _sprite_Up1check;
    public UILabel _label_Up2Text;
    public UILabel _label_Up2NeedHeart;
    public UISprite _sprite_Up2check;
    public UIButton _button_Upgrade;
    public UISprite _sprite_MaxGrade;
    public UILabel _staticLable_MaxGrade;

    public GameObject[] _fx_Grade;

    private int _baseSkillID;
    private ActiveSkillLevelData _data;

	void Start () 
    {
        _staticLabel_Upgrade1.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_SkillUpgrade1");
        _staticLabel_Upgrade2.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_SkillUpgrade2");
        _staticLabel_Upgrade.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_SkillUpgrade");

        _staticLable_MaxGrade.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_MaxGrade");
	}
	
    /// <summary>
    /// Level checks are cumulative, so level 2 lights both marks. All grade effects are cleared,
    /// then effect SkillLevel - 1 turns on if it exists: level 2 with three effects lights
    /// _fx_Grade[1], and level 0 lights none.
    /// </summary>
    public void SetSkillData(int baseSkillID, ActiveSkillLevelData data)
    {
        _baseSkillID = baseSkillID;
        _data = data;

        _sprite_SkillIcon.spriteName = _data.skillInfoData.SkillIcon;
        _label_SkillName.text = _data.skillInfoData.Name;
        _label_SkillTooltip.text = _data.optionDesc;

        _sprite_Up1check.gameObject.SetActive(_data.SkillLevel >= 1);
        _sprite_Up2check.gameObject.SetActive(_data.SkillLevel >= 2);

        for (int i = 0; i < _fx_Grade.Length; ++i)
            _fx_Grade[i].SetActive(false);

        if (data.SkillLevel > 0 && data.SkillLevel <= _fx_Grade.Length)
            _fx_Grade[_data.SkillLevel - 1].SetActive(true);

        // At max level, the upgrade label switches to its max text and the button is disabled.
        if (data.MaxLevel == data.SkillLevel)
            _staticLabel_Upgrade.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_SkillUpgrade_Max");
        else
            _staticLabel_Upgrade.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_SkillUpgrade");

        _button_Upgrade.isEnabled = data.MaxLevel != data.SkillLevel;
    }

    public void SendSkillUpgrade()
    {

    }
}

public class HeroSkillUpgradeUI : MonoBehaviour 
{
    public static HeroSkillUpgradeUI Instance;
    public GameObject _uiObj;
    public UILabel _label_NameTitle;
    public UILabel _label_Name;
    public UILabel _staticLabel_Tip1;
    public UILabel _staticLabel_Tip2;
    
    private HeroInfo _heroInfo;
    public UILabel _label_HeartCount;
    public HeroSkillUpgradeSlotUI[] _skillSlotUI;
    private bool _isFirstShow   = true;

	/// <summary>
	/// Sets Instance unconditionally and starts hidden; Start, which activates _uiObj, runs on the
	/// first Show.
	/// </summary>
	void Awake () 
    {
        Instance = this;
        gameObject.SetActive(false);
	}

    void Start()
    {
        _uiObj.SetActive(true);
    }

    private void Localization()
    {
        _staticLabel_Tip1.text      = InGameMessageTable.GetPropertyFromLanguage("HeroSkillUpgradeUI.Tip1");
        _staticLabel_Tip2.text      = InGameMessageTable.GetPropertyFromLanguage("HeroSkillUpgradeUI.Tip2");
   }
	
    public void Show(HeroInfo heroInfo)
    {
        if (_isFirstShow)
        {
            Localization();
            _isFirstShow = false;
        }

        TopInfoUI.Instance.Show();
        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kSkillUpgrade);
        HeroUIStateInfo.Instance.Hide();

        _heroInfo = heroInfo;
        gameObject.SetActive(true);
        _label_NameTitle.text = heroInfo.tableData.Title;
        _label_Name.text = heroInfo.tableData.Name;

        UpdateUI();
    }

    /// <summary>
    /// Fills slots in the enumeration order of skill_enchant_list, passing each key and value to
    /// the level table, and stops at SkillCount. Any remaining slots below SkillCount are hidden,
    /// so SkillCount 3 with two entries fills slots 0 and 1 and hides slot 2.
    /// </summary>
    public void UpdateUI()
    {
        int i = 0;
        foreach (System.Collections.Generic.KeyValuePair<int, int> skillData in _heroInfo.skill_enchant_list)
        {
            ActiveSkillLevelData skillLvData = ActiveSkillLevelTable.GetPropertySkillData(skillData.Key, skillData.Value);
            _skillSlotUI[i].gameObject.SetActive(true);
            _skillSlotUI[i++].SetSkillData(skillLvData.SkillGroup, skillLvData);
            if (i >= _heroInfo.tableData.SkillCount)
                break;
        }

        for (; i < _heroInfo.tableData.SkillCount; i++)
        {
            _skillSlotUI[i].gameObject.SetActive(false);
        }

        // Formats with group separators, so 12345 appears as 12,345 under a culture that uses
        // commas.
        _label_HeartCount.text = UserInfo.Instance.UserInfoData.friendship_point.ToString("#,##0");
    }

	/// <summary>
	/// Undoes Show's panel changes by hiding the top bar and showing the hero state panel again.
	/// </summary>
	public void Hide () 
    {
        TopInfoUI.Instance.Hide();
        gameObject.SetActive(false);
        HeroUIStateInfo.Instance.Show();
	}

    public void OnClockButtonClick()
    {
        Hide();
    }
}
