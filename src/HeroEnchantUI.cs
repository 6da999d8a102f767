/*
 * Runs the hero enchant screen, which has one base hero card, up to five material cards picked
 * from a HeroListUI, a preview of the enchant step, gauge, stats and gold cost, and the enchant
 * request. Setup loads the base hero into the shared Criteria object and empties the material
 * slots. AddMaterial and RemoveMaterial change the slots; each change then calls UpdateSelectCards
 * to push slot UIDs to the list and UpdateDescription to rebuild the preview, which calls
 * UpdateEnchantData once per filled slot. Confirming an enchant saves the pre-enchant state and
 * sends the request. OnAfterEnchant then either plays the animation coroutine, which reloads the
 * hero and opens the result popup, or shows an error. When the base hero's step is 5, materials go
 * to skill enchant instead of step enchant.
 */
using System.Collections;
using System.Collections.Generic;

public class HeroEnchantUI : ManagementBase
{
    /// <summary>
    /// Set by the first AwakeUI call; later instances do not replace it.
    /// </summary>
    public static HeroEnchantUI Instance;

    /// <summary>
    /// Supplies material candidates. Setup tells it which UID to exclude and which mode to show,
    /// and the slot UIDs are copied into its SelectCards.
    /// </summary>
    public HeroListUI _heroListUI;

    public UnityEngine.GameObject _heroCardPrefab;
    public UnityEngine.GameObject _basePosition;
    /// <summary>
    /// Must hold exactly five entries, or Setup creates no material cards and most material logic
    /// does nothing.
    /// </summary>
    public UnityEngine.GameObject[] _materialPositions;
    /// <summary>
    /// Created once by Setup under _basePosition with its collider disabled. Its Uid identifies the
    /// base hero for every later call.
    /// </summary>
    ManageHeroCard _baseCard;
    /// <summary>
    /// Five slots in fixed order. A slot whose Uid is 0 is empty, and empty slots are the ones
    /// filled first.
    /// </summary>
    ManageHeroCard[] _materialCards;

    public UILabel _txtTitle;

    /// <summary>
    /// Its fillAmount is a 0..1 ratio of enchant points to the points needed for the next step, or
    /// 1 at the maximum step.
    /// </summary>
    public UISprite _imgEnchantGauge;
    public UILabel _lblEnchantStep;
    public UILabel _lblEnchantPercent;

    public UILabel _txtEnchantStep;
    public UILabel _lblEnchantStepBefore;
    public UILabel _lblEnchantStepAfter;

    public UILabel _txtAttack;
    public UILabel _lblAttackBefore;
    public UILabel _lblAttackAfter;

    public UILabel _txtDefense;
    public UILabel _lblDefenseBefore;
    public UILabel _lblDefenseAfter;

    public UILabel _txtHealth;
    public UILabel _lblHealthBefore;
    public UILabel _lblHealthAfter;

    public UILabel _txtBtnEnchant;
    public UILabel _txtBtnEnchant2;
    public UILabel _lblBtnEnchantPrice;
    public UILabel _lblSkillLevelUp;
    public UIButton _btnEnchant;

    public UnityEngine.Animation _aniEnchant;
    /// <summary>
    /// Turned on for the length of PlayEnchantAni so the screen cannot be clicked while the
    /// animation runs.
    /// </summary>
    public UnityEngine.GameObject _objAniEnchantPreventClick;

    /// <summary>
    /// Banner for the enchant-up event. Setup shows it only when that event is active and the base
    /// step is below 5.
    /// </summary>
    public UnityEngine.GameObject _obj_event;
    public UILabel _label_event_info;

    /// <summary>
    /// Shared by all preview, price and result logic. Setup writes it and
    /// UpdateDescription/UpdateEnchantData read and write it.
    /// </summary>
    Criteria _criteria;

    /// <summary>
    /// Base* fields describe the base hero as loaded by Setup. Rise* fields are the preview after
    /// the current materials. AllPrice is the accumulated cost. Before* and skillList are the state
    /// saved before a request, which the result popup uses.
    /// </summary>
    class Criteria
    {
        public int BaseGrade = 0;
        public int BaseEnchantStep = 0;
        public int BaseEnchantPoint = 0;
        public int BaseEnchantNextPoint = 0;
        public int BaseAttack = 0;
        public int BaseDefense = 0;
        public int BaseHP = 0;
        public int AllPrice = 0;
        public int MaterialCount = 0;
        public int MaterialExp = 0;
        public int RiseEnchantPoint = 0;
        public int RiseEnchantNextPoint = 0;
        public int RiseEnchantStep = 0;
        /// <summary>
        /// The step whose price is charged for the next material counted in UpdateEnchantData.
        /// UpdateDescription resets it to the base step before recounting.
        /// </summary>
        public int preRiseEnchantStep = 0;
        public int RiseAttack = 0;
        public int RiseDefense = 0;
        public int RiseHP = 0;
        /// <summary>
        /// Number of placed materials whose HeroKind matches the base card. SkillEnchantAddMaterial
        /// adds it to the current skill levels when checking the cap.
        /// </summary>
        public int SkillUpCount = 0;
        public int BeforeEnchantStep = 0;
        public int BeforeEnchantPoint = 0;
        public Dictionary<int, int> skillList = new Dictionary<int, int>();

