/*
 * Shows a reward popup for a castle mission that closes itself. Show localizes the fixed labels on
 * its first call, fills in the item, and starts a three-second timer that calls Hide. Hide also
 * turns TownBattleResultUI's enemy_build_position back on.
 */
using UnityEngine;
using System.Collections;

public class CastleMissionRewardUI : MonoBehaviour 
{
	public static CastleMissionRewardUI Instance;
	public GameObject _uiObj;
	
	// 고정 컨트롤
    public UILabel static_label_btnOk;
	public UILabel label_mail_tip;
	public UILabel label_title;
	
	// 아이템 보상
	public UILabel lable_item_count;
	public UISprite sprite_item;
	
    private bool _isFirstShow = true;
    
	void Awake () 
	{
		Instance = this;
		gameObject.SetActive(false);
	}
    
    void Localization()
    {
        label_title.text = InGameMessageTable.GetPropertyFromLanguage("CastleMissionRewardUI_Title");
        label_mail_tip.text = InGameMessageTable.GetPropertyFromLanguage("QuestClearRewardTip");
        static_label_btnOk.text = InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok");
    }
    
	public void OnCloseButtonClick()
	{
		Hide();
	}
	public void Show(string itemName,string itemCount)
	{
        if (_isFirstShow)
        {
            Localization();            
            _isFirstShow = false;
        }
		gameObject.SetActive(true);
		
        _uiObj.SetActive(true);
        
		// The item icon and count change only when both strings are non-empty; otherwise they keep
		// the values from the previous Show.
		if(string.IsNullOrEmpty(itemName) == false && string.IsNullOrEmpty(itemCount) == false) 
		{
			lable_item_count.text = itemCount;
			sprite_item.spriteName = itemName;

		}
		
		// Deactivating the GameObject in Hide stops this coroutine, so closing early with the
		// button cancels the pending timer.
		StartCoroutine ("TimeOverHide");

	}
	IEnumerator TimeOverHide()
	{
		yield return new WaitForSeconds (3f);
		Hide ();		
	}
	public void Hide()
	{
		TownBattleResultUI.Instance.enemy_build_position.gameObject.SetActive (true);
		gameObject.SetActive(false);
		
	}
	
}
