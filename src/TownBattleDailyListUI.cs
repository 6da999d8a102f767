/*
 * Singleton panel for the daily town battle list. Show fills every enemy slot from TownInfo's
 * daily list and fills the half and all-clear reward blocks from the player's plunder grade row.
 * The reward and refresh actions send packets and show the connect overlay. Start registers the
 * handler that processes the reward reply. Hide and StartHide both deactivate the panel but leave
 * different values in _isStartHide.
 */
using UnityEngine;

public class TownBattleDailyListUI : MonoBehaviour {
    public static TownBattleDailyListUI Instance;

    public GameObject _uiObj;
    public UILabel _staticLabel_Title;
    public TownBattleDailyEnemmySlot[] _enemmySlot;
    public UIButton _button_GetHarfReward;
    public UIButton _button_GetAllClearReward;
    public UILabel[] _staticLabel_toolTip;
    public UILabel _label_Harf_Reward_WinCount;
    public UISprite _sprite_Harf_Reward_ItemIcon;
    public UILabel _label_Harf_Reward_ItemCount;
    public UILabel _staticLabel_GetHarfRward;
    public GameObject _obj_Harf_Fx;
    public GameObject _obj_All_Fx;
    public UILabel _label_All_Reward_WinCount;
    public UISprite _sprite_All_Reward_ItemIcon;
    public UILabel _label_All_Reward_ItemCount;
    public UILabel _staticLabel_GetAllRward;
    public UILabel _staticLabel_Reflesh;
    public bool _isStartHide;
    public UIButton _refleshButton;

    public UIButton _vipRefleshButton;
    public UILabel _vipRefleshLabel;

    void Awake()
    {
        // Instance is set before hiding, so Show can be called while the panel is inactive. Start
        // then runs only when Show first activates it, and that is when the reward packet handler
        // gets registered.
        Instance = this;
        Hide();
    }

	// Use this for initialization
	void Start () {
        _uiObj.SetActive(true);
        _staticLabel_Title.text = InGameMessageTable.GetPropertyFromLanguage("_txtTownBattleInfoDailyList");
        // The tooltip array needs at least three labels, or these assignments throw
        // IndexOutOfRangeException.
        _staticLabel_toolTip[0].text = InGameMessageTable.GetPropertyFromLanguage("TownBattle_Daily_UITip_1");
        _staticLabel_toolTip[1].text = InGameMessageTable.GetPropertyFromLanguage("TownBattle_Daily_UITip_2");
        _staticLabel_toolTip[2].text = InGameMessageTable.GetPropertyFromLanguage("TownBattle_Daily_UITip_3");
        // Recv_Town_Daily_Battle_Get_Reward handles the reply to both reward buttons.
        PacketManager.Instance.AddPacket(PacketType.Town_Daily_Battle_Get_Reward, new EventHandler(Recv_Town_Daily_Battle_Get_Reward));
    }

    void OnEnable()
    {
    }

    public void Show()
    {
        gameObject.SetActive(true);

        int win_count = 0;
        // The loop is bounded by the slot count, so daily_list must have at least as many entries
        // as there are slots. Entries beyond the slot count are not shown.
        for(int i = 0; i < _enemmySlot.Length; ++i)
        {
            _enemmySlot[i].SetInfo(TownInfo.Instance.TownDailyBattleList.daily_list[i]);
            if (TownInfo.Instance.TownDailyBattleList.daily_list[i].isWin == 1)
            {
                ++win_count;
            }
        }

        // The grade row drives both reward blocks: WinCount_1, RewardID_1 and RewardCount_1 fill
        // the half reward, and the _2 fields fill the all-clear reward.
        PlunderListTableData grade_data = Table<PlunderListTableData>.GetProperty(TownInfo.Instance.TownBattleInfoData.grade_table_id);

        _label_Harf_Reward_WinCount.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_label_Harf_Reward_WinCount"),grade_data.WinCount_1);
        ItemTableData item_data1 = Table<ItemTableData>.GetProperty(grade_data.RewardID_1);
        _sprite_Harf_Reward_ItemIcon.spriteName = item_data1.IconID;
        _label_Harf_Reward_ItemCount.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_label_Harf_Reward_ItemCount"), item_data1.Name, grade_data.RewardCount_1);
        _staticLabel_GetHarfRward.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_GetHarfRward");
        // A true is_get_harf_reward means the reward is claimable, and it enables both the button
        // and its effect.
        _button_GetHarfReward.isEnabled = TownInfo.Instance.TownDailyBattleList.is_get_harf_reward;
        _obj_Harf_Fx.SetActive(TownInfo.Instance.TownDailyBattleList.is_get_harf_reward);

        _button_GetAllClearReward.isEnabled = TownInfo.Instance.TownDailyBattleList.is_get_all_clear_reward;
        _obj_All_Fx.SetActive(TownInfo.Instance.TownDailyBattleList.is_get_all_clear_reward);
        // The all-clear labels use the same format keys as the half block, filled with the _2
        // values.
        _label_All_Reward_WinCount.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_label_Harf_Reward_WinCount"), grade_data.WinCount_2);
        ItemTableData item_data2 = Table<ItemTableData>.GetProperty(grade_data.RewardID_2);
        _sprite_All_Reward_ItemIcon.spriteName = item_data2.IconID;
        _label_All_Reward_ItemCount.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_label_Harf_Reward_ItemCount"), item_data2.Name, grade_data.RewardCount_2);
        _staticLabel_GetAllRward.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_GetHarfRward");

        // While VIP free tickets remain, the VIP refresh button replaces the normal one and shows
        // the remaining count. Otherwise only the normal button is visible.
        if (TownInfo.Instance.TownDailyBattleList.vip_free_ticket > 0)
        {
            _refleshButton.gameObject.SetActive(false);
            _vipRefleshButton.gameObject.SetActive(true);
            _vipRefleshLabel.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("TBReflesh_VIP"),TownInfo.Instance.TownDailyBattleList.vip_free_ticket);
        }
        else
        {
            _refleshButton.gameObject.SetActive(true);
            _vipRefleshButton.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// A plain hide resets _isStartHide to false.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
        _isStartHide = false;
    }

