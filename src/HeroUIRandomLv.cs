/*
 * Drives a random level-up panel for the active hero. It fills localized labels, shows a gem price
 * read from a global table and the player's gem balance, and displays the hero's current level,
 * stats and slot title. A click goes through OnClickStartRndLv, which checks the level cap and the
 * gem balance before Confirm shows a message box. That box calls OnClickConfirm by name, which
 * plays an animation, sends the request through _state and restarts a coroutine that polls until
 * _state reports an update. _priceRandLv is shared by Localization, SetupStage and Confirm, and -1
 * means it has not been loaded yet.
 */
using System.Collections;
using UnityEngine;

public class HeroUIRandomLv : MonoBehaviour
{
    private const int MaxHeroSlot = 2;

    /// <summary>
    /// -1 marks the price as not yet read. Localization and SetupStage each load it on demand, so
    /// whichever runs first fills it, and Confirm formats whatever value is held at that moment.
    /// </summary>
    private int _priceRandLv = -1;

    public UILabel[] _staticLabels;
    public HeroUIStateRandomLv _state;
    public Animation _aniRandomLv;
    public UILabel _textExplain1;
    public UILabel _RequireRuby;
    public UILabel _txtWallet;
    public UILabel _txtCount;
    public UILabel _lblCount;

    public GameObject _heroSlotTitlePrefab;
    public GameObject[] _heroSlotTitlePositions;
    /// <summary>
    /// Built on first use by UpdateHeroSlotTitle, with MaxHeroSlot entries. An entry stays null
    /// where its position object or the HeroBG_Slot component is missing.
    /// </summary>
    private HeroBG_Slot[] _heroSlotTitles;

    public UILabel _currentLevel;
    public UILabel _labelCurrentAttack;
    public UILabel _labelCurrentDefense;
    public UILabel _labelCurrentHealth;

    public UILabel _BeforeLevel;
    public UILabel _labelBeforeAttack;
    public UILabel _labelBeforeDefense;
    public UILabel _labelBeforeHealth;

    public UILabel _AfterLevel;
    public UILabel _labelAfterAttack;
    public UILabel _labelAfterDefense;
    public UILabel _labelAfterHealth;

    public UILabel _ChangeLevel;
    public UILabel _labelChangeAttack;
    public UILabel _labelChangeDefense;
    public UILabel _labelChangeHealth;

    public GameObject _commonUI;

    void Awake()
    {
    }

	// Use this for initialization
	void Start ()
    {
        Localization();
	}

    public void Localization()
    {
        // Keys map by index to _staticLabels, so this order must match the order of the labels
        // assigned in the inspector. Repeated keys serve separate labels that show the same text.
        string[] msgId = {
            "Text_HeroUI_RandomLv_BackTitle",
            "Text_Button_HeroUI_RandomLv1_Do",
            "Text_HeroUI_RandomLv_BackTitle",
            "Text_HeroUI_RandomLv2_BackSubTitle1_BeforeLV",
            "Text_HeroUI_RandomLv2_BackSubTitle2_AfterLV",
            "Attack",
            "Defense",
            "HP",
            "Attack",
            "Defense",
            "HP",
            "_txtBtnHeroRandomLvDo",
            "Attack",
            "Defense",
            "HP"
        };

        // Labels or keys that are null are skipped, not cleared, so those labels keep their
        // previous text.
        for (int i = 0; i < _staticLabels.Length; i++)
        {
            if (_staticLabels[i] != null && msgId[i] != null)
            {
                _staticLabels[i].text = InGameMessageTable.GetPropertyFromLanguage(msgId[i]);
            }
        }

        if (_priceRandLv < 0)
        {
            _priceRandLv = Table<GlobalTableData>.GetProperty("HeroRandomLevUpJewelCount").Note;
        }
        _txtWallet.text = InGameMessageTable.GetPropertyFromLanguage("_txtHeroRandomeLvWallet");
        // This label gets the price. SetupStage and UpdateGemWallet use the same format key with
        // the gem balance instead, for _lblCount.
        _txtCount.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_valueHeroRandomeLvCount"), _priceRandLv);
    }

