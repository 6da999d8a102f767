/*
 * Runs the hero mix screen as numbered stages: SetupStage lays out stages 0 to 5, while click and
 * tween handlers request the next stage through _state.SwitchStage or send mix packets through
 * _state. Stage 1 places both models before OnClickHeroMixDoing sends the request. Stage 2 hides
 * them and plays an animation whose handler, OnTweenFinishedHandler2, destroys them and requests
 * stage 3, which shows the result. The mix-again path runs OnClickMixAgain, stage 4,
 * OnClickMixAgainSelect and stage 5, ending in OnClickMixAgainFirst or OnClickMixAgainSecond.
 * _materialCard, _heroObjModels and _priceNum carry state between these steps.
 */
using UnityEngine;
using System.Net.NetworkInformation;


using UnityEngine.UI;

public class HeroUIMix : MonoBehaviour{
    /// <summary>
    /// Index 0 is the left side (main hero or first candidate) and index 1 the right side (material
    /// or second candidate); this sizes _heroObjModels, _eventDelegate and the slot title array.
    /// </summary>
    const int MaxHeroSlot = 2;

    public static HeroUIMix Instance;

    /// <summary>
    /// Localization assigns these texts in array order from its tag list, so the Inspector order
    /// must match the tags and the array may hold at most 15 entries, one per tag.
    /// </summary>
    public UILabel[] _staticLabels;

    public HeroUIStateMix _state;

    /// <summary>
    /// Gold cost of the pending mix: OnClickSlot sets it from the mix table, and
    /// OnClickHeroMixBegin compares it with the user's gold before allowing stage 1.
    /// </summary>
    public int _priceNum;

    public UILabel _successRate;
    public UILabel _price;
    /// <summary>
    /// Index 0 shows the active hero and index 1 the chosen material; both indexes are used without
    /// length checks, so two entries are required.
    /// </summary>
    public HeroUISlotHero[] _heroCardObjs;
    /// <summary>
    /// The list card chosen as material: stage 0 clears it and OnClickSlot sets it.
    /// OnClickHeroMixBegin, stage 1 and OnClickHeroMixDoing read its hero data, so a card must be
    /// picked before any of them runs.
    /// </summary>
    HeroUISlotHero _materialCard;
    public UIButton _buttonHeroMix;

    // 결과창 관련
    public UIButton _buttonHeroMix2;
    /// <summary>
    /// Holds the same text as _price for the result view; OnClickSlot writes both labels in one
    /// assignment.
    /// </summary>
    public UILabel _price2;

    public GameObject _heroSlotTitlePrefab;
    /// <summary>
    /// Parents for the two slot titles; UpdateHeroSlotTitle reads indexes 0 and 1 and skips a null
    /// entry.
    /// </summary>
    public GameObject[] _heroSlotTitlePositions;

    /// <summary>
    /// Left (0) and right (1) hero models, placed in stages 1 and 5, hidden in stage 2, and
    /// destroyed and set to null by OnTweenFinishedHandler2.
    /// </summary>
    GameObject[] _heroObjModels = new GameObject[MaxHeroSlot];
    /// <summary>
    /// Stays null until UpdateHeroSlotTitle first gets a positive id and level; the titles are then
    /// instantiated once and reused on later calls.
    /// </summary>
    HeroBG_Slot[] _heroSlotTitles = null;

    // 재합성 관련
    public UILabel _lblSelectFirstTitle;
    public UILabel _lblSelectFirstName;
    public UISprite[] _spriteSelectFirstStars;
    public UITable _tblSelectFirstStar;
    public UITable _tblSelectFirstTitle;

    public UILabel _lblSelectSecondTitle;
    public UILabel _lblSelectSecondName;
    public UISprite[] _spriteSelectSecondStars;
    public UITable _tblSelectSecondStar;
    public UITable _tblSelectSecondTitle;

    /// <summary>
    /// Tween components started by OnTweenFinishedHandler, kept so that handler and
    /// OnTweenFinishedHandler2 can destroy them before moving on.
    /// </summary>
    UITweener[] _eventDelegate = new UITweener[MaxHeroSlot];

