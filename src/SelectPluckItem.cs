/*
 * Represents one slot in the hero pick list. SetData looks up a hero table row, keeps the row and
 * the slot's list index, and fills the name, grade and icon widgets that are assigned. Each frame,
 * Update shows the highlight only while SelectPluckUI's SelectHeroIdx equals this slot's index. A
 * click hands the row back to that panel and makes this index the selection.
 */
using UnityEngine;

public class SelectPluckItem : MonoBehaviour
{
	public UILabel _label_name;
	public UILabel _label_grade;
	
	public UIAtlas _atlas_hero;
	public UIAtlas _atlas_item;
	public UISprite _sp_icon;
	public UISprite _sp_select;
	private UIDragCamera _dragCamera;
	
	private HeroTableData _hero_data;
	private ItemTableData _item_data;
	
	private int _hero_idx_num;

	void Awake()
	{
		_dragCamera = GetComponent<UIDragCamera> ();
	}
	
	void Update()
	{
		if( SelectPluckUI.Instance.SelectHeroIdx != _hero_idx_num )
		{
			_sp_select.gameObject.SetActive(false);		
		}
		else
		{
			_sp_select.gameObject.SetActive(true);		
		}
		
		
	}
	
	public void Show()
	{
		if(gameObject.activeSelf == false)
		{
			gameObject.SetActive(true);	
		}
	}
	
	public void Hide()
	{
		if(gameObject.activeSelf == true)
		{
			gameObject.SetActive(false);	
		}
	}
	
	public void SetDraggableCamera(UIDraggableCamera camera)
	{
		if (_dragCamera != null)
		{
			_dragCamera.draggableCamera = camera;
		}
	}

	public void SetData(int table_id, int hero_idx)
	{
		_hero_data = Table<HeroTableData>.GetProperty(table_id);
		
	
		_hero_idx_num = hero_idx;
		if(_hero_data != null)
		{
			if( _label_name != null )
			{
				_label_name.text = _hero_data.Name;
			}
			if( _label_grade != null )
			{
				_label_grade.text = _hero_data.Grade.ToString();
			}
			if( _sp_icon != null )
			{
				_sp_icon.atlas = _atlas_hero;
				_sp_icon.spriteName = _hero_data.IconID;
			}
		}
	}
	
	public void OnClickItem()
	{
		// UpdateUI reads the hero stored just before it. The index is written last, and every
		// slot's Update picks up the new highlight on its next frame.
		SelectPluckUI.Instance.SetHeroData( _hero_data );
		SelectPluckUI.Instance.UpdateUI();
		SelectPluckUI.Instance.SelectHeroIdx = _hero_idx_num;
		
	
	}

}
