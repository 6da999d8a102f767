/*
 * Displays one event mission row. Show looks up the mission's table data by ID, picks the reward
 * icon from the item, equipment or hero table by reward type, and sets the progress and buttons
 * from the mission's count and completion flag. OnClickGetReward sends a claim through
 * EventMissionUI when the condition is met and the mission is not complete. OnClickGotoEvent
 * navigates the lobby to the screen named by the row's QuickMove text. Both handlers rely on _data
 * and _tabledata set by Show.
 */
using UnityEngine;

public class EventMissionSlot : MonoBehaviour
{
    #region 변수
    public UISprite _spr_Icon;
    public UILabel _lbl_rewardCount;

    public UILabel _lbl_missionTitle;
    public UILabel _lbl_MissionInfo;

    public UIProgressBar _bar_MissionCondition;
    public UILabel _lbl_barPer;
    public UISprite _spr_getBtn;
    public UILabel _lbl_getBtn;

    public UISprite _spr_quickBtn;
    public UILabel _lbl_quickBtn;

    public GameObject _obj_complete;

    public EventMissionListTableData _tabledata;
    public EventMissionList _data;

    public UIDragCamera _dragCamera;
    #endregion

    public void Show(EventMissionList data)
    {
        _data = data;

        _tabledata = Table<EventMissionListTableData>.GetProperty(data.ID);

        // Links this slot's drag input to the mission list's camera, so dragging on a slot scrolls
        // the list.
        _dragCamera.draggableCamera = EventMissionUI.Instance._draggablecamera;

        // Reward_Type is read as a MailUI.TableType. Money and item rewards both use the item
        // table, and types not listed leave the icon as it was.
        switch ((MailUI.TableType)_tabledata.Reward_Type)
        {
            case MailUI.TableType.kMoney:
            case MailUI.TableType.kItem:
                ItemTableData itemTable = Table<ItemTableData>.GetProperty(_tabledata.RewardItemID);

                _spr_Icon.atlas = LinkObjects.Instance.ItemAtlas;
                _spr_Icon.spriteName = itemTable.IconID;
                break;
            case MailUI.TableType.kEquip:
                EquipItemTableData equipTable = Table<EquipItemTableData>.GetProperty(_tabledata.RewardItemID);

                _spr_Icon.atlas = LinkObjects.Instance.ItemAtlas;
                _spr_Icon.spriteName = equipTable.Icon_Name;
                break;

            case MailUI.TableType.kHero:
                HeroTableData heroTable = Table<HeroTableData>.GetProperty(_tabledata.RewardItemID);

                _spr_Icon.atlas = LinkObjects.Instance.HeroAtlas;
                _spr_Icon.spriteName = heroTable.IconID;
                break;
        }

        // A reward count of zero or less shows no number.
        if (_tabledata.RewardItemCount > 0)
            _lbl_rewardCount.text = _tabledata.RewardItemCount.ToString();
        else
            _lbl_rewardCount.text = string.Empty;

        _lbl_missionTitle.text = _tabledata.Title;
        // The mission text takes ConditionCount as its {0} placeholder.
        _lbl_MissionInfo.text = string.Format(_tabledata.Text, _tabledata.ConditionCount);

        if (data.isComplete)
        {
            _bar_MissionCondition.value = 1f;
            _lbl_barPer.text = "100%";
            _spr_getBtn.gameObject.SetActive(false);
            _spr_quickBtn.gameObject.SetActive(false);
            _obj_complete.SetActive(true);
        }
        else
        {
            _obj_complete.SetActive(false);
            // 진행바 처리
            float perValue = (float)(data.count) / (float)(_tabledata.ConditionCount);
            _bar_MissionCondition.value = perValue;
            _lbl_barPer.text = perValue.ToString("p0");

            // 보상 받기 버튼 , 퀵버튼 처리
            if (_tabledata.ConditionCount > _data.count)
            {
                // Below the target the quick-move button is shown. Its sprite is popup_bt_off when
                // QuickMove is empty or kNone, and popup_bt_etc when there is a destination.
                _lbl_quickBtn.text = InGameMessageTable.GetPropertyFromLanguage("EventMission_QuickMove");
                if (string.IsNullOrEmpty(_tabledata.QuickMove) || _tabledata.QuickMove.Equals(string.Empty) || _tabledata.QuickMove.Equals("kNone"))
                {
                    _spr_getBtn.gameObject.SetActive(false);
                    _spr_quickBtn.gameObject.SetActive(true);
                    _spr_quickBtn.spriteName = "popup_bt_off";
                }
                else
                {
                    _spr_getBtn.gameObject.SetActive(false);
                    _spr_quickBtn.gameObject.SetActive(true);
                    _spr_quickBtn.spriteName = "popup_bt_etc";
                }
            }
            else
            {
                // Target reached but not yet claimed, so only the claim button is shown.
                _spr_getBtn.gameObject.SetActive(true);
                _spr_quickBtn.gameObject.SetActive(false);
                _lbl_getBtn.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_PvpArenaGetReward");
            }
        }
    }

