/*
 * Shows the result of a guardian upgrade. Show loads the new grade's character model under
 * obj_guardian, fills in the name, stars and skill slots, and marks skills that the preceding
 * table row lacked. While the window is open, TopInfoUI and GuardianUI's character position are
 * hidden; Hide restores both. ShowToolTip places the common tooltip over the slot picked by the
 * skill's AnimationNumber.
 */
using UnityEngine;
using System;

public class GuardianUpgradeUI : MonoBehaviour {
	
	public static GuardianUpgradeUI Instance;
	
	public GameObject _uiObj;
	
	public UILabel static_label_ok;
	public UILabel label_name;
	public UISprite[] sprites_stars;
	public UILabel[] labels_new_skill;
	public SkillInfoSlot[] skill_info_slots;
	public GameObject obj_guardian;
	public UITable table_star;
	
	Camera _mainCamera;
    
    bool _isFirstShow = true;
    
    public void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }
    
	void Start()
	{
        _uiObj.SetActive(true);
	}
	
	
	void Localization()
	{
		static_label_ok.text = InGameSystemMessage.GetPropertyFromLanguage("Ok");
	}
	
	
	public void Show(int table_id)
	{
        if(_isFirstShow)
        {
            Localization();
			_isFirstShow = false;
        }
        
		gameObject.SetActive(true);
		
		TopInfoUI.Instance.Hide();
		
		GuardianTableData infoData = Table<GuardianTableData>.GetProperty(table_id);
		
        if(infoData != null)
        {
            string guardianPath = ResourceManager.CharacterPath();
		    string path = guardianPath + infoData.DataCode;
            
            // The previous model is destroyed so that repeated Shows keep one character under
            // obj_guardian.
            if(obj_guardian.transform.childCount > 0)
            {
                GameObject old = obj_guardian.transform.GetChild(0).gameObject;
                if(old != null)
                    Destroy(old);    
            }

            GuardianUI.Instance._characterPosition.SetActive(false);
            
		    GameObject character = NGUITools.AddChild(obj_guardian, ResourceManager.Instance.RetrieveObject<GameObject>(path));
		    // The scale doubles the table's UIScale: a UIScale of 1.5 gives a uniform scale of 3.
		    character.transform.localScale = Vector3.one * (infoData.UIScale*2);
            
		    UICharacter uc = character.AddComponent<UICharacter>();
		    uc.gameObject.layer = LayerMask.NameToLayer("Character");
		    NGUITools.SetChildLayer (uc.transform, LayerMask.NameToLayer("Character"));
		    
		    
		    label_name.text = string.Format("{0} {1}", infoData.ClassName, infoData.Name);
            
                //star
            for(int i = 0 ; i < sprites_stars.Length ; ++i)
            {
                if(i < infoData.Grade)
                {
                    sprites_stars[i].gameObject.SetActive(true);
                }
                else
                {
                    sprites_stars[i].gameObject.SetActive(false);
                }
            }
            
            // skill
		    GuardianTableData beforInfoData = 
			    Table<GuardianTableData>.GetProperty(table_id-1);
            
            // The preceding row is read at table_id - 1, and any skill index at or beyond that
            // row's SkillCount is labeled new; counts of 2 then 3 mark slot 2. Without a preceding
            // row, no label is shown.
            for (int i = 0 ; i < skill_info_slots.Length; ++i)
            {
                // Every new-skill label starts hidden, which also clears marks left from an
                // earlier Show.
                labels_new_skill[i].gameObject.SetActive(false);
				if (infoData.SkillCount  > i)
				{  
                   ActiveSkillLevelData skillLevelData = 
                       ActiveSkillLevelTable.GetPropertySkillData(infoData.SkillID[i],0);
                   
                    skill_info_slots[i].SetSkillInfo(skillLevelData);
                    
                    if(beforInfoData != null
                        && i >= beforInfoData.SkillCount)
                    {
                        labels_new_skill[i].gameObject.SetActive(true);
                    }
                    
				}
				else
				{
					skill_info_slots[i].SetEmpty();
				}
            }
            
            table_star.Reposition();
        }
	}
	
	public void ShowToolTip(ActiveSkillLevelData _data)
	{	
		if (_mainCamera == null)
		{
			// Looked up once by name and cached; a null result is retried on the next call.
			_mainCamera = Array.Find (Camera.allCameras, cam => cam.name == "UI Camera2");
		}

		if (_data != null && _mainCamera != null && CommonUI.Instance != null)
		{
			// AnimationNumber doubles as the index into skill_info_slots, so it must be below that
			// array's length.
			CommonUI.Instance.ToolTip
			(_data.skillInfoData.Name, _data.optionDesc, _mainCamera.name, 
				_mainCamera.WorldToScreenPoint(skill_info_slots[_data.skillInfoData.AnimationNumber].transform.position)
			);
		}
	}
	
	public void HideSkillTooltip()
	{
		CommonUI.Instance.Hide ();
	}
	
	public void Hide()
	{
		TopInfoUI.Instance.Show();
		
        GuardianUI.Instance._characterPosition.SetActive(true);
        
		gameObject.SetActive(false);
	}
}
