/*
 * Shows the goblin castle end-of-battle result screen. Awake stores the shared Instance and hides
 * the object, and Show fills it from the battle-end packet and an elapsed time. Show localizes the
 * static captions once, then writes the target name, a time value, the normal rewards up to the
 * slot count, and one special reward. OnClickExit closes this screen and TownBattleUI, then loads
 * the castle lobby scene.
 */
using UnityEngine;

public class GoblinCastleResultUI : MonoBehaviour
{
	public static GoblinCastleResultUI Instance;

	public GameObject _uiObj;
	public UILabel txt_battleTime;
	public UILabel txt_destroyBox;
	public UILabel txt_normalBox_reward;
	public UILabel txt_specialBox_reward;
	public UILabel txt_exitBtn;

	public UILabel label_name;
	public UILabel label_battleTime;
	public UILabel label_normalBox_count;
	public UILabel label_specialBox_count;

	public GoblinCastleRewardItem[] normalReward;
	public GoblinCastleRewardItem specialReward;

	/// <summary>
	/// Cleared by the first Show, so the static captions are localized only once.
	/// </summary>
	private bool _isFirstShow = true;

	void Awake()
	{
		Instance = this;
		// The object starts hidden and only Show activates it here, so Start runs on that first
		// activation.
		gameObject.SetActive (false);
	}

	// Use this for initialization
	void Start () 
	{
		_uiObj.SetActive (true);
	}

	public void Localization()
	{
		txt_battleTime.text = InGameMessageTable.GetPropertyFromLanguage ("GoblinCastleResultUI_battleTime");
		txt_destroyBox.text = InGameMessageTable.GetPropertyFromLanguage ("GoblinCastleResultUI_destroyBox");
		txt_normalBox_reward.text = InGameMessageTable.GetPropertyFromLanguage ("GoblinCastleResultUI_normalBoxReward");
		txt_specialBox_reward.text = InGameMessageTable.GetPropertyFromLanguage ("GoblinCastleResultUI_specialBocReward");
		txt_exitBtn.text = InGameMessageTable.GetPropertyFromLanguage ("Label_SomeoneUI_GoHome");
	}

	public void Show(S2C_Goblin_BattleEnd packetData, int playTime)
	{
		if ( _isFirstShow ){
			Localization();
			_isFirstShow = false;
		}

		gameObject.SetActive (true);

		label_name.text = GoblinCastleEnemyInfoUI.Instance.GoblinTargetInfoData.Name ;
		// The table note divided by 100 is the total. The label shows the total minus the passed
		// playTime, split into minutes and zero-padded seconds: 300 - 120 = 180 gives 3 and "00".
		int pt = Table<GlobalTableData>.GetProperty("PlunderPlayTime").Note / 100;
		playTime = pt - playTime;
		label_battleTime.text = string.Format (InGameMessageTable.GetPropertyFromLanguage ("_label_TownBattleUI_CountDownTime"), playTime/60, ((playTime % 60).ToString("D2")));

		// Every slot is hidden first, so slots this packet doesn't fill don't keep an earlier
		// result.
		for (int i = 0; i < normalReward.Length; i++)
		{
			normalReward[i].obj_reward.SetActive(false);
		}

		if ( packetData.normal_reward != null ){
			for (int i = 0; i < packetData.normal_reward.Length; i++)
			{
				// Null entries, and entries past the number of slots, leave their slot hidden.
				if ( packetData.normal_reward[i] != null && normalReward.Length > i ){
					normalReward[i].obj_reward.SetActive(true);
					normalReward[i].sprite_rewardIcon.spriteName = Table<ItemTableData>.GetProperty(packetData.normal_reward[i].item_id).IconID;
					normalReward[i].label_rewardCount.text = packetData.normal_reward[i].item_count.ToString();
				}
			}

			// Counts the whole array, null entries included.
			label_normalBox_count.text= string.Format("{0}/5",packetData.normal_reward.Length);
		}else{	
			label_normalBox_count.text= "0/5";
		}

		// An item_id of 0 or less is treated as no special reward.
		if ( packetData.special_reward != null && packetData.special_reward.item_id > 0 ){
			specialReward.obj_reward.SetActive(true);
			specialReward.sprite_rewardIcon.spriteName =  Table<ItemTableData>.GetProperty(packetData.special_reward.item_id).IconID;
			specialReward.label_rewardCount.text = packetData.special_reward.item_count.ToString();

			label_specialBox_count.text= "1/1";
		}else{
			specialReward.obj_reward.SetActive(false);
			label_specialBox_count.text= "0/1";
		}
	}

	void Hide()
	{
		gameObject.SetActive (false);
	}

	public void OnClickExit()
	{
		Hide ();

		TownBattleUI.Instance.Hide ();

		LoadingUI.Instance.LoadSecene ("castle_lobby",
		                               LoadingUI.LoadingUIState.kCastleLobby);
	}

	[System.Serializable]
	public class GoblinCastleRewardItem
	{
		public GameObject obj_reward;
		public UISprite sprite_rewardIcon;
		public UILabel label_rewardCount;
	}
}
