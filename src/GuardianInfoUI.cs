/*
 * Displays a guardian's details, a row of grade slots for its guardian type, and skill tooltips.
 * Show stores the GuardianInfo, localizes static labels on first use, switches TopInfoUI to its
 * guardian state, and fills the grade slots and arrows from the guardian's table data. Clicking a
 * grade slot calls back into OnClickGuardianGradeSlot, which moves the selection border to that
 * grade while the uncovered slot stays on the guardian's own grade. Upgrading hides this window
 * and passes the table id to GuardianUpgradeUI.
 */
using UnityEngine;
using System;

public class GuardianInfoUI : MonoBehaviour {
	
	private const int kMaxGuardianLevel = 30;
	
	/// <summary>
	/// Set in Awake; grade slots reach this window through it.
	/// </summary>
	public static GuardianInfoUI Instance;
	
	public GameObject _uiObj;
	
	public UILabel _label_Name_Title;
	public UILabel _label_Name;
	public UILabel _lblGrade;
	public UILabel _lable_Type;
	public UILabel _label_Attack;
	public UILabel _label_Level;
	public UILabel _label_Defence;
	public UILabel _label_SummonTime;
	public UILabel _label_HP;  
	public UILabel _label_UpgradeTime;

	public UISprite[] _sprite_Skill;
	
	// skill tooltip position object
	public GameObject[] _skillPositions;
	
	/// <summary>
	/// Found by name on the first skill tooltip request and cached for later ones.
	/// </summary>
	Camera _mainCamera;
	
	/// <summary>
	/// The guardian passed to Show; every handler reads its table data, so Show must run before any
	/// click.
	/// </summary>
	GuardianInfo _info;
	
	/// <summary>
	/// A scratch GuardianInfo for a grade slot other than the guardian's own. It is null while the
	/// own grade is selected and is reused, not reallocated, on later clicks.
	/// </summary>
	GuardianInfo _otherGradeInfo;
	
	// static table
	public UILabel _staticLable_Type;
	public UILabel _staticLable_Attack;
	public UILabel _staticLable_Level;
	public UILabel _staticLable_Defence;
	public UILabel _staticLable_SummonTime;
	public UILabel _staticLable_HP;  
	
	public UILabel _staticLable_Skill;
	public UILabel _txtGuardianUpgrading;
	
	public UILabel _staticLabel_Upgrade;
	public UILabel _staticLabel_UpgradeCancel;
	public UILabel _staticLabel_UpgradeImmediate;

	public GameObject _button_Upgrade;
	public GameObject _button_UpgradeCancel;
	public GameObject _button_UpgradeImmediate;	
    
    public GameObject _dummyObj;
    public GameObject _uiCharacter;
    
    public UISprite[] _skillIcons;
    
    public GuardianInfoGradeSlotUI[] _gradeGuardianSlots;
    
    public UISprite[] _nextArrows;
    
    bool _isFirstShow = true;
    /// <summary>
    /// True when the castle's grade exceeds the guardian's LevelCheck; decided in Show.
    /// </summary>
    bool _bOpen;
    int _currentGrade;
    
    string _uiCharacterFullPath = string.Empty;
    
    public GuardianInfo Info
    {
        get { return _info;}
    }
	
