/*
 * Fills an event mission popup from the server data in _eventS2C_Data, which must be set before
 * Show is called. Show builds the event period text, styles the day tabs, fills the main reward
 * panel from the first list entry whose table KindType is 1, loads the banner image and then calls
 * SettingSlot. SettingSlot rebuilds the mission slots for the day in _tabDay, and OnClickTab
 * changes that day from the clicked button's name. OnClickMainReward sends a reward request, and
 * Recv_MissionReward, registered in Start, reports the server's answer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

public class EventMissionUI : MonoBehaviour
{
    /// <summary>
    /// Only the first instance to run Awake is stored here; later instances leave it unchanged.
    /// </summary>
    public static EventMissionUI Instance;
    public GameObject _uiObj;

    /// <summary>
    /// While null, Show does nothing; SettingSlot and OnClickTab read it without a check.
    /// </summary>
    public S2C_Event_Mission _eventS2C_Data;

    public UILabel _txt_Title;
    public UILabel _lbl_eventTime;
    
    public DownloadSprite _mainImg;

    public UITable _tabTable;
    public UISprite[] _spr_tabDay;
    public UILabel[] _lbl_tabDay;

    public UISprite _spr_MainReward;
    public UISprite[] _spr_MainRewardStar;
    public UILabel _lbl_MainRewardCount;

    public UILabel _Txt_MissionComplete;
    public UILabel _lbl_MissionCompleteInfo;
    public UIProgressBar _bar_MainMissiion;
    public UILabel _lbl_barMainMission;

    public UISprite _spr_rewardGetBtn;
    public UILabel _txt_rewardGetBtn;
    public GameObject _obj_rewardComplete;
    
    public UIDraggableCamera _draggablecamera;
    public GameObject _slotPanelObj;
    public GameObject _slotObj;

    /// <summary>
    /// Set by Show to the first list entry whose KindType is 1; OnClickMainReward claims this
    /// entry. If Show finds none, the previous value stays.
    /// </summary>
    public EventMissionList mainReward;

    /// <summary>
    /// One-based day whose missions are listed; SettingSlot treats 0 or below as day 1.
    /// </summary>
    public int _tabDay;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        _uiObj.SetActive(true);
        // The popup starts hidden until Show activates it. Because the object is inactive here,
        // Unity runs Start on the first activation, so the reward packet handler is registered
        // only from the first Show onward.
        gameObject.SetActive(false);
    }

    void Start()
    {
        this.gameObject.GetComponent<UIStretch>().uiCamera = MainLobbyUI.Instance._uiCameara1;

        PacketManager.Instance.AddPacket(PacketType.Event_Mission_Reward, new EventHandler(Recv_MissionReward));
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
    public void Show()
    {
        if(_eventS2C_Data != null)
        {
            this.gameObject.SetActive(true);

            // If the schedule row is missing, the popup is still shown but none of its contents
            // are refreshed.
            EventMissionScheduleInfoTableData scheduleInfo = Table<EventMissionScheduleInfoTableData>.GetProperty(_eventS2C_Data.ScheduleID);
            if (scheduleInfo != null)
            {
                //타이틀 이름
                _txt_Title.text = scheduleInfo.MissionName;

                //이벤트 시간
                System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
                // StartDate is a number whose decimal digits read as yyyyMMdd; any other digit
                // pattern makes ParseExact throw a FormatException.
                DateTime startDate = DateTime.ParseExact(scheduleInfo.StartDate.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture);
                // StartTime counts seconds from midnight; for example 37800 gives 10 hours and 30
                // minutes. Only Hours, Minutes and Seconds are printed, so any whole days in the
                // value are dropped.
                TimeSpan startT = TimeSpan.FromSeconds(scheduleInfo.StartTime);

                DateTime endDate = DateTime.ParseExact(scheduleInfo.EndDate.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture);
                TimeSpan endT = TimeSpan.FromSeconds(scheduleInfo.EndTime);

                strBuilder.Append(InGameMessageTable.GetPropertyFromLanguage("EventMission_EventTime"));

                // The LabelDate message receives year, month and day as arguments 0, 1 and 2.
                strBuilder.Append(string.Format(InGameMessageTable.GetPropertyFromLanguage("LabelDate"), startDate.Year, startDate.Month, startDate.Day));
                strBuilder.Append(string.Format("{0}{1}", startT.Hours,  InGameMessageTable.GetPropertyFromLanguage("Txt_Hour")));
                // Minutes and seconds are added only when nonzero, so 37800 prints as 10 hours, a
                // space and 30 minutes, with no seconds part.
                if (startT.Minutes > 0)
                {
                    strBuilder.Append(" ");
                    strBuilder.Append(string.Format("{0}{1}", startT.Minutes, InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Minute")));
                }
                if (startT.Seconds > 0)
                {
                    strBuilder.Append(" ");
                    strBuilder.Append(string.Format("{0}{1}", startT.Seconds, InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Second")));
                }
                strBuilder.Append(" ~ ");
                strBuilder.Append(string.Format(InGameMessageTable.GetPropertyFromLanguage("LabelDate"), endDate.Year, endDate.Month, endDate.Day));
                strBuilder.Append(string.Format("{0}{1}", endT.Hours, InGameMessageTable.GetPropertyFromLanguage("Txt_Hour")));
                if (endT.Minutes > 0)
                {
                    strBuilder.Append(" ");
                    strBuilder.Append(string.Format("{0}{1}", endT.Minutes, InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Minute")));
                }
                if (endT.Seconds > 0)
                {
                    strBuilder.Append(" ");
                    strBuilder.Append(string.Format("{0}{1}", endT.Seconds, InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Second")));
                }

                _lbl_eventTime.text = strBuilder.ToString();
                strBuilder = null;

                for (int i = 0; i < _spr_tabDay.Length; i++)
                {
                    _spr_tabDay[i].gameObject.SetActive(false);
                }

                // Each tab is labelled with its day number. Tabs with an index below openDay get
                // the open sprite and orange text, and the rest are grey; with openDay 3, tabs 1
                // to 3 are open. _lbl_tabDay needs at least as many entries as _spr_tabDay.
                for (int i = 0; i < _spr_tabDay.Length; ++i)
                {
                    _spr_tabDay[i].gameObject.SetActive(true);
                    _lbl_tabDay[i].text = string.Format("{0}{1}", i + 1, InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Day"));

                    if (_eventS2C_Data.openDay > i)
                    {
                        _spr_tabDay[i].spriteName = "popup_bt_br";
                        _lbl_tabDay[i].color = new Color(1, 0.7019608f, 0);
                    }
                    else
                    {
                        _spr_tabDay[i].spriteName = "popup_bt_off";
                        _lbl_tabDay[i].color = Color.gray;
                    }
                }
                // Lays the tabs out again after their activation and style changes.
                _tabTable.Reposition();

                for (int i = 0; i < _eventS2C_Data.List.Count; ++i)
                {
                    if(_eventS2C_Data.List[i] == null)
                        continue;

                    EventMissionListTableData MissionData = Table<EventMissionListTableData>.GetProperty(_eventS2C_Data.List[i].ID);
                    if (MissionData != null)
                    {
                        // Only the first KindType 1 entry is used, because the break at the end of
                        // this block ends the scan.
                        if (MissionData.KindType == 1)
                        {
                            mainReward = _eventS2C_Data.List[i];
                            _Txt_MissionComplete.text = MissionData.Title;
                            _lbl_MissionCompleteInfo.text = MissionData.Text;

                            // Money and item rewards both take their icon from the item table. A
                            // type not listed here leaves the icon and stars as they were.
                            switch ((MailUI.TableType)MissionData.Reward_Type)
                            {
                                case MailUI.TableType.kMoney:
                                case MailUI.TableType.kItem:
                                    {
                                        ItemTableData itemTableData = Table<ItemTableData>.GetProperty(MissionData.RewardItemID);
                                        if (itemTableData != null)
                                        {
                                            _spr_MainReward.atlas = LinkObjects.Instance.ItemAtlas;
                                            _spr_MainReward.spriteName = itemTableData.IconID;
                                        }

                                        for (int img = 0; img < _spr_MainRewardStar.Length; ++img)
                                        {
                                            _spr_MainRewardStar[img].gameObject.SetActive(false);
                                        }
                                    }
                                    break;
                                case MailUI.TableType.kEquip:
                                    {
                                        EquipItemTableData equipItemTableData = Table<EquipItemTableData>.GetProperty(MissionData.RewardItemID);
                                        if (equipItemTableData != null)
                                        {
                                            _spr_MainReward.atlas = LinkObjects.Instance.ItemAtlas;
                                            _spr_MainReward.spriteName = equipItemTableData.Icon_Name;
                                        }
                                        for (int img = 0; img < _spr_MainRewardStar.Length; ++img)
                                        {
                                            _spr_MainRewardStar[img].gameObject.SetActive(false);
                                        }
                                    }
                                    break;
                                case MailUI.TableType.kHero:
                                    {
                                        HeroTableData heroTableData = Table<HeroTableData>.GetProperty(MissionData.RewardItemID);
                                        if (heroTableData != null)
                                        {
                                            _spr_MainReward.atlas = LinkObjects.Instance.HeroAtlas;
                                            _spr_MainReward.spriteName = heroTableData.IconID;

                                            for (int img = 0; img < _spr_MainRewardStar.Length; ++img)
                                            {
                                                // Shows one star for each grade step; Grade 3 turns
                                                // on the first three stars and hides the rest.
                                                _spr_MainRewardStar[img].gameObject.SetActive((img < heroTableData.Grade));
                                            }
                                        }
                                    }
                                    break;
                            }

                            // A count of zero or less leaves the count label blank.
                            if (MissionData.RewardItemCount > 0)
                            {
                                _lbl_MainRewardCount.text = MissionData.RewardItemCount.ToString();
                            }
                            else
                            {
                                _lbl_MainRewardCount.text = string.Empty;
                            }

                            // Progress is the ratio of current count to required count; count 3 of
                            // 4 gives 0.75, which prints as 75 percent in the current culture. A
                            // ConditionCount of 0 gives infinity or NaN here rather than an
                            // exception.
                            var value = ((float)mainReward.count / (float)MissionData.ConditionCount);
                            _bar_MainMissiion.value = value;
                            _lbl_barMainMission.text = value.ToString("p0");

                            // A completed reward shows the completed mark in place of the button.
                            // Otherwise the button shows its off sprite until the count reaches
                            // ConditionCount.
                            if (mainReward.isComplete)
                            {
                                _obj_rewardComplete.SetActive(true);
                                _spr_rewardGetBtn.gameObject.SetActive(false);
                            }
                            else
                            {
                                _obj_rewardComplete.SetActive(false);
                                _spr_rewardGetBtn.gameObject.SetActive(true);

                                if (mainReward.count < MissionData.ConditionCount)
                                {
                                    _spr_rewardGetBtn.spriteName = "popup_bt_off";
                                }
                                else
                                {
                                    _spr_rewardGetBtn.spriteName = "popup_bt";
                                }
                            }
                            break;
                        }
                    }
                }

                if (_mainImg != null)
                {
                    // The banner URL joins the CDN address, the language folder and the schedule's
                    // image name under png, and the texture is requested at 625 by 600.
                    var url = string.Format("{0}png/{1}/{2}.png", ClientSocket.Instance._cdnInfo.address, LanguageManager.GetCdnFolder(), scheduleInfo.MissionImage);
                    _mainImg.SetTexture(url, new Vector2(625, 600));
                }

                SettingSlot();
            }
        }
    }

    public void OnClickTab(GameObject obj)
    {
        // Reset first so a name without a number leaves the day at 0. For example, a button named
        // Btn_Day3 selects day 3.
        _tabDay = 0;
        int.TryParse(obj.name.Replace("Btn_Day", string.Empty), out _tabDay);

        // A parse result of 0 or below plays no sound and changes nothing.
        if (_tabDay > 0)
        {
            SoundManager.Instance.PlaySound("UIFX_Button_01");

            // Days past openDay only show a message with the day number and do not rebuild the
            // slots.
            if (_tabDay <= _eventS2C_Data.openDay)
            {
                SettingSlot();
            }
            else
            {
                MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("EventMission_kNotDay"), _tabDay));
            }
        }
    }

    public void SettingSlot()
    {
        if(_tabDay <= 0)
        {
            _tabDay = 1;
        }

        // Only open tabs are restyled: the selected day gets popup_bt and the other open days
        // popup_bt_br. openDay must not be larger than the tab array.
        for (int i = 0; i < _eventS2C_Data.openDay; ++i)
        {
            _spr_tabDay[i].spriteName = (i + 1) == _tabDay ? "popup_bt" : "popup_bt_br"; 
        }

        // Unity's Destroy takes effect at the end of the frame, so the child count read once stays
        // valid while the loop runs.
        if (_slotPanelObj.transform.childCount > 0)
        {
            int ChildCnt = _slotPanelObj.transform.childCount;
            for (int i = 0; i < ChildCnt; i++)
            {
                Destroy(_slotPanelObj.transform.GetChild(i).gameObject);
            }
        }

        // Slots stack downward 110 units apart: the first at 0, the second at -110 and the third
        // at -220. j counts only the slots that are added.
        float offset = -110f;
        var j = 0;
        for (int i = 0; i < _eventS2C_Data.List.Count; ++i)
        {
            if (_eventS2C_Data.List[i] == null)
                continue;

            EventMissionListTableData MissionData = Table<EventMissionListTableData>.GetProperty(_eventS2C_Data.List[i].ID);
            if (MissionData != null)
            {
                // Every mission whose OrderDay matches the selected day is listed, including the
                // KindType 1 entry.
                if (MissionData.OrderDay == _tabDay)
                {
                    GameObject clone = NGUITools.AddChild(_slotPanelObj, _slotObj);
                    clone.transform.localPosition = (Vector3.up * (j * offset));

                    // The slot prefab must carry an EventMissionSlot component.
                    clone.GetComponent<EventMissionSlot>().Show(_eventS2C_Data.List[i]);
                    ++j;
                }
            }
        }

        // Moves the scroll camera back to its origin so the rebuilt list is seen from its start.
        _draggablecamera.transform.localPosition = Vector3.zero;
    }

    public void OnClickMainReward()
    {
        // Relies on Show having set mainReward. The request is sent only once the count has
        // reached ConditionCount, and the server's answer can still refuse it.
        EventMissionListTableData MissionData = Table<EventMissionListTableData>.GetProperty(mainReward.ID);
        if(MissionData.ConditionCount <= mainReward.count)
            Send_MissionReward(mainReward.ID);
    }

    public void Send_MissionReward(int id)
    {
        CPacket msg = new CPacket();
        C2S_Event_Mission_Reward tmp = new C2S_Event_Mission_Reward();
        tmp.id = id;

        msg.AddBsonPacket(tmp, PacketType.Event_Mission_Reward);
        // The request goes out through the client socket's waiting send; the answer comes back
        // through Recv_MissionReward.
        ClientSocket.Instance.SendPacketWaitRequest(msg);
    }
          
    public void Recv_MissionReward(CPacket packet)
    {
        // Each known result code shows its own localized message. On success, the lobby's event
        // mission handler is also called.
        S2C_Event_Mission_Reward recv = packet.GetBsonPacket<S2C_Event_Mission_Reward>();

        switch ((Event_Mission_Reward)recv.result)
        {
            case Event_Mission_Reward.Sucesess:
                {
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("EventMission_Reward_success"));

                    MainLobbyUI.Instance.OnClickEventMission();
                }
                break;
            case Event_Mission_Reward.kNotCount:
                {
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("EventMission_Reward_kNotCount"));
                }
                break;
            case Event_Mission_Reward.kNotDay:
                {
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("EventMission_Reward_kNotDay"));
                }
                break;
            case Event_Mission_Reward.kAlreadyGet:
                {
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("EventMission_Reward_kAlreadyGet"));
                }
                break;
            default:
                // Codes without a case show the raw result number.
                MessageBoxUI.Instance.PushMessageBox(string.Format("ServerError!!\nErrorCode : {0}", recv.result));
                return;
        }
    }
}
