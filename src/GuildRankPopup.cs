/*
 * Shows a singleton popup that lists guild reward tiers under two tabs, rank rewards and
 * contribution rewards. Awake registers the instance and hides the object, so callers reach it
 * through Instance and Show. Show clears the table, adds one GuildRankRewardSlot per row of the
 * chosen reward table, syncs the tab toggles and then makes the popup visible. The tab handlers
 * rebuild the list only while the popup is already shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuildRankPopup : MonoBehaviour 
{
	public static GuildRankPopup Instance = null;

	public GameObject _uiObj;
	public UILabel _label_Title; // 타이틀명
	public UILabel label_tabRank; // 탭명 '순위 보상'
	public UILabel label_tabContribute; // 탭명 '공헌도'
	public UILabel label_rankInfo;

	public UITable _listView;
	public GameObject _guildRankRewardSlot;
	public UIToggle[] toggle_tapRank;
	float _resetTime;
	/// <summary>
	/// Localization runs on the first Show only, because the labels keep their text afterwards.
	/// </summary>
	private bool _isFirstShow = true;

	public enum RankType
	{
		Rank,
		Contribute,
	}

	void Awake()
	{
		Instance = this;
		_uiObj.SetActive(true);
		this.gameObject.SetActive (false);
	}
	// Use this for initialization
	void Start () 
	{
	}

	void Localization()
	{
		label_tabRank.text = InGameMessageTable.GetPropertyFromLanguage("CollectUI_RankReward");	// 탭명 '순위 보상'
		label_tabContribute.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Contribute_Reward");	// 탭명 '공헌도'
		_label_Title.text = InGameMessageTable.GetPropertyFromLanguage("Guild") + InGameMessageTable.GetPropertyFromLanguage("GuildBattleResultReward");	// 타이틀명
		label_rankInfo.text = InGameMessageTable.GetPropertyFromLanguage("GuildRankPopup_RankingInfo");
	}
	public void Show( RankType _type)
	{
		if (_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}

		// Children are copied to a list before removal, because detaching them inside the GetChild
		// loop would shift the indices. Each one is detached before Destroy, which Unity defers to
		// the end of the frame, so the reposition below sees only the new slots.
		List<Transform> _list = new List<Transform> ();
		for (int i = 0; i < _listView.transform.childCount; i++)
		{
			Transform trans = _listView.transform.GetChild(i);
			_list.Add(trans);
		}

		for (int i = 0; i < _list.Count; i++)
		{
			_list[i].parent = null;
			GameObject.Destroy (_list[i].gameObject);
		}

		// Any value other than Rank takes the contribution branch; toggle 0 is the rank tab and
		// toggle 1 is the contribution tab.
		if ((int)_type == (int)RankType.Rank)
		{
			toggle_tapRank[0].value = true;
			toggle_tapRank[1].value = false;
			
			GuildRankRewardTableData[] _dataList = Table<GuildRankRewardTableData>.DataList;
			for (int i = 0; i < _dataList.Length; i++)
			{
				GameObject _listSlot = NGUITools.AddChild(_listView.gameObject, _guildRankRewardSlot);
				_listSlot.GetComponent<GuildRankRewardSlot>().Set(_dataList[i]);
			}
		}
		else
		{
			toggle_tapRank[0].value = false;
			toggle_tapRank[1].value = true;
			
			GuildContributionRewardTableData[] _dataList = Table<GuildContributionRewardTableData>.DataList;
			for (int i = 0; i < _dataList.Length; i++)
			{
				GameObject _listSlot = NGUITools.AddChild(_listView.gameObject, _guildRankRewardSlot);
				_listSlot.GetComponent<GuildRankRewardSlot>().Set(_dataList[i]);
			}
		}

		_listView.repositionNow = true;

		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
	}
	public void OnClickedTapRank()
	{
		// Only acts while visible, so a tab event while hidden does not open the popup.
		if (gameObject.activeSelf == true)
		{
			Show (RankType.Rank);
		}
	}
	public void OnClickedTapContribute()
	{
		if (gameObject.activeSelf == true)
		{
			Show (RankType.Contribute);
		}
	}
	public void OnCloseClick()
	{
		Hide ();
	}
	public void Hide()
	{
		this.gameObject.SetActive (false);
	}
	IEnumerator ResetTimeCount()
	{
		while(true)
		{
		}
	}
}
