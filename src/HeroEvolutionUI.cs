/*
 * Drives the hero evolution screen: the player picks a base hero, fills material slots from a hero
 * list, sees before/after stats and item costs, and asks the server to evolve. Setup reads the
 * base hero and the evolution condition table, builds the cards and labels, and stores the
 * requirements in a Criteria object that later clicks and checks read. OnClickCard, AddMaterial
 * and RemoveMaterial keep the material slots and the list's selection in step through
 * UpdateSelectCards, which also enables the evolve button. OnClickEvolution sends base and
 * material uids; OnAfterEvolution maps the server result to an animation or an error box, and the
 * animation coroutine reloads inventories, refreshes the slots and opens a result popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroEvolutionUI : ManagementBase {
    #region Declaration
    /// <summary>
    /// Set by the first AwakeUI call; later instances remove their own component instead of
    /// replacing it.
    /// </summary>
    public static HeroEvolutionUI Instance;

    /// <summary>
    /// Source of material heroes; Setup and RefreshUI point it at OnClickCard and feed it the
    /// current selection.
    /// </summary>
    public HeroListUI _heroListUI;

    /* Inspector */

    public GameObject _heroCardPrefab;

    /// <summary>
    /// Parents for the lazily created base card and the card previewing the evolved hero.
    /// </summary>
    public GameObject _basePosition;
    public GameObject _baseNextPosition;
    /// <summary>
    /// Setup builds material cards only when exactly five positions are assigned; otherwise
    /// _materialCards stays null.
    /// </summary>
    public GameObject[] _materialPositions;
    /// <summary>
    /// One label per slot showing the required hero grade; only the first MaterialHeroCount are
    /// shown.
    /// </summary>
    public UILabel[] _lblMaterialGrades;

    /// <summary>
    /// Created once from _heroCardPrefab on the first Setup and reused on later calls.
    /// </summary>
    private ManageHeroCard _baseCard;
    private ManageHeroCard _baseNextCard;
    /// <summary>
    /// Slot i holds a hero when its Uid is above zero; a Uid of 0 marks an empty slot for
    /// AddMaterial.
    /// </summary>
    private ManageHeroCard[] _materialCards;


    public UILabel _txtLevel;
    public UILabel _lblLevelBefore;
    public UILabel _lblLevelAfter;
    public UILabel _txtAttack;
    public UILabel _lblAttackBefore;
    public UILabel _lblAttackAfter;
    public UILabel _txtDefense;
    public UILabel _lblDefenseBefore;
    public UILabel _lblDefenseAfter;
    public UILabel _txtHP;
    public UILabel _lblHPBefore;
    public UILabel _lblHPAfter;
    public UILabel _txtNewSkill;
    public UISprite _imgNewSkill;
    public UIButton _btnEvolution;
    public UILabel _txtBtnEvolution;
    public UILabel _lblEvoutionPrice;
    public UISprite _imgPriceMaterial;

    public Animation _aniEvolution;
    /// <summary>
    /// Nothing in this class reads or toggles this object.
    /// </summary>
    public GameObject _objAniEvolutionPreventClick;

    public UITable table_evolutionMaterial;
    /// <summary>
    /// Rows for required items; Setup shows the first MaterialItemUse rows and indexes the
    /// condition table's item arrays with the same index.
    /// </summary>
    public EvolutionMaterial[] _evolutionMaterials;

    /// <summary>
    /// Serializable so the rows can be filled in the Unity inspector.
    /// </summary>
    [System.Serializable]
    public class EvolutionMaterial
    {
        // Inspactor
        public GameObject obj_material;
        public UISprite sprite_icon;
        public UILabel label_needcount;
        public UILabel label_havecount;
    }

    /// <summary>
    /// Requirements of the hero currently set up; every later click, check and refresh reads these
    /// values.
    /// </summary>
    private Criteria _criteria;

    /// <summary>
    /// Lets Show run Localization only on its first call.
    /// </summary>
    private bool _isFirstShow = true;
    #endregion

    #region Functions
    /// <summary>
    /// Registers this screen's type, layer and top-bar state with the ManagementBase fields before
    /// AwakeUI runs.
    /// </summary>
    private HeroEvolutionUI()
    {
        _manageType = ManagementUI.ManageType.kHeroEvolutionUI;
        _layerType = ManagementUI.LayerType.kNGUI;
        _topInfoData = TopInfoUI.TopInfoUIState.kHeroEvolutionUI;
    }

    public override void AwakeUI()
    {
        // Only one instance is kept; a duplicate destroys its own component.
        if (Instance != null)
        {
            Destroy(this);
            return;
        }
        Instance = this;


        // Created here, so Setup must not run before AwakeUI.
        _criteria = new Criteria();
    }

    /// <summary>
    /// Holds what the current evolution needs: number of material heroes, the price item type and
    /// amount, any skill gained and the base hero's grade.
    /// </summary>
    private class Criteria
    {
        public int materialCount;
        public ItemTypeEnum priceType;
        public int priceCount;
        public int newSkillID;
        public int evolutionGrade;

        public Criteria()
        {

        }

        /// <summary>
        /// Called at the start of Setup so a failed or early-returning setup leaves no requirements
        /// from the previous hero.
        /// </summary>
        public void Clear()
        {
            materialCount = 0;
            priceType = ItemTypeEnum.kNone;
            priceCount = 0;
            newSkillID = 0;
            evolutionGrade = 0;
        }

    }

    /// <summary>
    /// Fills the static captions from the message table; each label is optional and skipped when
    /// unassigned.
    /// </summary>
    void Localization()
    {
        if (_txtLevel != null)
        {
            _txtLevel.text = InGameMessageTable.GetPropertyFromLanguage("HeroEvolutionUI_txtLevel");
        }
        if (_txtAttack != null)
        {
            _txtAttack.text = InGameMessageTable.GetPropertyFromLanguage("HeroEvolutionUI_txtAttack");
        }
        if (_txtDefense != null)
        {
            _txtDefense.text = InGameMessageTable.GetPropertyFromLanguage("HeroEvolutionUI_txtDefense");
        }
        if (_txtHP != null)
        {
            _txtHP.text = InGameMessageTable.GetPropertyFromLanguage("HeroEvolutionUI_txtHP");
        }
        if (_txtNewSkill != null)
        {
            _txtNewSkill.text = InGameMessageTable.GetPropertyFromLanguage("HeroEvolutionUI_txtNewSkill");
        }
        if (_txtBtnEvolution != null)
        {
            _txtBtnEvolution.text = InGameMessageTable.GetPropertyFromLanguage("HeroEvolutionUI_txtBtnEvolution");
        }
    }

    public override void Show()
    {
        if (_isFirstShow)
        {
            Localization();
            _isFirstShow = false;
        }

        if (gameObject.activeSelf == false)
        {
            gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Also hides the hero list, since it is shown alongside this screen by Setup.
    /// </summary>
    public override void Hide()
    {
        if (gameObject.activeSelf == true)
        {
            gameObject.SetActive(false);
        }

        if (_heroListUI != null)
        {
            _heroListUI.Hide();
        }
    }

    /// <summary>
    /// Reloads the hero list after a shop visit, since purchases may change the heroes it shows.
    /// </summary>
    public override void AfterShop()
    {
        if (_heroListUI != null)
        {
            _heroListUI.RefreshHeroList();
        }
    }
    #endregion

    #region Release
    /// <summary>
    /// Prepares the screen for the hero with this uid; a uid of 0 or below returns right after
    /// clearing the criteria, leaving the old cards on screen.
    /// </summary>
    public void Setup(int uid)
    {
        _criteria.Clear();

        if (uid <= 0)
        {
            return;
        }

        HeroInfo heroInfo = HeroInven.Instance.GetHeroInfo(uid);

        // A hero with no EvolutionID has nothing to evolve into, so the screen reports it and
        // stops.
        if (heroInfo == null || heroInfo.tableData == null || heroInfo.tableData.EvolutionID <= 0)
        {
            ClientError(ClientErrorEnum.kNoBaseHeroEvolution);
            return;
        }

        // Current stats are taken from level and enchant before any card is updated, to fill the
        // "before" labels.
        HeroUIConst.HeroStatus prevStatus = HeroUIDataManager.Instance.HeroStatusGet(heroInfo.tableData, heroInfo.level, heroInfo.enchant);

        // Title Setup
        if (_baseCard == null && _heroCardPrefab != null && _basePosition != null)
        {
            GameObject newCardObject = NGUITools.AddChild(_basePosition, _heroCardPrefab);
            if (newCardObject != null)
            {
                _baseCard = newCardObject.GetComponent<ManageHeroCard>();
                // The base card's collider is turned off so clicking it does not trigger card
                // callbacks.
                _baseCard.GetCollider.enabled = false;
            }
        }

        if (_baseNextCard == null && _heroCardPrefab != null && _basePosition != null)
        {
            GameObject newCardObject = NGUITools.AddChild(_baseNextPosition, _heroCardPrefab);
            if (newCardObject != null)
            {
                _baseNextCard = newCardObject.GetComponent<ManageHeroCard>();
                _baseNextCard.GetCollider.enabled = false;
            }
        }

        // Material Cards
        if (_materialCards == null)
        {
            // Material slots are tagged kHeroEvolutionMaterial1 plus the slot index, which assumes
            // the five material card types are consecutive enum values; OnClickCard uses this tag
            // to recognise a click on a filled slot.
            if (_heroCardPrefab != null && _materialPositions != null && _materialPositions.Length == 5)
            {
                _materialCards = new ManageHeroCard[5];

                for (int i = 0; i < 5; ++i)
                {
                    if (_materialPositions[i] != null)
                    {
                        GameObject newMaterialCard = NGUITools.AddChild(_materialPositions[i], _heroCardPrefab);
                        if (newMaterialCard != null)
                        {
                            _materialCards[i] = newMaterialCard.GetComponent<ManageHeroCard>();
                            _materialCards[i]._heroCardType = ManageHeroCard.HeroCardType.kHeroEvolutionMaterial1 + i;
                            _materialCards[i].ClearUID();
                            _materialCards[i].Hide();
                        }
                    }
                }
            }
        }
        else
        {
            // On later calls the existing cards are emptied and hidden rather than rebuilt.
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

        if (_baseCard != null)
        {
            _baseCard.UpdateCard(uid);
        }

        if (_baseNextCard != null)
        {
            // The preview card shows the evolved hero's table entry, while its attribute comes
            // from the current hero by uid.
            _baseNextCard.UpdateCardFromTid(heroInfo.tableData.EvolutionID);
            _baseNextCard.UpdateAttribute(uid);
        }

        // Condition Materials Console
        HeroEvolutionConditionTableData conditionData = HeroEvolutionConditionTable.GetEvolutionTableData(heroInfo.tableData.Grade, heroInfo.tableData.HeroType);
        if (conditionData != null)
        {
            _criteria.materialCount = conditionData.MaterialHeroCount;
            _criteria.priceCount = conditionData.CostItemCount;
            _criteria.evolutionGrade = heroInfo.tableData.Grade;

            for (int i = 0; i < _materialCards.Length; ++i)
            {
                if (_materialCards[i] != null)
                {
                    _materialCards[i].ClearUID();
                    _materialCards[i].Hide();
                }
            }

            if (_lblMaterialGrades != null && _lblMaterialGrades.Length > 0)
            {
                for (int i = 0; i < _lblMaterialGrades.Length; ++i)
                {
                    if (_lblMaterialGrades[i] != null)
                    {
                        // Each visible slot label shows the same required grade; e.g.
                        // MaterialHeroCount 3 shows labels 0 to 2 and hides 3 and 4.
                        _lblMaterialGrades[i].text = conditionData.HeroGrade.ToString();

                        if (i < conditionData.MaterialHeroCount)
                        {
                            _lblMaterialGrades[i].gameObject.SetActive(true);
                        }
                        else
                        {
                            _lblMaterialGrades[i].gameObject.SetActive(false);
                        }
                    }
                }
            }

            // All item rows are hidden first so rows from a previous hero with more item
            // requirements do not stay visible.
            for (int i = 0; i < _evolutionMaterials.Length; ++i )
            {
                _evolutionMaterials[i].obj_material.SetActive(false);
            }

            for (int i = 0; i < conditionData.MaterialItemUse; ++i )
            {
                _evolutionMaterials[i].obj_material.SetActive(true);

                ItemTableData item_data = Table<ItemTableData>.GetProperty(conditionData.MaterialItem_IDs[i]);

                _evolutionMaterials[i].sprite_icon.spriteName = item_data.IconID;

                int have_count = ItemInven.Instance.GetItemCount(item_data.ID);
                // Need and have counts are separate labels, shown side by side as "have/need";
                // e.g. having 4 of 10 shows "4" and "/10".
                _evolutionMaterials[i].label_needcount.text = string.Format("/{0}", conditionData.MaterialItem_Counts[i].ToString());
                _evolutionMaterials[i].label_havecount.text = have_count.ToString();
                // The owned count is tinted one color when below the requirement and another when
                // it is met or exceeded.
                if(have_count < conditionData.MaterialItem_Counts[i])
                {
                    _evolutionMaterials[i].label_havecount.color = new Color(219.0f / 255.0f, 73.0f / 255.0f, 154.0f / 255.0f);
                }
                else
                {
                    _evolutionMaterials[i].label_havecount.color = new Color(157.0f / 255.0f, 189.0f / 255.0f, 29.0f / 255.0f);
                }
            }

            // Re-laid out after toggling rows so hidden rows leave no gaps.
            table_evolutionMaterial.Reposition();

            // Result

            HeroInfo resultHero = new HeroInfo();
            resultHero.hero_table_id = heroInfo.tableData.EvolutionID;
            resultHero.level = 1;

            if (resultHero != null)
            {
                if (_lblLevelBefore != null)
                {
                    _lblLevelBefore.text = heroInfo.level.ToString();
                }
                if (_lblLevelAfter != null)
                {
                    _lblLevelAfter.text = "1";
                }
                if (_lblAttackBefore != null)
                {
                    _lblAttackBefore.text = prevStatus.attack.ToString("N0");
                }
                if (_lblAttackAfter != null)
                {
                    _lblAttackAfter.text = resultHero.Attack.ToString("N0");
                }
                if (_lblDefenseBefore != null)
                {
                    _lblDefenseBefore.text = prevStatus.defense.ToString("N0");
                }
                if (_lblDefenseAfter != null)
                {
                    _lblDefenseAfter.text = resultHero.Defense.ToString("N0");
                }
                if (_lblHPBefore != null)
                {
                    _lblHPBefore.text = prevStatus.hp.ToString("N0");
                }
                if (_lblHPAfter != null)
                {
                    _lblHPAfter.text = resultHero.HP.ToString("N0");
                }
                if (_imgNewSkill != null)
                {
                    _imgNewSkill.gameObject.SetActive(false);
                    // A new skill is shown only when the evolved hero has more skills; the last
                    // entry of its skill list is taken as the new one and its level 0 data
                    // supplies the icon.
                    if (heroInfo.tableData.SkillCount < resultHero.tableData.SkillCount)
                    {
                        int skillID = resultHero.tableData.SkillID[resultHero.tableData.SkillCount - 1];
                        ActiveSkillLevelData skillData = ActiveSkillLevelTable.GetPropertySkillData(skillID, 0);
                        if (skillData != null)
                        {
                            _imgNewSkill.gameObject.SetActive(true);
                            _imgNewSkill.spriteName = skillData.skillInfoData.SkillIcon;
                            // Kept so the result popup after evolution can show the gained skill.
                            _criteria.newSkillID = skillID;
                        }
                    }
                }

                if (_imgPriceMaterial != null)
                {
                    ItemTableData priceData = Table<ItemTableData>.GetProperty(conditionData.CostItemID);
                    if (priceData != null)
                    {
                        _imgPriceMaterial.spriteName = priceData.IconID;
                        // The price item type decides later behaviour: OnClickEvolution and the
                        // price label act only when it is gold.
                        _criteria.priceType = priceData.ItemType;
                    }
                    else
                    {
                        _imgPriceMaterial.gameObject.SetActive(false);
                    }
                }
            }

            if (_heroListUI != null)
            {
                // The base hero is excluded from the list so it cannot be chosen as its own
                // material; the list is limited to the base hero's grade.
                _heroListUI.SetRemoveUID(new int[] { uid });
                UpdateSelectCards();
                _heroListUI.ShowEvolution(OnClickCard, heroInfo.tableData.Grade);
            }
        }
        else
        {
            ClientError(ClientErrorEnum.kEvolutionTableDataException);
        }
    }

    /// <summary>
    /// Used after a successful evolution: empties all slots and reshows the list with no excluded
    /// uid, since the base hero has changed, using the grade stored by Setup.
    /// </summary>
    void RefreshUI()
    {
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

        if( _heroListUI != null )
        {
            _heroListUI.SetRemoveUID(null);
            UpdateSelectCards();
            _heroListUI.ShowEvolution(OnClickCard, _criteria.evolutionGrade);
        }
    }
    #endregion

    #region CallBack
    /// <summary>
    /// Sends the evolution request only for gold-priced evolutions with user data loaded; a
    /// shortage opens the no-money box with a buy button instead.
    /// </summary>
    public void OnClickEvolution()
    {
        if ((bool)UserInfo.Instance && UserInfo.Instance.UserInfoData != null && _criteria.priceType == ItemTypeEnum.kGold)
        {
            if (UserInfo.Instance.UserInfoData.gold < _criteria.priceCount)
            {
                ClientError(ClientErrorEnum.kNoMoney);
                return;
            }
            // Slot 0 is the base hero and the rest follow slot order; e.g. materialCount 3 gives
            // [base, slot0, slot1, slot2].
            int[] uidArray = new int[_criteria.materialCount + 1];
            uidArray[0] = _baseCard.Uid;
            for (int i = 1; i < uidArray.Length; ++i)
            {
                uidArray[i] = _materialCards[i - 1].Uid;
            }
            HeroInven.Instance.HeroEvolution(OnAfterEvolution, uidArray);
        }
    }

    /// <summary>
    /// Target of the no-money box's button, sent by name through the message box.
    /// </summary>
    public void OnBuyGold()
    {
        if ((bool)TopInfoUI.Instance)
        {
            TopInfoUI.Instance.OnGoldButtonClick();
        }
    }

    /// <summary>
    /// Server result codes mostly match ClientErrorEnum values, except 9, which shows a localized
    /// not-enough-material message directly; unmatched codes fall to kServerError.
    /// </summary>
    void OnAfterEvolution(object recvPacket)
    {
        if (recvPacket != null)
        {
            S2C_Hero_Evolution data = (S2C_Hero_Evolution)recvPacket;
            if (data != null)
            {
                switch (data.result)
                {
                    case 0:
                        // Stopping by name first prevents two animation coroutines running
                        // together; the string form of StartCoroutine is needed for the string
                        // StopCoroutine to find it.
                        StopCoroutine("PlayEvolutionAni");
                        StartCoroutine("PlayEvolutionAni", data.uid);
                        break;
                    case 1:
                        ClientError(ClientErrorEnum.kNoMoney);
                        break;
                    case 2:
                        ClientError(ClientErrorEnum.kNoBaseHero);
                        break;
                    case 3:
                        ClientError(ClientErrorEnum.kNoMaterialHero);
                        break;
                    case 4:
                        ClientError(ClientErrorEnum.kNoBaseHeroEvolution);
                        break;
                    case 5:
                        ClientError(ClientErrorEnum.kBaseHeroLevelException);
                        break;
                    case 6:
                        ClientError(ClientErrorEnum.kBaseHeroEnchantExeption);
                        break;
                    case 7:
                        ClientError(ClientErrorEnum.kMaterialHeroGradeMismatch);
                        break;
                    case 8:
                        ClientError(ClientErrorEnum.kMaterialHeroCountException);
                        break;
                    case 9:
                        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroEvolution.NotEnoughMaterial"));
                        break;
                    case 12:
                        ClientError(ClientErrorEnum.kEvolutionImpossibleHero);
                        break;
                    case 98:
                        ClientError(ClientErrorEnum.kServerPass);
                        break;
                    default:
                        ClientError(ClientErrorEnum.kServerError);
                        break;
                }
            }
        }
    }

    IEnumerator PlayEvolutionAni(int uid)
    {
        if (_aniEvolution == null)
        {
            _aniEvolution = gameObject.GetComponent<Animation>();
        }

        if ((bool)TopInfoUI.Instance)
        {
            TopInfoUI.Instance.Hide();
        }

        // User, hero and item inventories are requested again, and the loop waits in 0.1 second
        // steps until the hero inventory reports it is updated, so RefreshUI reads the
        // post-evolution heroes.
        UserInfo.Instance.SendUserInfo();
        HeroInven.Instance.Send_C2S_Hero_Inven();
        ItemInven.Instance.Send_C2S_Item_Inven();

        while (!HeroInven.Instance.IsUpdate)
        {
            yield return new WaitForSeconds(0.1f);
        }


        if (_aniEvolution != null)
        {
            _aniEvolution.Play();

            // Slots are refreshed partway through the animation: count reaches 25 on the 26th 0.1
            // second check, about 2.5 seconds in; if the animation ends sooner the slots are not
            // refreshed.
            int count = 0;
            while (_aniEvolution.isPlaying)
            {
                if (count++ == 25)
                {
                    RefreshUI();
                }
                yield return new WaitForSeconds(0.1f);
            }
        }
        else
        {
            RefreshUI();
        }

        if ((bool)TopInfoUI.Instance)
        {
            TopInfoUI.Instance.Show();
        }

        // The result popup gets the uid returned by the server and the skill id stored by Setup,
        // which stays 0 when no skill is gained.
        if ((bool)ManagementPopupUI.Instance)
        {
            ManagementPopupUI.Instance.ShowHeroEvolution(uid, _criteria.newSkillID);
        }
        else
        {
            ClientError(ClientErrorEnum.kNoPopupUI);
        }

        yield break;
    }

    /// <summary>
    /// A click on a list card toggles it: if any of the first materialCount slots holds it, it is
    /// removed; otherwise it is added once the loop reaches the last slot.
    /// </summary>
    public void OnClickCard(int uid, ManageHeroCard.HeroCardType cardType)
    {
        if (cardType == ManageHeroCard.HeroCardType.kHeroEvolutionList)
        {
            for (int i = 0; i < _criteria.materialCount; ++i )
            {
                if( _materialCards[i].Uid == uid )
                {
                    RemoveMaterial(uid);
                    break;
                }
                else if( i == _criteria.materialCount - 1 )
                {
                    AddMaterial(uid);
                    break;
                }
            }
        }
        else if (cardType == ManageHeroCard.HeroCardType.kHeroEvolutionMaterial1
            || cardType == ManageHeroCard.HeroCardType.kHeroEvolutionMaterial2
            || cardType == ManageHeroCard.HeroCardType.kHeroEvolutionMaterial3
            || cardType == ManageHeroCard.HeroCardType.kHeroEvolutionMaterial4
            || cardType == ManageHeroCard.HeroCardType.kHeroEvolutionMaterial5)
        {
            // A click on a filled material slot removes that hero.
            RemoveMaterial(uid);
        }
    }
    #endregion

    #region Process
    /// <summary>
    /// Puts the hero into the first empty slot among the first materialCount; e.g. with two slots
    /// holding [A, 0], B goes into slot 1, and with [A, C] the loop reaches the last slot and
    /// reports kNoMoreMaterialHero.
    /// </summary>
    void AddMaterial(int uid)
    {
        if (uid > 0)
        {
            HeroInfo heroInfo = HeroInven.Instance.GetHeroInfo(uid);
            if (heroInfo != null && _materialCards != null && _materialCards.Length >= _criteria.materialCount)
            {
                for (int i = 0; i < _criteria.materialCount; ++i)
                {
                    if (_materialCards[i] != null)
                    {
                        if (_materialCards[i].Uid == 0)
                        {
                            _materialCards[i].UpdateCard(uid);
                            _materialCards[i].Show();
                            UpdateSelectCards();
                            // The list card is refreshed so it reflects its new selected state.
                            _heroListUI.RefreshHeroCard(uid);
                            break;
                        }
                        else if (i == _criteria.materialCount - 1)
                        {
                            ClientError(ClientErrorEnum.kNoMoreMaterialHero);
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Empties the slot holding this uid, then resyncs the list selection and the clicked list
    /// card.
    /// </summary>
    void RemoveMaterial(int uid)
    {
        if (uid > 0)
        {
            HeroInfo heroInfo = HeroInven.Instance.GetHeroInfo(uid);
            if (heroInfo != null && _materialCards != null && _materialCards.Length >= _criteria.materialCount)
            {
                for (int i = 0; i < _criteria.materialCount; ++i)
                {
                    if (_materialCards[i] != null && _materialCards[i].Uid == uid)
                    {
                        _materialCards[i].ClearUID();
                        _materialCards[i].Hide();
                        UpdateSelectCards();
                        _heroListUI.RefreshHeroCard(uid);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Requires exactly five material cards; collects uids of filled slots among the first
    /// materialCount, enables the evolve button only when all are filled, and passes the selection
    /// to the hero list.
    /// </summary>
    void UpdateSelectCards()
    {
        if (_heroListUI != null && _materialCards != null && _materialCards.Length == 5)
        {
            List<int> selectedCards = new List<int>();
            for (int i = 0; i < _criteria.materialCount; ++i )
            {
                if (_materialCards[i].Uid > 0)
                {
                    selectedCards.Add(_materialCards[i].Uid);
                }
            }

            if (selectedCards.Count == _criteria.materialCount)
            {
                if (_btnEvolution.isEnabled == false)
                {
                    _btnEvolution.isEnabled = true;
                }
            }
            else
            {
                if (_btnEvolution.isEnabled == true)
                {
                    _btnEvolution.isEnabled = false;
                }
            }

            if (_lblEvoutionPrice != null && _criteria.priceType == ItemTypeEnum.kGold && (bool)UserInfo.Instance && UserInfo.Instance.UserInfoData != null)
            {
                if (UserInfo.Instance.UserInfoData.gold < _criteria.priceCount)
                {
                    // Uses NGUI color markup so the price stands out when the player lacks gold;
                    // otherwise the plain number is shown.
                    _lblEvoutionPrice.text = string.Format("[FF0000]{0:N0}[-]", _criteria.priceCount);
                }
                else
                {
                    _lblEvoutionPrice.text = _criteria.priceCount.ToString("N0");
                }
            }

            _heroListUI.SelectCards = selectedCards.ToArray();
            selectedCards.Clear();
            selectedCards = null;
        }
    }

    public override void TopInfoBack()
    {
        // Going back is ignored while the evolution animation plays, so the coroutine can finish
        // and open the result popup.
        if (_aniEvolution != null && _aniEvolution.isPlaying == true)
        {
            return;
        }

        if ((bool)ManagementPopupUI.Instance)
        {
            ManagementPopupUI.Instance.HideAll();
        }

        base.TopInfoBack();
    }
    #endregion

    #region Error
    /// <summary>
    /// Values 2 to 8 and 12 match the server result codes handled in OnAfterEvolution; the rest are
    /// client-side or catch-all errors.
    /// </summary>
    public enum ClientErrorEnum
    {
        kUnknown = 0,
        kNoMoney = 1,
        kNoBaseHero = 2,
        kNoMaterialHero = 3,
        kNoBaseHeroEvolution = 4,
        kBaseHeroLevelException = 5,
        kBaseHeroEnchantExeption = 6,
        kMaterialHeroGradeMismatch = 7,
        kMaterialHeroCountException = 8,
        kNoPopupUI = 9,
        kEvolutionTableDataException = 10,
        kNoMoreMaterialHero = 11,
        kEvolutionImpossibleHero = 12,
        kServerPass = 98,
        kServerError = 99,
        kServerDataError = 101,
    }

    /// <summary>
    /// kNoMoney offers a buy-gold button and kNoMoreMaterialHero shows a plain box, both leaving
    /// the screen open; every other error shows a box that calls ErrorToClose and leaves the
    /// screen.
    /// </summary>
    public void ClientError(ClientErrorEnum errorType)
    {
        string sMain = string.Empty;
        switch (errorType)
        {
            case ClientErrorEnum.kNoMoney:
                sMain = InGameMessageTable.GetPropertyFromLanguage("HeroEvolutionUI_kNoMoney");
                string btn = InGameMessageTable.GetPropertyFromLanguage("HeroEvolutionUI_kNoMoneyBtn");
                MessageBoxUI.Instance.PushMessageBox(sMain, gameObject, "OnBuyGold", btn);
                return;
            case ClientErrorEnum.kNoBaseHero:
                sMain = InGameMessageTable.GetPropertyFromLanguage("HeroEvolutionUI_kNoBaseHero");
                break;
            case ClientErrorEnum.kNoMaterialHero:
                sMain = InGameMessageTable.GetPropertyFromLanguage("HeroEvolutionUI_kNoMaterialHero");
                break;
            case ClientErrorEnum.kNoBaseHeroEvolution:
                sMain = InGameMessageTable.GetPropertyFromLanguage("HeroEvolutionUI_kNoBaseHeroEvolution");
                break;
            case ClientErrorEnum.kBaseHeroLevelException:
                sMain = InGameMessageTable.GetPropertyFromLanguage("HeroEvolutionUI_kBaseHeroLevelException");
                break;
            case ClientErrorEnum.kBaseHeroEnchantExeption:
                sMain = InGameMessageTable.GetPropertyFromLanguage("HeroEvolutionUI_kBaseHeroEnchantExeption");
                break;
            case ClientErrorEnum.kMaterialHeroGradeMismatch:
                sMain = InGameMessageTable.GetPropertyFromLanguage("HeroEvolutionUI_kMaterialHeroGradeMismatch");
                break;
            case ClientErrorEnum.kMaterialHeroCountException:
                sMain = InGameMessageTable.GetPropertyFromLanguage("HeroEvolutionUI_kMaterialHeroCountExceptions");
                break;
            case ClientErrorEnum.kNoMoreMaterialHero:
                sMain = InGameMessageTable.GetPropertyFromLanguage("HeroEvolutionUI_kNoMoreMaterialHero");
                MessageBoxUI.Instance.PushMessageBox(sMain);
                return;
            case ClientErrorEnum.kEvolutionImpossibleHero:
                // The impossible-evolution case reuses the no-evolution message text.
                sMain = InGameMessageTable.GetPropertyFromLanguage("HeroEvolutionUI_kNoBaseHeroEvolution");
                break;
            case ClientErrorEnum.kServerError:
                sMain = InGameMessageTable.GetPropertyFromLanguage("ServerError");
                break;
            default:
                sMain = InGameMessageTable.GetPropertyFromLanguage("ClientError");
                // Unlisted errors insert their numeric value into the generic message; e.g.
                // kNoPopupUI formats with 9.
                sMain = string.Format(sMain, (int)errorType);
                break;
        }
        MessageBoxUI.Instance.PushMessageBox(sMain, gameObject, "ErrorToClose");
    }

    /// <summary>
    /// Callback of the error box, sent by name; it backs out through TopInfoBack.
    /// </summary>
    public void ErrorToClose()
    {
        TopInfoBack();
    }
    #endregion
}
