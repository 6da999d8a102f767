/*
 * Shows the first-clear reward popup for the current stage. The texts are localized on the first
 * Show only. The item count and icon come from the AdvRewardTableData row named by QuestManager's
 * stage data. The popup hides itself once _uiObj's animation stops.
 */
using UnityEngine;
using System.Collections;
	

public class QuestClearRewardUI : MonoBehaviour 
{
	public static QuestClearRewardUI Instance;
	
	public GameObject _uiObj;

	public UILabel _txt_firstClear;
	public UILabel _staticlabel_QuestClearTip;
	public UILabel _label_ItemCount;
	public UILabel _staticLabel_ButtonOK;
	public UISprite _sprite_ItemIcon;

	private bool _isFirstShow = true;

	void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start ()
	{
		
	}

	void Localization()
	{
		//재화 획득처 알림.
		_txt_firstClear.text = 			InGameMessageTable.GetPropertyFromLanguage("static_label_first_clear_reward");
		_staticlabel_QuestClearTip.text = InGameMessageTable.GetPropertyFromLanguage("QuestClearRewardTip");
		_staticLabel_ButtonOK.text = 	InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok");
	}

	/// <summary>
	/// Stops AdvQuestUI's reward animation if it is still playing before hiding.
	/// </summary>
	public void OnCloseButtonClick()
	{
		if(AdvQuestUI.Instance != null && AdvQuestUI.Instance._questClearRewardUIAnimation.isPlaying)
		{
			AdvQuestUI.Instance._questClearRewardUIAnimation.Stop();
		}
		Hide();
	}
	
	public void Show()
	{
		if(_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}
		
		gameObject.SetActive(true);
		_uiObj.SetActive(true);

		AdvRewardTableData data = Table<AdvRewardTableData>.GetProperty(QuestManager.Instance.AdvStageData.AdventureReward);
		if(data != null)
		{
			// A reward count of 5 reads "X 5".
			_label_ItemCount.text = string.Format("X {0}", data.FirstRewardItemCount);
			ItemTableData itemData = Table<ItemTableData>.GetProperty(data.FirstRewardItemID);
			_sprite_ItemIcon.spriteName = itemData.IconID;
		}

		StartCoroutine("TimeOverHide");
	}

	/// <summary>
	/// Polls every 0.1 seconds. If the animation is not playing when the coroutine starts, it hides
	/// the popup at once.
	/// </summary>
	private IEnumerator TimeOverHide()
	{
		while( _uiObj.animation.isPlaying )
		{
			yield return new WaitForSeconds(0.1f);
		}
		Hide();
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}

}