    /// <summary>
    /// Repeats the display conditions, so a claim is sent only for a reached, unclaimed mission.
    /// </summary>
    public void OnClickGetReward()
    {
        if (_tabledata.ConditionCount <= _data.count && !_data.isComplete)
            EventMissionUI.Instance.Send_MissionReward(_data.ID);
    }

    /// <summary>
    /// Does nothing without table data or when QuickMove is empty or kNone. The back-button handler
    /// runs first, then QuickMove is parsed by enum name, and Enum.Parse throws for a name
    /// QuickMoveType lacks. Battle-menu targets open the battle menu before the PvpModeUI sub-mode.
    /// kHero and kItemInventory both open hero management, and kLobby stops after the back step.
    /// </summary>
    public void OnClickGotoEvent()
    {
        if (_tabledata != null)
        {
            if (!string.IsNullOrEmpty(_tabledata.QuickMove) && !_tabledata.QuickMove.Equals("kNone"))
            {
                TopInfoUI.Instance.OnBackButtonClick();
                switch ((QuickMoveType)System.Enum.Parse(typeof(QuickMoveType), _tabledata.QuickMove))
                {
                    case QuickMoveType.kAdventure:
                        MainLobbyUI.Instance.OnAdventureLobbyClick();
                        break;
                    case QuickMoveType.kArena:
                        MainLobbyUI.Instance.OnBattleButtonClick();
                        PvpModeUI.Instance.OnPvpArenaClick();
                        break;
                    case QuickMoveType.kCastleLobby:
                        MainLobbyUI.Instance.OnClickCastleButton();
                        break;
                    case QuickMoveType.kChallengeTower:
                        MainLobbyUI.Instance.OnBattleButtonClick();
                        PvpModeUI.Instance.OnClickChallengeTower();
                        break;
                    case QuickMoveType.kForge:
                        MainLobbyUI.Instance.OnCreateItemClick();
                        break;
                    case QuickMoveType.kFriend:
                        MainLobbyUI.Instance.OnFriendButtonClick();
                        break;
                    case QuickMoveType.kHero:
                        MainLobbyUI.Instance.OnClickHeroManagement();
                        break;
                    case QuickMoveType.kItemInventory:
                        MainLobbyUI.Instance.OnClickHeroManagement();
                        break;
                    case QuickMoveType.kLobby:
                        break;
                    case QuickMoveType.kPlunder:
                        MainLobbyUI.Instance.OnBattleButtonClick();
                        PvpModeUI.Instance.OnClickCastleBattle();
                        break;
                    case QuickMoveType.kTeamBattle:
                        MainLobbyUI.Instance.OnBattleButtonClick();
                        PvpModeUI.Instance.OnPvpTeamClick();
                        break;
                    case QuickMoveType.kWorldBoss:
                        MainLobbyUI.Instance.OnBattleButtonClick();
                        PvpModeUI.Instance.OnClickWorldRaid();
                        break;

                }
            }
        }
    }
}
