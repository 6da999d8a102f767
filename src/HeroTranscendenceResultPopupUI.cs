/*
 * Shows the result of a hero transcendence. Setup opens the popup, localizing it on the first
 * show, and then fills in the old and new step and max level, a row for each transcendence skill
 * of the new hero, and a preview model. Nothing is filled in unless both hero infos are non-null.
 * The model instance is kept between calls and rebuilt only when the hero's DataCode changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroTranscendenceResultPopupUI : MonoBehaviour 
{
	/// <summary>
	/// One display row for a skill. The class is serializable so its fields can be assigned in the
	/// Inspector.
	/// </summary>
	[System.Serializable]
	public class SkillLevelInfo 
	{
		public UISprite sprite_icon;
		public UILabel label_name;
		public UILabel label_skill_level;
	}
	public SkillLevelInfo[] skill_level_info;
	/// <summary>
	/// Localization writes indices 0 to 3, so at least four labels are needed.
	/// </summary>
	public UILabel[] static_labels;

	public UILabel label_old_step;
	public UILabel label_new_step;
	public UILabel label_old_level;
	public UILabel label_new_level;

	public GameObject obj_model_position;	//영웅 모델 얹어질 위치
	/// <summary>
	/// The instantiated model now under obj_model_position, compared by name to skip reloading.
	/// </summary>
	private GameObject obj_model_prefab;

	bool _isFirstShow = true;

	void Localization() 
	{
		//MessageText 대체
		//성공
		static_labels[0].text = InGameMessageTable.GetPropertyFromLanguage("HeroTransResultUI_Success");
		//초월단계
		static_labels[1].text = InGameMessageTable.GetPropertyFromLanguage("HeroTransResultUI_Step");
		//Lv.최대치
		static_labels[2].text = InGameMessageTable.GetPropertyFromLanguage("HeroTransResultUI_MaxLevel");
		//확인버튼
		static_labels[3].text = InGameMessageTable.GetPropertyFromLanguage("HeroTransResultUI_Ok_button");
	}

	public void Show() 
	{
		if (_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}

		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
	}
	public void Hide() 
	{
		if (gameObject.activeSelf)
		{
			gameObject.SetActive(false);
		}
	}

	public void Setup(HeroInfo _newInfo, HeroInfo _oldInfo) 
	{
		Show();

		if (_newInfo != null && _oldInfo != null) 
		{
			//초월 단계
			HeroTranscendenceTableData trans_t = Table<HeroTranscendenceTableData>.GetProperty(_newInfo.hero_table_id);
			// The step is the transcendence level divided by MaxLevelUp using integer division.
			// For example, level 7 with MaxLevelUp 3 gives step 2. MaxLevelUp must be non-zero.
			if (trans_t != null)
			{
				label_old_step.text = (_oldInfo.trans_level / trans_t.MaxLevelUp).ToString();
				label_new_step.text = (_newInfo.trans_level / trans_t.MaxLevelUp).ToString();
			}

			//레벨 최대치
			label_old_level.text = _oldInfo.MaxLevel.ToString();
			label_new_level.text = _newInfo.MaxLevel.ToString();

			//스킬 아이콘
			if (_newInfo.skill_enchant_list != null && _oldInfo.skill_enchant_list != null) 
			{
				// Keys the old hero's transcendence skills (SkillType 1) by SkillGroup. Add throws
				// if two of those skills share a group.
				int index = 0;
				Dictionary<int, int> oldSkillMap = new Dictionary<int, int>();
				foreach (KeyValuePair<int, int > key_val in _oldInfo.skill_enchant_list)
				{
					//강화된 스킬 코드
					ActiveSkillLevelData skill_t = ActiveSkillLevelTable.GetPropertySkillData(key_val.Key, key_val.Value);
					if (skill_t != null && skill_t.SkillType == 1) //초월스킬
					{
						oldSkillMap.Add(skill_t.SkillGroup, key_val.Value); //강화 단계
					}
				}
				
				// Each SkillType 1 skill of the new hero fills the next row in order, so
				// skill_level_info needs at least that many rows. Rows past the last one filled
				// keep their earlier contents.
				foreach (KeyValuePair<int, int > key_val in _newInfo.skill_enchant_list)
				{
					//강화된 스킬 코드
					ActiveSkillLevelData skill_t = ActiveSkillLevelTable.GetPropertySkillData(key_val.Key, key_val.Value);
					if (skill_t != null && skill_t.SkillType == 1) //초월스킬
					{
						skill_level_info[index].sprite_icon.spriteName = skill_t.skillInfoData.SkillIcon;
						skill_level_info[index].label_name.text = skill_t.Name;
						skill_level_info[index].label_skill_level.text = InGameMessageTable.GetPropertyFromLanguage("Txt_SkillTierUp_Passible");
						index++;
					}
				}
			}

			//영웅 모델
			CreateHeroModel(_newInfo.tableData.DataCode, _newInfo.tableData.UIScale);
		}
	}

	void CreateHeroModel(string DataCode, int _scale)
	{
		// UIScale is given in hundredths and divided with integer division, so 150 becomes 1.
		int scale = _scale / 100;
		
		string strPath = ResourceManager.CharacterPath() + DataCode;
		GameObject _obj = ResourceManager.Instance.RetrieveObject<GameObject>(strPath);
		
		if (_obj != null)
		{
			if (obj_model_prefab != null)
			{
				// Instantiated copies get a "(Clone)" suffix. It is stripped so the name can be
				// compared with DataCode, which keeps the current model when it is the same hero.
				if (obj_model_prefab.name.Replace("(Clone)", string.Empty) == DataCode)
					return;
				else
					Destroy(obj_model_prefab);
			}
			
			obj_model_prefab = NGUITools.AddChild(obj_model_position, _obj);
			obj_model_prefab.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			// The model stays inactive while UICharacter is added and configured, so that
			// component's Awake and OnEnable run only after reactivation, with these flags already
			// set.
			obj_model_prefab.SetActive(false);
			
			UICharacter _uiModel = obj_model_prefab.AddComponent<UICharacter>();
			_uiModel._showShadow = false;
			_uiModel._enableNavmesh = false;
			_uiModel.collider.enabled = false;

			obj_model_prefab.SetActive(true);

			_uiModel.SetLayerName("Popup");
			_uiModel.SetParticleScale(scale);
		}
	}
}
