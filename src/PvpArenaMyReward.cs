/*
 * Previous-season reward screen, filled from PvpArenaManager.Instance._pvpArenaPreSeasonInfo.
 * Awake keeps the first instance and destroys any duplicate GameObject. Show localizes once, hides
 * every reward slot and card-grade label, then setData reveals only the slots the reward data
 * covers, and finally hides the arena info, rank and top bars. OnClickBack returns to the arena UI
 * through the manager, and OnClickGetMyReward sends the reward request packet. setData shows total
 * rewards when present and otherwise group rewards, never both.
 */
using UnityEngine;

public class PvpArenaMyReward : MonoBehaviour
{
    public static PvpArenaMyReward Instance;
    public GameObject _uiObj;
    public UILabel _textUi01;
    public UISprite _myGradeImage;
    public UILabel _myGradeText;
    public UILabel _myRankScore;
    public UILabel _myAllRankNum;
    public UILabel _myGroupRankNum;
    public UILabel _myAllRankRewardText;
    public UILabel _myGroupRankRewardText;
    public UILabel[] _preSeasonAllRewardText;
    public UILabel[] _preSeasonGroupRewardText;
    public UISprite[] _preSeasonAllRewardImage;
    public UISprite[] _preSeasonGroupRewardImage;
    public UILabel _allRewardCardGradeMin;
    public UILabel _allRewardCardGradeMax;
    public UILabel _groupRewardCardGradeMin;
    public UILabel _groupRewardCardGradeMax;
    public UILabel _allRewardCardTextUi;
    public UILabel _groupRewardCardTextUi;

    public UILabel _label_Score_Arena;

    bool _isFirstShow = true;
    void Awake()
    {
        // Unity's implicit bool is false for null or destroyed objects, so a destroyed previous
        // instance lets this one take over.
        if (Instance)
        {
            // The duplicate's whole GameObject is removed, and returning keeps Instance pointing
            // at the first one.
            Destroy(this.gameObject);
            return;
        }

        Instance = this;
    }
    void Start()
    {
        _uiObj.SetActive(true);
    }
    void Localization()
    {
        _textUi01.text = InGameMessageTable.GetPropertyFromLanguage("pvpTeamRewardText01");
        if (_label_Score_Arena != null)
        {
            _label_Score_Arena.text = InGameMessageTable.GetPropertyFromLanguage("PvpAreba_MyReward_label_Score_Arena");
        }
    }

