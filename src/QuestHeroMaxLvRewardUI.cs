/*
 * Shows a popup listing heroes that reached the maximum level, filling a row of QuestMaxLevelItem
 * slots and asking the UITable to lay them out again. Awake registers the static instance and
 * leaves the popup inactive until a Show overload turns it on. Every Show overload fills the label
 * texts the first time it runs, using the _isFirstShow flag. The uid overload also stores a
 * callback, which OnOkButton then runs in place of hiding the popup.
 */
using UnityEngine;

public class QuestHeroMaxLvRewardUI : MonoBehaviour
{
	public static QuestHeroMaxLvRewardUI instance;

	public GameObject _uiObj;

	public UILabel staticLabel_title;

	public UILabel staticLabel_congratulation;

	public UILabel staticLabel_mail;

	public UILabel buttonLabel;

	public UITable _heroInfo_table;

	public QuestMaxLevelItem[] _quest_max_lv_item;

	private QuestHeroMaxLvRewardUI.AfterOnClickClose _delOnClickClose;

	/// <summary>
	/// Cleared by the first Show of any overload, so the label texts are set only once and reused
	/// on later shows.
	/// </summary>
	private bool _isFirstShow = true;

	private void Awake()
	{
		// While the hero-management screen is current, the popup hides itself and does not set the
		// static instance.
		if (ManagementUI.Instance != null && ManagementUI.Instance.CurrentManageType == ManagementUI.ManageType.kHeroManageUI)
		{
			this.Hide();
			this._uiObj.SetActive(true);
			return;
		}
		if (QuestHeroMaxLvRewardUI.instance != null)
		{
			QuestHeroMaxLvRewardUI.instance = null;
			return;
		}
		// _uiObj is turned on while this component's own object starts inactive, waiting for a
		// Show call.
		QuestHeroMaxLvRewardUI.instance = this;
		this._uiObj.SetActive(true);
		base.gameObject.SetActive(false);
	}

	private void Start()
	{
	}

	private void Localization()
	{
		this.staticLabel_title.text = InGameMessageTable.GetPropertyFromLanguage("hero_max_level_popup");
		// The congratulation format string gets the Note of the "MaxHeroLevel" global-table entry
		// as its {0} argument.
		this.staticLabel_congratulation.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("hero_max_level_static_label_1"), Table<GlobalTableData>.GetProperty("MaxHeroLevel").Note);
		this.staticLabel_mail.text = InGameMessageTable.GetPropertyFromLanguage("hero_max_level_static_label_2");
		this.buttonLabel.text = InGameMessageTable.GetPropertyFromLanguage("AdvQuestFail_Static_Ok_Button_Label");
	}

	public void Show(HeroCharacter[] _hero)
	{
		if (this._isFirstShow)
		{
			this.Localization();
			this._isFirstShow = false;
		}
		// A null or empty array hides the popup and leaves every slot as it was.
		if (_hero == null || _hero.Length <= 0)
		{
			base.gameObject.SetActive(false);
			return;
		}
		base.gameObject.SetActive(true);
		// Slots pair with heroes by index. With 3 slots and 2 heroes, slots 0 and 1 are filled and
		// slot 2 is hidden. Heroes past the slot count are ignored, and a null entry hides its
		// slot.
		for (int i = 0; i < this._quest_max_lv_item.Length; i++)
		{
			if (i < _hero.Length && _hero[i] != null)
			{
				this._quest_max_lv_item[i].set(_hero[i]);
			}
			else
			{
				this._quest_max_lv_item[i].Hide();
			}
		}
		this._heroInfo_table.repositionNow = true;
	}

	public void OnOkButton()
	{
		// Only the uid overload sets this callback. When it is set, the popup does not hide
		// itself; the callback decides what happens next.
		if (this._delOnClickClose != null)
		{
			this._delOnClickClose();
		}
		else
		{
			this.Hide();
		}
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}

	public void Show()
	{
		base.gameObject.SetActive(true);
		if (this._isFirstShow)
		{
			this.Localization();
			this._isFirstShow = false;
		}
	}

	public void Show(QuestHeroMaxLvRewardUI.AfterOnClickClose delOnClickClose, int uid)
	{
		// Nothing is shown and the stored callback stays as it was unless all three checks pass.
		// The table reposition below still runs.
		if (delOnClickClose != null && uid > 0 && HeroInven.Instance.InfoLists.ContainsKey(uid))
		{
			this.Show();
			this._delOnClickClose = delOnClickClose;
			for (int i = 0; i < this._quest_max_lv_item.Length; i++)
			{
				if (i == 0)
				{
					this._quest_max_lv_item[i].set(uid);
				}
				else
				{
					this._quest_max_lv_item[i].Hide();
				}
			}
		}
		this._heroInfo_table.repositionNow = true;
	}

	public delegate void AfterOnClickClose();
}