	/// <summary>
	/// Registers the singleton and starts hidden; Show is what makes the window visible.
	/// </summary>
	void Awake ()
	{
		Instance = this;
		
		// enable closed
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Start runs on the first activation, so _uiObj is switched on only after the window has first
	/// been shown.
	/// </summary>
	void Start()
	{
        _uiObj.SetActive(true);
	}
	
	/// <summary>
	/// Each label is overwritten only when it exists and its message lookup returns text, so a
	/// missing key leaves the prefab's own text in place.
	/// </summary>
	void Localization()
	{
		string text = InGameMessageTable.GetPropertyFromLanguage("Type");
		if (_staticLable_Type != null && string.IsNullOrEmpty(text) == false)
        {
			_staticLable_Type.text = text;
        }

		{   
			string text2 = InGameMessageTable.GetPropertyFromLanguage("Attack");
			if (_staticLable_Attack != null && string.IsNullOrEmpty(text2) == false)
            {
				_staticLable_Attack.text = text2;
            }
        }
		
		{   
			string text2 = InGameMessageTable.GetPropertyFromLanguage("Level");
			if (_staticLable_Level != null && string.IsNullOrEmpty(text2) == false)
            {
				_staticLable_Level.text = text2;
            }
		}
		
		{  
			string text2 = InGameMessageTable.GetPropertyFromLanguage("Defense");
			if (_staticLable_Defence != null && string.IsNullOrEmpty(text2) == false)
            {
				_staticLable_Defence.text = text2;
            }
        }
		
		
		{   
			string text2 = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_GuardianUpgradeTime");
			if (_staticLable_SummonTime != null && string.IsNullOrEmpty(text2) == false)
            {
				_staticLable_SummonTime.text = text2;
            }
        }
		
		{   
			string text2 = InGameMessageTable.GetPropertyFromLanguage("HP");
			if (_staticLable_HP != null && string.IsNullOrEmpty(text2) == false)
            {
				_staticLable_HP.text = text2;
            }
        }
		
    	{
			string text2 = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_GuardianUpgradeOK");
			if (_staticLabel_Upgrade != null && string.IsNullOrEmpty(text2) == false)
            {
				_staticLabel_Upgrade.text = text2;			
            }
        }
		
		{
			string text2 = InGameMessageTable.GetPropertyFromLanguage("Cancle");
			if (_staticLabel_UpgradeCancel != null && string.IsNullOrEmpty(text2) == false)
            {
				_staticLabel_UpgradeCancel.text = text2;			
            }
        }
		
		{   
			string text2 = InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoUpgradeImmediate");
			if (_staticLabel_UpgradeImmediate != null && string.IsNullOrEmpty(text2) == false)
            {
				_staticLabel_UpgradeImmediate.text = text2;			
            }
        }
		
		
		// 스킬
        {
			string text2 = InGameMessageTable.GetPropertyFromLanguage("Text_HeroUI_Info_Skill");
			if (_staticLable_Skill != null && string.IsNullOrEmpty(text2) == false)
            {
				_staticLable_Skill.text = text2;
            }
        }
		
		{
			string text2 = InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoUpgrading");
			if (_txtGuardianUpgrading != null && string.IsNullOrEmpty(text2) == false)
            {
				_txtGuardianUpgrading.text = text2;
            }
        }
	}

	public void Show(GuardianInfo info)
	{
        // Localization runs once per component lifetime, on the first Show.
        if (_isFirstShow)
        {
            Localization();
            _isFirstShow = false;
        }

		// _info must be set before UpdateUI and the grade code below, since they all read it.
		_info = info;
		gameObject.SetActive(true);
        
		UpdateUI();
		
        // TopInfoUI
        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGuardianInfo);
        
        _currentGrade = _info._tableData.Grade;
        // Strict comparison: with castle grade 5, LevelCheck 4 opens and LevelCheck 5 stays
        // closed.
        if(TownInfo.Instance.GetCastleTownObjectInfo().tableData.Grade - _info._tableData.LevelCheck > 0)
        {
            _bOpen = true;
       
        }
        else
        {
            _bOpen = false;
        }

        int gradeMax = 1;
        if(_bOpen == true)
        {
            gradeMax = TownInfo.Instance.GetCastleTownObjectInfo().tableData.Grade - _info._tableData.LevelCheck;
        }


        for(int i = 0 ; i < _gradeGuardianSlots.Length; ++i)
        {
            // Slot table ids are 1000 times the guardian type plus a 1-based grade: type 2 gives
            // 2001, 2002 and 2003 for slots 0 to 2.
            _gradeGuardianSlots[i].SetInfo(1000 * info._tableData.GuardianType + i + 1);
            // Selection and the uncovered state both mark the slot at Grade - 1; a Grade 3
            // guardian marks slot index 2.
            _gradeGuardianSlots[i].SetSelected(i == info._tableData.Grade - 1);
            _gradeGuardianSlots[i].SetBlackPanel(i == info._tableData.Grade - 1);
        }
        
        for(int i = 0 ; i < _nextArrows.Length; ++i)
        {
            // Arrows before the current grade light up: Grade 2 turns arrows 0 and 1 on and the
            // rest off.
            if(i < _info._tableData.Grade)
            {
                _nextArrows[i].spriteName = "next_on_arrow01";
            }
            else
            {
                _nextArrows[i].spriteName = "next_off_arrow01";
            }
        }
        
        // Any grade picked during a previous Show is dropped, so the window opens on the
        // guardian's own grade.
        _otherGradeInfo = null;
	}
   
    public void OnClickGuardianGradeSlot(int tableID)
    {
        // Clicking the guardian's own grade slot clears the alternate selection and restores the
        // default marks.
        if(_info.table_id == tableID)
        {
            _otherGradeInfo = null;
            
            for(int i = 0 ; i < _gradeGuardianSlots.Length; ++i)
            {
                _gradeGuardianSlots[i].SetSelected(i == _info._tableData.Grade - 1);
                _gradeGuardianSlots[i].SetBlackPanel(i == _info._tableData.Grade - 1);
            }
        }
        else
        {
            if(_otherGradeInfo == null)
            {
                _otherGradeInfo = new GuardianInfo();
            }
            
            // The grade used for the border below is read from _otherGradeInfo's table data after
            // its table_id is changed here.
            _otherGradeInfo.table_id = tableID;
            
            for(int i = 0 ; i < _gradeGuardianSlots.Length; ++i)
            {
                _gradeGuardianSlots[i].SetSelected(i == _otherGradeInfo._tableData.Grade - 1);
                // The uncovered slot follows the guardian's own grade, not the clicked one, so
                // only the border moves.
                _gradeGuardianSlots[i].SetBlackPanel(i == _info._tableData.Grade - 1);
            }
        }
        UpdateUI();
    }
	