    /// <summary>
    /// Same single-instance rule as the info bar: a later copy destroys itself and the first stays
    /// in Instance.
    /// </summary>
    void Awake() {
        if(Instance != null) {
            GameObject.Destroy(this.gameObject);
            return;
        }       
        Instance = this;
    }

	// Use this for initialization
	void Start ()    {
        Localization();
	}

    /// <summary>
    /// Looks up each label's text by tag through InGameMessageTable. A null label slot leaves its
    /// tag unused, so an entry can be left empty in the layout without shifting the tags of the
    /// labels after it.
    /// </summary>
    void Localization() {
        string[] StaticTextTag = {
                    // 일반합성창의 하단에 있는 다섯개의 라벨
                "Text_Sprite_HeroUI_Mix1_BackTitle1",
                "Text_HeroUI_UP_MaterialHero",                
                "Text_HeroUI_Mix1_Explain",
                "Text_HeroUI_Mix1_MixRate",
                "Text_Button_HeroUI_Mix1_Mix",

                    // 결과창의 하단에 있는 다섯개의 라벨
                "Text_Sprite_HeroUI_Mix1_BackTitle1",
                "Text_HeroUI_UP_MaterialHero",                
                "Text_HeroUI_Mix2_Explain",
                "Text_HeroUI_Mix1_MixRate",                
                "Text_HeroUI_Mix2_Price",
                "Cancel",
                "Text_Button_HeroUI_Mix1_Mix",

                // 리본 영웅 합성
                "HeroMix_SelectHero",
                "HeroMix_SelectHero",
                "HeroMix_SelectHero_Explain",
            }
        ;

        for( int i = 0; i < _staticLabels.Length; ++i ) {
            if(_staticLabels[i] != null && StaticTextTag[i] != null) {
                _staticLabels[i].text = InGameMessageTable.GetPropertyFromLanguage(StaticTextTag[i]);
            }
        }
    }

