/*
 * Shows the guild ranking tab, with the player's guild summary on the left and a draggable list of
 * ranked guilds. Show fills the summary from GuildMainUI.Instance.Guild_Info, or dashes when there
 * is none, rebuilds the slots from the rank packet and restarts a countdown that asks the server
 * for the ranking again when it runs out. Rank and contribution rewards share one request type but
 * go out under two packet types, and each reply arrives at its own handler registered in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuildRankList : MonoBehaviour {
   
    public GameObject _leftObj;
    //길드 정보
    public UILabel Txt_RankTitle;
    public UISprite _guildMark;    
    public UILabel _label_GuildLevel;
    public UILabel _label_GuildName;
    public UIProgressBar _Exp_Progress;
    public UILabel _label_Exp_Per;

    public UILabel Txt_Guild_Point;
    public UILabel _label_Guild_Point;

    public UILabel Txt_GuildRank;
    public UILabel _label_Rank;

    public UILabel _Txt_Contribute;
    public UILabel _label_Contribute;

    public UILabel Txt_NowRankTitle;

    public GameObject _guildListSlot;
    public UIDraggableCamera _draggableCamera;
    public GameObject _listView;
    //빈길드
    public GameObject _Empty_GuildObj;
    public UILabel _label_Empty_Guild;

    //랭킹 기여도 보상받기
    public UILabel _Txt_RankRewardInfo_Btn;

    /// <summary>
    /// Seconds left before the ranking is requested again; resetTimeCount lowers it.
    /// </summary>
    public float resetTime;
    private bool _isFirstShow = true;
    /// <summary>
    /// Vertical spacing between rank slots, also passed to the drag scroller.
    /// </summary>
    float _slotGrab = 100;

	void Start () {
        // The list's viewport renders through the guild UI camera, and both reward replies are
        // routed to the handlers below.
        _draggableCamera.GetComponent<UIViewport>().sourceCamera = GuildMainUI.Instance.UI_Camera;
        //길드 랭킹 기여도 보상 받기
        PacketManager.Instance.AddPacket(PacketType.Guild_Rank_Reward_Info, new EventHandler(Recv_S2C_Guild_Rank_Reward));
        PacketManager.Instance.AddPacket(PacketType.Guild_Contribute_Reward_Info, new EventHandler(Recv_S2C_Guild_Contribute_Reward));
    }

    void Localization()
    {
        //상단 탭
        Txt_GuildRank.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_GuildRank");      	
        Txt_Guild_Point.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_GuildPoint");      

        Txt_RankTitle.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_GuildRank");

        _Txt_Contribute.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_My_Contribute");
        Txt_NowRankTitle.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Now_Rank"); // 현재 순위

        //길드가 없을때
        _label_Empty_Guild.text = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuild");

        //랭킹 기여도 보상받기
        _Txt_RankRewardInfo_Btn.text = InGameMessageTable.GetPropertyFromLanguage("Txt_RewardView");

    }

    /// <summary>
    /// Each call rebuilds the whole list, and the fixed captions are filled only on the first call.
    /// </summary>
    public void Show(S2C_Guild_Rank_List _rankData)
    {
        if (_isFirstShow == true)
        {
            Localization();
            _isFirstShow = false;
        }

        if (GuildMainUI.Instance.Guild_Info != null)
        {
            S2C_Guild_Info _info = GuildMainUI.Instance.Guild_Info;   
            //내 길드 정보
            GuildMarkTableData _markData = Table<GuildMarkTableData>.GetProperty(_info.guildMark);
            if(_markData != null)
            {
                _guildMark.enabled = true;
                _guildMark.spriteName = _markData.Mark_Icon;
            }

            _label_GuildLevel.text = string.Format("LV.{0}", _info.guildLevel);
            _label_GuildName.text = _info.guild_name;

            GuildLevelTableData _levelData = GuildLevelTable.GetLevelProperty(_info.guildLevel);
            if (_levelData != null)
            {
                // Fill ratio of the experience bar, for example 250 experience toward a level
                // needing 1000 gives 0.25.
                float _per = (float)_info.guildExp / (float)_levelData.Exp;

                _Exp_Progress.value = _per;
                _label_Exp_Per.text = string.Format("{0} / {1}", _info.guildExp, _levelData.Exp);
            }

            _label_Rank.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpArenaResultRank"), _info.guild_rank); 

            _label_Guild_Point.text = _info.guildPoint.ToString();

            _label_Contribute.text = _info.my_contribution.ToString();

            _Empty_GuildObj.SetActive(false);
            _leftObj.SetActive(true);
        }
        else
        {
            // Without guild info every summary field shows a dash and the empty-guild notice
            // replaces the left panel.
            _guildMark.enabled = false;
            _label_GuildLevel.text = "-";
            _label_GuildName.text = "-";
            _Exp_Progress.value = 0;
            _label_Exp_Per.text = "-";
            _label_Guild_Point.text = "-";
            _label_Rank.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpArenaResultRank"), "-");
            _label_Contribute.text = "-";
            _Empty_GuildObj.SetActive(true);
            _leftObj.SetActive(false);
        }
       
        this.gameObject.SetActive(true);

        // Old slots are cleared before new ones are added, so the list never holds rows from an
        // earlier Show.
        DestroySlot();

        resetTime = _rankData.reset_time;
        resetTime = 10000;

        // Stopping by name first keeps a single countdown running when Show is called again.
        StopCoroutine("resetTimeCount");
        StartCoroutine("resetTimeCount");

        SpringPosition _posComp = _draggableCamera.GetComponent<SpringPosition>();
        // The NGUI spring is turned off so it does not move the camera after it is reset to the
        // top.
        if (_posComp != null)   _posComp.enabled = false;

        _draggableCamera.transform.localPosition = Vector3.zero;

        CameraDragScroll _dragScroll = _draggableCamera.GetComponent<CameraDragScroll>();
        if (_dragScroll == null)
        {
            _dragScroll = _draggableCamera.gameObject.AddComponent<CameraDragScroll>();
        }
        _dragScroll.enabled = true;

        List<GameObject> _slotPanelList = new List<GameObject>();

        for (int i = 0; i < _rankData.guildListData.Length; ++i)
        {
            GuildRankSlot _guildRank = NGUITools.AddChild(_listView, _guildListSlot).GetComponent<GuildRankSlot>();
            // Slot i is placed i × 100 units down, so the third slot (i = 2) sits at y = -200.
            _guildRank.transform.localPosition = Vector3.down * (i * _slotGrab);
            _guildRank.GetComponent<UIDragCamera>().draggableCamera = _draggableCamera;

            _guildRank.Set(_rankData.guildListData[i]);

            _slotPanelList.Add(_guildRank.gameObject);
        }

         _dragScroll.Set(_slotPanelList, _slotGrab, 5, false, 1f);

    }

    void DestroySlot()
    {
        // The child count is read once up front; Destroy takes effect at the end of the frame, so
        // GetChild(i) still reaches each original child while the loop runs.
        Transform _child = _listView.transform;
        int _childCount = _child.childCount;
        
        for (int i = 0; i < _childCount;++i )
        {
            Destroy(_child.GetChild(i).gameObject);
        }
    }


    /// <summary>
    /// Waits about 0.1 seconds per step and takes 0.1 off resetTime each time; at zero or below it
    /// requests the ranking once and ends, and the next Show starts a new count.
    /// </summary>
    IEnumerator resetTimeCount()
    {
        while ( true )
        {
            yield return new WaitForSeconds(0.1f);

            resetTime -= 0.1f;
            
            if (resetTime <= 0)
            {
                GuildMainUI.Instance.Send_C2S_Guild_Rank();
                yield break;
            }
            
        }

    }

    //보상 받기

    public void OnClickRankReward()
    {
        // Both reward buttons do nothing while the player's UserInfo has no guild id.
        if (string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id))
        {
            return;
        }

        Send_C2S_Guild_Rank_Reward(GuildRankPopup.RankType.Rank);
    }

    public void OnClickContributeReward()
    {
        if (string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id))
        {
            return;
        }

        Send_C2S_Guild_Rank_Reward(GuildRankPopup.RankType.Contribute);
    }

    public void OnClickRankRewardPopup()
    {
        GuildRankPopup.Instance.Show(GuildRankPopup.RankType.Rank);
    }

    /// <summary>
    /// The request body is the same for both reward kinds; only the packet type differs, and that
    /// type decides which reply handler runs.
    /// </summary>
    public void Send_C2S_Guild_Rank_Reward(GuildRankPopup.RankType _type)
    {
        CPacket msg = new CPacket();
        C2S_Guild_Rank_Reward _data = new C2S_Guild_Rank_Reward();
        _data.guild_id = GuildMainUI.Instance.Guild_Info.guild_id;
        msg.AddBsonPacket(_data, _type == GuildRankPopup.RankType.Rank ? PacketType.Guild_Rank_Reward_Info : PacketType.Guild_Contribute_Reward_Info);
        ClientSocket.Instance.SendPacketWaitRequest(msg);
    }

    /// <summary>
    /// The packet result is cast to GuildRankRewardType; on success the guild info is requested
    /// again, and unknown codes are shown raw.
    /// </summary>
    public void Recv_S2C_Guild_Rank_Reward(CPacket packet)
    {
        if (packet != null)
        {
            S2C_Guild_Rank_Reward _data = packet.GetBsonPacket<S2C_Guild_Rank_Reward>();

            switch ((GuildRankRewardType)_data.result)
            {
                case GuildRankRewardType.Success:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Guild_Rank_Reward_Success"));
                    GuildMainUI.Instance.Send_C2S_Guild_Info();
                    break;
                case GuildRankRewardType.AlreadyReceive:                    
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Guild_Rank_Reward_Already_Get"));
                    break;
                case GuildRankRewardType.NotGuildMember:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildMember"));
                    break;
                default:
                    MessageBoxUI.Instance.PushMessageBox("Server Error!!\nCode : " + _data.result);
                    break;
            }


        }
    }

    /// <summary>
    /// Mirrors Recv_S2C_Guild_Rank_Reward with the contribution reward messages and parses the same
    /// reply type.
    /// </summary>
    public void Recv_S2C_Guild_Contribute_Reward(CPacket packet)
    {
        if (packet != null)
        {
            S2C_Guild_Rank_Reward _data = packet.GetBsonPacket<S2C_Guild_Rank_Reward>();

            switch ((GuildRankRewardType)_data.result)
            {
                case GuildRankRewardType.Success:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Guild_Contribute_Reward_Success"));
                    GuildMainUI.Instance.Send_C2S_Guild_Info();
                    break;
		        case GuildRankRewardType.AlreadyReceive:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Guild_Contribute_Reward_Already_Get"));
                    break;
		        case GuildRankRewardType.NotGuildMember:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildMember"));
                    break;
		        default:
                    MessageBoxUI.Instance.PushMessageBox("Server Error!!\nCode : " + _data.result);
                    break;
            }


        }
    }
}
