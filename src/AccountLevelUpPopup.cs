/*
 * Shows a reward popup after the account level rises from one value to another. Show reads the
 * table rows for that level range and adds up the gems from every row after the first. It takes
 * hero and item inventory growth as the last row minus the first row. It fills up to three reward
 * slots in a fixed order and hides the unused ones. It also reports the crossing of three
 * configured tracking levels to Adjust and AsatPlugin. The lobby button closes the popup, then
 * either calls AdvQuestUI's GoBack or hides the clean-up, ready and quest screens, depending on
 * which result screen is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccountLevelUpPopup : MonoBehaviour 
{
	/// <summary>
	/// Singleton reference: the first Awake sets it and starts the popup hidden, and any later copy
	/// destroys its own game object.
	/// </summary>
	public static AccountLevelUpPopup Instance;
	
	public GameObject		_uiObj;
	public UIGrid			itemGrid;
	
	public GameObject[]		getItemObj;			///< 보상 아이템 Area Object
	public UISprite[]		_getItemSprite;		///< 보상 아이템 sprite
	public UILabel[]		_label_getName;		///< 보상 Name
	public UILabel[]		_label_getCount;	///< 보상 Count
	
	public UILabel			_label_accountLevel;
	public UILabel			_label_contentsOpen;
	public UILabel 			_Txt_pointRecorvery;
	public UILabel			_label_lobbyButton;	
	public UILabel 			_label_cancelButton;

	/// <summary>
	/// Cleared after the first Show, so the static button and recovery labels are localized once,
	/// on first display.
	/// </summary>
	private bool 	_isFirstShow = true;


	private void Awake()
	{
		if(Instance == null)
		{
			Instance = this;
			gameObject.SetActive(false);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	// Use this for initialization
	private void Start () 
	{
		// Shows the inner UI object on first start; Show also reactivates it if it was turned off
		// in between.
		_uiObj.SetActive( true );
	}

	private void Localization()
	{
		_Txt_pointRecorvery.text = InGameMessageTable.GetPropertyFromLanguage("Txt_point_recovery");
		_label_lobbyButton.text		= InGameMessageTable.GetPropertyFromLanguage( "_staticLabel_Lobby" );
		_label_cancelButton.text	= InGameMessageTable.GetPropertyFromLanguage( "_txtGameOptionMsgBtnClose" );
	}

	public void Show( int beforLevel, int nowLevel )
	{
		if ( _isFirstShow )
		{
			Localization();
			_isFirstShow = false;
		}

		gameObject.SetActive(true);
		
		if (!_uiObj.activeSelf) 
		{
			_uiObj.SetActive(true);
		}


		// Row 0 is the baseline: the gem loop starts at index 1, and each inventory gap subtracts
		// row 0 from the last row. E.g. rows with HeroInventory 30, 35, 40 give +10. A null or
		// empty result hides the popup instead.
		AccountLevelTableData[] accountLevelData = AccountLevelTable.GetAccountLevelList(beforLevel, nowLevel );
		if (accountLevelData != null && accountLevelData.Length > 0)
		{
			int getJewelCount = 0;	//보석
			int invenCountGap = (accountLevelData[accountLevelData.Length-1].HeroInventory) - (accountLevelData[0].HeroInventory);
			int itemCountGap = (accountLevelData[accountLevelData.Length-1].ItemInventory) - (accountLevelData[0].ItemInventory);
			string opensText = string.Empty;

			_label_accountLevel.text = nowLevel.ToString();

			// Later rows overwrite earlier ones, so the kept text is the last non-empty tooltip
			// that does not contain "aa".
			for( int i=1; i<accountLevelData.Length; i++ )
			{
				getJewelCount += accountLevelData[i].GetJewelCount;

				// 기존 ToolTip에 A~B 일 경우 표시되도록 되어 있어서, 변경함
				if ( !string.IsNullOrEmpty(accountLevelData[i].ToolTip) && accountLevelData[i].ToolTip.Contains("aa") == false )
					opensText = accountLevelData[i].ToolTip;
			}
		
			// Next free reward slot. Gem, hero inventory and item inventory take slots in that
			// order, so with no gems the hero inventory goes to slot 0. The four slot arrays need
			// three entries when all three rewards appear.
			int itemCount = 0;

			if(getJewelCount > 0)		//보석이 0 이상일 경우
			{
				getItemObj[itemCount].SetActive(true);
				_getItemSprite[itemCount].spriteName = "icon_lobby_jewal";
				_label_getCount[itemCount].text		 = getJewelCount.ToString();
				_label_getName[itemCount].text		 = InGameMessageTable.GetPropertyFromLanguage("Gem");								
				itemCount++;
			}

			if(invenCountGap > 0)		//영웅 인벤이 0 이상일 경우
			{
				getItemObj[itemCount].SetActive(true);
				_getItemSprite[itemCount].spriteName = "icon_equipment";
				_label_getCount[itemCount].text		 = string.Format("+{0}", invenCountGap.ToString());
				_label_getName[itemCount].text		 = InGameMessageTable.GetPropertyFromLanguage("Txt_Hero_Inven");								
				itemCount++;
			}

			if(itemCountGap > 0)		//아이템 인벤이 0 이상일 경우
			{
				getItemObj[itemCount].SetActive(true);
				_getItemSprite[itemCount].spriteName = "icon_equipment";
				_label_getCount[itemCount].text		 = string.Format("+{0}", itemCountGap.ToString());
				_label_getName[itemCount].text		 = InGameMessageTable.GetPropertyFromLanguage("Txt_Item_Inven");								
				itemCount++;
			}

			// 콘텐츠 오픈 텍스트
			_label_contentsOpen.text				 = opensText;

			// Hides slots left over from an earlier Show so stale rewards do not remain visible.
			for(int i=itemCount; i<getItemObj.Length; i++)
			{
				getItemObj[i].SetActive(false);
			}
			
			// Asks the NGUI grid to lay out again, because the set of active children has changed.
			itemGrid.repositionNow = true;

			// Each event fires only when the range crosses its threshold: before below it and now
			// at or above it. E.g. with threshold 3, going from 2 to 4 fires and going from 3 to 4
			// does not, so each milestone is reported once.
			int trackingLevel = Table<GlobalTableData>.GetProperty( "TrackingAccountLevel_3" ).Note;
			if ( beforLevel < trackingLevel && nowLevel >= trackingLevel )
			{
				com.adjust.sdk.AdjustEvent achieveEvent = new com.adjust.sdk.AdjustEvent("jd2zja");
				com.adjust.sdk.Adjust.trackEvent(achieveEvent);
				AsatPlugin.Event("accountlevel3", 1);
			}

			trackingLevel = Table<GlobalTableData>.GetProperty( "TrackingAccountLevel_5" ).Note;
			if ( beforLevel < trackingLevel && nowLevel >= trackingLevel )
			{
				com.adjust.sdk.AdjustEvent achieveEvent = new com.adjust.sdk.AdjustEvent("nu56a2");
				com.adjust.sdk.Adjust.trackEvent(achieveEvent);
				AsatPlugin.Event("accountlevel5", 1);
			}

            trackingLevel = Table<GlobalTableData>.GetProperty("TrackingAccountLevel_12").Note;
            if (beforLevel < trackingLevel && nowLevel >= trackingLevel)
            {
                com.adjust.sdk.AdjustEvent achieveEvent = new com.adjust.sdk.AdjustEvent("cs6pwo");
                com.adjust.sdk.Adjust.trackEvent(achieveEvent);
                AsatPlugin.Event("accountlevel12", 1);
            }
        }
        else
        {
			Hide();
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Acts only when the quest result UI or the clean-up result popup is active in the hierarchy;
	/// otherwise the click leaves the popup open.
	/// </summary>
	public void OnClickLobby()
	{
		if(AdvQuestResultUI.Instance != null && AdvQuestResultUI.Instance.gameObject != null && AdvQuestResultUI.Instance.gameObject.activeInHierarchy)
		{
			Hide();

			AdvQuestUI.Instance.GoBack();
		}
		else if(AdvCleanUpResultPopup.Instance != null && AdvCleanUpResultPopup.Instance.gameObject != null && AdvCleanUpResultPopup.Instance.gameObject.activeInHierarchy)
		{
			Hide();
			
			if( AdvCleanUpResultPopup.Instance != null )
			{
				AdvCleanUpResultPopup.Instance.Hide();
			}

			if( AdvReadyUI.Instance != null )
			{
				AdvReadyUI.Instance.Hide();
			}
			
			if( QuestLobbyUI.Instance != null )
			{
				QuestLobbyUI.Instance.Hide();
			}
			
			// The top bar is switched to main-lobby state only when a main lobby instance exists.
			if( MainLobbyUI.Instance != null )
			{
				TopInfoUI.Instance.ChangeState( TopInfoUI.TopInfoUIState.kMainLobbyUI );
			}
		}
	}

	public void OnClickCancel()
	{
		Hide();
	}
}
