/*
 * Shows a popup listing the total constellation bonus for twelve fixed stat types. Awake fixes the
 * stat order, and Show fills one title label and one value label per slot from OptionTable and
 * ConstellationUI.Instance.GetConstellationBuff. Hide and the close button deactivate the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConstellationPopup : MonoBehaviour
{
	public static ConstellationPopup Instance;

	public GameObject _uiObj;

	public UILabel Txt_Title;
	public UILabel[] Txt_StatTitle;
	public UILabel[] _label_Stat;
	public UILabel Txt_Info;

	private List<OptionTypeEnum> _statType;

	void Awake()
	{
		Instance = this;
		// The inner UI object is switched on and the root off, so a later Show only has to
		// activate the root.
		_uiObj.SetActive(true);
		this.gameObject.SetActive(false);

		// Entry i here fills Txt_StatTitle[i] and _label_Stat[i], so both arrays need at least as
		// many slots as the twelve entries added below.
		_statType = new List<OptionTypeEnum>();
		_statType.Add(OptionTypeEnum.kMAX_HP_PLUS);
		_statType.Add(OptionTypeEnum.kMAX_HP_RATE);
		
		_statType.Add(OptionTypeEnum.kATTACK_PLUS);
		_statType.Add(OptionTypeEnum.kATTACK_RATE);
		
		_statType.Add(OptionTypeEnum.kDEFENCE_PLUS);
		_statType.Add(OptionTypeEnum.kDEFENCE_RATE);
		
		_statType.Add(OptionTypeEnum.kEVASION_PLUS);
		
		_statType.Add(OptionTypeEnum.kATTACK_SPEED_RATE);
		
		_statType.Add(OptionTypeEnum.kACCURACY_PLUS);
		_statType.Add(OptionTypeEnum.kRUN_SPEED_RATE);
		
		_statType.Add(OptionTypeEnum.kCRITICAL_PLUS);
		_statType.Add(OptionTypeEnum.kCRITICAL_DAMAGE_PLUS);
	}

	/// <summary>
	/// Lists the same twelve stats in the same order as _statType, so MAX equals 12.
	/// </summary>
	public enum StatType : int
	{
		kMAX_HP_PLUS = 0,
		kMAX_HP_RATE,
		
		kATTACK_PLUS,
		kATTACK_RATE,
		
		kDEFENCE_PLUS,
		kDEFENCE_RATE,
		kEVASION_PLUS,
		
		kATTACK_SPEED_RATE,
		
		kACCURACY_PLUS,
		kRUN_SPEED_RATE,
		
		kCRITICAL_PLUS,
		kCRITICAL_DAMAGE_PLUS,

		MAX
	}

	void Start ()
	{
	}

	bool _isFirstShow = true;
	private void Localization()
	{
		Txt_Title.text = InGameMessageTable.GetPropertyFromLanguage("Txt_ConstellationPopupTitle");
		Txt_Info.text = InGameMessageTable.GetPropertyFromLanguage("Txt_ConstellationPopupInfo");
	}

	public void Show()
	{
		if (_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}

		this.gameObject.SetActive(true);

		for (int i = 0; i < _statType.Count; ++i)
		{
			OptionTableData data = OptionTable.GetPropertyFromOptionType(_statType[i]);
			Txt_StatTitle[i].text = data.Name;

			// Options whose Divide_1 is above 1 are shown as percentages: a buff of 250 becomes
			// "2.5%".
			if (data.Divide_1 > 1)
			{
				_label_Stat[i].text = string.Format("{0}%", ConstellationUI.Instance.GetConstellationBuff(_statType[i]) * 0.01f);
			}
			else
			{
				_label_Stat[i].text = string.Format("{0}", ConstellationUI.Instance.GetConstellationBuff(_statType[i]));
			}
		}
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);
	}

	public void OnCloseClick()
	{
		Hide();
	}
}