	public void UpdateUI(bool isReCreate = false)
	{
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
	
	public void CloseButtonClick()
	{
		gameObject.SetActive(false);
	}
	
	public void UpgradeClick()
	{
        // An UpGradeID of 0 marks the last grade; the player gets a message box and this window
        // stays open.
        if(_info._tableData.UpGradeID == 0)
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("CantUpgradeGuardian_MaxGrade"));    
        }
        else
        {
		    // Hidden before GuardianUpgradeUI opens; that window's Hide restores TopInfoUI and the
		    // character position.
		    Hide();
		    GuardianUpgradeUI.Instance.Show(_info.table_id);
        }
	}
    
    /// <summary>
    /// Skill buttons 1 to 4 share one body and differ only in the skill index 0 to 3. That index
    /// picks both the SkillID entry and the _skillPositions anchor.
    /// </summary>
    void OnSkillButtonClick_1()
    {
        int index = 0;
        
        // A zero SkillID skips the tooltip entirely, including the camera lookup.
        if(_info._tableData.SkillID[index] != 0)
        {
            
            if (_mainCamera == null) // first time
            {
                // Array.Find returns null when no camera has that name; the check below catches
                // the null, and the lookup is retried on the next click.
                _mainCamera = Array.Find (Camera.allCameras, cam => cam.name == "UI Camera1");
            }
            // get skill leve 1 
            ActiveSkillLevelData skillLevelData = null;
            skillLevelData = ActiveSkillLevelTable.GetPropertySkillData(_info._tableData.SkillID[index],0);
            
            // If the level data, the camera or the anchor for this index is missing, the tooltip
            // is silently skipped.
            if(skillLevelData!= null && _mainCamera != null && index < _skillPositions.Length && _skillPositions[index] != null)
            {
                // The anchor's world position is projected through the UI camera so the tooltip
                // opens at the button on screen.
                CommonUI.Instance.ToolTip
		        (skillLevelData.skillInfoData.Name, skillLevelData.optionDesc, _mainCamera.name, 
			        _mainCamera.WorldToScreenPoint(_skillPositions[index].transform.position)
		        );
            }
            
        }
    }
    
    /// <summary>
    /// Same as button 1, with skill index 1.
    /// </summary>
    void OnSkillButtonClick_2()
    {
        int index = 1;
        
        if(_info._tableData.SkillID[index] != 0)
        {
            
            if (_mainCamera == null) // first time
            {
                _mainCamera = Array.Find (Camera.allCameras, cam => cam.name == "UI Camera1");
            }
            // get skill leve 1 
            ActiveSkillLevelData skillLevelData = null;
            skillLevelData = ActiveSkillLevelTable.GetPropertySkillData(_info._tableData.SkillID[index],0);
            
            if(skillLevelData!= null && _mainCamera != null && index < _skillPositions.Length && _skillPositions[index] != null)
            {
                CommonUI.Instance.ToolTip
		        (skillLevelData.skillInfoData.Name, skillLevelData.optionDesc, _mainCamera.name, 
			        _mainCamera.WorldToScreenPoint(_skillPositions[index].transform.position)
		        );
            }
            
        }
    }
    
    /// <summary>
    /// Same as button 1, with skill index 2.
    /// </summary>
    void OnSkillButtonClick_3()
    {
        int index = 2;
        
        if(_info._tableData.SkillID[index] != 0)
        {
            
            if (_mainCamera == null) // first time
            {
                _mainCamera = Array.Find (Camera.allCameras, cam => cam.name == "UI Camera1");
            }
            // get skill leve 1 
            ActiveSkillLevelData skillLevelData = null;
            skillLevelData = ActiveSkillLevelTable.GetPropertySkillData(_info._tableData.SkillID[index],0);
            
            if(skillLevelData!= null && _mainCamera != null && index < _skillPositions.Length && _skillPositions[index] != null)
            {
                CommonUI.Instance.ToolTip
		        (skillLevelData.skillInfoData.Name, skillLevelData.optionDesc, _mainCamera.name, 
			        _mainCamera.WorldToScreenPoint(_skillPositions[index].transform.position)
		        );
            }
            
        }
    }
    
    /// <summary>
    /// Same as button 1, with skill index 3.
    /// </summary>
    void OnSkillButtonClick_4()
    {
        int index = 3;
        
        if(_info._tableData.SkillID[index] != 0)
        {
            
            if (_mainCamera == null) // first time
            {
                _mainCamera = Array.Find (Camera.allCameras, cam => cam.name == "UI Camera1");
            }
            // get skill leve 1 
            ActiveSkillLevelData skillLevelData = null;
            skillLevelData = ActiveSkillLevelTable.GetPropertySkillData(_info._tableData.SkillID[index],0);
            
            if(skillLevelData!= null && _mainCamera != null && index < _skillPositions.Length && _skillPositions[index] != null)
            {
                CommonUI.Instance.ToolTip
		        (skillLevelData.skillInfoData.Name, skillLevelData.optionDesc, _mainCamera.name, 
			        _mainCamera.WorldToScreenPoint(_skillPositions[index].transform.position)
		        );
            }
            
        }
    }
}