        /// <summary>
        /// Resets every material-derived total so UpdateDescription can recount the slots from
        /// zero. Base* values, the saved Before* state and preRiseEnchantStep are left as they are.
        /// </summary>
        public void ClearMaterialData()
        {
            MaterialCount = 0;
            MaterialExp = 0;
            RiseEnchantPoint = 0;
            RiseEnchantNextPoint = 0;
            RiseEnchantStep = 0;
            RiseAttack = 0;
            RiseDefense = 0;
            RiseHP = 0;
            SkillUpCount = 0;
            AllPrice = 0;
        }

        /// <summary>
        /// After an earlier confirm, skillList refers to the base hero's skill_enchant_list object
        /// itself, so Clear acts on that shared dictionary.
        /// </summary>
        public void ClearMaterialDataRef()
        {
            skillList.Clear();
            BeforeEnchantStep = 0;
            BeforeEnchantPoint = 0;
        }
    }

    /// <summary>
    /// Makes Localization run only on the first Show.
    /// </summary>
    bool _isFirstShow = true;

    /// <summary>
    /// Sets the ManagementBase identifiers: the screen type, the NGUI layer and the top-bar state
    /// used for this screen.
    /// </summary>
    HeroEnchantUI()
    {
        _manageType = ManagementUI.ManageType.kHeroEnchantUI;
        _layerType = ManagementUI.LayerType.kNGUI;
        _topInfoData = TopInfoUI.TopInfoUIState.kHeroEnchantUI;
    }

    public override void AwakeUI()
    {
        // A second instance destroys its component and leaves the static on the first object.
        if (Instance != null)
        {
            Destroy(this);
            return;
        }

        Instance = this;

        // Criteria is created once and kept across every Setup, so values are overwritten rather
        // than rebuilt.
        if (_criteria == null)
            _criteria = new Criteria();
    }

    /// <summary>
    /// Fills the static labels from the message table. Both enchant button labels get the same
    /// text, and the skill level-up label starts hidden.
    /// </summary>
    void Localization()
    {
        if (_txtTitle != null)
            _txtTitle.text = InGameMessageTable.GetPropertyFromLanguage("HeroEnchantUI_txtTitle");

        if (_txtEnchantStep != null)
            _txtEnchantStep.text = InGameMessageTable.GetPropertyFromLanguage("HeroEnchantUI_txtEnchantStep");

        if (_txtAttack != null)
            _txtAttack.text = InGameMessageTable.GetPropertyFromLanguage("HeroEnchantUI_txtAttack");

        if (_txtDefense != null)
            _txtDefense.text = InGameMessageTable.GetPropertyFromLanguage("HeroEnchantUI_txtDefense");

        if (_txtHealth != null)
            _txtHealth.text = InGameMessageTable.GetPropertyFromLanguage("HeroEnchantUI_txtHealth");

        if (_txtBtnEnchant != null && _txtBtnEnchant2 != null)
        {
            _txtBtnEnchant.text = InGameMessageTable.GetPropertyFromLanguage("HeroEnchantUI_txtBtnEnchant");
            _txtBtnEnchant2.text = _txtBtnEnchant.text;
        }

        if (_lblSkillLevelUp != null)
            _lblSkillLevelUp.gameObject.SetActive(false);
    }

    /// <summary>
    /// Localizes once, activates the screen, then notifies the event popup with the hero-enchant
    /// call place.
    /// </summary>
    public override void Show()
    {
        if (_isFirstShow)
        {
            Localization();
            _isFirstShow = false;
        }

        gameObject.SetActive(true);

        if (BigSizeEventPopupUI.Instance != null)
            BigSizeEventPopupUI.Instance.Send_C2S_EventPopup(BigSizeEventPopupUI.EventPopupCallPlace.kHeroEnchant);
    }

    /// <summary>
    /// Also hides the hero list, because the list is driven by this screen.
    /// </summary>
    public override void Hide()
    {
        gameObject.SetActive(false);

        if (_heroListUI != null)
            _heroListUI.Hide();
    }

    /// <summary>
    /// Reloads the current base hero with isRefresh false, so the list is shown fresh. This relies
    /// on _baseCard having been set by an earlier Setup.
    /// </summary>
    public override void AfterShop()
    {
        Setup(_baseCard.Uid, false);
    }

