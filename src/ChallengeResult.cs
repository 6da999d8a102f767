/*
 * Shows the result popup after a challenge-tower floor is cleared: the current floor's name, its
 * reward items, the clear time and whether the next floor needs secret-tower items. It reads the
 * floor the run started on from ChallengeTowerUI, sets that UI's returnFloor and _secretOpen from
 * the server's next_floor, and blocks clicks on AdvQuestUI until Hide restores them. Awake keeps
 * one instance and starts it hidden, so Show must be called to display it.
 */
using UnityEngine;

public class ChallengeResult : MonoBehaviour {

	public static ChallengeResult Instance;
	
	public GameObject _uiObj;

	public ChallengeRewardItem[] _rewardItems;
	public UITable _table_rewardItem;
	public UILabel _txt_reward;

	public UILabel _txt_ChallengeFloor , _label_ChallengeFloor;
	public UILabel _txt_PlayTime , _label_PlayTime;
	public UILabel _txt_RewardInfo;

	public UILabel _txt_Lobby_btn , _txt_TowerUI_btn;

	// 보물상자 현재 층 나오는 UI 관련
	public GameObject _obj_secretTowerAppear;
	public UILabel _txt_secretTower;
	public UILabel _txt_appear;
	public UILabel _txt_info;
	public UILabel _txt_secretTower_okBtn;
	
	bool isFirst = true;
	
	[System.Serializable]
	public class ChallengeRewardItem
	{	
		public GameObject obj_item;
		public UISprite sprite_itemIcon;
		public UILabel label_itemCount;
	}
	
	void Awake()
	{
		// A second copy destroys its own GameObject, so Instance keeps pointing at the first one
		// created.
		if ( Instance != null )
		{
			Destroy( this.gameObject );
			return;
		}		
		
		Instance = this;

		// Starts hidden; Start only runs the first time Show activates the object, and it then
		// turns on _uiObj.
		this.gameObject.SetActive(false);
	}

	void Start()
	{
		_uiObj.SetActive(true);
	}
	
	void Localization()
	{
		_txt_ChallengeFloor.text = InGameMessageTable.GetPropertyFromLanguage( "label_ChallengeTargetFloor" );
		_txt_PlayTime.text = InGameMessageTable.GetPropertyFromLanguage( "label_ChallengePlayTime" );
		_txt_reward.text = InGameMessageTable.GetPropertyFromLanguage( "label_CTopGetReward" );

		_txt_Lobby_btn.text = InGameMessageTable.GetPropertyFromLanguage( "_staticLabel_Lobby" );
		_txt_TowerUI_btn.text = InGameMessageTable.GetPropertyFromLanguage("label_ChallengeSelectFloor");

		_txt_RewardInfo.text = InGameMessageTable.GetPropertyFromLanguage( "ChallengeTowerResultUI_RewardInfo" );

		_txt_secretTower.text = InGameMessageTable.GetPropertyFromLanguage( "ChallengeResult_SecretTower" );
		_txt_appear.text = InGameMessageTable.GetPropertyFromLanguage( "ChallengeResult_Appear" );
		_txt_info.text = InGameMessageTable.GetPropertyFromLanguage( "ChallengeResult_Info" );    
		_txt_secretTower_okBtn.text = InGameMessageTable.GetPropertyFromLanguage( "_staticButtonLabel_Ok" );
	}

	public void Show( S2C_ChallengeClear c_clear )
	{		
		// Label texts are filled on the first Show only, because isFirst stays false afterwards.
		if(isFirst)
		{
			isFirst = false;
			Localization();
		}

		// Disabling this collider stops clicks reaching the quest UI behind the popup; Hide turns
		// it back on.
		AdvQuestUI.Instance.gameObject.GetComponent<BoxCollider>().enabled = false;
		
		this.gameObject.SetActive(true);
		
		_txt_reward.gameObject.SetActive(true);
		
		ChallengeLevelData nowInfo = Table<ChallengeLevelData>.GetProperty(ChallengeTowerUI.Instance.c_start.challengeIdx);
		// When the started floor has no table row, the popup stays open with the collider disabled
		// and nothing else filled in.
		if(nowInfo == null) return;

		ChallengeLevelData nextInfo = Table<ChallengeLevelData>.GetProperty(nowInfo.Next_ChallengeLevelID);

		_obj_secretTowerAppear.SetActive(false);
		// The secret-tower notice appears only when the next floor costs secret items and the
		// current floor costs none.
		if( nextInfo != null && nextInfo.SecretActivityItem_Count > 0 && nowInfo.SecretActivityItem_Count == 0)
			_obj_secretTowerAppear.SetActive(true);

		string nowFloor = string.Format( InGameMessageTable.GetPropertyFromLanguage("ChallengeTowerFloor"), nowInfo.ChallengeLevel );
		
		if( ChallengeTowerUI.Instance.c_info != null )
			_label_ChallengeFloor.text = string.Format( "{0} {1}", Table<ChallengeModeData>.GetProperty(ChallengeTowerUI.Instance.c_info.challenge_mode_tid).Name, nowFloor );
		
		// A next_floor of 0 means no further floor, and returnFloor becomes -1; otherwise
		// returnFloor takes that floor's level, and a next floor with a secret item resets
		// _secretOpen to false.
		if( c_clear.next_floor .ToString() != 0.ToString() )
		{				
			ChallengeTowerUI.Instance.returnFloor = Table<ChallengeLevelData>.GetProperty(c_clear.next_floor).ChallengeLevel;
			
			if( Table<ChallengeLevelData>.GetProperty(c_clear.next_floor).SecretActivityItem_ID != 0)
			{
				ChallengeTowerUI.Instance._secretOpen = false;
			}
		}
		else
		{
			ChallengeTowerUI.Instance.returnFloor = -1;
		}
		
		// Reward slot i is shown only for a nonzero item id that has a table row; reward entries
		// beyond the number of slots are skipped.
		for( int i = 0 ; i < nowInfo.Reward_Items.Length ; ++i )
		{
			if(nowInfo.Reward_Items[i] != 0 )
			{				
				ItemTableData itemData = Table<ItemTableData>.GetProperty(nowInfo.Reward_Items[i]);
				
				if(itemData != null && _rewardItems.Length > i)
				{				
					_rewardItems[i].obj_item.SetActive(true);
					_rewardItems[i].sprite_itemIcon.spriteName = itemData.IconID;
					_rewardItems[i].label_itemCount.text = nowInfo.Reward_Counts[i].ToString();
				}else if(_rewardItems.Length > i){
					_rewardItems[i].obj_item.SetActive(false);
				}
			}
			else if(_rewardItems.Length > i)
			{
				_rewardItems[i].obj_item.SetActive(false);
			}
		}
		
		// Reposition runs after the slots are switched on or off, so the table lays out only the
		// visible ones.
		_table_rewardItem.Reposition();

		int playTime = c_clear.clear_time;
		
		System.TimeSpan ts = System.TimeSpan.FromSeconds(playTime);		
		
		// The minutes component is printed with two-digit seconds, so 125 seconds becomes 2:05.
		_label_PlayTime.text = string.Format("{0}:{1}",ts.Minutes,ts.Seconds.ToString("00"));

	}
	
	public void Hide()
	{

		this.gameObject.SetActive(false);
		AdvQuestUI.Instance.gameObject.GetComponent<BoxCollider>().enabled = true;
	}
	
}