    public void SetupStage(short stage)
    {
        // Nothing happens unless both the state and the hero inventory exist. _commonUI is shown
        // only in that case, and OnClickClose hides it again.
        if (_state != null && HeroInven.Instance.InfoLists != null)
        {
            _commonUI.SetActive(true);
            if (_priceRandLv < 0)
            {
                _priceRandLv = Table<GlobalTableData>.GetProperty("HeroRandomLevUpJewelCount").Note;
            }
            HeroInfo heroInfo = HeroInven.Instance.ActiveHero;
            switch (stage)
            {
                // Stage 0 is the idle screen: the price text, the gem balance, the active hero's
                // current level and stats, the idle animation and the slot title.
                case (short)0:
                    _textExplain1.text = InGameMessageTable.GetPropertyFromLanguage("HeroUIRandomLv1_RequireRuby1_Text");
                    _RequireRuby.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("HeroUIRandomLv1_RequireRuby_Label"), _priceRandLv);
                    if (UserInfo.Instance != null && UserInfo.Instance.UserInfoData != null && _lblCount != null)
                    {
                        // "N0" groups thousands using the current culture, so 12345 gems shows as
                        // 12,345.
                        _lblCount.text =
                            string.Format(InGameMessageTable.GetPropertyFromLanguage("_valueHeroRandomeLvCount"), UserInfo.Instance.UserInfoData.gem.ToString("N0"));
                    }
                    HeroUIConst.HeroStatus currentHeroState = HeroUIDataManager.Instance.HeroStatus(heroInfo);

                    _currentLevel.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("HeroUI_RandomLv2_BackSub1_BeforeLevel_Label"), heroInfo.level);
                    _labelCurrentAttack.text = currentHeroState.attack.ToString("N0");
                    _labelCurrentDefense.text = currentHeroState.defense.ToString("N0");
                    _labelCurrentHealth.text = currentHeroState.hp.ToString("N0");
                    if (_aniRandomLv != null)
                    {
                        _aniRandomLv.Play("ani_RandomLv_idle");
                    }
                    // Member 0 is the first of the MaxHeroSlot title slots.
                    UpdateHeroSlotTitle(HeroInven.Instance.ActiveHero.hero_table_id, HeroInven.Instance.ActiveHero.level, 0);
                    break;

                case (short)1:
                    {
                    }
                    break;

                default:
                    break;
            }
        }
    }

    /// <summary>
    /// When id and level are both positive, the hero is shown in the title slot at index member;
    /// otherwise that slot is emptied. Slots are created on the first positive call. If the prefab
    /// or the positions are missing, it returns without creating them, and the array stays null so
    /// a later call tries again.
    /// </summary>
    private void UpdateHeroSlotTitle(int id, int level, int member)
    {
        if (0 < id && 0 < level)
        {
            if (_heroSlotTitles == null)
            {
                if (_heroSlotTitlePrefab != null && _heroSlotTitlePositions != null)
                {
                    GameObject slot = null;
                    _heroSlotTitles = new HeroBG_Slot[MaxHeroSlot];
                    for (int cn = 0; cn < MaxHeroSlot; cn++)
                    {
                        if (_heroSlotTitlePositions[cn] != null)
                        {
                            slot = NGUITools.AddChild(_heroSlotTitlePositions[cn], _heroSlotTitlePrefab);
                            if (slot != null)
                            {
                                _heroSlotTitles[cn] = slot.GetComponent<HeroBG_Slot>();
                            }
                        }
                    }
                }
                else
                {
                    return;
                }
            }

            // Only a slot whose HeroBG_Slot component was found gets the hero set.
            if (_heroSlotTitles[member] != null && 0 <= member && member < MaxHeroSlot)
            {
                _heroSlotTitles[member].SetHeroSlot(id, level);
            }
        }
        else
        {
            if (_heroSlotTitles[member] != null && 0 <= member && member < MaxHeroSlot)
            {
                _heroSlotTitles[member].EmptyHeroSlot();
            }
        }
    }

    /// <summary>
    /// Builds the confirmation text from the same two keys that stage 0 shows, with the current
    /// price. If _state is at stage 1, it is switched back to stage 0 before the box appears. The
    /// box calls "OnClickConfirm" by name on this gameObject, so renaming that method breaks the
    /// callback.
    /// </summary>
    public void Confirm()
    {
        if (_state != null && MessageBoxUI.Instance != null)
        {
            string normalMsg = string.Empty;
            normalMsg += InGameMessageTable.GetPropertyFromLanguage("HeroUIRandomLv1_RequireRuby1_Text");
            normalMsg += string.Format(InGameMessageTable.GetPropertyFromLanguage("HeroUIRandomLv1_RequireRuby_Label"), _priceRandLv);
            if (_state.GetStage() == 1)
            {
                _state.SwitchStage(0);
            }
            MessageBoxUI.Instance.PushMessageBox(normalMsg, gameObject, "OnClickConfirm", InGameMessageTable.GetPropertyFromLanguage("AdvQuestFail_Static_Ok_Button_Label"));
        }
    }

    public void OnClickStartRndLv()
    {
        // Checks run in order: the level cap first, then the gem balance. Confirm runs only if
        // both pass. With a price of 50 and a balance of 30, the need-gem box appears instead, and
        // its button calls BuyGem by name.
        if (HeroInven.Instance.ActiveHero.MaxLevel <= HeroInven.Instance.ActiveHero.level)
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("limitLevel"));
            return;
        }

        // When UserInfo.Instance is null, the balance check is skipped and Confirm still runs.
        if (UserInfo.Instance != null && UserInfo.Instance.UserInfoData.gem < _priceRandLv)
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_HeroUI_RandomLv_NeedGem"), gameObject,
                   "BuyGem", InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_HeroUI_RandomLv_Buy"));
            return;
        }

        Confirm();
    }

    private IEnumerator WaitStartRndLv()
    {
        // Polls every half second until the animation stops, then asks for confirmation.
        while (_aniRandomLv.isPlaying)
        {
            yield return new WaitForSeconds(0.5f);
        }
        Confirm();
    }

    public void BuyGem()
    {
        if (ShopUI.Instance != null)
        {
            ShopUI.Instance.OnClickTopJewelButton();
        }
    }

    /// <summary>
    /// Sends the active hero's uid. Stopping the string-started coroutine before starting it again
    /// keeps at most one polling loop running if confirmation arrives twice.
    /// </summary>
    public void OnClickConfirm()
    {
        _aniRandomLv.Play("ani_RandomLv_appear");
        _state.Send_C2S_Hero_RandomLv(HeroInven.Instance.ActiveHero.uid);
        StopCoroutine("WaitUntilRecvData");
        StartCoroutine("WaitUntilRecvData");
    }

    public void OnClickClose()
    {
        // Returns the hero UI to the info state and hides the shared UI that SetupStage showed.
        HeroUIManager.Instance.SwitchState(HeroUIConst.StateType.kStateInfo);
        _commonUI.SetActive(false);
    }

    IEnumerator WaitUntilRecvData()
    {
        // Waits until the state reports received data and the appear animation has finished,
        // checking every 0.5 seconds.
        while (_state.isUpdate == false || _aniRandomLv.isPlaying)
        {
            yield return new WaitForSeconds(0.5f);            
        }

        // 40 is used when no HeroUIManager exists; otherwise the manager's MaxTransLevel replaces
        // it.
        int maxTransLv = 40;
        if (HeroUIManager.Instance != null)
            maxTransLv = HeroUIManager.Instance.MaxTransLevel;
    }

    /// <summary>
    /// Refreshes only the gem balance label with the same format as stage 0, so it can follow a
    /// balance change without rebuilding the panel.
    /// </summary>
    public void UpdateGemWallet()
    {
        if (UserInfo.Instance != null && UserInfo.Instance.UserInfoData != null && _lblCount != null)
        {
            _lblCount.text =
                string.Format(InGameMessageTable.GetPropertyFromLanguage("_valueHeroRandomeLvCount"), UserInfo.Instance.UserInfoData.gem.ToString("N0"));
        }
    }
}
