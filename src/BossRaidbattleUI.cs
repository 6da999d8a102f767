/*
 * Drives the boss-raid battle HUD as a scene-wide singleton. Show lays out the party slots, the
 * boss name and the score-reward tiers for the current dungeon. Update advances the play clock,
 * and the countdown to crazy time, while the raid runs unpaused. setScore raises the score and
 * steps through the sorted tiers to show the coin reward reached. setAddPoint feeds AP to every
 * skill slot, and ApSkillUse applies a slot's buffs and heals to the party while keeping one HUD
 * icon per skill option. The back button pauses the game with a confirmation box whose callbacks,
 * StopBossRaid and StopAdvCancel, are invoked by name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BossRaidbattleUI : MonoBehaviour
{
    public static BossRaidbattleUI Instance;

    public GameObject _uiObj;

    // team slot
    public PvpTeamHeroSlot[] raidTeamSlot;

    public UILabel _label_Score;
    public UILabel _label_Time;
    
    public Animation _speedUpButtonAnimation;

    /// <summary>
    /// Battle clock in seconds, advanced by Update and shown as mm:ss.fff.
    /// </summary>
    public SecureFloat _playTime;
    private float _saveTimeScale;
    /// <summary>
    /// Real time of the last cancel of the exit box; for three seconds after it the back button
    /// does not pause.
    /// </summary>
    private float _stopCancelTime;

    public SecureInt _score;
    public List<DungeonDamageScoreRewardTableData> _scoreTableData;
    /// <summary>
    /// Index of the next reward tier in _scoreTableData that has not yet been reached.
    /// </summary>
    public int _scoreCount = 0;

    public UILabel _label_BossName;
    public UILabel _label_CrazyCount;
    public bool _isCrazyTime = false;
    /// <summary>
    /// Countdown to crazy time in scaled seconds; _isCrazyTime turns on once it reaches zero.
    /// </summary>
    public float _crazyTimer = 0f;
    public bool _isBrathTime = false;

    public GameObject _apSkillIconSlot;
    public BossRaidApSkillSlot[] _apSkillSlot;

    public TweenScale _bossSkill_Tween;
    public UILabel _label_bossSkill;

    public GameObject _finishBattleObj;

    public UILabel _label_getCoin;

    public List<AdvHeroSlotBuffIcon> _bossRaidSlotBuff;

    /// <summary>
    /// AP added to each skill slot per hit, read from the global table in Start; critical hits use
    /// _addCriPoint instead.
    /// </summary>
    private int _addPoint;
    private int _addCriPoint;
    
    /// <summary>
    /// A duplicate is not destroyed here; only the first instance becomes Instance and starts
    /// hidden.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            gameObject.SetActive(false);
        }
    }

    void Start ()
    {
        _uiObj.SetActive(true);
        _addPoint = Table<GlobalTableData>.GetProperty("BossRaidApSkillAddPoint").Note;
        _addCriPoint = Table<GlobalTableData>.GetProperty("BossRaidApSkillAddCriPoint").Note;

    }

    public void Show()
    {
        gameObject.SetActive(true);

        _bossRaidSlotBuff = new List<AdvHeroSlotBuffIcon>();

        // Slots beyond the party size are hidden; for example, a party of 3 with 5 slots shows
        // slots 0 to 2.
        for (int i = 0; i < raidTeamSlot.Length; ++i)
        {
            if(i < BossRaidManager.Instance._playerParty.Count)
            {
                raidTeamSlot[i].gameObject.SetActive(true);
                raidTeamSlot[i].SetHeroSlot(BossRaidManager.Instance._playerParty[i]);
            }
            else
            {
                raidTeamSlot[i].gameObject.SetActive(false);
            }
        }
       
        if (BossRaidManager.Instance._nowDungeonTableData != null)
        {
            MonsterTableData _mobData = Table<MonsterTableData>.GetProperty(BossRaidManager.Instance._nowDungeonTableData.BossMob_ID);
            _label_BossName.text = _mobData.Name;
        }
       
        _bossSkill_Tween.ResetToBeginning();
        _bossSkill_Tween.gameObject.SetActive(false);

        _score = 0;
        _scoreCount = 0;
        _scoreTableData = DungeonDamageScoreRewardTable.GetPvPRankGroupList(BossRaidManager.Instance._nowDungeonTableData.ID);
        // Sorted ascending by DamageScoreMin so setScore can walk the tiers in order using
        // _scoreCount.
        _scoreTableData.Sort(scoreSort);
        _label_Score.text = "0";
    }

    /// <summary>
    /// Comparison for List.Sort that returns -1, 0 or 1 by DamageScoreMin, which gives ascending
    /// order.
    /// </summary>
    public int scoreSort(DungeonDamageScoreRewardTableData a, DungeonDamageScoreRewardTableData b)
    {
        if (a.DamageScoreMin > b.DamageScoreMin)
            return 1;
        if (a.DamageScoreMin < b.DamageScoreMin)
            return -1;
        return 0;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {
        // pause
        if (BossRaidManager.Instance != null)
        {
            if (BossRaidManager.Instance.IsPause)
                return;

            if (BossRaidManager.Instance._isBossRaidStart)
            {
                // Multiplying real delta time by timeScale gives scaled time, so the clock runs
                // faster under speed-up.
                _playTime += RealTime.deltaTime * Time.timeScale;

                if (_isCrazyTime == false)
                {
                    _crazyTimer -= RealTime.deltaTime * Time.timeScale;
                    if (_crazyTimer <= 0f)
                    {
                        _isCrazyTime = true;
                    }
                }
            }
        }

        _label_Time.text = TimeString(_playTime);
    }

    public string TimeString(float time)
    {
        TimeSpan t = TimeSpan.FromSeconds(time);
        // Hours are not shown; for example, 3725.5 seconds shows as 02:05.500.
        return string.Format("{0:D2}:{1:D2}.{2:000}", t.Minutes, t.Seconds, t.Milliseconds);
    }

    /// <summary>
    /// Back button order: close the chat if it is open; otherwise treat an open exit box as a
    /// cancel; otherwise, unless a cancel happened within the last three real seconds, pause the
    /// game and open the exit box.
    /// </summary>
    public void OnBackButtonClick()
    {
        if (ChattingUI.Instance != null && ChattingUI.Instance.IsShow == true) {
            ChattingUI.Instance.Hide();
        }
        else if (ExitMessageBoxUI.Instance.gameObject.activeInHierarchy == true) {
            StopAdvCancel();
        }
        else if (Time.realtimeSinceStartup - _stopCancelTime > 3f)
        {
            if (ExitMessageBoxUI.Instance.gameObject.activeInHierarchy == true) {
                StopAdvCancel();
            }
            else {
                // The time scale is saved before it is zeroed so that cancel or stop can restore
                // the speed-up setting.
                _saveTimeScale = Time.timeScale;
                Time.timeScale = 0f;

                BossRaidManager.Instance.IsPause = true;
                CharacterManager.Instance.SetAllCharacterState(CharacterStateType.eWait);

                ExitMessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("BossRaidStopQuestion"),
                                                        this.gameObject, "StopBossRaid", InGameMessageTable.GetPropertyFromLanguage("AdvQuestStopOK"),
                                                        this.gameObject, "StopAdvCancel", InGameMessageTable.GetPropertyFromLanguage("AdvQuestStopCancel"));
            }
        }
    }

    public void StopAdvCancel()
    {
        ExitMessageBoxUI.Instance.Hide();

        Time.timeScale = _saveTimeScale;
        // Starts the three-second window during which the back button will not pause again.
        _stopCancelTime = Time.realtimeSinceStartup;

        BossRaidManager.Instance.IsPause = false;
        CharacterManager.Instance.SetAllCharacterPrevState();
        CharacterManager.Instance.SetAllCharacterWaitFree();

        UpdateSpeedUpEffect();
    }

    public void StopBossRaid()
    {
        BossRaidManager.Instance.IsPause = false;
        // Restores the time scale, which stayed at 0 from the pause, before the battle is ended.
        Time.timeScale = _saveTimeScale;

        CharacterManager.Instance.SetAllStop();

        UpdateSpeedUpEffect();
        
        BossRaidManager.Instance.EndBattle();
    }

    public void OnClickSpeedUp()
    {
        if (BossRaidManager.Instance != null)
            BossRaidManager.Instance.OnToggleTimeScaleUp();
        UpdateSpeedUpEffect();
    }

    public void UpdateSpeedUpEffect()
    {
        if (BossRaidManager.Instance.IsTimeScaleUp)
        {
            _speedUpButtonAnimation.Play("on");
        }
        else
        {
            _speedUpButtonAnimation.Play("off");
        }
    }

    /// <summary>
    /// Score counts only after the raid has started. At most one tier is passed per call: with
    /// tiers at 100 and 200 and a score jumping from 0 to 250, the first tier's reward shows now
    /// and the second on the next hit.
    /// </summary>
    public void setScore(int damage)
    {
        if (BossRaidManager.Instance._isBossRaidStart)
        {
            _score += damage;
            _label_Score.text = string.Format("{0:n0}", _score.Get());
            if (_scoreCount < _scoreTableData.Count)
            {
                if (_score.Get() >= _scoreTableData[_scoreCount].DamageScoreMin)
                {
                    _label_getCoin.text = _scoreTableData[_scoreCount].RewardItemCount.ToString();
                    _scoreCount++;
                }
            }
        }
    }

    public void setAddPoint(bool isCritical)
    {
        for (int i = 0; i < _apSkillSlot.Length; i++)
        {
            _apSkillSlot[i].AddApPoint(isCritical ? _addCriPoint : _addPoint);
        }
    }
    /// <summary>
    /// Applies each option of slot i's skill to every party member that exists, is alive and is not
    /// hidden. A buff option first removes that member's buffs from the same skill and option type,
    /// then adds a fresh one; a heal option heals.
    /// </summary>
    public void ApSkillUse(int i)
    {
        for (int j = 0; j < BossRaidManager.Instance._playerParty.Count; j++)
        {
            if (BossRaidManager.Instance._playerParty[j] != null && !BossRaidManager.Instance._playerParty[j].IsDead && !BossRaidManager.Instance._playerParty[j].IsHide())
            {
				int useIdx = 0;
                while (useIdx < _apSkillSlot[i]._skillData.OptionCodeData.Length)
                {
                    if (_apSkillSlot[i]._skillData.OptionCodeData[useIdx].OptionKind == SkillOptionKind.kBuff)
                    {
                        if (BossRaidManager.Instance._playerParty[j]._buffList != null)
                        {
                            List<Buff> FilterBuffList = BossRaidManager.Instance._playerParty[j]._buffList.FindAll(val =>
                            {
                                return val != null &&
                                           val.skillID.Equals(_apSkillSlot[i]._skillData.ID) &&
                                           val._optionType_1.Equals(_apSkillSlot[i]._skillData.OptionCodeData[useIdx].OptionType);
                            });

                            if (FilterBuffList != null || FilterBuffList.Count > 0)
                            {
                                for (int k = 0; k < FilterBuffList.Count; k++)
                                {
                                    BossRaidManager.Instance._playerParty[j].RemoveBuff(FilterBuffList[k]);
                                }
                            }
                        }
                        BossRaidManager.Instance._playerParty[j].AddBuff(_apSkillSlot[i]._skillData, useIdx);
                    }
                    else if (_apSkillSlot[i]._skillData.OptionCodeData[useIdx].OptionKind == SkillOptionKind.kHeal)
                    {
                        BossRaidManager.Instance._playerParty[j].Heal(_apSkillSlot[i]._skillData, useIdx);
                    }

                    useIdx++;
                }

            }
        }
        // Updates the HUD icons. An existing icon for the same skill and option type has its
        // lifetime reset from Option_Factor2_List times 0.01, so 1500 gives 15. Otherwise a new
        // icon is created and the table is laid out again.
        int _idx = 0;
        while (_idx < _apSkillSlot[i]._skillData.OptionCodeData.Length)
        {
            if (_apSkillSlot[i]._skillData.OptionCodeData[_idx].OptionKind == SkillOptionKind.kBuff)
            {
                if (_bossRaidSlotBuff.Exists(val => val.SkillID.Equals(_apSkillSlot[i]._skillData.ID) && val.optionType == _apSkillSlot[i]._skillData.OptionCodeData[_idx].OptionType))
                {
                    _bossRaidSlotBuff.Find(val => val.SkillID.Equals(_apSkillSlot[i]._skillData.ID) && val.optionType == _apSkillSlot[i]._skillData.OptionCodeData[_idx].OptionType)._lifeTime = _apSkillSlot[i]._skillData.Option_Factor2_List[_idx] * 0.01f;

                }
                else
                {
                    AdvHeroSlotBuffIcon _bossRaidApSlotBuff = NGUITools.AddChild(_apSkillIconSlot, LinkObjects.Instance.AdvHeroSlotBuff).GetComponent<AdvHeroSlotBuffIcon>();
                    _apSkillIconSlot.GetComponent<UITable>().repositionNow = true;
                    _bossRaidApSlotBuff.SetBuff(_apSkillSlot[i]._skillData, _idx);
                    _bossRaidSlotBuff.Add(_bossRaidApSlotBuff);
                }
            }

            _idx++;
        }
    }

    public void bossRaidSlotBuffClear()
    {
        // childCount is read once; because Destroy is deferred to the end of the frame, the
        // indexes stay valid during the loop.
        for (int i = _apSkillIconSlot.transform.childCount, j = 0; j < i; j++)
        {
            if (_apSkillIconSlot.transform.GetChild(j) != null)
            {
                Destroy(_apSkillIconSlot.transform.GetChild(j).gameObject);
            }
        }
        _bossRaidSlotBuff.Clear();
    }

    /// <summary>
    /// Resetting before playing restarts the tween even while a previous boss skill name is still
    /// showing.
    /// </summary>
    public void SetBossSkill(string skillName)
    {
        _label_bossSkill.text = skillName;
        _bossSkill_Tween.ResetToBeginning();
        _bossSkill_Tween.gameObject.SetActive(true);
        _bossSkill_Tween.PlayForward();
    }

    public void HideBossSkill()
    {
        _bossSkill_Tween.gameObject.SetActive(false);
    }
}