    public void Show()
    {
        if (_isFirstShow)
        {
            Localization();
            _isFirstShow = false;
        }
        gameObject.SetActive(true);

        // The loop length comes from _preSeasonAllRewardText, but it also indexes the three other
        // reward arrays, so they need at least as many entries.
        for(int i = 0; i < _preSeasonAllRewardText.Length; i++)
        {
            _preSeasonAllRewardText[i].gameObject.SetActive(false);
            _preSeasonAllRewardImage[i].gameObject.SetActive(false);
            _preSeasonGroupRewardImage[i].gameObject.SetActive(false);
            _preSeasonGroupRewardText[i].gameObject.SetActive(false);
        }
        // These card-grade widgets stay hidden unless setData finds a zero item id in slot 1.
        _allRewardCardGradeMin.gameObject.SetActive(false);
        _allRewardCardGradeMax.gameObject.SetActive(false);
        _groupRewardCardGradeMin.gameObject.SetActive(false);
        _groupRewardCardGradeMax.gameObject.SetActive(false);
        _allRewardCardTextUi.gameObject.SetActive(false);
        _groupRewardCardTextUi.gameObject.SetActive(false);
        
        // setData runs after the reset so only slots backed by reward data become visible.
        setData();
        // PvpArenaInfoUI.Hide also switches the hero inventory back to team 1.
        PvpArenaInfoUI.Instance.Hide();
        PvpArenaRankUI.Instance.Hide();
        TopInfoUI.Instance.Hide();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnClickBack()
    {
        gameObject.SetActive(false);
        // The manager is asked to reopen the main arena UI after this panel closes.
        PvpArenaManager.Instance.ShowPvpArenaUI();
    }

    public void OnClickGetMyReward()
    {
        CPacket packet = new CPacket();
        C2S_GetPvpArenaPreSeasonReward req = new C2S_GetPvpArenaPreSeasonReward();
        // The request carries no field values; this method sends it and does not handle the reply.
        packet.AddBsonPacket(req, PacketType.Pvp_Arena_Reward_Check);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    private void setData()
    {
        _myRankScore.text = PvpArenaManager.Instance._pvpArenaPreSeasonInfo.pre_season_point.ToString();
        _myAllRankNum.text = PvpArenaManager.Instance._pvpArenaPreSeasonInfo.pre_season_rank.ToString();
        _myGroupRankNum.text = PvpArenaManager.Instance._pvpArenaPreSeasonInfo.pre_season_group_rank.ToString();

        // Total rewards take precedence: group rewards are shown only when the total array is
        // null.
        if (PvpArenaManager.Instance._pvpArenaPreSeasonInfo.pre_season_reward_items.total != null)
        {
            for (int i = 0; i < PvpArenaManager.Instance._pvpArenaPreSeasonInfo.pre_season_reward_items.total.Length; i++)
            {
                // itemCode is the item table id and itemCode2 its count.
                int itemCode = PvpArenaManager.Instance._pvpArenaPreSeasonInfo.pre_season_reward_items.total[i].table_id;
                int itemCode2 = PvpArenaManager.Instance._pvpArenaPreSeasonInfo.pre_season_reward_items.total[i].count;

                // Slot i is shown for every reward entry, so the slot arrays need at least as many
                // entries as rewards.
                _preSeasonAllRewardImage[i].gameObject.SetActive(true);
                _preSeasonAllRewardText[i].gameObject.SetActive(true);

                if (itemCode != 0)
                {
                    _preSeasonAllRewardImage[i].spriteName = Table<ItemTableData>.GetProperty(itemCode).IconID;
                    // Slot 0 shows the count and slot 1 the item name; later slots get only an
                    // icon.
                    switch (i)
                    {
                        case 0:
                            _preSeasonAllRewardText[0].text = itemCode2.ToString();
                            break;
                        case 1:
                            _preSeasonAllRewardText[1].text = Table<ItemTableData>.GetProperty(itemCode).name;
                            break;
                    }
                }
                else
                {   
                    // A zero item id in slot 1 shows the min and max card-grade labels instead,
                    // computed from the Grade of item row 0.
                    if (i == 1)
                    {
                        _allRewardCardGradeMin.gameObject.SetActive(true);
                        _allRewardCardGradeMax.gameObject.SetActive(true);
                        _allRewardCardTextUi.gameObject.SetActive(true);
                        _allRewardCardGradeMin.text = PvpTeamRewardList.Instance.PrcCardItemGrade1(Table<ItemTableData>.GetProperty(itemCode).Grade).ToString();
                        _allRewardCardGradeMax.text = PvpTeamRewardList.Instance.PrcCardItemGrade10(Table<ItemTableData>.GetProperty(itemCode).Grade).ToString();
                    }
                }
            }
        }
        else if(PvpArenaManager.Instance._pvpArenaPreSeasonInfo.pre_season_reward_items.group != null)
        {
            // Mirrors the total branch using the group arrays and group card-grade labels.
            for (int i = 0; i < PvpArenaManager.Instance._pvpArenaPreSeasonInfo.pre_season_reward_items.group.Length; i++)
            {
                int itemCode = PvpArenaManager.Instance._pvpArenaPreSeasonInfo.pre_season_reward_items.group[i].table_id;
                int itemCode2 = PvpArenaManager.Instance._pvpArenaPreSeasonInfo.pre_season_reward_items.group[i].count;

                _preSeasonGroupRewardImage[i].gameObject.SetActive(true);
                _preSeasonGroupRewardText[i].gameObject.SetActive(true);

                if (itemCode != 0)
                {
                    _preSeasonGroupRewardImage[i].spriteName = Table<ItemTableData>.GetProperty(itemCode).IconID;
                    switch (i)
                    {
                        case 0:
                            _preSeasonGroupRewardText[0].text = itemCode2.ToString();
                            break;
                        case 1:
                            _preSeasonGroupRewardText[1].text = Table<ItemTableData>.GetProperty(itemCode).name;
                            break;
                    }
                }
                else
                {
                    if (i == 1)
                    {
                        _groupRewardCardGradeMin.gameObject.SetActive(true);
                        _groupRewardCardGradeMax.gameObject.SetActive(true);
                        _groupRewardCardTextUi.gameObject.SetActive(true);
                        _groupRewardCardGradeMin.text = PvpTeamRewardList.Instance.PrcCardItemGrade1(Table<ItemTableData>.GetProperty(itemCode).Grade).ToString();
                        _groupRewardCardGradeMax.text = PvpTeamRewardList.Instance.PrcCardItemGrade10(Table<ItemTableData>.GetProperty(itemCode).Grade).ToString();
                    }
                }
            }
        }
    }
}
