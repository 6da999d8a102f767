/*
 * Shows the result of a finished boss raid. Show fills in the rank, this run's damage, the best
 * damage, the score reward and the single reward item from the end packet and other screens'
 * state. The total view lists every partyDamage entry from highest to lowest damage. That list is
 * built on first opening and kept as children of _viewScroll until Hide destroys them, so each new
 * result gets a fresh list. The lobby and replay buttons hand control back to BossRaidManager.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 보스레이드 전투 결과
/// </summary>
public class BossRaidRewardUI : MonoBehaviour
{
    public static BossRaidRewardUI Instance;

    public GameObject _uiObj;

    public UILabel _txt_Title;
    public UILabel _txt_leftTitle;
    public UILabel _txt_rightTitle;

    public UILabel _txt_Rank;
    public UILabel _txt_NowDamage;
    public UILabel _txt_BestDamage;
    public UILabel _txt_ScoreReward;

    public UILabel _label_Rank;
    public UILabel _label_NowDamage;
    public UILabel _label_BestDamage;
    public UILabel _label_ScoreReward;

    public UISprite _spr_reward;
    public UILabel _label_reward;

    public UILabel _txt_ResultButton;
    public UILabel _txt_LobbyButton;
    public UILabel _txt_ReplayButton;


    public GameObject totalViewObj;

    public UIDraggableCamera _draggableCamera;
    public GameObject _viewScroll;
    public GameObject _slotObj;
    public UILabel _txt_totalTitle;
    public UILabel _txt_totalInfo;

    bool isFirst = true;

    public GameObject _spr_noReward;

    void Awake()
    {
        if (Instance == null)
        {
            // The first copy becomes the instance; its inner panel is switched on and the root
            // hidden, so Show only needs to activate the root.
            Instance = this;
            this._uiObj.SetActive(true);
            gameObject.SetActive(false);
        }
        else
        {
            GameObject.Destroy(this.gameObject);
        }
    }
    void Start()
    {

    }

    public void Show(S2C_BossRaid_End _result)
    {
        if (isFirst)
        {
            // These labels and the scroll view's source camera are set once, on the first Show.
            _txt_Title.text = InGameMessageTable.GetPropertyFromLanguage("BossRaidResult_Title");
            _txt_leftTitle.text = InGameMessageTable.GetPropertyFromLanguage("BossRaidResult_Title");
            _txt_rightTitle.text = InGameMessageTable.GetPropertyFromLanguage("BossRaidInfoUI_JoinReward");
            
            _txt_Rank.text = InGameMessageTable.GetPropertyFromLanguage("BossRaidResult_rank");
            _txt_NowDamage.text = InGameMessageTable.GetPropertyFromLanguage("BossRaidResult_nowDamage");
            _txt_BestDamage.text = InGameMessageTable.GetPropertyFromLanguage("BossRaidResult_bestDamage");
            _txt_ScoreReward.text = InGameMessageTable.GetPropertyFromLanguage("BossRaidResult_scoreReward");

            _txt_ResultButton.text = InGameMessageTable.GetPropertyFromLanguage("BossRaidResult_totalButton");
            _txt_LobbyButton.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Lobby");
            _txt_ReplayButton.text = InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Replay");

            _txt_totalTitle.text = InGameMessageTable.GetPropertyFromLanguage("BossRaidResult_totalButton");
            _txt_totalInfo.text = InGameMessageTable.GetPropertyFromLanguage("BossRaidResult_totalInfo");

            _draggableCamera.GetComponent<UIViewport>().sourceCamera = MainLobbyUI.Instance._uiCameara1;

        }
        gameObject.SetActive(true);
        totalViewObj.SetActive(false);
        // Rank comes from the boss info screen's world boss data, this run's damage from the
        // battle screen's score, and best damage from the end packet. N0 adds group separators, so
        // 1234567 shows as 1,234,567 in a culture that uses commas.
        _label_Rank.text = string.Format("{0} {1}", BossRaidInfoUI.Instance._worldBossInfo.rank, InGameMessageTable.GetPropertyFromLanguage("StaticLabel_RankAt"));

        _label_NowDamage.text = BossRaidbattleUI.Instance._score.Get().ToString("N0");
        _label_BestDamage.text = _result.bestDamage.ToString("N0");
        _label_ScoreReward.text = string.Empty;
        _label_ScoreReward.text = _result.score_reward.ToString();        


        // A missing reward item, or an item ID of 0 or less, shows the no-reward marker instead.
        if (_result.reward_item != null && _result.reward_item.getItemId > 0)
        {
            _spr_noReward.SetActive(false);
            _spr_reward.gameObject.SetActive(true);

            // The type string picks the atlas and the table: hero uses the hero atlas and hero
            // table, equip uses the item atlas and equipment table, and any other type uses the
            // item table. A count above 1 uses the rewardCount format with name and count. A
            // missing table entry leaves the previous sprite and text.
            if (_result.reward_item.getItemType.Equals("hero"))
            {
                _spr_reward.atlas = LinkObjects.Instance.HeroAtlas;
                HeroTableData heroData = Table<HeroTableData>.GetProperty(_result.reward_item.getItemId);
                if (heroData != null)
                {
                    _spr_reward.spriteName = heroData.IconID;

                    if (_result.reward_item.getItemCount > 1)
                        _label_reward.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("BossRaidResult_rewardCount"), heroData.Name, _result.reward_item.getItemCount);
                    else
                        _label_reward.text = heroData.Name;
                }
            }
            else if (_result.reward_item.getItemType.Equals("equip"))
            {
                _spr_reward.atlas = LinkObjects.Instance.ItemAtlas;
                EquipItemTableData equipData = Table<EquipItemTableData>.GetProperty(_result.reward_item.getItemId);
                if (equipData != null)
                {
                    _spr_reward.spriteName = equipData.Icon_Name;

                    if (_result.reward_item.getItemCount > 1)
                        _label_reward.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("BossRaidResult_rewardCount"), equipData.Name, _result.reward_item.getItemCount);
                    else
                        _label_reward.text = equipData.Name;
                }
            }
            else
            {
                _spr_reward.atlas = LinkObjects.Instance.ItemAtlas;
                ItemTableData itemData = Table<ItemTableData>.GetProperty(_result.reward_item.getItemId);
                if (itemData != null)
                {
                    _spr_reward.spriteName = itemData.IconID;

                    if (_result.reward_item.getItemCount > 1)
                        _label_reward.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("BossRaidResult_rewardCount"), itemData.Name, _result.reward_item.getItemCount);
                    else
                        _label_reward.text = itemData.Name;
                }
            }
        }
        else
        {
            _spr_noReward.SetActive(true);
            _spr_reward.gameObject.SetActive(false);
            _label_reward.text = string.Empty;
        }
    }

    public void Hide()
    {
        if (_viewScroll.transform.childCount > 0)
        {
            // The count is read once, and Destroy is deferred, so the indices stay valid. Emptying
            // _viewScroll lets the next OnTotalViewButton rebuild the list for a new result.
            var len = _viewScroll.transform.childCount;
            for (int i = 0; i < len; i++)
            {
                if (_viewScroll.transform.GetChild(i) != null)
                {
                    GameObject.Destroy(_viewScroll.transform.GetChild(i).gameObject);
                }
            }
        }
        gameObject.SetActive(false);
    }

    public void OnTotalViewButton()
    {
        totalViewObj.SetActive(true);
        // Builds only when empty, so reopening the view reuses the existing rows.
        if (_viewScroll.transform.childCount == 0)
        {
            if (BossRaidManager.Instance.partyDamage != null)
            {
                List<int> sortSlots = new List<int>();

                // Insertion sort by damage, highest first. Each key goes before the first listed
                // key with smaller damage, or else to the end, so equal damages keep their
                // enumeration order. Example: A 50, B 80, C 50 gives [A], then [B, A], then [B, A,
                // C].
                foreach (var key in BossRaidManager.Instance.partyDamage)
                {
                    if (sortSlots != null)
                    {
                        bool isCheck = false;
                        for (int i = 0; i < sortSlots.Count; i++)
                        {
                            if (BossRaidManager.Instance.partyDamage[sortSlots[i]] < key.Value)
                            {
                                sortSlots.Insert(i, key.Key);
                                isCheck = true;
                                break;
                            }
                        }

                        if (!isCheck)
                            sortSlots.Add(key.Key);
                    }
                    else
                        sortSlots.Add(key.Key);
                }

                for (int i = 0; i < sortSlots.Count; i++)
                {
                    var name = NGUITools.AddChild(_viewScroll, _slotObj);
                    name.GetComponent<BossRaidTotalSlot>().Set(sortSlots[i], BossRaidManager.Instance.partyDamage[sortSlots[i]]);
                }
            }
        }

        // More than four entries allow vertical dragging; with four or fewer the vertical drag
        // scale is 0, which holds the list still.
        if (BossRaidManager.Instance.partyDamage.Count > 4)
            _draggableCamera.scale.y = 1;
        else
            _draggableCamera.scale.y = 0f;
            
        _viewScroll.GetComponent<UITable>().repositionNow = true;
    }

    public void HideTotalView()
    {
        totalViewObj.SetActive(false);
    }


    public void OnClickLobbyButton()
    {
        // Leaving the result screen, to the lobby or to a replay, is handled by BossRaidManager.
        BossRaidManager.Instance.BossRaidToLobby();
    }

    public void OnClickReplayButton()
    {
        BossRaidManager.Instance.BossRaidToReady();
    }
}
