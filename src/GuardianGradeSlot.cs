/*
 * Represents one guardian grade slot. Set shows a table entry's icon, level, star count and open
 * or locked state. OnClickEvent makes this slot the one selected in GuardianUI and sends its data
 * and level there.
 */
using UnityEngine;

public class GuardianGradeSlot : MonoBehaviour 
{
	public GuardianCardType GuardianType;

	public UISprite			_iconSprite;
	public UILabel			_label_level;
	public UISprite[]		_starGrede;
	public UISprite			_ArrowObj;

	public GameObject		_lockObj;

	public GameObject 		_selectObj;

	public int 				level;
	public GuardianTableData data;

	public enum GuardianCardType
	{
		kUnknown	= 0,
		kNoneClick = 1,
	}

	public void Set(GuardianTableData _data, bool isOpen, int level)
	{
		// With no data only the lock is shown, and the earlier data and level are kept.
		if ( _data == null ){
			_lockObj.SetActive (true);
			return;
		}

		data = _data;

		this.level = level;
		_iconSprite.spriteName = _data.IconID ;

		if( _label_level)
		{
			_label_level.text =  string.Format("Lv.{0}", level.ToString());
		}

		if( _data.Grade == 1 )
		{
			_ArrowObj.gameObject.SetActive (false);
		}

		for( int i = 0; i < _starGrede.Length; i++ )
		{
			// Star i is shown when Grade is above i, so grade 3 lights stars 0 to 2.
			_starGrede[i].gameObject.SetActive((_data.Grade > i));
		}

		if ( isOpen ){
			_ArrowObj.color = Color.white;
			_lockObj.SetActive(false);
		}else{
			_ArrowObj.color = Color.gray;
			_lockObj.SetActive(true);
		}
	}

	public void SelectCheck(bool isSelect)
	{
		_selectObj.SetActive (isSelect);
	}

	public void OnClickEvent()
	{
		if( GuardianType == GuardianCardType.kNoneClick )
		{
			return ;
		}

		// The default click sound plays only when no UIPlaySound component is attached.
		UIPlaySound sound =gameObject.GetComponent<UIPlaySound>();
		
		if(sound == null)
		{		
			SoundManager.Instance.PlaySound("UIFX_Button_01");
		}

		// The previous slot is deselected before this one is recorded, so only one selection mark
		// shows.
		if( GuardianUI.Instance.selectGradeObj != null )
		{
			GuardianUI.Instance.selectGradeObj.SelectCheck(false);
		}

		GuardianUI.Instance.selectGradeObj = this;

		GuardianUI.Instance.guardianInfoSet(data, level);

		SelectCheck (true);
	}
}
