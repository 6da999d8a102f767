/*
 * Drives the town object upgrade confirmation window. Show fills in the name, time and
 * per-material costs for the object, colouring each cost by whether the user has enough. Upgrade
 * sends the request to the server, and Cancel only closes. Both then reopen the gate window for
 * gate objects. Hide always hands control back to the town object info window by re-enabling its
 * dummy object.
 */
using UnityEngine;

public class TownObjectUpgradeUI : MonoBehaviour
{
	public static TownObjectUpgradeUI Instance;
	public GameObject _uiObj;
	public UILabel _label_upgrade_confirm;
	public UILabel _label_upgrade_time;
	public UILabel _txt_upgrade_btn;
	public UILabel _txt_cancle_btn;

	[System.Serializable]
	public class TownUpgradeMaterial
	{
		public UISprite sprite_icon;
		public UILabel label_count;
	}
	public TownUpgradeMaterial[] _townUpgradeMaterial;

	TownObjectInfo _info;
	/// <summary>
	/// Ensures the button labels are localized only once, on the first Show.
	/// </summary>
	bool _isFirstShow = true;

	void Awake()
	{
		Instance = this;
		// Deactivating here means Start only runs on the first later activation.
		Hide();
	}

	void Start()
	{
		_uiObj.SetActive(true);
	}

	void Localization()
	{
		_txt_cancle_btn.text = InGameMessageTable.GetPropertyFromLanguage("HeroTransLevel_txtBtnCancle");
		_txt_upgrade_btn.text = InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoUpgrade");
	}

	public void Show(TownObjectInfo objInfo)
	{
		if(_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}
		
		gameObject.SetActive(true);

		_info = objInfo;

		TownObjectTableData tableData = objInfo.tableData;
		// The next-rank entry is looked up through tableData before the null check below, so a
		// null tableData fails here first.
		TownObjectTableData nextTableData = Table<TownObjectTableData>.GetProperty(tableData.HighRankID);
		if(tableData != null)
		{
			_label_upgrade_confirm.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("TownObjectUpgrade_Confirm"), tableData.Name);
			// UpTime is divided by 100 before formatting, so an UpTime of 36000 passes 360 to
			// GetTimeString.
			_label_upgrade_time.text = string.Format("{0} {1}", InGameMessageTable.GetPropertyFromLanguage("TownObjectUpgrade_UpgradeTime"), GameUtil.GetTimeString(tableData.UpTime / 100));

			// UpMoneyIDs, UpMoneyCounts and _townUpgradeMaterial are read with the same index. The
			// other two arrays must therefore have at least as many entries as UpMoneyIDs.
			for(int i = 0; i < tableData.UpMoneyIDs.Length; i++)
			{
				_townUpgradeMaterial[i].label_count.text = tableData.UpMoneyCounts[i].ToString();

				ItemTableData propItem = Table<ItemTableData>.GetProperty(tableData.UpMoneyIDs[i]);
				if(propItem != null)
				{
					_townUpgradeMaterial[i].sprite_icon.spriteName = propItem.IconID;

					// Gold is checked against the user's gold. Any other item is checked against
					// the save_point of the town object that produces that item's ID.
					if(propItem.ItemType == ItemTypeEnum.kGold)
					{
						// A cost strictly greater than the amount held gets the first colour. An
						// exact match counts as affordable.
						if(tableData.UpMoneyCounts[i] > UserInfo.Instance.UserInfoData.gold)
							_townUpgradeMaterial[i].label_count.color = new Color(219f/255f, 73f/255f, 154f/255f);
						else
							_townUpgradeMaterial[i].label_count.color = new Color(157f/255f, 189f/255f, 29f/255f);
					}
					else
					{
						if(tableData.UpMoneyCounts[i] > TownInfo.Instance.GetTownObjectFromMakePoint(propItem.ID).save_point)
							_townUpgradeMaterial[i].label_count.color = new Color(219f/255f, 73f/255f, 154f/255f);
						else
							_townUpgradeMaterial[i].label_count.color = new Color(157f/255f, 189f/255f, 29f/255f);
					}
				}
			}
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);

		if(TownObjectInfoUI.Instance != null)
		{
			// The info window is only reached if it exists, so Hide also works when that window is
			// not loaded.
			TownObjectInfoUI.Instance.DummyObjSetActive(true);
		}
	}

	public void OnUpgradeClick()
	{
		// The upgrade request goes out before the window closes. _info must already have been set
		// by Show.
		TownInfo.Instance.Send_C2S_UpgradeTownObject(_info.uid);

		Hide();

		if(_info.tableData.TownObjectType == TownObjectTypeEnum.kGate1 ||
           _info.tableData.TownObjectType == TownObjectTypeEnum.kGate2 ||
           _info.tableData.TownObjectType == TownObjectTypeEnum.kGate3 ||
           _info.tableData.TownObjectType == TownObjectTypeEnum.kGate4)
		{
			// The gate window is shown again with the info it already holds, not with this
			// window's object.
			TownGateInfoUI.Instance.Show(TownGateInfoUI.Instance._info);
		}
	}

	public void OnCancelClick()
	{
		Hide();
		if(_info.tableData.TownObjectType == TownObjectTypeEnum.kGate1 ||
           _info.tableData.TownObjectType == TownObjectTypeEnum.kGate2 ||
           _info.tableData.TownObjectType == TownObjectTypeEnum.kGate3 ||
           _info.tableData.TownObjectType == TownObjectTypeEnum.kGate4)
		{
			TownGateInfoUI.Instance.Show(TownGateInfoUI.Instance._info);
		}
	}
}