    /// <summary>
    /// Runs only when _state is assigned; numbers outside 0 to 5 fall to default and do nothing.
    /// Stages 0, 1, 3 and 5 check their singletons before acting, while stage 2 checks none.
    /// </summary>
    public void SetupStage(short stageNum) {
        if(_state != null) {
            switch(stageNum) {
                    // 처음이나 끝났을 때 동작
                case 0:
                    // Stage 0 resets the screen: card 0 shows the active hero and card 1 switches
                    // to kNoTeamCard. The mix button stays disabled at 0% and 0 until OnClickSlot
                    // picks a material. Without an active hero nothing changes.
                    if(_heroCardObjs != null && HeroInven.Instance.ActiveHero != null) {

                        HeroUIModelManager.Instance.SwitchBackEffect(false);
                        _heroCardObjs[0].Setup(HeroInven.Instance.ActiveHero);
                        _heroCardObjs[0].ChangeState(HeroUIConst.StateTypeCard.kActive);
                        _heroCardObjs[1].ChangeState(HeroUIConst.StateTypeCard.kNoTeamCard);

                        // Clearing the material means a new card pick is needed before OnClickSlot
                        // enables the mix button again.
                        _materialCard = null;

                        // 재료 카드가 고정되어서 가격과 성공률은 고정
                        // 주인 영웅의 등급에 따라서 NPC의 우측에 등급에 맞는 별이 몇개 나타나는지 결정
                        _buttonHeroMix.isEnabled = false;
                        _successRate.text = "0%";
                        _price.text = "0";
                    }
                    break;

                    // 합성 스캔 애니메이션 시작
                case 1:
                    // Stage 1 places the active hero's model on the left and _materialCard's hero
                    // on the right, then fills both slot titles; nothing runs unless the share
                    // list, top info and model manager all exist.
                    if(HeroUIShareList.Instance != null && TopInfoUI.Instance != null && HeroUIModelManager.Instance != null) {
                        HeroUIModelManager.Instance.SwitchBackEffect(true);
                        HeroUIModelManager.Instance.SwitchCharAreaEffect(HeroUIConst.ModelType.Hero, true);
                        HeroUIModelManager.Instance.SwitchCharAreaEffect(HeroUIConst.ModelType.HeroAddition, true);

                        // 리본 상단 메뉴 밑에 5개 자리 가리지 않기 위해서 숨겨줌
                        HeroUIShareList.Instance.Hide();

                        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIMix1);

                        HeroUIModelManager.Instance.Show(HeroUIConst.ModelType.HeroAddition);
                        if(_heroObjModels != null) {
                            HeroInfo mainHeroInfo = HeroInven.Instance.ActiveHero;
                            HeroInfo sourceHeroInfo = _materialCard._heroData;

                            _heroObjModels[0] = HeroUIModelManager.Instance.GetHeros(HeroUIConst.ModelType.Hero, mainHeroInfo.tableData);
                            _heroObjModels[1] = HeroUIModelManager.Instance.GetHeros(HeroUIConst.ModelType.HeroAddition, sourceHeroInfo.tableData);

                            if(_heroObjModels[0] != null) {
                                // The parent transform is moved rather than the model: the left
                                // side sits at x = -370, mirrored at x = 370 for the right, both
                                // at y = -170 with scale 200 and the same rotation values.
                                _heroObjModels[0].transform.parent.localPosition = new Vector3(-370, -170, 0);
                                _heroObjModels[0].transform.parent.localScale = new Vector3(200, 200, 200);
                                _heroObjModels[0].transform.parent.localRotation = new Quaternion(0, 180, 0, 0);

                                HeroUIModelManager.Instance.SwitchCharAreaEffect(HeroUIConst.ModelType.Hero, true);
                            }
                            else {
                                Dbg.DebugBreak();
                            }

                            if(_heroObjModels[1] != null) {
                                _heroObjModels[1].transform.parent.localPosition = new Vector3(370, -170, 0);
                                _heroObjModels[1].transform.parent.localScale = new Vector3(200, 200, 200);
                                _heroObjModels[1].transform.parent.localRotation = new Quaternion(0, 180, 0, 0);

                                HeroUIModelManager.Instance.SwitchCharAreaEffect(HeroUIConst.ModelType.Hero, true);
                            }
                            else {
                                Dbg.DebugBreak();
                            }

                            // Slot title 0 gets the main hero and title 1 the material; a
                            // non-positive id or level empties that title instead.
                            UpdateHeroSlotTitle(mainHeroInfo.hero_table_id, mainHeroInfo.level, 0);
                            UpdateHeroSlotTitle(sourceHeroInfo.hero_table_id, sourceHeroInfo.level, 1);
                        }

                        // 합성 요청전에 합성버튼을 꺼도 결과창에서 합성버튼이 재활성화됨.
                        if(_buttonHeroMix2 != null && _buttonHeroMix2.isEnabled == false) {
                            _buttonHeroMix2.isEnabled = true;
                        }
                    }
                    break;

                    // 합성 스캔 애니메이션 끝,결과치 나옴
                case 2:
                    // Stage 2 uses the singletons and both _heroObjModels entries without null
                    // checks, so it needs the models that stage 1 placed.
                    HeroUIModelManager.Instance.SwitchCharAreaEffect(HeroUIConst.ModelType.Hero, false);
                    HeroUIModelManager.Instance.SwitchCharAreaEffect(HeroUIConst.ModelType.HeroAddition, false);

                    TopInfoUI.Instance.Hide();

                    // Both sides get the red effect while the models are hidden for the animation.
                    HeroUIModelManager.Instance.TurnOnEffect(HeroUIModelManager.EffectEnum.kLeft, HeroUIModelManager.EffectEnum.kRed);
                    HeroUIModelManager.Instance.TurnOnEffect(HeroUIModelManager.EffectEnum.kRight, HeroUIModelManager.EffectEnum.kRed);

                    _heroObjModels[0].gameObject.SetActive(false);
                    _heroObjModels[1].gameObject.SetActive(false);

                    // The delegate names OnTweenFinishedHandler2, which destroys both models,
                    // turns the effects off and requests stage 3.
                    EventDelegate delegateObj = new EventDelegate(this, "OnTweenFinishedHandler2");
                    HeroUIModelManager.Instance.PlayModelAnimation(1, delegateObj);
                    break;

                    // 결과치 나옴
                case 3:
                    // Stage 3 shows the active hero's table data in the common model view, with
                    // OnClickMixOK on this object as the callback.
                    if(CommonUI.Instance != null && HeroInven.Instance != null && HeroUIModelManager.Instance != null) {
                        HeroTableData tableData = HeroInven.Instance.ActiveHero.tableData;

                        HeroUIModelManager.Instance.Hide();

                        CommonUI.Instance.DisplayCharacterModel(tableData.DataCode, tableData.Title, tableData.Name, tableData.Grade,
                        this, "OnClickMixOK", tableData.ConstellationImg, HeroInven.Instance.ActiveHero.attribute_id, tableData.UIScale);

                        // The light is turned off unless the content type is kTownBattle.
                        if(HeroUIManager.Instance._contentType != HeroUIConst.ContentType.kTownBattle) { CommonUI.Instance.TurnOffLight(); }

                        // When the mix was entered from the kShopBack selection, the model view's
                        // animation is stopped.
                        if(_state.MixSelectState == HeroUIStateMix.MixSelectType.kShopBack && CommonUI.Instance != null) {
                            CommonUI.Instance.DisplayCharacterModelStopAni();
                        }
                    }
                    break;

                    // 재합성 버튼 클릭
                case 4:
                    // Stage 4 shows the hero from the continue packet, with OnClickMixAgainSelect
                    // as the callback. Failed checks report distinct codes: 4 when there is no
                    // CommonUI, 5 when the continue hero or its table data is missing, and 6 when
                    // the code, title or name is empty or the grade is not positive.
                    if(CommonUI.Instance != null) {
                        if(_state != null && _state.PR_HeroMixContinue != null && _state.PR_HeroMixContinue.hero != null && _state.PR_HeroMixContinue.hero.tableData != null) {
                            HeroTableData tableData = _state.PR_HeroMixContinue.hero.tableData;

                            if(string.IsNullOrEmpty(tableData.DataCode) != true && string.IsNullOrEmpty(tableData.Title) != true && string.IsNullOrEmpty(tableData.Name) != true && 0 < tableData.Grade) {
                                // The previous model view is hidden before the continue hero is
                                // displayed.
                                CommonUI.Instance.Hide();

                                string scriptName = "OnClickMixAgainSelect";

                                CommonUI.Instance.DisplayCharacterModel(tableData.DataCode, tableData.Title, tableData.Name, tableData.Grade,
                                    this, scriptName, tableData.ConstellationImg, _state.PR_HeroMixContinue.hero.attribute_id, tableData.UIScale);
                            }
                            else {
                                if(_state != null) {
                                    _state.HeroMixClientError(6);
                                }
                            }
                        }
                        else {
                            if(_state != null) {
                                _state.HeroMixClientError(5);
                            }
                        }
                    }
                    else {
                        if(_state != null) {
                            _state.HeroMixClientError(4);
                        }
                    }
                    break;

                    // 재합성 스캔 애니메이션 시작
                case 5:
                    // Stage 5 fills the two selection panels: the first from packetResult's hero
                    // on the left, the second from PR_HeroMixContinue's hero on the right. Each
                    // side is skipped when its packet, hero or table data is missing, and a label
                    // keeps its old text when the new title or name is empty.
                    if(HeroUIShareList.Instance != null && TopInfoUI.Instance != null && HeroUIModelManager.Instance != null) {                        
                        HeroUIModelManager.Instance.SwitchBackEffect(true);
                        HeroUIModelManager.Instance.SwitchCharAreaEffect(HeroUIConst.ModelType.Hero, true);
                        HeroUIModelManager.Instance.SwitchCharAreaEffect(HeroUIConst.ModelType.HeroAddition, true);

                        HeroUIModelManager.Instance.Show(HeroUIConst.ModelType.HeroAddition);

                        if(_heroObjModels != null) {
                            if(_state.packetResult != null && _state.packetResult.hero != null) {
                                HeroInfo heroResultInfo = _state.packetResult.hero;

                                if(heroResultInfo.tableData != null) {
                                    if(_lblSelectFirstTitle != null && string.IsNullOrEmpty(heroResultInfo.tableData.Title) != true) {
                                        _lblSelectFirstTitle.text = heroResultInfo.tableData.Title;
                                    }

                                    if(_lblSelectFirstName != null && string.IsNullOrEmpty(heroResultInfo.tableData.Name) != true) {
                                        _lblSelectFirstName.text = heroResultInfo.tableData.Name;
                                    }

                                    if(_tblSelectFirstTitle != null) {
                                        // Set after the label text changes, so the table lays out
                                        // its children again.
                                        _tblSelectFirstTitle.repositionNow = true;
                                    }

                                    if(_spriteSelectFirstStars != null && 0 < _spriteSelectFirstStars.Length) {
                                        // Stars below the grade are shown and the rest hidden;
                                        // with grade 3 and five sprites, indexes 0 to 2 turn on
                                        // and 3 and 4 turn off.
                                        for(int starCount = 0; starCount < _spriteSelectFirstStars.Length; ++starCount) {
                                            if(_spriteSelectFirstStars[starCount] != null) {
                                                if(starCount < heroResultInfo.tableData.Grade) {
                                                    _spriteSelectFirstStars[starCount].gameObject.SetActive(true);
                                                }
                                                else {
                                                    _spriteSelectFirstStars[starCount].gameObject.SetActive(false);
                                                }
                                            }
                                        }

                                        if(_tblSelectFirstStar != null) {
                                            _tblSelectFirstStar.repositionNow = true;
                                        }
                                    }

                                    if(HeroUIModelManager.Instance != null && string.IsNullOrEmpty(heroResultInfo.tableData.DataCode) != true) {
                                        // Only the left model is replaced here; the right model
                                        // comes from the continue hero further down, not from
                                        // _materialCard as in stage 1.
                                        _heroObjModels[0] = HeroUIModelManager.Instance.GetHeros(HeroUIConst.ModelType.Hero, heroResultInfo.tableData);

                                        if(_heroObjModels[0] != null) {
                                            _heroObjModels[0].transform.parent.localPosition = new Vector3(-370, -170, 0);
                                            _heroObjModels[0].transform.parent.localScale = new Vector3(200, 200, 200);
                                            _heroObjModels[0].transform.parent.localRotation = new Quaternion(0, 180, 0, 0);

                                            HeroUIModelManager.Instance.SwitchCharAreaEffect(HeroUIConst.ModelType.Hero, true);
                                        }
                                        else {
                                            Dbg.DebugBreak();
                                        }
                                    }
                                }
                            }

                            if(_state.PR_HeroMixContinue != null && _state.PR_HeroMixContinue.hero != null) {
                                HeroInfo heroResultInfo = _state.PR_HeroMixContinue.hero;

                                if(heroResultInfo.tableData != null) {
                                    if(_lblSelectSecondTitle != null && string.IsNullOrEmpty(heroResultInfo.tableData.Title) != true) {
                                        _lblSelectSecondTitle.text = heroResultInfo.tableData.Title;
                                    }

                                    if(_lblSelectSecondName != null && string.IsNullOrEmpty(heroResultInfo.tableData.Name) != true) {
                                        _lblSelectSecondName.text = heroResultInfo.tableData.Name;
                                    }

                                    if(_tblSelectSecondTitle != null) {
                                        _tblSelectSecondTitle.repositionNow = true;
                                    }

                                    if(_spriteSelectSecondStars != null && 0 < _spriteSelectSecondStars.Length) {
                                        for(int starCount = 0; starCount < _spriteSelectSecondStars.Length; ++starCount) {
                                            if(_spriteSelectSecondStars[starCount] != null) {
                                                if(starCount < heroResultInfo.tableData.Grade) {
                                                    _spriteSelectSecondStars[starCount].gameObject.SetActive(true);
                                                }
                                                else {
                                                    _spriteSelectSecondStars[starCount].gameObject.SetActive(false);
                                                }
                                            }
                                        }

                                        if(_tblSelectSecondStar != null) {
                                            _tblSelectSecondStar.repositionNow = true;
                                        }
                                    }

                                    if(HeroUIModelManager.Instance != null && string.IsNullOrEmpty(heroResultInfo.tableData.DataCode) != true) {
                                        _heroObjModels[1] = HeroUIModelManager.Instance.GetHeros(HeroUIConst.ModelType.HeroAddition, heroResultInfo.tableData);

                                        // Only the right model is rotated through the manager,
                                        // before its parent transform is placed.
                                        HeroUIModelManager.Instance.RotationHero(HeroUIConst.ModelType.HeroAddition);

                                        if(_heroObjModels[1] != null) {
                                            _heroObjModels[1].transform.parent.localPosition = new Vector3(370, -170, 0);
                                            _heroObjModels[1].transform.parent.localScale = new Vector3(200, 200, 200);
                                            _heroObjModels[1].transform.parent.localRotation = new Quaternion(0, 180, 0, 0);

                                            HeroUIModelManager.Instance.SwitchCharAreaEffect(HeroUIConst.ModelType.HeroAddition, true);
                                        }
                                        else {
                                            Dbg.DebugBreak();
                                        }
                                    }
                                }
                            }
                        }                        
                    }
                    break;

                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Fills or empties slot title member (0 or 1). The titles are created on the first call with a
    /// positive id and level, one prefab instance under each non-null position. Without a prefab or
    /// positions the call returns with _heroSlotTitles still null, so creation is tried again next
    /// time.
    /// </summary>
    void UpdateHeroSlotTitle(int id, int level, int member) {
        if(0 < id && 0 < level) {
            // 타이틀이 없을 경우 생성
            if(_heroSlotTitles == null) {
                if(_heroSlotTitlePrefab != null && _heroSlotTitlePositions != null) {
                    GameObject heroSlotTitle = null;

                    _heroSlotTitles = new HeroBG_Slot[MaxHeroSlot];

                    for(int i = 0; i < MaxHeroSlot; ++i) {
                        if(_heroSlotTitlePositions[i] != null) {
                            heroSlotTitle = NGUITools.AddChild(_heroSlotTitlePositions[i], _heroSlotTitlePrefab);

                            if(heroSlotTitle != null) {
                                _heroSlotTitles[i] = heroSlotTitle.GetComponent<HeroBG_Slot>();
                            }
                        }
                    }
                }
                else {
                    return;
                }
            }

            // 슬롯 타이틀 내용 변경
            if(0 <= member && member < MaxHeroSlot && _heroSlotTitles[member] != null) {
                _heroSlotTitles[member].SetHeroSlot(id, level);
            }
        }
        else {
            // The emptying branch never creates titles, so before any exist it does nothing.
            if(_heroSlotTitles != null && 0 <= member && member < MaxHeroSlot && _heroSlotTitles[member] != null) {
                _heroSlotTitles[member].EmptyHeroSlot();
            }
        }
    }

    /// <summary>
    /// Moves the selection highlight from the previous material card to selectCard, shows that hero
    /// in card 1, enables the mix button and prices the mix.
    /// </summary>
    public void OnClickSlot(HeroUISlotHero selectCard) {
        if(_heroCardObjs != null && selectCard != null) {
            _heroCardObjs[1].Setup(selectCard._heroData);
            _heroCardObjs[1].ChangeState(HeroUIConst.StateTypeCard.kActive);            

            if(_materialCard != null) {
                _materialCard.ChangeState(HeroUIConst.StateTypeCard.kNormal);
            }
            
            selectCard.ChangeState(HeroUIConst.StateTypeCard.kSelect);

            _materialCard = selectCard;

            _buttonHeroMix.isEnabled = true;

            // Picks the mix row whose HeroStep equals the active hero's grade; for example, a
            // grade 3 hero uses the HeroStep 3 row.
            HeroMixTableData mixData = Table<HeroMixTableData>.TableList.Find(data => data.HeroStep == HeroInven.Instance.ActiveHero.tableData.Grade);

            _successRate.text = "100%";
            // One chained assignment stores the cost in _priceNum and writes it to both price
            // labels. N0 adds group separators and no decimals, so 12000 shows as 12,000 in an
            // English culture.
            _price2.text = _price.text = (_priceNum = mixData.MixMoneyCount).ToString("N0"); ;
        }
    }

    public void OnClickHeroMixBegin() {
        // Needs _state, an active hero and a material card whose hero uid differs from the active
        // hero's; otherwise the click is ignored.
        if(_state != null && HeroInven.Instance.ActiveHero != null && _materialCard._heroData != null && HeroInven.Instance.ActiveHero.uid != _materialCard._heroData.uid) {
            // With too little gold, a message box opens whose button calls BuyGold on this
            // GameObject. Without UserInfo the gold check is skipped and stage 1 starts.
            if(UserInfo.Instance != null && UserInfo.Instance.UserInfoData.gold < _priceNum) {
                MessageBoxUI.Instance.PushMessageBox(
                    InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_HeroUI_Mix_NeedGold"),
                    gameObject,
                    "BuyGold",
                    InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_HeroUI_Mix_Buy")
                );
            }
            else {
                _state.SwitchStage(1);
            }
        }
    }

    /// <summary>
    /// Callback named by the message box in OnClickHeroMixBegin; it hands off to ShopUI's top gold
    /// button handler when a shop exists.
    /// </summary>
    public void BuyGold() {
        if(ShopUI.Instance != null) {
            ShopUI.Instance.OnClickTopGoldButton();
        }
    }

    /// <summary>
    /// The result mix button is disabled before sending, so it cannot be pressed again until stage
    /// 1 re-enables it. The request carries the active hero's uid and then the material's uid.
    /// </summary>
    public void OnClickHeroMixDoing() {
        if(_buttonHeroMix2 != null) {
            _buttonHeroMix2.isEnabled = false;
        }

        _state.Send_C2S_Hero_Mix(HeroInven.Instance.ActiveHero.uid, _materialCard._heroData.uid);
    }

    /// <summary>
    /// Leaves the result view: hides the models and switches the manager back to the mix state.
    /// </summary>
    public void OnClickHeroCancle() {
        HeroUIModelManager.Instance.Hide();
        HeroUIManager.Instance.SwitchState(HeroUIConst.StateType.kStateMix);
    }

    /// <summary>
    /// Turns off the back effect, hides the models and the common UI, and returns the manager to
    /// the info state.
    /// </summary>
    public void OnClickOK() {
        HeroUIModelManager.Instance.SwitchBackEffect(false);
        HeroUIModelManager.Instance.SwitchCharAreaEffect(HeroUIConst.ModelType.Hero, true);
        HeroUIModelManager.Instance.Hide();
        HeroUIManager.Instance.SwitchState(HeroUIConst.StateType.kStateInfo);
        
        CommonUI.Instance.Hide();
    }

    /// <summary>
    /// Callback of the stage 3 model view: the OK packet is sent before OnClickOK tears the screen
    /// down.
    /// </summary>
    public void OnClickMixOK() {
        if(_state != null) {
            _state.Send_C2S_Hero_Mix_Ok();
        }

        OnClickOK();
    }

    /// <summary>
    /// Slides both model parents to their local origin over 0.5 seconds and chains
    /// OnTweenFinishedHandler2 to the second tween's finish. The old tween components are destroyed
    /// first and the new ones stored so the next handler can remove them. Both models must exist.
    /// </summary>
    public void OnTweenFinishedHandler() {
        if(_eventDelegate[0] != null) {
            GameObject.Destroy(_eventDelegate[0]);
        }
        if(_eventDelegate[1] != null) {
            GameObject.Destroy(_eventDelegate[1]);
        }

        _eventDelegate[0] = TweenPosition.Begin(
            _heroObjModels[0].transform.parent.gameObject,
            0.5f,
            new Vector3(0, 0, 0)
        );

        _eventDelegate[1] = TweenPosition.Begin(
            _heroObjModels[1].transform.parent.gameObject,
            0.5f,
            new Vector3(0, 0, 0)
        );

        EventDelegate.Add(_eventDelegate[1].onFinished, OnTweenFinishedHandler2);
    }

    /// <summary>
    /// Last step of the mix animation: clears the tweens, destroys both models, turns the effects
    /// off and nulls both slots, so no destroyed model is reused, then requests stage 3.
    /// </summary>
    public void OnTweenFinishedHandler2() {
        if(_eventDelegate[0] != null) {
            GameObject.Destroy(_eventDelegate[0]);
        }
        if(_eventDelegate[1] != null) {
            GameObject.Destroy(_eventDelegate[1]);
        }

        HeroUIModelManager.Instance.DestroyModel(_heroObjModels[0]);
        HeroUIModelManager.Instance.DestroyModel(_heroObjModels[1]);
        HeroUIModelManager.Instance.TurnOffEffect();

        _heroObjModels[0] = null;
        _heroObjModels[1] = null;

        _state.SwitchStage(3);
    }

    public void OnClickMixAgain() {
        // Sends the continue request for the active hero only when its uid is positive; otherwise
        // the click does nothing.
        if(_state != null && HeroInven.Instance != null && HeroInven.Instance.ActiveHero != null && 0 < HeroInven.Instance.ActiveHero.uid) {
            _state.Send_C2S_Hero_Mix_Continue(HeroInven.Instance.ActiveHero.uid);
        }
    }

    /// <summary>
    /// Callback of the stage 4 model view: hides whichever of CommonUI, AchievementUI and TopInfoUI
    /// is active, then requests stage 5.
    /// </summary>
    public void OnClickMixAgainSelect() {
        if(CommonUI.Instance != null && CommonUI.Instance.gameObject.activeSelf) {
            CommonUI.Instance.Hide();
        }

        if(AchievementUI.Instance != null && AchievementUI.Instance.gameObject.activeSelf) {
            AchievementUI.Instance.Hide();
        }

        if(TopInfoUI.Instance != null && TopInfoUI.Instance.gameObject.activeSelf) {
            TopInfoUI.Instance.Hide();
        }

        _state.SwitchStage(5);
    }

    public void OnClickMixAgainFirst() {
        // Falls back to HeroUIStateMix.Instance when _state was never assigned.
        if(_state == null && HeroUIStateMix.Instance != null) {
            _state = HeroUIStateMix.Instance;
        }

        if(_state != null) {
            if(_state.packetResult != null && _state.PR_HeroMixContinue != null) {
                if(_state.packetResult.hero != null && 0 < _state.packetResult.hero.uid && _state.PR_HeroMixContinue.hero != null && 0 < _state.PR_HeroMixContinue.hero.uid) {
                    // The left candidate's uid is sent first and the continue hero's uid second;
                    // OnClickMixAgainSecond sends the same pair in reverse order.
                    _state.Send_C2S_Hero_Mix_Confirm(_state.packetResult.hero.uid, _state.PR_HeroMixContinue.hero.uid);
                }
                else {
                    // Code 9 means a hero is missing or has a uid of 0 or less.
                    _state.HeroMixClientError(9);
                }
            }
            else {
                // Code 8 means either packet is missing.
                _state.HeroMixClientError(8);
            }
        }
    }

    /// <summary>
    /// Mirror of OnClickMixAgainFirst with the same checks and error codes, except that the
    /// continue hero's uid goes first.
    /// </summary>
    public void OnClickMixAgainSecond() {
        if(_state == null && HeroUIStateMix.Instance != null) {
            _state = HeroUIStateMix.Instance;
        }

        if(_state != null) {
            if(_state.packetResult != null && _state.PR_HeroMixContinue != null) {
                if(_state.packetResult.hero != null && 0 < _state.packetResult.hero.uid && _state.PR_HeroMixContinue.hero != null && 0 < _state.PR_HeroMixContinue.hero.uid) {
                    _state.Send_C2S_Hero_Mix_Confirm(_state.PR_HeroMixContinue.hero.uid, _state.packetResult.hero.uid);
                }
                else {
                    _state.HeroMixClientError(9);
                }
            }
            else {
                _state.HeroMixClientError(8);
            }
        }
    }
}