    /// <summary>
    /// Returns without changes when uid is not positive, the hero is not in the inventory, or it
    /// has no table data. Otherwise it rebuilds the slots, base values, list mode and preview for
    /// that hero.
    /// </summary>
    public void Setup(int uid, bool isRefresh)
    {
        if (uid <= 0) return;

        HeroInfo info = HeroInven.Instance.GetHeroInfo(uid);

        if (info == null) return;

        if (info.tableData == null) return;

        // The base card is created only on the first successful call; later calls reuse it.
        if (_baseCard == null && _heroCardPrefab != null && _basePosition != null)
        {
            UnityEngine.GameObject cardObj = NGUITools.AddChild(_basePosition, _heroCardPrefab);
            if (cardObj != null)
            {
                _baseCard = cardObj.GetComponent<ManageHeroCard>();
                _baseCard.GetCollider.enabled = false;
            }
        }

        if (_materialCards == null)
        {
            // Slot i gets HeroCardType value i + 6, so slots 0..4 use values 6..10. Every new card
            // starts empty and hidden.
            if (_heroCardPrefab != null && _materialPositions != null && _materialPositions.Length == 5)
            {
                _materialCards = new ManageHeroCard[5];
                for (int i = 0; i < 5; ++i)
                {
                    if (_materialPositions[i] != null)
                    {
                        UnityEngine.GameObject matCardObj = NGUITools.AddChild(_materialPositions[i], _heroCardPrefab);
                        if (matCardObj != null)
                        {
                            _materialCards[i] = matCardObj.GetComponent<ManageHeroCard>();
                            _materialCards[i]._heroCardType = (ManageHeroCard.HeroCardType)(i + 6);
                            _materialCards[i].ClearUID();
                            _materialCards[i].Hide();
                        }
                    }
                }
            }
        }
        else
        {
            // On later calls the existing cards are emptied and hidden, so a reload always starts
            // with no materials.
            if (_materialPositions != null && _materialPositions.Length == 5)
            {
                for (int i = 0; i < 5; ++i)
                {
                    if (_materialCards[i] != null)
                    {
                        _materialCards[i].ClearUID();
                        _materialCards[i].Hide();
                    }
                }
            }
        }

        // Base stats use the hero's current level and enchant step. UpdateDescription compares
        // them with the same formulas at the raised step.
        _criteria.BaseGrade = info.tableData.Grade;
        _criteria.BaseEnchantStep = info.enchant;
        _criteria.BaseEnchantPoint = info.enchant_exp;
        _criteria.BaseAttack = info.AttackFormula(info.level, info.enchant, true);
        _criteria.BaseDefense = info.DefenseFormula(info.level, info.enchant, true);
        _criteria.BaseHP = info.HPFormula(info.level, info.enchant, true);
        _criteria.BaseEnchantNextPoint = 0;
        _criteria.preRiseEnchantStep = info.enchant;
        _criteria.AllPrice = 0;

        // Looks up the points needed to leave the current step by grade and step. If no row
        // matches, BaseEnchantNextPoint stays 0.
        if (_criteria.BaseEnchantStep <= 5)
        {
            HeroEnchantLevelInfoTableData currentEnchant = Table<HeroEnchantLevelInfoTableData>.TableList.Find(
                (HeroEnchantLevelInfoTableData data) =>
                {
                    return data.HeroGrade == _criteria.BaseGrade && data.EnchantStep == _criteria.BaseEnchantStep;
                });
            if (currentEnchant != null)
            {
                _criteria.BaseEnchantNextPoint = currentEnchant.EnchantNeedEXP;
            }

        }

        if (_baseCard != null)
        {
            _baseCard.UpdateCard(uid);
        }

        // The base hero's UID is excluded from the list so it cannot be chosen as its own
        // material. SelectCards is cleared to match the emptied slots.
        List<int> removeUIDs = new List<int>();
        removeUIDs.Add(uid);
        _heroListUI.SetRemoveUID(removeUIDs.ToArray());
        _heroListUI.SelectCards = null;
        removeUIDs.Clear();
        removeUIDs = null;

        // At step 5 the list switches to skill-enchant mode for the base hero's HeroKind, and the
        // event banner is hidden.
        if (_criteria.BaseEnchantStep == 5)
        {
            _obj_event.SetActive(false);
            _heroListUI.ShowSkillEnchant(info.tableData.HeroKind);
            UpdateDescription();
        }
        else
        {
            if (_heroListUI != null)
            {
                // isRefresh true (after an enchant) refreshes the list in place; false shows the
                // list again.
                if (isRefresh)
                {
                    _heroListUI.RefreshEnchant();
                }
                else
                {
                    _heroListUI.ShowEnchant();
                }
            }

            if (UserInfo.Instance.IsActiveEvent(EventID.kHeroEnchantUp))
            {
                _obj_event.SetActive(true);
                // A positive rate is formatted into the event message. A rate of 0 empties the
                // text. A negative rate leaves the previous text in place.
                if (UserInfo.Instance._eventList.hero_enchant_up_rate != 0)
                {
                    if (UserInfo.Instance._eventList.hero_enchant_up_rate > 0)
                    {
                        _label_event_info.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Txt_HeroEnchantUP"), UserInfo.Instance._eventList.hero_enchant_up_rate);
                    }
                }
                else
                {
                    _label_event_info.text = string.Empty;
                }
            }
            else
            {
                _obj_event.SetActive(false);
            }

            UpdateDescription();
        }
    }

    /// <summary>
    /// Step enchant applies below step 5; at step 5 and above, materials go to skill enchant. The
    /// bool results are ignored here.
    /// </summary>
    public void AddMaterial(int uid)
    {
        if (_criteria.BaseEnchantStep < 5)
            HeroEnchantAddMaterial(uid);
        else
            SkillEnchantAddMaterial(uid);
    }

