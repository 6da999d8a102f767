/*
 * Shows the popup that announces a newly opened area, difficulty or other content. Show binds
 * UIStretch to the lobby's UI camera and fills the labels through SetData. It then activates this
 * popup and AdvQuestUI. openType 6 and 7 use fixed message keys and show sprite_area element 6 or
 * 7. For any other type, SetData reads the stage row and builds the title, difficulty label and
 * area line from it.
 */
using UnityEngine;

public class AreaOpenUI : MonoBehaviour 
{
	public static AreaOpenUI Instance;

	public GameObject _uiObj;

	public UILabel label_title;
	public UILabel label_area_name;
	public UILabel label_new_area_difficulty;
	public UILabel label_new_difficulty;

	public UISprite[] sprite_area;
	
	public GameObject obj_new_difficulty_labels;

	void Awake()
	{
		Instance = this;
		_uiObj.SetActive(true);
		gameObject.SetActive(false);
	}

	public AreaOpenUI()
	{

	}

	/// <summary>
	/// Stage row read by SetData for the non-tower, non-world-boss case.
	/// </summary>
	AdvStageTableData _openStageData;

	public void Show(int stageIdx, int openType)
	{
		//UIStretch 컴포넌트에 카메라를 지정해준다.
		UIStretch strecth = GetComponent<UIStretch>();
		if(strecth!=null)
		{
			strecth.uiCamera = MainLobbyUI.Instance._uiCameara1;
			strecth.enabled = true;
		}

		SetData(stageIdx, openType);

		gameObject.SetActive(true);

		if(!_uiObj.activeSelf)
		{
			_uiObj.SetActive(true);
		}

		if(!AdvQuestUI.Instance.gameObject.activeSelf)
		{
			AdvQuestUI.Instance.gameObject.SetActive(true);
		}
	}
	

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void SetData(int stageIdx, int openType)
	{
		if(openType == 6)
		{
			label_title.text = InGameMessageTable.GetPropertyFromLanguage("AreaOpenUI_TowerOpen"); 
			label_area_name.text = InGameMessageTable.GetPropertyFromLanguage("ChallengeTowerTitle"); 
			
			label_new_difficulty.text = string.Empty;
			
			label_new_area_difficulty.text = InGameMessageTable.GetPropertyFromLanguage("AreaOpenUI_TowerRelease");

			for(int i = 0; i < sprite_area.Length; ++i)
			{
				// Only element 6 is shown; if the array has 6 or fewer entries, every sprite is
				// hidden.
				sprite_area[i].gameObject.SetActive(i.Equals(6));
			}
		}
		else if(openType == 7)
		{
			label_title.text = InGameMessageTable.GetPropertyFromLanguage("AreaOpenUI_WorldBossOpen"); 
			label_area_name.text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRewardPopupUI_WorldBoss"); 
			
			label_new_difficulty.text = string.Empty;
			
			label_new_area_difficulty.text = InGameMessageTable.GetPropertyFromLanguage("AreaOpenUI_WorldBossRelease");


			for(int i = 0; i < sprite_area.Length; ++i)
			{
				sprite_area[i].gameObject.SetActive(i.Equals(7));
			}
		}
		else
		{
			_openStageData = Table<AdvStageTableData>.GetProperty(stageIdx);
			if(_openStageData != null)
			{
				if(label_title != null)
				{
					// An openType other than 1 or 2 leaves the title text as it was.
					if(openType == 1)
					{
						label_title.text = InGameMessageTable.GetPropertyFromLanguage("adv_quest_NextOpenType.AREAOPEN"); 
					}
					else if(openType == 2)
					{
						label_title.text = InGameMessageTable.GetPropertyFromLanguage("adv_quest_NextOpenType.DIFFICULTYOPEN"); 
					}
				}
				
				if(label_area_name != null)
				{
					label_area_name.text = _openStageData.StageName;
				}
				
				
				if(label_new_difficulty != null)
				{
					// A DifficultyGrade outside the three levels gives an empty label and keeps
					// the previous colour.
					switch ((AdvStageLevel)_openStageData.DifficultyGrade)
					{
					case AdvStageLevel.kNormal :
						label_new_difficulty.text = InGameMessageTable.GetPropertyFromLanguage("adv_stage_level_normal");
						label_new_difficulty.color = new Color32(168,218,46,255);
						break;
					case AdvStageLevel.kHard :
						label_new_difficulty.text = InGameMessageTable.GetPropertyFromLanguage("adv_stage_level_hard"); ;
						label_new_difficulty.color = new Color32(255,185,0,255);
						break;
					case AdvStageLevel.kHell :
						label_new_difficulty.text = InGameMessageTable.GetPropertyFromLanguage("adv_stage_level_hell"); ;
						label_new_difficulty.color = new Color32(218,16,74,255);
						break;
					default :
						label_new_difficulty.text = string.Empty;
						break;
					}
				}
				
				if(label_new_area_difficulty != null)
				{
					// Uses the difficulty text set just above, so it must run after the switch.
					// The area name comes from AdvAreaInfoTableData looked up by the stage's
					// AreaType.
					label_new_area_difficulty.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("AreaOpen_New_Difficulty"), 
					                                               Table<AdvAreaInfoTableData>.GetProperty(_openStageData.AreaType).Name, 
					                                               label_new_difficulty.text);
				}
				
				for(int i = 0; i < sprite_area.Length; ++i)
				{
					// Sprites are indexed from 0 and area types from 1, e.g. AreaType 3 shows
					// sprite_area[2].
					if((i+1) == _openStageData.AreaType)
					{
						sprite_area[i].gameObject.SetActive(true);
					}
					else
					{
						sprite_area[i].gameObject.SetActive(false);
					}
				}
			}
		}

	}
}
