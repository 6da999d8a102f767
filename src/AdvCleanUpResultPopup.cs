/*
 * Shows the result of a multi-run clean-up of an adventure stage from an S2C_AdvCleanUp response.
 * Show fills the stage, account, ticket and buff labels. For exactly one or five runs it also sums
 * exp and gold, animates the account exp gauge through AccountLevelEffect, and fills the hero
 * slots from temporary characters built by PlayerManager. Each run that has rewards gets a
 * numbered row. ShowPopup then waits and chains the max-level reward window and the account
 * level-up popup, while isWaiting blocks closing. Hide destroys the temporary clean-up objects and
 * reopens AdvReadyUI on its stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdvCleanUpResultPopup : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; that instance starts inactive until Show activates it.
    /// </summary>
    public static AdvCleanUpResultPopup Instance;
    /// <summary>
    /// Lets Show localize the static labels only on its first call.
    /// </summary>
    private bool _isFirstShow = true;

    /// <summary>
    /// Heroes that reached the max level during this clean-up; Show replaces this with a fresh
    /// three-slot array on each call, and ShowPopup reads it.
    /// </summary>
    public HeroCharacter[] _maxLevelHero;

    public GameObject _uiObj;

    public UILabel _staticlabel_Title;

    public UILabel _label_stage;

    public UILabel _label_Ticket_Count;

    public UILabel _staticlabel_Account_Level;
    public UILabel _label_Account_Level;
    public UILabel _label_NickName;
    public UISlider _Account_Exp_Gage;
    public UILabel _label_Account_Exp;
    public GameObject _levelUpEffectObj;
    public Animation _levelUPAnimation;

    public UILabel _staticlabel_UseItem;

    public UILabel _label_ExpBuff_Count;
    public UILabel _label_GoldBuff_Count;

    public UILabel _label_Get_Account_Exp;
    public UILabel _label_Get_Hero_Exp;
    public UILabel _label_Get_Gold;

    public AdvQuestResultHeroSlot[] _advQeust_Hero_Slot;

    public GameObject _result_Five_Obj;
    public AdvCleanUpResultItem[] _result_Five_Item;

    public UILabel _staticlabel_Close_Button;

    /// <summary>
    /// True while ShowPopup runs; OnCloseButtonClick ignores clicks during that time.
    /// </summary>
    private bool isWaiting = false;
    /// <summary>
    /// Potion counts keyed by item id, assigned from outside before Show; when null, both buffs
    /// show "0".
    /// </summary>
    public Dictionary<int,int> usePortion;

    public void Awake()
    {
        // A second Awake clears Instance instead of taking it over, and that object is not
        // deactivated.
        if(Instance)
        {
            Instance = null;
        }
        else
        {
            Instance = this;
            gameObject.SetActive(false);
        }
    }

    public void Start()
    {
        // Activates _uiObj on the first enable, which happens in Show after Awake has deactivated
        // the object.
        _uiObj.SetActive(true);
    }

    void Localization()
    {
        _staticlabel_Title.text = InGameMessageTable.GetPropertyFromLanguage("adv_cleanup_use_result");
        _staticlabel_Close_Button.text = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionMsgBtnClose");
        _staticlabel_UseItem.text = string.Format("{0} : ", InGameMessageTable.GetPropertyFromLanguage("static_label_adv_cleanup_use_item"));
    }

    public void Show(S2C_AdvCleanUp advClear)
    {
        if (_isFirstShow)
        {
            Localization();
            _isFirstShow = false;
        }

        isWaiting = false;
        // TopInfoUI is shown before the null check, so it appears even when Show returns early.
        TopInfoUI.Instance.Show();

        _maxLevelHero = new HeroCharacter[3];

        Dictionary<int,S2C_AdvClear> _data = advClear.adv_cleanup;

        // Without run data, the popup keeps its current active state and no coroutine starts.
        if (_data == null)
        {
            return;
        }

        gameObject.SetActive(true);

        if (AdvReadyUI.Instance != null && AdvReadyUI.Instance.AdvStageData != null)
            _label_stage.text = AdvReadyUI.Instance.AdvStageData.StageName;

        //현계정 정보
        _label_Account_Level.text = QuestStagePanel.Instance._beforeAccountLevel.ToString();
        _label_NickName.text = UserInfo.Instance.UserInfoData.nickname;

        //사용한 티켓 정보
        _label_Ticket_Count.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("adv_cleanup_use_count"),_data.Count.ToString());

        if(usePortion != null)
        {
            const int expPortionID= 8061;
            const int goldPortionID = 8051;

            if(usePortion.ContainsKey(goldPortionID))
            {
                int uses = 0;
                
                // A buff is shown as used at most once per run; for example, 7 gold potions over 5
                // runs shows "X 5", while 2 potions shows "X 2".
                if(usePortion[goldPortionID] >= _data.Count)
                {
                    uses = _data.Count;
                }
                else
                {
                    uses = usePortion[goldPortionID];
                }
                _label_GoldBuff_Count.text = string.Format("X {0}",uses);
            }
            else
            {
                _label_GoldBuff_Count.text = "0";
            }

            if (usePortion.ContainsKey(expPortionID))
            {
                int uses = 0;

                if (usePortion[expPortionID] >= _data.Count)
                {
                    uses = _data.Count;
                }
                else
                {
                    uses = usePortion[expPortionID];
                }

                _label_ExpBuff_Count.text = string.Format("X {0}", uses);
            }
            else
            {
                _label_ExpBuff_Count.text = "0";
            }

        }
        else
        {
            _label_ExpBuff_Count.text = "0";
            _label_GoldBuff_Count.text = "0";
        }

        // Totals, the gauge animation and the hero slots are filled only for one or five runs; any
        // other run count leaves those labels with their previous values.
        if (_data.Count == 1 || _data.Count == 5)
        {
            StartCoroutine(AccountLevelEffect(QuestStagePanel.Instance._beforeAccountLevel, QuestStagePanel.Instance._beforeAccountExp,
                                          UserInfo.Instance.UserInfoData.accountInfo.level, UserInfo.Instance.UserInfoData.accountInfo.exp));

            int resultGetAccountExp = 0;
            int resultGetExp = 0;
            int resultGetGold = 0;
            // Null run entries are skipped, and the account exp, hero exp and gold of the others
            // are summed.
            foreach (KeyValuePair<int, S2C_AdvClear> t in _data)
            {
                if (_data[t.Key] != null)
                {
                    resultGetAccountExp += t.Value.getAccountExp;
                    resultGetExp += t.Value.getExp;
                    resultGetGold += t.Value.getGold;
                }
            }

            _label_Get_Account_Exp.text = resultGetAccountExp.ToString();
            _label_Get_Hero_Exp.text = resultGetExp.ToString();
            _label_Get_Gold.text = resultGetGold.ToString();

            //경험치 보너스는 모든 캐릭터의 레벨업을 위해 필요
            PlayerManager.Instance.CreateCleanUpHeroCharacter();
            PlayerManager.Instance.AddExpCleanUpResult(resultGetExp);

            int maxLevelHeroCount = 0;
            //영웅들 경험치 효과
            for (int i = 0; i < _advQeust_Hero_Slot.Length; ++i)
            {
                if (i < PlayerManager.Instance.GetHeroCount())
                {
                    HeroCharacter _character = PlayerManager.Instance.GetHeorWithIdx(i);
                    _advQeust_Hero_Slot[i].Show(_character);

                    // A hero counts as newly maxed when its level after the exp gain is at or
                    // above the MaxHeroLevel note while its saved level was below it.
                    if (_character._heroInfo.level >= Table<GlobalTableData>.GetProperty("MaxHeroLevel").Note && _character._saveLevel.Get() < Table<GlobalTableData>.GetProperty("MaxHeroLevel").Note)
                    {
                        _maxLevelHero[maxLevelHeroCount++] = _character;
                    }
                }
                else
                {
                    _advQeust_Hero_Slot[i].Hide();
                }
            }

            // ClearHero runs only after every slot has read its character from PlayerManager.
            PlayerManager.Instance.ClearHero();
        }

        _result_Five_Obj.SetActive(true);
        //5회 소탕 보상
        for (int i = 0; i < _result_Five_Item.Length; ++i)
        {
            // Run keys are 1-based, so row i shows run i + 1, and a run without reward_item hides
            // its row.
            int idx = i + 1;
            if (_data.ContainsKey(idx) && _data[idx] != null && _data[idx].reward_item != null)
            {
                _result_Five_Item[i].Set(_data[idx].reward_item, idx);
                _result_Five_Item[i].gameObject.SetActive(true);
            }
            else
            {
                _result_Five_Item[i].gameObject.SetActive(false);
            }
        }

        // Makes the UITable under the first child lay out again now, since rows were just turned
        // on or off.
        _result_Five_Obj.transform.GetChild(0).GetComponent<UITable>().repositionNow = true;

        // Stopping by name before restarting keeps a repeated Show from running two chains at
        // once.
        StopCoroutine("ShowPopup");
        StartCoroutine("ShowPopup");
    }

    IEnumerator ShowPopup()
    {
        isWaiting = true;
        // Nothing after this line runs for two seconds, and isWaiting already blocks closing
        // during the wait.
        yield return new WaitForSeconds(2.0f);
        if (_maxLevelHero.Length > 0 && _maxLevelHero[0] != null)
        {
            QuestHeroMaxLvRewardUI.instance.Show(_maxLevelHero);

            // Polls every 0.1 s until the max-level reward window closes, so the level-up popup
            // opens only after it.
            while (QuestHeroMaxLvRewardUI.instance.gameObject.activeSelf)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }

        if (QuestStagePanel.Instance._beforeAccountLevel < UserInfo.Instance.UserInfoData.accountInfo.level)
        {
            // The level-up popup is opened without waiting for it, so isWaiting clears right
            // after.
            AccountLevelUpPopup.Instance.Show(QuestStagePanel.Instance._beforeAccountLevel, UserInfo.Instance.UserInfoData.accountInfo.level);
        }

        isWaiting = false;
    }

    public void Hide()
    {
        isWaiting = false;
        // Destroys the temporary clean-up objects created during Show, then returns to the ready
        // screen for the same stage index.
        PlayerManager.Instance.DestroyCleanUpObj();

        gameObject.SetActive(false);

        AdvReadyUI.Instance.Show(AdvReadyUI.Instance._stage_idx);
    }

    IEnumerator AccountLevelEffect(int beforeLevel,int beforeExp, int nowLevel, int nowExp)
    {
        // Gaining more than one level starts the gauge from zero; otherwise it starts from
        // beforeExp.
        int levelDepth = nowLevel - beforeLevel;
        int startExp = levelDepth > 1 ? 0 : beforeExp;

        float realViewExp = startExp;

        float maxExp = 0f;

        float deltaTime = 0f;

        if (levelDepth > 0)
        {
            // After a level-up, the first fill runs against prevLevelExp, and beforeLevel is moved
            // to one below the current level, so only one fill-up is animated.
            maxExp = UserInfo.Instance.UserInfoData.accountInfo.prevLevelExp;
            beforeLevel = UserInfo.Instance.UserInfoData.accountInfo.level - 1;
        }
        else
        {
            maxExp = UserInfo.Instance.UserInfoData.accountInfo.nextLevelExp;
        }

        _label_Account_Level.text = beforeLevel.ToString();

        while (beforeLevel < nowLevel)
        {
            _Account_Exp_Gage.value = realViewExp / (float)maxExp;
            _label_Account_Exp.text = string.Format("{0} / {1}", Mathf.FloorToInt(realViewExp).ToString(), maxExp.ToString());

            // The lerp factor grows by twice the frame time, so a fill takes about half a second.
            // Because the gauge is set from the previous frame's exp, the full check passes one
            // frame after exp reaches maxExp.
            realViewExp = Mathf.Lerp(startExp, maxExp, deltaTime);
            deltaTime += Time.deltaTime * 2;

            // Once the gauge is full, it resets to zero against nextLevelExp, and the level-up
            // effect and sound play.
            if (_Account_Exp_Gage.value >= 1.0f)
            {
                beforeLevel = nowLevel;
                startExp = 0;
                maxExp = UserInfo.Instance.UserInfoData.accountInfo.nextLevelExp;
                _Account_Exp_Gage.value = 0f;
                _label_Account_Level.text = beforeLevel.ToString();

                _levelUpEffectObj.SetActive(true);
                _levelUPAnimation.Play("AdvCleanUpResult_levelup_A");
                SoundManager.Instance.PlaySound("UIFX_Gauge_UP");
                break;
            }
            else
            {
                yield return null;
            }
        }

        realViewExp = startExp;

        // Next, the gauge fills from startExp toward nowExp; for example, with no level-up,
        // beforeExp 200, nowExp 500 and nextLevelExp 1000 move it from 0.2 to 0.5. deltaTime
        // carries over from the first loop, and the loop is skipped when nowExp is not above
        // startExp.
        while (realViewExp < nowExp)
        {
            _Account_Exp_Gage.value = realViewExp / (float)maxExp;
            _label_Account_Exp.text = string.Format("{0} / {1}", Mathf.FloorToInt(realViewExp).ToString(), maxExp.ToString());

            realViewExp = Mathf.Lerp(startExp, nowExp, deltaTime);
            deltaTime += Time.deltaTime * 2;

            if (realViewExp >= nowExp)
            {
                break;
            }
            else
            {
                yield return null;
            }
        }
        // The exact final values are set after both loops, whatever point the animation reached.
        _Account_Exp_Gage.value = (float)nowExp / (float)maxExp;
        _label_Account_Level.text = nowLevel.ToString();
        _label_Account_Exp.text = string.Format("{0} / {1}", nowExp.ToString(), maxExp.ToString());

    }

    public void OnCloseButtonClick()
    {
        // Closing is ignored until ShowPopup finishes.
        if(isWaiting)
            return;

        TopInfoUI.Instance.Show();
        Hide();
    }
}