    /// <summary>
    /// Puts uid into the first empty slot and returns true. It refuses with the max-material
    /// message when the preview has already reached step 5, using RiseEnchantStep from the last
    /// UpdateDescription, or when every slot is full. For example, with slots 0 and 1 filled, the
    /// hero goes into slot 2.
    /// </summary>
    bool HeroEnchantAddMaterial(int uid)
    {
        bool isApply = false;

        if (uid > 0 && _baseCard.HeroKind > 0)
        {
            HeroInfo info = HeroInven.Instance.GetHeroInfo(uid);
            if (info != null)
            {
                if (_baseCard != null && _materialCards != null && _materialCards.Length == 5)
                {
                    for (int i = 0; i < 5; ++i)
                    {
                        if (_materialCards[i] != null)
                        {
                            if (_materialCards[i].Uid == 0)
                            {
                                if (_criteria.RiseEnchantStep < 5)
                                {
                                    _materialCards[i].UpdateCard(uid);
                                    _materialCards[i].Show();

                                    // Marks the card as a skill-up material when it has the same
                                    // HeroKind as the base card. UpdateDescription counts such
                                    // cards in SkillUpCount.
                                    if (info.tableData.HeroKind > 0 && _baseCard.HeroKind == info.tableData.HeroKind)
                                    {
                                        _materialCards[i].SkillUp(true);
                                    }
                                    else
                                    {
                                        _materialCards[i].SkillUp(false);
                                    }

                                    isApply = true;

                                    // The slot UIDs must be published before the preview is
                                    // rebuilt and the list card refreshed, so the list shows this
                                    // hero as selected.
                                    UpdateSelectCards();
                                    UpdateDescription();
                                    _heroListUI.RefreshHeroCard(uid);
                                    break;
                                }
                                else
                                {
                                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroEnchantUI_msgMaxMaterial"));

                                    isApply = false;
                                    break;
                                }
                            }
                            else
                            {
                                // The loop stops at the first empty slot, so reaching an occupied
                                // slot 4 means every earlier non-null slot was also occupied.
                                if (i == 4)
                                {
                                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroEnchantUI_msgMaxMaterial"));

                                    isApply = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        return isApply;
    }

    /// <summary>
    /// Places a material like step enchant but without the step-5 limit. Instead it refuses once
    /// current plus pending skill levels reach the total maximum.
    /// </summary>
    bool SkillEnchantAddMaterial(int uid)
    {
        bool isApply = false;

        if (uid <= 0) 
            return false;

        if (_baseCard.HeroKind <= 0) 
            return false;

        HeroInfo targetInfo = HeroInven.Instance.GetHeroInfo(uid);

        if (targetInfo == null) 
            return false;

        if (_baseCard == null) 
            return false;

        if (_materialCards == null) 
            return false;

        if (_materialCards.Length != 5) 
            return false;

        // Sums MaxLevel and current SkillLevel over the base hero's skill enchant entries with a
        // positive key, then adds the pending same-kind materials. For example, two skills with
        // max 5 each give 10; levels 3 and 4 plus SkillUpCount 2 give 9, so one more material is
        // accepted. With SkillUpCount 3 the total reaches 10 and the hero is refused.
        int enchantAllSkillStep = 0;
        int enchantMySkillStep = 0;

        HeroInfo curInfo = HeroInven.Instance.GetHeroInfo(_baseCard.Uid);
        if (curInfo.skill_enchant_list != null)
        {
            foreach (KeyValuePair<int, int> item in curInfo.skill_enchant_list)
            {
                if (item.Key > 0)
                {
                    ActiveSkillLevelData data = ActiveSkillLevelTable.GetPropertySkillData(item.Key, item.Value);
                    if (data != null)
                    {
                        enchantAllSkillStep += data.MaxLevel;
                        enchantMySkillStep += data.SkillLevel;
                    }
                }
            }

            //강화하기전 강화정도
            enchantMySkillStep += _criteria.SkillUpCount;

            //최대강화가 되었는지 확인
            if (enchantAllSkillStep <= enchantMySkillStep)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroEnchantUI_msgMaxMaterial"));
                isApply = false;
                return isApply;
            }
        }

        // Fills the first empty slot the same way HeroEnchantAddMaterial does.
        for (int i = 0; i < 5; ++i)
        {
            if (_materialCards[i] != null)
            {
                if (_materialCards[i].Uid == 0)
                {
                    _materialCards[i].UpdateCard(uid);
                    _materialCards[i].Show();

                    if (targetInfo.tableData.HeroKind > 0 && _baseCard.HeroKind == targetInfo.tableData.HeroKind)
                    {
                        _materialCards[i].SkillUp(true);
                    }
                    else
                    {
                        _materialCards[i].SkillUp(false);
                    }

                    isApply = true;

                    UpdateSelectCards();
                    UpdateDescription();
                    _heroListUI.RefreshHeroCard(uid);
                    break;
                }
                else
                {
                    if (i == 4)
                    {
                        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroEnchantUI_msgMaxMaterial"));

                        isApply = false;
                        break;
                    }
                }
            }
        }
        return isApply;
    }

    /// <summary>
    /// Empties the slot holding uid. The selection, preview and list card are refreshed even when
    /// no slot held that UID.
    /// </summary>
    public void RemoveMaterial(int uid)
    {
        if (uid > 0 && _baseCard.HeroKind > 0)
        {
            HeroInfo info = HeroInven.Instance.GetHeroInfo(uid);
            if (info != null)
            {
                if (_baseCard != null && _materialCards != null && _materialCards.Length == 5)
                {
                    for (int i = 0; i < 5; ++i)
                    {
                        if (_materialCards[i] != null)
                        {
                            if (_materialCards[i].Uid == uid)
                            {
                                _materialCards[i].ClearUID();
                                _materialCards[i].Hide();
                                break;
                            }
                        }
                    }

                    UpdateSelectCards();
                    UpdateDescription();
                    _heroListUI.RefreshHeroCard(uid);
                }
            }
        }
    }

    /// <summary>
    /// Publishes all five slot UIDs in slot order, with 0 for empty slots. Every slot card must
    /// exist, because each is read directly.
    /// </summary>
    void UpdateSelectCards()
    {
        if (_heroListUI != null && _materialCards != null && _materialCards.Length == 5)
        {
            _heroListUI.SelectCards = new int[5] { _materialCards[0].Uid, _materialCards[1].Uid, _materialCards[2].Uid,
                                              _materialCards[3].Uid, _materialCards[4].Uid };
        }
    }

    /// <summary>
    /// Rebuilds the preview from scratch: counts the filled slots, adds their experience,
    /// recomputes step and price, then updates labels, gauge and button.
    /// </summary>
    void UpdateDescription()
    {
        _criteria.ClearMaterialData();
        // Resetting the step the price starts from makes repeated rebuilds charge from the base
        // step, not from an earlier preview.
        _criteria.preRiseEnchantStep = _criteria.BaseEnchantStep;

        for (int i = 0; i < _materialCards.Length; ++i)
        {
            if (_materialCards[i] != null && _materialCards[i].Uid > 0)
            {
                _criteria.MaterialCount++;

                HeroInfo info = HeroInven.Instance.GetHeroInfo(_materialCards[i].Uid);
                // A material gives its EnchantNeedExp, raised by the event rate as a percentage
                // with integer division. For example, 200 at rate 50 gives 200 + 10000/100 = 300,
                // and 33 at rate 10 gives 33 + 330/100 = 36.
                int matEnchantPoint = info.EnchantNeedExp;
                if (UserInfo.Instance.IsActiveEvent(EventID.kHeroEnchantUp))
                {
                    if (UserInfo.Instance._eventList.hero_enchant_up_rate > 0)
                    {
                        matEnchantPoint = info.EnchantNeedExp + info.EnchantNeedExp * UserInfo.Instance._eventList.hero_enchant_up_rate / 100;
                    }
                }

                _criteria.MaterialExp += matEnchantPoint;
                // Called after each material, so the price adds one charge per material at the
                // step reached before that material.
                UpdateEnchantData();

                if (_materialCards[i].HeroKind == _baseCard.HeroKind)
                {
                    _criteria.SkillUpCount++;
                }
            }
        }

        // With no materials, the labels show base values, the after-labels are hidden and the
        // enchant button is disabled.
        if (_criteria.MaterialCount <= 0)
        {
            // Before After 클리어
            if (_lblEnchantStep != null)
            {
                if (_criteria.BaseEnchantStep > 0)
                {
                    _lblEnchantStep.text = string.Format("+{0}", _criteria.BaseEnchantStep);

                    _lblEnchantStep.gameObject.SetActive(true);
                }
                else
                {
                    _lblEnchantStep.gameObject.SetActive(false);
                }
            }

            // At step 5 the gauge is full and shows MAX. Otherwise the percent is the truncated
            // ratio of points; for example, 30 of 120 gives 0.25 and "25%".
            if (_criteria.BaseEnchantStep >= 5)
            {
                if (_lblEnchantPercent != null)
                {
                    _lblEnchantPercent.text = "MAX";
                }

                if (_imgEnchantGauge != null)
                {
                    _imgEnchantGauge.fillAmount = 1;
                }
            }
            else
            {
                float enchantPoint = (float)_criteria.BaseEnchantPoint / (float)_criteria.BaseEnchantNextPoint;
                if (_lblEnchantPercent != null)
                {
                    _lblEnchantPercent.text = string.Format("{0}%", (int)(enchantPoint * 100));
                }

                if (_imgEnchantGauge != null)
                {
                    _imgEnchantGauge.fillAmount = enchantPoint;
                }
            }

            if (_lblEnchantStepBefore != null)
            {
                _lblEnchantStepBefore.text = string.Format("+{0}", _criteria.BaseEnchantStep);
            }
            if (_lblEnchantStepAfter != null)
            {
                if (_lblEnchantStepAfter.gameObject.activeSelf)
                {
                    _lblEnchantStepAfter.gameObject.SetActive(false);
                }
            }

            if (_lblAttackBefore != null)
            {
                _lblAttackBefore.text = _criteria.BaseAttack.ToString();
            }
            if (_lblAttackAfter != null)
            {
                if (_lblAttackAfter.gameObject.activeSelf)
                {
                    _lblAttackAfter.gameObject.SetActive(false);
                }
            }

            if (_lblDefenseBefore != null)
            {
                _lblDefenseBefore.text = _criteria.BaseDefense.ToString();
            }
            if (_lblDefenseAfter != null)
            {
                if (_lblDefenseAfter.gameObject.activeSelf)
                {
                    _lblDefenseAfter.gameObject.SetActive(false);
                }
            }

            if (_lblHealthBefore != null)
            {
                _lblHealthBefore.text = _criteria.BaseHP.ToString();
            }
            if (_lblHealthAfter != null)
            {
                if (_lblHealthAfter.gameObject.activeSelf)
                {
                    _lblHealthAfter.gameObject.SetActive(false);
                }
            }

            // 강화하기 버튼, 비용표시
            if (_txtBtnEnchant != null)
            {
                // The plain button text is shown and the price label is hidden, since nothing
                // would be charged.
                if (!_txtBtnEnchant.gameObject.activeSelf)
                {
                    _txtBtnEnchant.gameObject.SetActive(true);
                }
            }
            if (_lblBtnEnchantPrice != null)
            {
                if (_lblBtnEnchantPrice.gameObject.activeSelf)
                {
                    _lblBtnEnchantPrice.gameObject.SetActive(false);
                }
            }

            if (_btnEnchant != null)
            {
                _btnEnchant.isEnabled = false;
            }
        }
        else
        {
            // The step preview is drawn only below step 5. In skill-enchant mode the only change
            // is enabling the button.
            if (_criteria.BaseEnchantStep < 5)
            {
                if (_lblEnchantStep != null)
                {
                    if (_criteria.RiseEnchantStep > 0)
                    {
                        _lblEnchantStep.text = string.Format("+{0}", _criteria.RiseEnchantStep);

                        _lblEnchantStep.gameObject.SetActive(true);
                    }
                    else
                    {
                        _lblEnchantStep.gameObject.SetActive(false);
                    }
                }

                if (_criteria.RiseEnchantStep >= 5)
                {
                    if (_lblEnchantPercent != null)
                    {
                        _lblEnchantPercent.text = "MAX";
                    }

                    if (_imgEnchantGauge != null)
                    {
                        _imgEnchantGauge.fillAmount = 1;
                    }
                }
                else
                {
                    // Uses the leftover points after the raised step; for example, 130 left of a
                    // 150 threshold shows 86%.
                    float enchantPoint = (float)_criteria.RiseEnchantPoint / (float)_criteria.RiseEnchantNextPoint;
                    if (_lblEnchantPercent != null)
                    {
                        _lblEnchantPercent.text = string.Format("{0}%", (int)(enchantPoint * 100));
                    }

                    if (_imgEnchantGauge != null)
                    {
                        _imgEnchantGauge.fillAmount = enchantPoint;
                    }
                }

                // The after-values appear only when the preview step is above the base step. They
                // use the hero's current level, and "N0" adds digit grouping.
                if (_criteria.BaseEnchantStep < _criteria.RiseEnchantStep)
                {
                    HeroInfo curInfo = HeroInven.Instance.GetHeroInfo(_baseCard.Uid);
                    if (curInfo != null)
                    {
                        bool isRead = true;
                        _criteria.RiseAttack = curInfo.AttackFormula(curInfo.level, _criteria.RiseEnchantStep, isRead);
                        _criteria.RiseDefense = curInfo.DefenseFormula(curInfo.level, _criteria.RiseEnchantStep, isRead);
                        _criteria.RiseHP = curInfo.HPFormula(curInfo.level, _criteria.RiseEnchantStep, isRead);

                        if (_lblEnchantStepAfter != null)
                        {
                            _lblEnchantStepAfter.text = string.Format("+{0}", _criteria.RiseEnchantStep);
                            if (!_lblEnchantStepAfter.gameObject.activeSelf)
                            {
                                _lblEnchantStepAfter.gameObject.SetActive(true);
                            }
                        }

                        if (_lblAttackAfter != null)
                        {
                            _lblAttackAfter.text = _criteria.RiseAttack.ToString("N0");
                            if (!_lblAttackAfter.gameObject.activeSelf)
                            {
                                _lblAttackAfter.gameObject.SetActive(true);
                            }
                        }

                        if (_lblDefenseAfter != null)
                        {
                            _lblDefenseAfter.text = _criteria.RiseDefense.ToString("N0");
                            if (!_lblDefenseAfter.gameObject.activeSelf)
                            {
                                _lblDefenseAfter.gameObject.SetActive(true);
                            }
                        }

                        if (_lblHealthAfter != null)
                        {
                            _lblHealthAfter.text = _criteria.RiseHP.ToString("N0");
                            if (!_lblHealthAfter.gameObject.activeSelf)
                            {
                                _lblHealthAfter.gameObject.SetActive(true);
                            }
                        }
                    }
                }
            }

            // Any placed material enables the button, in both step and skill enchant.
            if (_btnEnchant != null)
            {
                if (!_btnEnchant.isEnabled)
                {
                    _btnEnchant.isEnabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Adds all material experience to the base points and uses up thresholds one step at a time.
    /// For example, step 1 with 50 points, a threshold of 100 and 180 material experience gives
    /// 230. Subtracting 100 leaves step 2 with 130, which stops if step 2 needs 150. The loop also
    /// ends at step 5 or when a step has no table row.
    /// </summary>
    void UpdateEnchantData()
    {
        _criteria.RiseEnchantNextPoint = _criteria.BaseEnchantNextPoint;
        _criteria.RiseEnchantPoint = _criteria.BaseEnchantPoint + _criteria.MaterialExp;
        _criteria.RiseEnchantStep = _criteria.BaseEnchantStep;

        while (_criteria.RiseEnchantNextPoint <= _criteria.RiseEnchantPoint)
        {
            _criteria.RiseEnchantPoint -= _criteria.RiseEnchantNextPoint;
            _criteria.RiseEnchantStep += 1;

            if (_criteria.RiseEnchantStep < 5)
            {
                HeroEnchantLevelInfoTableData nextEnchant = Table<HeroEnchantLevelInfoTableData>.TableList.Find(
                    (HeroEnchantLevelInfoTableData data) =>
                    {
                        return data.HeroGrade == _criteria.BaseGrade && data.EnchantStep == _criteria.RiseEnchantStep;
                    });
                if (nextEnchant != null)
                {
                    _criteria.RiseEnchantNextPoint = nextEnchant.EnchantNeedEXP;
                }
                else
                {
                    break;
                }
            }
            else
            {
                break;
            }
        }

        // This whole block, including the AllPrice total that OnClickEnchant checks, runs only
        // when the price label is assigned. Each call adds the price of the step this material
        // starts from, capped at 5, then moves preRiseEnchantStep to the new step. For example,
        // the first material at step 1 charges the step-1 price and the next charges the step-2
        // price.
        if (_lblBtnEnchantPrice != null)
        {
            if (_criteria.preRiseEnchantStep <= 5)
            {
                _criteria.AllPrice += HeroEnchantLevelInfoTable.EnchantPrice(_criteria.BaseGrade, _criteria.preRiseEnchantStep);
            }
            else
            {
                _criteria.AllPrice += HeroEnchantLevelInfoTable.EnchantPrice(_criteria.BaseGrade, 5);
            }
            _criteria.preRiseEnchantStep = _criteria.RiseEnchantStep;
            _lblBtnEnchantPrice.text = _criteria.AllPrice.ToString();
            if (!_lblBtnEnchantPrice.gameObject.activeSelf)
            {
                _lblBtnEnchantPrice.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// When gold is below AllPrice, a message box offers the shop and calls BuyGold on this object.
    /// Otherwise it asks for confirmation, which calls OnClickEnchantConfirm.
    /// </summary>
    public void OnClickEnchant()
    {
        if (UserInfo.Instance.UserInfoData.gold < _criteria.AllPrice)
        {
            MessageBoxUI.Instance.PushMessageBox(
                InGameMessageTable.GetPropertyFromLanguage("HeroEnchantUI_msgNeedGold"),
                gameObject,
                "BuyGold",
                InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Shop"));    // "상점"

            return;
        }

        string message = InGameMessageTable.GetPropertyFromLanguage("HeroEnchantUI_msgAskEnchant");
        string enchant = InGameMessageTable.GetPropertyFromLanguage("HeroEnchantUI_msgBtnEnchant");

        if (MessageBoxUI.Instance != null)
            MessageBoxUI.Instance.PushMessageBox(message, gameObject, "OnClickEnchantConfirm", enchant);
    }

    /// <summary>
    /// Opens gold purchase through the top bar's gold button handler.
    /// </summary>
    public void BuyGold()
    {
        TopInfoUI.Instance.OnGoldButtonClick();
    }

    /// <summary>
    /// Saves the pre-enchant state for the result popup and collects non-empty slot UIDs in slot
    /// order. The request is sent, with OnAfterEnchant as the callback, only when at least one
    /// material is placed.
    /// </summary>
    public void OnClickEnchantConfirm()
    {
        _criteria.ClearMaterialDataRef();
        HeroInfo baseHeroInfo = HeroInven.Instance.GetHeroInfo(_baseCard.Uid);
        if (baseHeroInfo != null)
        {
            // This assignment shares the hero's dictionary object with Criteria; it does not copy
            // it.
            _criteria.skillList = baseHeroInfo.skill_enchant_list;
            _criteria.BeforeEnchantStep = _criteria.BaseEnchantStep;
            _criteria.BeforeEnchantPoint = _criteria.BaseEnchantPoint;
        }

        List<int> materials = new List<int>();
        for (int i = 0; i < _materialCards.Length; ++i)
        {
            if (_materialCards[i].Uid > 0)
            {
                materials.Add(_materialCards[i].Uid);
            }
        }

        if (HeroInven.Instance != null && materials.Count > 0)
        {
            HeroInven.Instance.HeroEnchant(OnAfterEnchant, _baseCard.Uid, materials.ToArray());
        }
        materials.Clear();
        materials = null;
    }

    /// <summary>
    /// Result 0 restarts the animation coroutine and asks for a fresh inventory. Other known codes
    /// map to ClientErrorEnum values, and unlisted codes report kServerError.
    /// </summary>
    public void OnAfterEnchant(object packetObj)
    {
        if (packetObj == null)
            return;

        S2C_Hero_Enchant Recv_Packet = (S2C_Hero_Enchant)packetObj;
        
        if (Recv_Packet == null)
            return;

        switch (Recv_Packet.result)
        {
            case 0:
                // StopCoroutine with a name only stops coroutines started by name, which is how
                // PlayEnchantAni is started here.
                StopCoroutine("PlayEnchantAni");
                StartCoroutine("PlayEnchantAni");
                HeroInven.Instance.Send_C2S_Hero_Inven();
                break;

            case 1:
                ClientError(ClientErrorEnum.kNoBaseHeroUID);
                break;

            case 2:
                ClientError(ClientErrorEnum.kBaseHeroMax);
                break;

            case 3:
                ClientError(ClientErrorEnum.kNoMaterialHero);
                break;

            case 4:
                ClientError(ClientErrorEnum.kMaterialLock);
                break;

            case 5:
                ClientError(ClientErrorEnum.kMaterialPlaced);
                break;

            case 6:
                ClientError(ClientErrorEnum.kMaterialImmunity);
                break;

            case 7:
                ClientError(ClientErrorEnum.kNoMoney);
                break;

            case 8:
                ClientError(ClientErrorEnum.kMaterialImmunity);
                break;

            case 12:
                ClientError(ClientErrorEnum.kEnchantImpossibleHero);
                break;

            case 98:
                ClientError(ClientErrorEnum.kServerPass);
                break;

            default:
                ClientError(ClientErrorEnum.kServerError);
                break;
        }
    }

    /// <summary>
    /// Blocks clicks and hides the top bar and the list's scroll camera. It plays the animation,
    /// reloads the base hero, restores the hidden UI, then opens the result popup with the saved
    /// Before state and sends user info.
    /// </summary>
    IEnumerator PlayEnchantAni()
    {
        if (_aniEnchant == null)
        {
            _aniEnchant = gameObject.GetComponent<UnityEngine.Animation>();
        }

        if (_objAniEnchantPreventClick != null)
        {
            _objAniEnchantPreventClick.gameObject.SetActive(true);
        }

        if ( TopInfoUI.Instance )
        {
            TopInfoUI.Instance.Hide();
        }

        _heroListUI._scrollHeroCamera.gameObject.SetActive(false);

        if (_aniEnchant != null)
        {
            _aniEnchant.Play();

            // count++ == 25 is true on the 26th pass, after 25 waits of 0.1 s, so Setup runs about
            // 2.5 s into the animation. If the animation ends sooner, this branch does not call
            // Setup.
            int count = 0;
            while (_aniEnchant.isPlaying)
            {
                if (count++ == 25)
                {
                    Setup(_baseCard.Uid, true);
                }

                yield return new UnityEngine.WaitForSeconds(0.1f);
            }
        }
        else
        {
            Setup(_baseCard.Uid, true);
        }

        if ( TopInfoUI.Instance )
        {
            TopInfoUI.Instance.Show();
        }

        _heroListUI._scrollHeroCamera.gameObject.SetActive(true);

        if (_objAniEnchantPreventClick != null)
        {
            _objAniEnchantPreventClick.gameObject.SetActive(false);
        }

        if ( ManagementPopupUI.Instance )
        {
            ManagementPopupUI.Instance.ShowHeroEnchantResult(_baseCard.Uid, 
                ref _criteria.skillList,
                _criteria.BeforeEnchantStep,
                _criteria.BeforeEnchantPoint);
        }
        else
        {
            ClientError(ClientErrorEnum.kNoPopupUI);
        }

        UserInfo.Instance.SendUserInfo();
    }

    /// <summary>
    /// Does nothing while the enchant animation plays. Otherwise it hides all management popups and
    /// closes the manage UI, but only while this screen is the current one.
    /// </summary>
    public override void TopInfoBack()
    {
        if (_aniEnchant != null)
        {
            if (_aniEnchant.isPlaying)
            {
                return;
            }
        }

        if ( ManagementPopupUI.Instance )
        {
            ManagementPopupUI.Instance.HideAll();
        }

        if ( ManagementUI.Instance && ManagementUI.Instance.CurrentManageType == ManagementUI.ManageType.kHeroEnchantUI)
        {
            ManagementUI.Instance.CloseManageUI();
        }
    }

    /// <summary>
    /// Values 1 to 8 match the server result codes they handle, except code 8, which also maps to
    /// kMaterialImmunity. kServerPass and kServerError are set to 98 and 99.
    /// </summary>
    public enum ClientErrorEnum
    {
        kUnknown = 0,
        kNoBaseHeroUID,
        kBaseHeroMax,
        kNoMaterialHero,
        kMaterialLock,
        kMaterialPlaced,
        kMaterialImmunity,
        kNoMoney,
        kEnchantImpossibleHero,
        kNoPopupUI,
        kServerPass = 98,
        kServerError = 99,
    }

    /// <summary>
    /// Looks up the message for the error and shows it with a box whose button calls ErrorToClose.
    /// kServerPass and kNoMoney return before the box, so neither shows one.
    /// </summary>
    public void ClientError(ClientErrorEnum errorType)
    {
        string errStr = string.Empty;

        switch (errorType)
        {
            case ClientErrorEnum.kNoBaseHeroUID:
                errStr = InGameMessageTable.GetPropertyFromLanguage("HeroEnchantUI_kNoBaseHeroUID");
                break;

            case ClientErrorEnum.kBaseHeroMax:
                errStr = InGameMessageTable.GetPropertyFromLanguage("HeroEnchantUI_kBaseHeroMax");
                break;

            case ClientErrorEnum.kNoMaterialHero:
                errStr = InGameMessageTable.GetPropertyFromLanguage("HeroEnchantUI_kNoMaterialHero");
                break;

            case ClientErrorEnum.kMaterialLock:
                errStr = InGameMessageTable.GetPropertyFromLanguage("HeroEnchantUI_kMaterialLock");
                break;

            case ClientErrorEnum.kMaterialPlaced:
                errStr = InGameMessageTable.GetPropertyFromLanguage("HeroEnchantUI_kMaterialPlaced");
                break;

            case ClientErrorEnum.kMaterialImmunity:
                errStr = InGameMessageTable.GetPropertyFromLanguage("HeroEnchantUI_kMaterialImmunity");
                break;

            case ClientErrorEnum.kNoMoney:
                errStr = InGameMessageTable.GetPropertyFromLanguage("HeroEnchantUI_kNoMoney");
                return;

            case ClientErrorEnum.kEnchantImpossibleHero:
                // An inline literal, not a message-table key, so this text does not change with
                // the language setting.
                errStr = "강화 불가 영웅입니다.";
                break;

            case ClientErrorEnum.kServerPass:
                return;

            case ClientErrorEnum.kServerError:
                errStr = InGameMessageTable.GetPropertyFromLanguage("ServerError");
                break;

            default:
                // Unlisted values, such as kUnknown or kNoPopupUI, are formatted into the generic
                // client error text by their number.
                errStr = InGameMessageTable.GetPropertyFromLanguage("ClientError");
                errStr = string.Format(errStr, (int)errorType);
                break;
        }

        MessageBoxUI.Instance.PushMessageBox(
            errStr,
            gameObject,
            "ErrorToClose");
    }

    /// <summary>
    /// Leaving through TopInfoBack means an error closes this screen unless the animation is still
    /// playing.
    /// </summary>
    public void ErrorToClose()
    {
        TopInfoBack();
    }
}