    /// <summary>
    /// StartHide instead leaves _isStartHide true, which marks that the panel closed because a
    /// battle was started from a slot.
    /// </summary>
    public void StartHide()
    {
        _isStartHide = true;
        gameObject.SetActive(false);
    }

    public void RefleshClick()
    {
        // Refresh is refused while every opponent is already beaten.
        if (IsAllClear())
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TBDailyListAllClear"));
            return;
        }

        // Both branches pass this object and the method name "SendReflesh" to the confirmation
        // box. The non-VIP question also includes the PlunderListChange note from the global
        // table.
        if (TownInfo.Instance.TownDailyBattleList.vip_free_ticket > 0)
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownDailyBattleListRefleshVip.Question"), gameObject, "SendReflesh", InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"));
        }
        else
        {
            MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("TownDailyBattleListReflesh.Question"), Table<GlobalTableData>.GetProperty("PlunderListChange").Note), gameObject, "SendReflesh", InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"));
        }
    }

    /// <summary>
    /// Returns true only if every entry has isWin 1, so an empty list also counts as all clear.
    /// </summary>
    bool IsAllClear()
    {
        for ( int i = 0; i < TownInfo.Instance.TownDailyBattleList.daily_list.Length; ++i )
        {
            if ( TownInfo.Instance.TownDailyBattleList.daily_list[i].isWin != 1 )
            {
                return false;
            }
        }
        return true;
    }

    void SendReflesh()
    {
        // Sends a refresh request with no fields set and shows the connect overlay while waiting.
        CPacket msg = new CPacket();
        C2S_Town_Daily_Battle_List_Reflesh bson = new C2S_Town_Daily_Battle_List_Reflesh();
        msg.AddBsonPacket(bson, PacketType.Town_Daily_Battle_List_Reflesh);
        ClientSocket.Instance.SendPacketWaitRequest(msg);
        ConnectUI.Instance.Show();
    }

    public void GetHarfRewardClick()
    {
        CPacket msg = new CPacket();
        C2S_Town_Daily_Battle_Get_Reward bson = new C2S_Town_Daily_Battle_Get_Reward();
        // reward_type 0 asks for the half reward. GetAllRewardClick sends 1 for the all-clear
        // reward.
        bson.reward_type = 0;
        msg.AddBsonPacket(bson, PacketType.Town_Daily_Battle_Get_Reward);
        ClientSocket.Instance.SendPacketWaitRequest(msg);
        ConnectUI.Instance.Show();
    }

    public void GetAllRewardClick()
    {
        CPacket msg = new CPacket();
        C2S_Town_Daily_Battle_Get_Reward bson = new C2S_Town_Daily_Battle_Get_Reward();
        bson.reward_type = 1;
        msg.AddBsonPacket(bson, PacketType.Town_Daily_Battle_Get_Reward);
        ClientSocket.Instance.SendPacketWaitRequest(msg);
        ConnectUI.Instance.Show();
    }

    void Recv_Town_Daily_Battle_Get_Reward(CPacket packet)
    {
        // This hides the overlay that the reward buttons showed before sending.
        ConnectUI.Instance.Hide();

        S2C_Town_Daily_Battle_Get_Reward msg = packet.GetBsonPacket<S2C_Town_Daily_Battle_Get_Reward>();
        // On success the local flag is cleared and the matching button and effect turn off, so the
        // reward cannot be requested again from this view until Show reads new list data. An
        // already-claimed result only shows a message, and unknown codes show the raw number.
        switch ((TownDailyBattleGetRewardResult)msg.result)
        {
            case TownDailyBattleGetRewardResult.kSuccess_Harf_Reward:
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownDailyBattleGetRewardResult.kSuccess_Harf_Reward"));
                TownInfo.Instance.TownDailyBattleList.is_get_harf_reward = false;
                _button_GetHarfReward.isEnabled = TownInfo.Instance.TownDailyBattleList.is_get_harf_reward;
                _obj_Harf_Fx.SetActive(false);
                break;
            case TownDailyBattleGetRewardResult.kSuccess_AllClear_Reward:
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownDailyBattleGetRewardResult.kSuccess_AllClear_Reward"));
                TownInfo.Instance.TownDailyBattleList.is_get_all_clear_reward = false;
                _button_GetAllClearReward.isEnabled = TownInfo.Instance.TownDailyBattleList.is_get_all_clear_reward;
                _obj_All_Fx.SetActive(false);
                break;
            case TownDailyBattleGetRewardResult.kAlreadyGetReward:
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownDailyBattleGetRewardResult.kAlreadyGetReward"));
                break;
            default:
                MessageBoxUI.Instance.PushMessageBox(string.Format("Error[{0}]", msg.result));
                break;
        } 
    }
}
