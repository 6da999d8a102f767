/*
 * Shows one guardian tab. Set fills the icon, level, class, name and stars from a table entry, and
 * locks the tab when the entry's LevelCheck is above the castle town object's grade. It marks the
 * tab new when its ID falls in the same thousand-block as the saved opened guardian uid. OnClick
 * hands the tab and its guardian type to GuardianUI.
 */
using UnityEngine;

public class GuardianTabObj : MonoBehaviour 
{
    public UISprite         icon_sprite;
	public UILabel			_label_Level;
	public UILabel			_label_Type;
	public UILabel			_label_Name;

	public UISprite[]		_starGrade;

	public GameObject		_lockObj;
	public UILabel			_staticlabel_UnLock_condition;
	public UILabel			_label_UnLock_condition;

	public GameObject		_selectObj;

	public GuardianTableData _data;
	public int				 _level;

	public GameObject		_newMark;

	private void Awake()
	{
		_staticlabel_UnLock_condition.text = string.Empty;
	}

	public void Set(GuardianTableData data, int level = 1)
	{
		// A level of zero or below is shown as 1.
		if (level <= 0)
		{
			level = 1;
		}

		// With null data only the selection mark is cleared, and the earlier fields stay.
		if( data != null )
		{
			_data = data;
			_level = level;
			if(_starGrade != null )
			{
				for( int i = 0; i < _starGrade.Length; i++ )
				{
					_starGrade[i].gameObject.SetActive((data.Grade > i));
				}
			}
            icon_sprite.spriteName = data.IconID;
			_label_Level.text = string.Format("LV. {0}",level.ToString());
			_label_Type.text = data.ClassName;
			_label_Name.text = data.Name;

			if( data.LevelCheck > TownInfo.Instance.GetCastleTownObjectInfo().tableData.Grade )
			{
				_lockObj.SetActive(true);

				_label_UnLock_condition.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("txt_town_object_need_upgrade"), data.LevelCheck);

			}
			else
			{
				_lockObj.SetActive(false);
			}

			if (TownInfo.Instance.save_open_guardian_uid > 0)
			{
				// Integer division groups IDs by thousands: 12003 / 1000 and 12001 / 1000 both
				// give 12, so the mark shows.
				if (TownInfo.Instance.save_open_guardian_uid / 1000 == _data.ID / 1000)
				{
					_newMark.SetActive(true);
				}
				else
				{
					_newMark.SetActive(false);
				}
			}
			else
			{
				_newMark.SetActive(false);
			}

		}

		SelectCheck (false);
	}

	public void OnClick()
	{
		UIPlaySound sound = gameObject.GetComponent<UIPlaySound>();
		
		if(sound == null)
		{		
			SoundManager.Instance.PlaySound("UIFX_Button_01");
		}

		// _data must have been set by Set before a click, because its GuardianType is read here.
		GuardianUI.Instance.TabClickSet( (GuardianTypeEnum)_data.GuardianType , this);
	}

	public void SelectCheck(bool isSelect)
	{
		_selectObj.SetActive (isSelect);
	}


}
