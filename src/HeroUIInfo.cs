/*
 * Drives the hero detail panel. Show activates the object, and Setup copies HeroInven's active
 * hero into _aHero. It then fills the name, stats, equipment slots, skill icons, team or placement
 * buttons, experience gauge and action marks. OnClickInfo and the other click handlers check the
 * hero's party, placement, guild dispatch, level, enchant and lock state. They then either switch
 * HeroUIManager to another view or push a refusal message. Locking is a round trip:
 * Send_C2S_Hero_Lock sends the flipped state, and Recv_S2C_Hero_Lock, registered in Start, applies
 * the server's answer. _backToInvenNum records which path led into the panel for the later return
 * to the hero list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class HeroUIInfo : MonoBehaviour
{
    /// <summary>
    /// Back sprite for the attribute slot when no attribute item is shown. Setup fills it on each
    /// call: while the field is empty it gets a fixed sprite name. Once set, it is replaced by the
    /// StringNote of the global table row named AttributeDefaultBackImg whenever that row exists.
    /// </summary>
    private string _strDefaultBackAttribute = string.Empty;
    /// <summary>
    /// Indices into _markPossibles for the enchant, evolution and mix marks. MARK_MAX is also the
    /// index of the transcendence mark. CheckMarkPossible only evaluates marks when the array holds
    /// exactly MARK_MAX + 1, that is four, sprites.
    /// </summary>
    private const int MARK_ENCHANT = 0;
    private const int MARK_EVOLUTION = 1;
    private const int MARK_MIX = 2;
    private const int MARK_MAX = 3;
    /// <summary>
    /// Labels set by Localization. Entry i receives the translation of key i in that method's key
    /// list, so the inspector order of this array must follow that list; a null entry is simply
    /// skipped.
    /// </summary>
    public UILabel[] _staticLabels;

    /// <summary>
    /// UI 셋팅 분류 용
    /// </summary>
    public HeroUIStateInfo _state;

    /// <summary>
    /// 영웅 이름
    /// </summary>
    public UILabel _heroName;

    /// <summary>
    /// 영웅 칭호
    /// </summary>
    public UILabel _heroTitle;
    public UITable _heroTitleRoot;

    /// <summary>
    /// 영웅 타입
    /// </summary>
    public UILabel _heroType;

    /// <summary>
    /// 영웅 레벨
    /// </summary>
    public UILabel _heroLevel;

    /// <summary>
    /// 영웅 경험치
    /// </summary>
    public UILabel _heroLevelPercent;

    /// <summary>
    /// 영웅 초월 레벨
    /// </summary>
    public UILabel _heroTransLevel;

    /// <summary>
    /// 영웅의 강화 단계
    /// </summary>
    public UILabel _heroUP;

    /// <summary>
    /// 영웅 공격력
    /// </summary>
    public UILabel _heroAttack;

    /// <summary>
    /// 영웅 방어력
    /// </summary>
    public UILabel _heroDefence;

    /// <summary>
    /// 영웅 체력
    /// </summary>
    public UILabel _heroHP;

    /// <summary>
    /// 영웅 등급
    /// </summary>
    public UILabel _lblGrade;

    /// <summary>
    /// 팀 버튼 오브젝트
    /// [0] 등록 버튼
    /// [1] 취소 버튼
    /// [2] 변경 버튼
    /// </summary>
    public UISprite[] _teamButtons;

    /// <summary>
    /// 팀 버튼 텍스트 오브젝트
    /// [0] 등록 텍스트
    /// [1] 취소 텍스트
    /// [2] 변경 텍스트
    /// </summary>
    public UILabel[] _teamButtonTexts;

    /// <summary>
    /// 보유 스킬 표기
    /// </summary>
    public UISprite[] _skillSlots;
    /// <summary>
    /// Skill data behind each skill slot, index-aligned with _skillSlots. ShowSkills clears and
    /// refills it on every Setup. OnClickSkill reads it for tooltips and treats a null entry as a
    /// slot with nothing to show.
    /// </summary>
    public ActiveSkillLevelData[] _skillDatas;

    /// <summary>
    /// 투명 박스. 스킬 설명창 위치
    /// </summary>
    public GameObject[] _skillPositions;
    /// <summary>
    /// Camera used to turn skill tooltip anchors into screen points. It is looked up by name on the
    /// first skill click and reused on later clicks.
    /// </summary>
    private Camera _mainCamera;

    /// <summary>
    /// 0 : 무기
    /// 1 : 방어구
    /// 2 : 장신구
    /// </summary>
    public UIButton[] _equipItems;
    /// <summary>
    /// Per-slot equipment widgets. ShowEquipItems and SetGradeStar index them 0 accessory, 1
    /// weapon, 2 armor. Each grade sprite array holds one star per possible grade, shown from the
    /// first entry onward.
    /// </summary>
    public UILabel[] _labelEquipStep;
    public UILabel[] _labelItemGrades;
    public UITable[] _tableEquipGrades;
    public UISprite[] _spriteEquipAccessoryGrade;
    public UISprite[] _spriteEquipAromorGrade;
    public UISprite[] _spriteEquipWeaponGrade;
    public UIButton[] _buttonEquips;
    public UISprite[] _spriteEnchantGrades;

    /// <summary>
    /// 영웅 파티원 넘버
    /// </summary>
    public UISprite _expImage;
    public UISprite _teamMemberImage;

    /// <summary>
    /// 속성 아이템 아이콘
    /// </summary>
    public UISprite _imageAttribute;

    /// <summary>
    /// 속성 아이템 배경 버튼
    /// </summary>
    public UIButton _btnBackAttribute;

    /// <summary>
    /// Hero currently displayed, replaced from HeroInven.Instance.ActiveHero on every Setup.
    /// Several handlers read ActiveHero directly instead, so both are expected to refer to the same
    /// hero while the panel is open.
    /// </summary>
    private HeroInfo _aHero;
    public GameObject _rootTeamButtons;
    public GameObject _rootPlaceButtons;
    /// <summary>
    /// Place and cancel-place buttons indexed by PlaceButtonEnum; Setup keeps exactly one of the
    /// pair visible when the placement group is shown.
    /// </summary>
    public UIButton[] _placeButtons;
    public UISprite[] _markPossibles;
    public UISprite _spriteEvolMaterial;
    public UISprite _spriteEventEnchantUp;
    public UISprite _spriteEquipSetItem;
    /// <summary>
    /// Return marker for the hero list. Setup raises it to 1 when it is zero or below, and the
    /// equipment button sets it to 2. CloseUI resets it to 0, and so does the sell confirmation
    /// when it finds 2. OnClickSellConfirm reads it to choose whether the list recovers its earlier
    /// view.
    /// </summary>
    private int _backToInvenNum;
    
    // 영웅 믹스 버튼
    public UISprite _btnMix;
    // 영웅 초월 버튼
    public UISprite _btnTransLevel;

    // 영웅 잠금 토글 
    public UISprite _tglHeroLock;
    // 영웅 판매 버튼
    public UIButton _btnHeroSell;

    /// <summary>
    /// Guild dispatch badge plus the two sprite names, set in the inspector, that ShowTeamMember
    /// swaps in for support and make dispatch.
    /// </summary>
    public UISprite _imgGuildDispatchIcon;
    public string _strGuildMakeIcon;
    public string _strGuildSupportIcon;

    /// <summary>
    /// Last decoded lock reply, read by the switch in Recv_S2C_Hero_Lock for its result code and
    /// lock flag.
    /// </summary>
    private S2C_Hero_Lock _prHeroLock;


    void Awake()
    {
    }

    void Start()
    {
        // Registers the lock reply handler for PacketType.Hero_Lock, so answers to
        // Send_C2S_Hero_Lock are routed back to this panel.
        PacketManager.Instance.AddPacket(PacketType.Hero_Lock, new EventHandler(Recv_S2C_Hero_Lock));

        Localization();
    }

    public void Localization()
    {
        //_staticLabels
        //  0번 ~ 11 : UI 상단 버튼 제목
        //  12 ~ 가변 : 역할군 표시, 장비 업그레이드 등급명
        //  추가사항 1 : 속성 전환 버튼의 텍스트
        //  추가사항 2 : 세력 배치의 배치, 배치해제의 텍스트
        //  추가사항 3 : 세력 배치시 세력UI의 이름 출력
        //  추가사항 5 - 잠금 표시(일본쪽 잠금 표시)
        //  추가사항 6 - 길드파견 표시
        string[] strStaticKeys = new string[] { 
            // 0번 ~ 11번 : UI 상단 버튼 제목
                "Type", "Level", "Enchant", "Text_HeroUI_Info_Skill"   // 스킬 안내
                , "Attack", "Defense", "HP", "Equip", "Enchant", "Mix" // 영웅 바텀 버튼
                , "Text_Button_HeroUI_Info_Level"
                , "Sell"
                , "Text_Button_HeroUI_Info_TeamAdd"
                , "Text_Button_HeroUI_Info_TeamRemove"
                , "Text_Button_HeroUI_Info_TeamChange"

            // 12번 ~ 가변
                , "_txt_HeroInfo_EnchantSkill"
                , "_txt_HeroInfo_Evolution"
                , "_txtHeroInfoPartyMember"

            // 추가사항 1 : 속성 전환 버튼의 텍스트
                , "ItemType_Attribute"
            
            // 추가사항 2 : 세력 배치의 배치, 배치해제의 텍스트
                , "HeroUIInfo_Place"
                , "HeroUIInfo_PlaceLeave"

            // 추가사항 3 : 세력 배치시 세력UI의 이름 출력
                , "MaterialType"

            // 추가사항 5 - 잠금 표시(일본쪽 잠금 표시)
                , "Txt_HeroInfo_HeroLock"

            // 추가사항 6 - 길드 파견 표시
                , "Txt_HeroInfo_GuildDispatchMember"
        };
        string strMessage = string.Empty;   // 메세지를 보여주는 변수
        string strError = string.Empty;     // 번역오류 변수

        // Loops over the labels rather than the keys, so label i takes key i. A null label or key
        // is skipped. A key with no translation leaves the label's existing text untouched, and
        // its name is appended to strError.
        for (int i = 0; i < _staticLabels.Length; i++)
        {
            if (_staticLabels[i] != null && strStaticKeys[i] != null)
            {
                strMessage = InGameMessageTable.GetPropertyFromLanguage(strStaticKeys[i]);
                if (string.IsNullOrEmpty(strMessage) == false)
                {
                    _staticLabels[i].text = strMessage;
                }
                else
                {
                    strError += string.Format("{0}\n", strStaticKeys[i]);
                }
            }
            else
            {
            }
        }
    }

	/// <summary>
	/// 영웅의 상태가 Team일때 update를 활성화
	/// 내용은 Escape => Team 전환
	/// </summary>
	void Update()
	{
        // Each Escape release closes only the topmost layer. An open message box closes first,
        // then the item info popup, and the whole panel closes only when neither is open. An open
        // help screen swallows the key, so it stays on top and nothing else closes.
        if (Input.GetKeyUp(KeyCode.Escape) == true)
        {
            if (MessageBoxUI.Instance != null && MessageBoxUI.Instance.gameObject.activeSelf == true)
            {
                MessageBoxUI.Instance.Hide();
            }
            else if (HelpUI.Instance != null && HelpUI.Instance.gameObject.activeSelf == true)
            {
                // HelpUI를 최상위에 띄운다.
                return;
            }
            else if (CommonUI.Instance != null && CommonUI.Instance._s4ItemInfoPopup != null &&
                CommonUI.Instance._s4ItemInfoPopup.gameObject.activeSelf == true)
            {
                CommonUI.Instance._s4ItemInfoPopup.Hide();
            }
            else
            {
                CloseUI();
            }
        }
	}

    /// <summary>
    /// 출력
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
        // Setup runs after activation because it starts the WaitReposition coroutine, and Unity
        // cannot start coroutines on an inactive object.
        Setup();
    }

    /// <summary>
    /// 감추기
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Leaves the detail view for the team screen. It hides the shared CommonUI overlay if it is
    /// showing, then tells HeroTeamUI to restore its display. It also clears the return marker and
    /// switches the manager to the team state. If either singleton is missing, only the overlay is
    /// hidden.
    /// </summary>
    public void CloseUI()
    {
        if (CommonUI.Instance != null && CommonUI.Instance.gameObject.activeSelf == true)
        {
            CommonUI.Instance.Hide();
        }

        if (HeroTeamUI.Instance != null && HeroUIManager.Instance != null)
        {
            HeroTeamUI.Instance.IsRecoveryShow = true;
            _backToInvenNum = 0;
            HeroUIManager.Instance.SwitchState(HeroUIConst.StateType.kTeam);
        }
    }

    public void Setup()
    {
        // Nothing is refreshed unless a state object is assigned and HeroInven has an active hero;
        // all fields below are filled from that one hero.
        if (_state != null && HeroInven.Instance.ActiveHero != null)
        {
            _aHero = HeroInven.Instance.ActiveHero;


            // A plain entry sets the marker to 1. A value of 2, left by the equipment button,
            // survives this step, so a later sell confirmation can tell the two entry paths apart.
            if (_backToInvenNum <= 0)
            {
                _backToInvenNum = 1;
            }

            if (_aHero != null)
            {
                _heroName.text = _aHero.tableData.Name;
                _heroLevel.text = _aHero.level.ToString();
                // Enchant is shown with a leading plus sign, e.g. enchant 3 becomes "+3".
                _heroUP.text = "+" + _aHero.enchant.ToString();
                _heroTitle.text = _aHero.tableData.Title;

                // 영웅의 상태 값
                HeroUIConst.HeroStatus aStatus = HeroUIDataManager.Instance.HeroStatus(_aHero);
                // Stats use the "N0" format, so 12345 shows as 12,345 under an English culture.
                // When no status is returned, the labels keep their previous values.
                if (aStatus != null)
                {
                    _heroAttack.text = aStatus.attack.ToString("N0");
                    _heroDefence.text = aStatus.defense.ToString("N0");
                    _heroHP.text = aStatus.hp.ToString("N0");
                }
                else
                {
                }

                // 영웅 타입
                _heroType.text = _aHero.tableData.HeroTypeToString;


                if (_spriteEvolMaterial != null)
                {
                    // The evolution-material badge shows only for MaterialType heroes. activeSelf
                    // is compared first so that SetActive runs only when visibility actually
                    // changes.
                    if (_aHero.tableData.HeroType == (int)HeroSlot.HeroType.MaterialType)
                    {
                        if (_spriteEvolMaterial.gameObject.activeSelf == false)
                        {
                            _spriteEvolMaterial.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        if (_spriteEvolMaterial.gameObject.activeSelf == true)
                        {
                            _spriteEvolMaterial.gameObject.SetActive(false);
                        }
                    }
                }
                if (_lblGrade != null)
                {
                    // A grade of zero or below is displayed as "0".
                    if (0 < _aHero.tableData.Grade)
                    {
                        _lblGrade.text = _aHero.tableData.Grade.ToString();
                    }
                    else
                    {
                        _lblGrade.text = "0";
                    }
                }

                // 속성 아이템이 있으면 속성 아이템 아이콘을 표기한다.
                //  없으면 출력하지 않는다.
                if (_imageAttribute != null && _btnBackAttribute != null)
                {
                    if (string.IsNullOrEmpty(_strDefaultBackAttribute) == false && Table<GlobalTableData>.TableList != null)
                    {
                        GlobalTableData aGlobalData = Table<GlobalTableData>.TableList.Find((GlobalTableData data) =>
                            {
                                return data.Name == "AttributeDefaultBackImg";
                            });
                        if (aGlobalData != null)
                        {
                            _strDefaultBackAttribute = aGlobalData.StringNote;
                        }
                    }
                    else
                    {
                        _strDefaultBackAttribute = "attribute_grade01";
                    }
                    // With a positive attribute id, the item is fetched from ItemInven and its
                    // back and icon sprites are used. An id of 0, or one the inventory cannot
                    // resolve, hides the icon and puts back the default back sprite.
                    if (0 < _aHero.attribute_id)
                    {
                        ItemInfo aInfo = ItemInven.Instance.GetItemInfo(_aHero.attribute_id);
                        if (aInfo != null)
                        {
                            _imageAttribute.gameObject.SetActive(true);

                            _btnBackAttribute.normalSprite = aInfo.tableData.IconBackID;
                            _imageAttribute.spriteName = aInfo.tableData.IconID;
                        }
                        else
                        {
                            _imageAttribute.gameObject.SetActive(false);
                            _btnBackAttribute.normalSprite = _strDefaultBackAttribute;
                        }
                    }
                    else
                    {
                        _imageAttribute.gameObject.SetActive(false);
                        _btnBackAttribute.normalSprite = _strDefaultBackAttribute;
                    }
                }

                // 팀 버튼관련
                if (HeroListUI_OLD.Instance.IsViewListAll == true)
                {
                    _rootTeamButtons.SetActive(false);
                    _rootPlaceButtons.SetActive(false);
                }
                else if (HeroTeamUI.Instance.PlacementStatus == HeroInven.PlacementEnum.kCastle)
                {
                    _rootTeamButtons.SetActive(true);
                    _rootPlaceButtons.SetActive(false);

                    ShowTeamButton();
                }
                else
                {
                    _rootTeamButtons.SetActive(false);
                    _rootPlaceButtons.SetActive(true);
                    // Cancel-place is offered only when the hero sits in a building whose
                    // placement type equals the one being edited now. An unplaced hero, or one
                    // placed under another type, gets the place button.
                    if (0 < _aHero.town_object_seq &&
                        HeroInven.Instance.GetTypeFromBuildingUid(_aHero.town_object_seq) == HeroTeamUI.Instance.PlacementStatus)
                    {
                        _placeButtons[(int)PlaceButtonEnum.kEnum_Place].gameObject.SetActive(false);
                        _placeButtons[(int)PlaceButtonEnum.kEnum_CancelPlace].gameObject.SetActive(true);
                    }
                    else
                    {
                        _placeButtons[(int)PlaceButtonEnum.kEnum_Place].gameObject.SetActive(true);
                        _placeButtons[(int)PlaceButtonEnum.kEnum_CancelPlace].gameObject.SetActive(false);
                    }
                }

                // Hero Lock 
                //  서버 인벤토리 정보에 따라서 표시한다.
                if (_tglHeroLock != null && _btnHeroSell != null)
                {
                    // The lock badge mirrors isLock, and the sell button is enabled only while the
                    // hero is unlocked. Each is touched only when its current state differs.
                    bool bHeroLock = _aHero.isLock;
                    if (bHeroLock != _tglHeroLock.gameObject.activeSelf)
                    {
                        _tglHeroLock.gameObject.SetActive(bHeroLock);
                    }
                    if (bHeroLock == _btnHeroSell.isEnabled)
                    {
                        _btnHeroSell.isEnabled = !bHeroLock;
                    }
                }

                // The order matters: ExpGuage writes _heroLevelPercent, which ShowTransLevelInfo
                // then copies into the transcendence label. GetSelectTeam is 1-based, so it is
                // shifted to the 0-based team index, as ShowTeamButton does.
                ShowEquipItems(_aHero);
                ShowSkills(_aHero);
                ShowTeamMember(_aHero.IsPartyMember(HeroTeamUI.Instance.GetSelectTeam() - 1));
                ExpGuage();
                CheckMarkPossible();
                CheckEventEnchantUp();
                ShowTransLevelInfo();

                // Stopping by name before starting leaves only one pending reposition after
                // repeated Setup calls. The string overloads are used together because
                // StopCoroutine(string) only stops coroutines started by name.
                StopCoroutine("WaitReposition");
                StartCoroutine("WaitReposition");
            }
        }
    }
    /// <summary>
    /// Waits until the end of the frame so the title table is laid out after this frame's label
    /// text changes, then repositions it.
    /// </summary>
    IEnumerator WaitReposition()
    {
        yield return new WaitForEndOfFrame();

        _heroTitleRoot.Reposition();
    }

    /// <summary>
    /// 팀 버튼에 출력
    /// -버튼을 켜고 끄는 순서-
    /// 등록이 가능한 경우 [0] 등록을 켜고, [1] 취소, [2] 변경 끄기
    /// 취소가 가능한 경우  [0] 등록을 끄고, [1] 취소, [2] 변경 켜기
    /// 변경이 가능한 경우  [0] 등록, [1] 취소, [2] 변경 켜기
    /// </summary>
    private void ShowTeamButton()
    {
        // Runs only while the panel is active, both button arrays exist with equal length, and a
        // hero is selected. Party data holds one array of member uids per team, and slot 0 of a
        // team is treated as its leader below.
        if (gameObject.activeSelf == true &&
            _teamButtons != null &&
            _teamButtonTexts != null &&
            HeroInven.Instance.ActiveHero != null &&
            _teamButtons.Length == _teamButtonTexts.Length)
        {
            int[] tHeroParty = HeroInven.Instance.ActiveHero.partyData;
            int[][] tHeroInvenParty = HeroInven.Instance.HeroInvenData.party;

            int iUiTeam = HeroTeamUI.Instance.GetSelectTeam();

            // True when the active hero's uid appears anywhere in the selected team. The UI team
            // number is 1-based, e.g. team 2 reads party[1].
            bool bSelectedParty = Array.Exists(tHeroInvenParty[iUiTeam - 1],
                                        delegate(int memberUID) 
                                        {
                                            return memberUID == HeroInven.Instance.ActiveHero.uid;
                                        }
                                   );

            // Every button and its text are hidden first, then the switch turns on those that
            // apply. An index not covered by TEAMBUTTON stays hidden.
            for (int i = 0; i < _teamButtons.Length; i++)
            {
                if (_teamButtons[i].gameObject.activeSelf == true)
                {
                    _teamButtons[i].gameObject.SetActive(false);
                }
                if (_teamButtonTexts[i].gameObject.activeSelf == true)
                {
                    _teamButtonTexts[i].gameObject.SetActive(false);
                }
                switch (i)
                {
                    case (int)TEAMBUTTON.ADD:
                        if (bSelectedParty == false)
                        {
                            TurnOn(_teamButtons[i], _teamButtonTexts[i]);
                        }
                        else
                        {
                            TurnOff(_teamButtons[i], _teamButtonTexts[i]);
                        }
                        break;
                    // Remove is offered to any member who is not the leader. A leader of team 1
                    // can never be removed. A leader of another team can be removed only when the
                    // leader is that team's only non-empty slot. Example: team 2 = [7, empty,
                    // empty] with hero 7 active shows remove.
                    case (int)TEAMBUTTON.REMOVE:
                        if (bSelectedParty == true)
                        {
                            if (tHeroInvenParty[iUiTeam - 1][0] != HeroInven.Instance.ActiveHero.uid)
                            {
                                TurnOn(_teamButtons[i], _teamButtonTexts[i]);
                            }
                            else
                            {
                                if (iUiTeam == 1)
                                {
                                    TurnOff(_teamButtons[i], _teamButtonTexts[i]);
                                }
                                else
                                {
                                    if (tHeroInvenParty[iUiTeam - 1].Count(x => x != (int)HeroInven.PARTYENUM.kEMPTY) == 1)
                                    {
                                        TurnOn(_teamButtons[i], _teamButtonTexts[i]);
                                    }
                                    else
                                    {
                                        TurnOff(_teamButtons[i], _teamButtonTexts[i]);
                                    }
                                }
                            }
                        }
                        else
                        {
                            TurnOff(_teamButtons[i], _teamButtonTexts[i]);
                        }
                        break;
                    // Change leader is offered to a non-leader member, or to the leader when the
                    // team has more than one non-empty slot. In the example [7, empty, empty],
                    // hero 7 gets no change button.
                    case (int)TEAMBUTTON.CHANGELEADER:
                        if (bSelectedParty == true && ((tHeroInvenParty[iUiTeam - 1][0] != HeroInven.Instance.ActiveHero.uid) ||
                            (tHeroInvenParty[iUiTeam - 1].Count(x => x != (int)HeroInven.PARTYENUM.kEMPTY) > 1)))
                        {
                            TurnOn(_teamButtons[i], _teamButtonTexts[i]);
                        }
                        else
                        {
                            TurnOff(_teamButtons[i], _teamButtonTexts[i]);
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        else
        {
        }
    }

    /// <summary>
    /// Fills the three slots in the fixed order accessory, weapon, armor. An id of 0, or one
    /// missing from ItemInven.InfoLilsts, shows the empty-slot sprite, a blank grade label and the
    /// default enchant frame. The parameter hides the field of the same name; Setup passes that
    /// field.
    /// </summary>
    private void ShowEquipItems(HeroInfo _aHero)
    {
        if (_aHero != null && _equipItems != null &&
            ItemInven.Instance != null)
        {
            int aItemID = 0;

            aItemID = _aHero.accessory_id;


            // All stars and step labels are hidden first, so empty slots stay bare while equipped
            // slots re-enable theirs through SetGradeStar.
            UnSetGradeStar();

            ItemInfo pItemInfo;
            if (0 < aItemID && ItemInven.Instance.InfoLilsts.TryGetValue(aItemID, out pItemInfo))
            {
                _equipItems[0].normalSprite = pItemInfo.tableData.IconID;
                SetGradeStar(ItemTypeEnum.kAccessory, pItemInfo.tableData.Grade, pItemInfo.enchant);
                _buttonEquips[0].enabled = true;
                _labelItemGrades[0].text = pItemInfo.tableData.GetItemGradeToString();
                
                // When GetEnchantGradeSpriteName returns null, the default enchant sprite is used
                // instead.
                if (_spriteEnchantGrades[0] != null)
                {
                    string strSpriteName = pItemInfo.GetEnchantGradeSpriteName();
                    if (strSpriteName != null)
                    {
                        _spriteEnchantGrades[0].spriteName = strSpriteName;
                    }
                    else
                    {
                        _spriteEnchantGrades[0].spriteName = ItemInfo.DefaultEnchantGradeSpriteName();
                    }
                }
            }
            else
            {
                _equipItems[0].normalSprite = "window_slot_acce";
                _labelItemGrades[0].text = string.Empty;
                if (_spriteEnchantGrades[0] != null)
                {
                    _spriteEnchantGrades[0].spriteName = ItemInfo.DefaultEnchantGradeSpriteName();
                }
            }
            // The weapon uses slot index 1 in every per-slot array, matching the index
            // SetGradeStar picks for kWeapon.
            aItemID = _aHero.weapon_id;
            if (0 < aItemID && ItemInven.Instance.InfoLilsts.TryGetValue(aItemID, out pItemInfo))
            {
                _equipItems[1].normalSprite = pItemInfo.tableData.IconID;
                SetGradeStar(ItemTypeEnum.kWeapon, pItemInfo.tableData.Grade, pItemInfo.enchant);
                _buttonEquips[1].enabled = true;
                _labelItemGrades[1].text = pItemInfo.tableData.GetItemGradeToString();

                if (_spriteEnchantGrades[1] != null)
                {
                    string strSpriteName = pItemInfo.GetEnchantGradeSpriteName();
                    if (strSpriteName != null)
                    {
                        _spriteEnchantGrades[1].spriteName = strSpriteName;
                    }
                    else
                    {
                        _spriteEnchantGrades[1].spriteName = ItemInfo.DefaultEnchantGradeSpriteName();
                    }
                }
            }
            else
            {
                _equipItems[1].normalSprite = "window_slot_weapon";
                _labelItemGrades[1].text = string.Empty;
                if (_spriteEnchantGrades[1] != null)
                {
                    _spriteEnchantGrades[1].spriteName = ItemInfo.DefaultEnchantGradeSpriteName();
                }
            }
            // The armor uses slot index 2, matching SetGradeStar's kArmor branch.
            aItemID = _aHero.armor_id;
            if (0 < aItemID && ItemInven.Instance.InfoLilsts.TryGetValue(aItemID, out pItemInfo))
            {
                _equipItems[2].normalSprite = pItemInfo.tableData.IconID;
                SetGradeStar(ItemTypeEnum.kArmor, pItemInfo.tableData.Grade, pItemInfo.enchant);
                _buttonEquips[2].enabled = true;
                _labelItemGrades[2].text = pItemInfo.tableData.GetItemGradeToString();

                if (_spriteEnchantGrades[2] != null)
                {
                    string strSpriteName = pItemInfo.GetEnchantGradeSpriteName();
                    if (strSpriteName != null)
                    {
                        _spriteEnchantGrades[2].spriteName = strSpriteName;
                    }
                    else
                    {
                        _spriteEnchantGrades[2].spriteName = ItemInfo.DefaultEnchantGradeSpriteName();
                    }
                }
            }
            else
            {
                _equipItems[2].normalSprite = "window_slot_armor";
                _labelItemGrades[2].text = string.Empty;
                if (_spriteEnchantGrades[2] != null)
                {
                    _spriteEnchantGrades[2].spriteName = ItemInfo.DefaultEnchantGradeSpriteName();
                }
            }


            // 세트적용 아이템은 표시합니다.
            if (_spriteEquipSetItem != null)
            {
                // The set badge needs all three equipment ids and the hero's SetItemID to be
                // positive; any empty slot hides it.
                if (0 < _aHero.weapon_id &&
                    0 < _aHero.armor_id &&
                    0 < _aHero.accessory_id &&
                    0 < _aHero.SetItemID)
                {
                    if (_spriteEquipSetItem.gameObject.activeSelf == false)
                    {
                        _spriteEquipSetItem.gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (_spriteEquipSetItem.gameObject.activeSelf == true)
                    {
                        _spriteEquipSetItem.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 장비별 등급에 따른 별의 수 보이기
    /// </summary>
    /// <param name="itemType">Item type.</param>
    /// <param name="grade">Grade.</param>
    private void SetGradeStar(ItemTypeEnum itemType, int grade, int step)
    {
        // Shows the grade stars and step label for one slot. Grade must be positive and step
        // non-negative. The slot's table, star array and label must also exist; otherwise the slot
        // stays as UnSetGradeStar left it.
        if (0 < grade && 0 <= step)
        {
            if (itemType == ItemTypeEnum.kAccessory ||
                itemType == ItemTypeEnum.kArmor ||
                itemType == ItemTypeEnum.kWeapon)
            {
                if (_tableEquipGrades != null &&
                    _labelEquipStep != null &&
                    _buttonEquips != null)
                {
                    UITable aTableEquipGrade;
                    UISprite[] aSpriteEquipGrade;
                    UILabel aLabelEquipStep;

                    if (itemType == ItemTypeEnum.kAccessory &&
                        _tableEquipGrades[0] != null &&
                        _spriteEquipAccessoryGrade != null &&
                        _labelEquipStep[0] != null)
                    {
                        aTableEquipGrade = _tableEquipGrades[0];
                        aSpriteEquipGrade = _spriteEquipAccessoryGrade;
                        aLabelEquipStep = _labelEquipStep[0];
                    }
                    else if (itemType == ItemTypeEnum.kWeapon &&
                        _tableEquipGrades[1] != null &&
                        _spriteEquipAccessoryGrade != null &&
                        _labelEquipStep[1] != null)
                    {
                        aTableEquipGrade = _tableEquipGrades[1];
                        aSpriteEquipGrade = _spriteEquipWeaponGrade;
                        aLabelEquipStep = _labelEquipStep[1];
                    }
                    else if (itemType == ItemTypeEnum.kArmor &&
                        _tableEquipGrades[2] != null &&
                        _spriteEquipAccessoryGrade != null &&
                        _labelEquipStep[2] != null)
                    {
                        aTableEquipGrade = _tableEquipGrades[2];
                        aSpriteEquipGrade = _spriteEquipAromorGrade;
                        aLabelEquipStep = _labelEquipStep[2];
                    }
                    else
                    {
                        return;
                    }

                    aTableEquipGrade.gameObject.SetActive(true);
                    aLabelEquipStep.gameObject.SetActive(true);

                    // 하트의 수에 따라서 중심에 위치시키기
                    if (aSpriteEquipGrade[0] != null && grade <= aSpriteEquipGrade.Length)
                    {
                        UISprite aSpriteForPosition = aSpriteEquipGrade[0];
                        float fPositionY = aTableEquipGrade.gameObject.transform.localPosition.y;
                        // Shifts the table left by half the row width so the stars stay centered.
                        // The width used is the sprite width minus 2, times the grade. Example:
                        // width 20 and grade 3 give -(18 × 3 × 0.5) = -27.
                        float fPositionX = (aSpriteForPosition.width - 2) * grade * 0.5f * -1.0f;

                        aTableEquipGrade.transform.localPosition = new Vector3(fPositionX, fPositionY, 0.0f);

                        // The first grade stars are turned on and the rest off, e.g. grade 2 on a
                        // five-star array shows stars 0 and 1.
                        for (int i = 0; i < aSpriteEquipGrade.Length; i++)
                        {
                            if (i < grade)
                            {
                                aSpriteEquipGrade[i].gameObject.SetActive(true);
                            }
                            else
                            {
                                aSpriteEquipGrade[i].gameObject.SetActive(false);
                            }
                        }

                        // Steps 1 to 5 show as "+1" to "+5"; step 0 or anything above 5 leaves the
                        // label empty.
                        if (step == 0 || 5 < step)
                        {
                            aLabelEquipStep.text = string.Empty;   // Step 0 이거나 5 초과인 경우는 출력하지 않는다.
                        }
                        else if (0 < step)
                        {
                            aLabelEquipStep.text = string.Format("+{0}", step);
                        }

                        aTableEquipGrade.Reposition();
                    }
                }
            }
        }
    }

    /// <summary>
    /// 별 숨기기
    /// </summary>
    private void UnSetGradeStar()
    {
        // Hides every step label and star table. It requires both arrays to have equal length
        // because entry i of one pairs with entry i of the other.
        if (_labelEquipStep != null && _tableEquipGrades != null
            && _labelEquipStep.Length == _tableEquipGrades.Length)
        {
            for (int i = 0; i < _labelEquipStep.Length; i++)
            {
                _labelEquipStep[i].gameObject.SetActive(false);
                _tableEquipGrades[i].gameObject.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Sets the skill icons from the hero's active skill list. It works only when the hero table
    /// data, the slots and the skill level table are available.
    /// </summary>
    private void ShowSkills(HeroInfo info)
    {
        HeroTableData pData = info.tableData;
        if (pData != null && _skillSlots != null && Table<ActiveSkillLevelData>.DataList != null)
        {
            int uiHeroSkillCount = pData.SkillCount;
            int uiSkillSlot = _skillSlots.Length;
            // The table's skill ids are copied, then overwritten by the active skill's id for each
            // filled slot.
            int[] aSkillListID = new int[pData.SkillID.Length];

            for (int i = 0; i < pData.SkillID.Length; i++)
            {
                aSkillListID[i] = pData.SkillID[i];
            }

            // Created on first use with one entry per slot, then cleared on every call so no skill
            // from a previous hero remains clickable.
            if (_skillDatas == null)
            {
                _skillDatas = new ActiveSkillLevelData[_skillSlots.Length];
            }

            Array.Clear(_skillDatas, 0, _skillDatas.Length);

            // Slots past the hero's SkillCount are hidden. A slot within the count that has an
            // active skill gets its icon and data. A slot within the count but beyond
            // activeSkillList keeps its previous visibility and sprite, and its data stays null.
            for (int i = 0; i < uiSkillSlot; i++)
            {
                if (i < uiHeroSkillCount)
                {
                    int uiSkill = 0;
                    ActiveSkillLevelData aSkillInfoData;

                    if (info.activeSkillList.Count > i)
                    {
                        aSkillInfoData = info.activeSkillList[i];
                    }
                    else
                    {
                        aSkillInfoData = null;
                    }

                    if (aSkillInfoData != null)
                    {
                        aSkillListID[i] = aSkillInfoData.ID;

                        _skillSlots[i].gameObject.SetActive(true);
                        _skillSlots[i].spriteName = aSkillInfoData.skillInfoData.SkillIcon;

                        _skillDatas[i] = aSkillInfoData;
                    }
                    else
                    {
                    }
                }
                else
                {
                    _skillSlots[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Opens the tooltip for the tapped skill icon, identified by the object's name. Icons 1 to 4
    /// map to indices 0 to 3 of _skillDatas and _skillPositions. The tooltip is anchored at the
    /// screen point of that slot's invisible box.
    /// </summary>
    public void OnClickSkill(GameObject obj)
    {
        if (obj != null && string.IsNullOrEmpty(obj.name) == false && _aHero != null)
        {
            int iSkill = 0;
            if (_mainCamera == null)
            {
                // The UI camera is found among all cameras by its object name. If none matches,
                // the lookup is repeated on the next click and no tooltip opens.
                _mainCamera = System.Array.Find(Camera.allCameras, cam => cam.name == "UI Camera1");
            }
            if (_mainCamera != null)
            {
                switch (obj.name)
                {
                    case "HeroUI_Info_Skill1_Icon":
                        iSkill = 0;
                        if (iSkill < _skillDatas.Length && _skillDatas[iSkill] != null &&
                            iSkill < _skillPositions.Length && _skillPositions[iSkill] != null &&
                            CommonUI.Instance != null)
                        {
                            CommonUI.Instance.ToolTip(_skillDatas[iSkill].skillInfoData.Name,
                                _skillDatas[iSkill].optionDesc,
                                _mainCamera.name,
                                _mainCamera.WorldToScreenPoint(_skillPositions[iSkill].transform.position));
                        }
                        break;
                    case "HeroUI_Info_Skill2_Icon":
                        iSkill = 1;
                        if (_skillDatas[iSkill] != null && CommonUI.Instance != null)
                        {
                            CommonUI.Instance.ToolTip(_skillDatas[iSkill].skillInfoData.Name,
                                _skillDatas[iSkill].optionDesc,
                                _mainCamera.name,
                                _mainCamera.WorldToScreenPoint(_skillPositions[iSkill].transform.position));
                        }
                        break;
                    case "HeroUI_Info_Skill3_Icon":
                        iSkill = 2;
                        if (_skillDatas[iSkill] != null && CommonUI.Instance != null)
                        {
                            CommonUI.Instance.ToolTip(_skillDatas[iSkill].skillInfoData.Name,
                                _skillDatas[iSkill].optionDesc,
                                _mainCamera.name,
                                _mainCamera.WorldToScreenPoint(_skillPositions[iSkill].transform.position));
                        }
                        break;
                    case "HeroUI_Info_Skill4_Icon":
                        iSkill = 3;
                        if (_skillDatas[iSkill] != null && CommonUI.Instance != null)
                        {
                            CommonUI.Instance.ToolTip(_skillDatas[iSkill].skillInfoData.Name,
                                _skillDatas[iSkill].optionDesc,
                                _mainCamera.name,
                                _mainCamera.WorldToScreenPoint(_skillPositions[iSkill].transform.position));
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Shows the party badge when the hero is in the selected team. It also picks the guild
    /// dispatch badge from the hero's dispatch value.
    /// </summary>
    private void ShowTeamMember(bool isMember)
    {
        if (_teamMemberImage != null)
        {
            if (isMember)
            {
                _teamMemberImage.gameObject.SetActive(true);
            }
            else
            {
                _teamMemberImage.gameObject.SetActive(false);
            }
        }

        if (_imgGuildDispatchIcon != null)
        {
            // A party member, or a hero with no dispatch, never shows the dispatch badge. Support
            // and make dispatch each set their own sprite, and any other value hides the badge.
            if (isMember == true ||
                _aHero.guild_dispatch_seq == (int)HeroInven.GuildDispatchEnum.kNone)
            {
                if (_imgGuildDispatchIcon.gameObject.activeSelf == true)
                {
                    _imgGuildDispatchIcon.gameObject.SetActive(false);
                }
            }
            else if (_aHero.guild_dispatch_seq == (int)HeroInven.GuildDispatchEnum.kSupport)
            {
                if (_imgGuildDispatchIcon.gameObject.activeSelf == false)
                {
                    _imgGuildDispatchIcon.gameObject.SetActive(true);
                }

                _imgGuildDispatchIcon.spriteName = _strGuildSupportIcon;
                
            }
            else if (_aHero.guild_dispatch_seq == (int)HeroInven.GuildDispatchEnum.kMake)
            {
                if (_imgGuildDispatchIcon.gameObject.activeSelf == false)
                {
                    _imgGuildDispatchIcon.gameObject.SetActive(true);
                }

                _imgGuildDispatchIcon.spriteName = _strGuildMakeIcon;
            }
            else
            {
                if (_imgGuildDispatchIcon.gameObject.activeSelf == true)
                {
                    _imgGuildDispatchIcon.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Fills the experience bar and the percent label for the current level.
    /// </summary>
    private void ExpGuage()
    {
        int iMaxExp = 0;            // 경험치의 레벨의 최고 경험치
        int iGrade = _aHero.tableData.Grade;

        // The level cap grows by one per transcendence level. Example: at trans_level 2, a hero at
        // MAX_HERO_LEVEL + 2 shows a full bar and "(Max)".
        if ((HeroEnum.MAX_HERO_LEVEL + _aHero.trans_level) <= _aHero.level)
        {
            _expImage.fillAmount = 1.0f;
            _heroLevelPercent.text = "(Max)";
        }
        else
        {
            
            // The experience needed is read from the row for the next level, e.g. a level 12 hero
            // uses the level 13 row.
            LevelTableData levelData = Table<LevelTableData>.DataList.FirstOrDefault(delegate(LevelTableData aData)
            {
                return aData.Level == (_aHero.level + 1);
            });

            // LevelUpExp is indexed by grade minus one, so grades must be 1 to 6 and within the
            // array. A missing row or an out-of-range grade shows an empty bar and "(-)".
            if (levelData != null && 0 < iGrade && iGrade <= 6 && iGrade <= levelData.LevelUpExp.Length)
            {
                iMaxExp = levelData.LevelUpExp[iGrade - 1];
                // Example: exp 450 against a requirement of 1000 gives fill 0.45 and the label
                // "(45%)", with the percent truncated toward zero.
                float fExp = (float)_aHero.exp / (float)iMaxExp;

                _expImage.fillAmount = fExp;
                _heroLevelPercent.text = string.Format("({0}%)", (int)(fExp * 100.0f));
            }
            else
            {
                _expImage.fillAmount = 0.0f;
                _heroLevelPercent.text = "(-)";
            }
        }
    }

    /// <summary>
    /// The button and its text switch together; if either is null, neither is touched.
    /// </summary>
    private void TurnOn(UISprite button, UILabel text)
    {
        if (button != null && text != null)
        {
            button.gameObject.SetActive(true);
            text.gameObject.SetActive(true);
        }
    }

    private void TurnOff(UISprite button, UILabel text)
    {
        if (button != null && text != null)
        {
            button.gameObject.SetActive(false);
            text.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 영웅 정보 UI 버튼 액션
    /// </summary>
    /// <param name="obj"></param>
    public void OnClickInfo(GameObject obj)
    {
        // Button dispatcher for the panel, keyed by the clicked object's name. Actions that move
        // to another view call SwitchState. Refusals push a localized message and leave this view
        // as it is. Nothing happens without a hero with table data.
        if (obj != null && _aHero != null && _aHero.tableData != null)
        {
            string name = obj.name;
            if (string.IsNullOrEmpty(name) == false)
            {
                HeroUIManager aHeroUIManager = HeroUIManager.Instance;

                switch (name)
                {
                    // Resets the equipment list state and records path 2 in the return marker. It
                    // stops the hero list from recovering its previous view before switching to
                    // equipment management.
                    case "Button_HeroUI_Info_Equip":    // 아이템 관리 뷰
                        if (HeroUIEquipList.Instance != null)
                        {
                            HeroUIEquipList.Instance._equipListState = -1;
                        }
                        _backToInvenNum = 2;
                        HeroListUI_OLD.Instance._isRecovery = false;
                        aHeroUIManager.SwitchState(HeroUIConst.StateType.kStateEquip);
                        break;
                    case "Button_HeroUI_Info_UP":       // 영웅 강화 뷰
                        // Enchant 5 and above is refused with the limit message; lower values open
                        // the enchant view.
                        if (HeroInven.Instance.ActiveHero.enchant >= 5)
                        {
                            MessageBoxUI.Instance.PushMessageBox(
                                InGameMessageTable.GetPropertyFromLanguage("limitEnchant"));
                        }
                        else
                        {
                            aHeroUIManager.SwitchState(HeroUIConst.StateType.kStateUP);
                        }
                        break;

                    case "Button_HeroUI_Info_Mix":           // 영웅 합성 뷰
                        // Mix runs every check and appends a passed or failed line for each. The
                        // refusal box therefore lists all conditions at once, and mixing starts
                        // only when none failed.
                        bool bPossibleMix = true;
                        string msgMix = string.Empty;

                        // 파티에 등록되어 있지 않은지 확인
                        if (_aHero.partyData[0] != 0 || _aHero.partyData[1] != 0 || _aHero.partyData[2] != 0)
                        {
                            msgMix += InGameMessageTable.GetPropertyFromLanguage("HeroInfo_MixNoParty_False");
                            bPossibleMix = false;
                        }
                        else
                        {
                            msgMix += InGameMessageTable.GetPropertyFromLanguage("HeroInfo_MixNoParty_True");
                        }
                        // 배치 영웅인지 확인
                        if (HeroInven.Instance.ActiveHero.town_object_seq > 0)
                        {
                            msgMix += InGameMessageTable.GetPropertyFromLanguage("HeroInfo_MixNoPlace_False");
                            bPossibleMix = false;
                        }
                        else
                        {
                            msgMix += InGameMessageTable.GetPropertyFromLanguage("HeroInfo_MixNoPlace_True");
                        }

                        // 길드 파견 영웅인지 확인
                        if (_aHero.guild_dispatch_seq > 0)
                        {
                            msgMix += InGameMessageTable.GetPropertyFromLanguage("HeroInfo_MixNoGuildDispatch_False");
                            bPossibleMix = false;
                        }
                        else
                        {
                            msgMix += InGameMessageTable.GetPropertyFromLanguage("HeroInfo_MixNoGuildDispatch_True");
                        }

                        // 최대 등급인지 확인
                        if (HeroInven.Instance.ActiveHero.tableData.Grade == 6)
                        {
                            msgMix += InGameMessageTable.GetPropertyFromLanguage("HeroInfo_MixLimitGrade_False");
                            bPossibleMix = false;
                        }
                        else
                        {
                            msgMix += InGameMessageTable.GetPropertyFromLanguage("HeroInfo_MixLimitGrade_True");
                        }

                        // 레벨(30 이상)
                        if (HeroInven.Instance.ActiveHero.level != 30)
                        {
                            msgMix += string.Format(InGameMessageTable.GetPropertyFromLanguage("HeroInfo_MixRequireLevel_False"), 30);
                            bPossibleMix = false;
                        }
                        else
                        {
                            msgMix += string.Format(InGameMessageTable.GetPropertyFromLanguage("HeroInfo_MixRequireLevel_True"), 30);
                        }

                        // 강화(5단계 이상)
                        if (HeroInven.Instance.ActiveHero.enchant != 5)
                        {
                            msgMix += string.Format(InGameMessageTable.GetPropertyFromLanguage("HeroInfo_MixRequireEnchant_False"), 5);
                            bPossibleMix = false;
                        }
                        else
                        {
                            msgMix += string.Format(InGameMessageTable.GetPropertyFromLanguage("HeroInfo_MixRequireEnchant_True"), 5);
                        }

                        // Lock 됬는지 확인
                        if (HeroInven.Instance.ActiveHero.isLock)
                        {
                            msgMix += string.Format(InGameMessageTable.GetPropertyFromLanguage("HeroInfo_MixHeroLock_False"));
                            bPossibleMix = false;
                        }
                        else
                        {
                            msgMix += string.Format(InGameMessageTable.GetPropertyFromLanguage("HeroInfo_MixHeroLock_True"));
                        }

                        // On any failure the combined report is shown. On success, list recovery
                        // is turned off before switching to the mix view.
                        if (bPossibleMix == false)
                        {
                            if (MessageBoxUI.Instance != null)
                            {
                                MessageBoxUI.Instance.PushMessageBoxForHeroInfoCheck(msgMix);
                            }
                        }
                        else
                        {
                            HeroListUI_OLD.Instance._isRecovery = false;
                            aHeroUIManager.SwitchState(HeroUIConst.StateType.kStateMix);
                        }
                        break;

                    case "Button_HeroUI_Info_TransLevel":       // 초월 레벨 상승 뷰
                        bool bPossible = true;
                        string msg = string.Empty;
                        string temp = string.Empty;

                        // 최대 초월 레벨을 넘었는지 검사
                        if (HeroUIManager.Instance.MaxTransLevel <= _aHero.MaxLevel)
                        {
                            temp = InGameMessageTable.GetPropertyFromLanguage("HeroInfo_TransLevelMaxTransLv");
                            if (string.IsNullOrEmpty(temp) == false)
                            {
                                MessageBoxUI.Instance.PushMessageBox(temp);
                            }
                            break;
                        }

                        // 지원 되는 영웅인지 검사
                        if (Table<HeroTranscendenceTableData>.GetProperty(_aHero.hero_table_id) == null)
                        {
                            temp = InGameMessageTable.GetPropertyFromLanguage("HeroInfo_TransLevelNotSupport_False");
                            if (string.IsNullOrEmpty(temp) == false)
                            {
                                msg += temp;
                            }
                            bPossible = false;
                        }
                        else
                        {
                            temp = InGameMessageTable.GetPropertyFromLanguage("HeroInfo_TransLevelNotSupport_True");
                            if (string.IsNullOrEmpty(temp) == false)
                            {
                                msg += temp;
                            }
                        }

                        // 레벨 조건을 충족하는지 검사
                        if (_aHero.level < 30)
                        {
                            temp = InGameMessageTable.GetPropertyFromLanguage("HeroInfo_TransLevelRequireLv_False");
                            if (string.IsNullOrEmpty(temp) == false)
                            {
                                msg += string.Format(temp, 30);
                            }

                            bPossible = false;
                        }
                        else
                        {
                            temp = InGameMessageTable.GetPropertyFromLanguage("HeroInfo_TransLevelRequireLv_True");
                            if (string.IsNullOrEmpty(temp) == false)
                            {
                                msg += string.Format(temp, 30);
                            }
                        }

                        if (bPossible == false)
                        {
                            if (MessageBoxUI.Instance != null)
                            {
                                MessageBoxUI.Instance.PushMessageBoxForHeroInfoCheck(msg);
                            }
                        }
                        else
                        {
                            aHeroUIManager.SwitchState(HeroUIConst.StateType.kStateTransLevel);
                        }
                        break;

                    case "Button_HeroUI_Info_Level":            // 영웅 레벨 상승 뷰
                        // A hero already at MaxLevel is refused; otherwise the random level-up
                        // view opens.
                        if (HeroInven.Instance.ActiveHero.MaxLevel <= HeroInven.Instance.ActiveHero.level)
                        {
                            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("limitLevel"));
                        }
                        else
                        {
                            aHeroUIManager.SwitchState(HeroUIConst.StateType.kStateRandomLv);
                        }

                        break;
                    case "Button_HeroUI_Info_TeamAdd":          // 세팅 팀에 등록 뷰
                        // Refusals are checked in order. First come a hero placed in a non-castle
                        // building and a table id already used in a placement, then guild
                        // dispatch, where support and make each have their own message. Only the
                        // first failing rule is reported.
                        if (0 < _aHero.town_object_seq &&
                            HeroInven.Instance.GetTypeFromBuildingUid(_aHero.town_object_seq) !=
                            HeroInven.PlacementEnum.kCastle)
                        {
                            MessageBoxUI.Instance.PushMessageBox(
                                InGameMessageTable.GetPropertyFromLanguage("_valueHeroInfoWarnJoinTeam"));
                        }
                        else if (HeroInven.Instance.IsPlaceUseHeroTableId(_aHero.hero_table_id) == true)
                        {
                            MessageBoxUI.Instance.PushMessageBox(
                                InGameMessageTable.GetPropertyFromLanguage("_txtHeroInfoMsgBoxRejectTeamSameID"));
                        }
                        else if (0 < _aHero.guild_dispatch_seq)
                        {
                            if (_aHero.guild_dispatch_seq == (int)HeroInven.GuildDispatchEnum.kSupport)
                            {
                                MessageBoxUI.Instance.PushMessageBox(
                                    InGameMessageTable.GetPropertyFromLanguage("Msg_HeroInfo_NoTeamGuildDispatchSupport"));
                            }
                            else if (_aHero.guild_dispatch_seq == (int)HeroInven.GuildDispatchEnum.kMake)
                            {
                                MessageBoxUI.Instance.PushMessageBox(
                                    InGameMessageTable.GetPropertyFromLanguage("Msg_HeroInfo_NoTeamGuildDispatchMake"));
                            }
                            else
                            {
                                MessageBoxUI.Instance.PushMessageBox(
                                    InGameMessageTable.GetPropertyFromLanguage("Msg_HeroInfo_NoTeamGuildDispatch"));
                            }
                        }
                        else
                        {
                            // The team view is restored and switched to first, then the member is
                            // added, so HeroTeamUI performs the add in its team state.
                            if (HeroUIManager.Instance != null && HeroTeamUI.Instance != null)
                            {
                                HeroTeamUI.Instance.IsRecoveryShow = true;
                                HeroUIManager.Instance.SwitchState(HeroUIConst.StateType.kTeam);
                                HeroTeamUI.Instance.MemberAdd(_aHero);
                            }
                        }
                        break;
                    // Removal also turns off list recovery; ShowTeamButton shows this button only
                    // for members whose removal is allowed.
                    case "Button_HeroUI_Info_TeamRemove":       // 세팅 팀 파티원 제외
                        if (HeroUIManager.Instance != null && HeroTeamUI.Instance != null)
                        {
                            HeroTeamUI.Instance.IsRecoveryShow = true;
                            HeroListUI_OLD.Instance._isRecovery = false;
                            aHeroUIManager.SwitchState(HeroUIConst.StateType.kTeam);
                            HeroTeamUI.Instance.MemberRemove(_aHero);
                        }
                        break;
                    case "Button_HeroUI_Info_TeamChange":       // 세팅 팀 리더 변경
                        if (HeroUIManager.Instance != null && HeroTeamUI.Instance != null)
                        {
                            HeroTeamUI.Instance.IsRecoveryShow = true;
                            aHeroUIManager.SwitchState(HeroUIConst.StateType.kTeam);
                            HeroTeamUI.Instance.MemberChange(_aHero);
                        }
                        break;

                    // Selling is refused, in order, for a party member, a placed hero, a
                    // dispatched hero and a locked hero. Otherwise a confirmation box quotes the
                    // hero's sell count.
                    case "Button_HeroUI_Info_Sell":
                        {
                            HeroInfo aHeroInfo = HeroInven.Instance.ActiveHero;

                            if (aHeroInfo.IsPartyMember())
                            {
                                MessageBoxUI.Instance.PushMessageBox(
                                    InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_HeroUI_Sell_NoParty"));
                            }
                            else if (0 < aHeroInfo.town_object_seq)
                            {
                                MessageBoxUI.Instance.PushMessageBox(
                                    InGameMessageTable.GetPropertyFromLanguage("_valueHeroInfoWarnSellPlaceHero"));
                            }
                            else if (0 < aHeroInfo.guild_dispatch_seq)
                            {
                                if (aHeroInfo.guild_dispatch_seq == (int)HeroInven.GuildDispatchEnum.kSupport)
                                {
                                    MessageBoxUI.Instance.PushMessageBox(
                                        InGameMessageTable.GetPropertyFromLanguage("Msg_HeroInfo_NotSellDispatchSupport"));
                                }
                                else if (aHeroInfo.guild_dispatch_seq == (int)HeroInven.GuildDispatchEnum.kMake)
                                {
                                    MessageBoxUI.Instance.PushMessageBox(
                                        InGameMessageTable.GetPropertyFromLanguage("Msg_HeroInfo_NotSellDispatchMake"));
                                }
                                else
                                {
                                    MessageBoxUI.Instance.PushMessageBox(
                                        InGameMessageTable.GetPropertyFromLanguage("Msg_HeroInfo_NotSellDispatch"));
                                }
                            }
                            else if(aHeroInfo.isLock == true)
                            {
                                MessageBoxUI.Instance.PushMessageBox(
                                    InGameMessageTable.GetPropertyFromLanguage("Msg_HeroInfo_SellHeroLock"));
                            }
                            else
                            {
                                // On confirmation the message box calls OnClickSellConfirm on this
                                // object by name, so that method's name must stay unchanged.
                                MessageBoxUI.Instance.PushMessageBox(string.Format(
                                    InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_HeroUI_Sell_Ask"),
                                    aHeroInfo.tableData.SellItemCount),
                                    gameObject,
                                    "OnClickSellConfirm",
                                    InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_HeroUI_Sell_Purchase")
                                );
                            }
                        }
                        break;

                    case "Button_HeroUI_Info_Exit":             // 나가기 버튼 (세팅 팀선택으로 돌아감)
                        CloseUI();
                        break;
                    case "Button_HeroUI_Info_Evolution":        // 진화
                        // When the evolution table is loaded and has no row for this hero, the
                        // hero is refused at once. When the table is not loaded, this check is
                        // skipped and only the conditions below apply.
                        if (Table<HeroEvolutionTableData>.DataList != null)
                        {
                            bool bSupportEvolution = Array.Exists(Table<HeroEvolutionTableData>.DataList, (evolutionHero) =>
                                {
                                    return evolutionHero.ID == HeroInven.Instance.ActiveHero.hero_table_id;
                                });

                            if (bSupportEvolution == false)
                            {
                                MessageBoxUI.Instance.PushMessageBox(
                                    InGameMessageTable.GetPropertyFromLanguage("_valueEvolutionNotSupport"));

                                break;
                            }
                        }

                        // The same conditions as mix, with evolution message keys and no lock
                        // check; all results are gathered into one report.
                        bool bPossibleMixing = true;
                        string msgMixing = string.Empty;

                        // 파티에 등록되어 있지 않은지 확인
                        if (_aHero.partyData[0] != 0 || _aHero.partyData[1] != 0 || _aHero.partyData[2] != 0)
                        {
                            msgMixing += InGameMessageTable.GetPropertyFromLanguage("HeroInfo_EvolNoParty_False");
                            bPossibleMixing = false;
                        }
                        else
                        {
                            msgMixing += InGameMessageTable.GetPropertyFromLanguage("HeroInfo_EvolNoParty_True");
                        }
                        // 배치 영웅인지 확인
                        if (_aHero.town_object_seq > 0)
                        {
                            msgMixing += InGameMessageTable.GetPropertyFromLanguage("HeroInfo_EvolNoPlace_False");
                            bPossibleMixing = false;
                        }
                        else
                        {
                            msgMixing += InGameMessageTable.GetPropertyFromLanguage("HeroInfo_EvolNoPlace_True");
                        }

                        // 길드 파견 영웅인지 확인
                        if (_aHero.guild_dispatch_seq > 0)
                        {
                            msgMixing += InGameMessageTable.GetPropertyFromLanguage("HeroInfo_EvolNoGuildDispatch_False");
                            bPossibleMixing = false;
                        }
                        else
                        {
                            msgMixing += InGameMessageTable.GetPropertyFromLanguage("HeroInfo_EvolNoGuildDispatch_True");
                        }

                        // 최대 등급인지 확인
                        if (HeroInven.Instance.ActiveHero.tableData.Grade == 6)
                        {
                            msgMixing += InGameMessageTable.GetPropertyFromLanguage("HeroInfo_EvolLimitGrade_False");
                            bPossibleMixing = false;
                        }
                        else
                        {
                            msgMixing += InGameMessageTable.GetPropertyFromLanguage("HeroInfo_EvolLimitGrade_True");
                        }

                        // 레벨(30 이상)
                        if (HeroInven.Instance.ActiveHero.level != 30)
                        {
                            msgMixing += string.Format(InGameMessageTable.GetPropertyFromLanguage("HeroInfo_EvolRequireLevel_False"), 30);
                            bPossibleMixing = false;
                        }
                        else
                        {
                            msgMixing += string.Format(InGameMessageTable.GetPropertyFromLanguage("HeroInfo_EvolRequireLevel_True"), 30);
                        }

                        // 강화(5단계 이상)
                        if (HeroInven.Instance.ActiveHero.enchant != 5)
                        {
                            msgMixing += string.Format(InGameMessageTable.GetPropertyFromLanguage("HeroInfo_EvolRequireEnchant_False"), 5);
                            bPossibleMixing = false;
                        }
                        else
                        {
                            msgMixing += string.Format(InGameMessageTable.GetPropertyFromLanguage("HeroInfo_EvolRequireEnchant_True"), 5);
                        }

                        if (bPossibleMixing == false)
                        {
                            if (MessageBoxUI.Instance != null)
                            {
                                MessageBoxUI.Instance.PushMessageBoxForHeroInfoCheck(msgMixing);
                            }
                        }
                        else
                        {
                            HeroListUI_OLD.Instance._isRecovery = false;
                            aHeroUIManager.SwitchState(HeroUIConst.StateType.kStateEvolution);
                        }
                        break;
                    case "Button_HeroUI_Info_SkillUP":          // 스킬 강화 팝업
                        HeroSkillUpgradeUI.Instance.Show(_aHero);
                        break;
                    // Placement is refused, in order, for a party member, an already placed hero,
                    // and a table id already used in a team or in a placement. Guild dispatch is
                    // checked last. Otherwise the team view opens and HeroTeamUI places the hero.
                    case "Button_HeroUI_Info_Place":            // 영지 배치
                        if (_aHero.IsPartyMember())
                        {
                            MessageBoxUI.Instance.PushMessageBox(
                                InGameMessageTable.GetPropertyFromLanguage("_valueHeroInfoWarnPlaceHero"));
                        }
                        else if (0 < _aHero.town_object_seq)
                        {
                            MessageBoxUI.Instance.PushMessageBox(
                                InGameMessageTable.GetPropertyFromLanguage("_valueHeroInfoWarnAlreadyPlace"));
                        }
                        else if (HeroInven.Instance.IsTeamUseHeroTableId(_aHero.hero_table_id) == true)
                        {
                            MessageBoxUI.Instance.PushMessageBox(
                                InGameMessageTable.GetPropertyFromLanguage("_txtHeroInfoMsgBoxRejectPlaceSameID"));
                        }
                        else if (HeroInven.Instance.IsPlaceUseHeroTableId(_aHero.hero_table_id) == true)
                        {
                            MessageBoxUI.Instance.PushMessageBox(
                                InGameMessageTable.GetPropertyFromLanguage("_txtHeroInfoMsgBoxRejectPlaceSameID2"));
                        }
                        else if (0 < _aHero.guild_dispatch_seq)
                        {
                            if (_aHero.guild_dispatch_seq == (int)HeroInven.GuildDispatchEnum.kSupport)
                            {
                                MessageBoxUI.Instance.PushMessageBox(
                                    InGameMessageTable.GetPropertyFromLanguage("Msg_HeroInfo_NoPlaceGuildDispatchSupport"));
                            }
                            else if (_aHero.guild_dispatch_seq == (int)HeroInven.GuildDispatchEnum.kMake)
                            {
                                MessageBoxUI.Instance.PushMessageBox(
                                    InGameMessageTable.GetPropertyFromLanguage("Msg_HeroInfo_NoPlaceGuildDispatchMake"));
                            }
                            else
                            {
                                MessageBoxUI.Instance.PushMessageBox(
                                    InGameMessageTable.GetPropertyFromLanguage("Msg_HeroInfo_NoPlaceGuildDispatch"));
                            }
                        }
                        else
                        {
                            HeroTeamUI.Instance.IsRecoveryShow = true;
                            aHeroUIManager.SwitchState(HeroUIConst.StateType.kTeam);
                            HeroTeamUI.Instance.OnPlaceHero(_aHero);
                        }
                        break;
                    case "Button_HeroUI_Info_PlaceLeave":       // 영지 배치 해제
                        // Unplacing needs no checks here, since the cancel-place button only
                        // appears for a hero placed under the current placement type.
                        HeroTeamUI.Instance.IsRecoveryShow = true;
                        HeroListUI_OLD.Instance._isRecovery = false;
                        aHeroUIManager.SwitchState(HeroUIConst.StateType.kTeam);
                        HeroTeamUI.Instance.OnPlaceLeaveHero(_aHero);
                        break;

                       
                }
            }
        }
    }

    /// <summary>
    /// 영웅판매 OK 콜백
    /// </summary>
    public void OnClickSellConfirm()
    {
        // Settles the list's recovery flag after a confirmed sale. If the panel was reached by the
        // plain path, the list recovers its earlier view. After a trip through equipment
        // management it does not, and the marker is reset.
        HeroTeamUI.Instance.IsRecoveryShow = true;

        if (_backToInvenNum < 2)
        {
            HeroListUI_OLD.Instance._isRecovery = true;
        }
        else
        {
            HeroListUI_OLD.Instance._isRecovery = false;
            _backToInvenNum = 0;
        }

    }

    /// <summary>
    /// 장비 정보 버튼을 눌렀을 때
    /// </summary>
    public void OnClickEquipAccessory()
    {
        // Shows the equipped item's tooltip; an empty slot instead offers to open equipment
        // management through CheckMsgInfoEquip. The weapon and armor handlers follow the same
        // pattern.
        if (CommonUI.Instance != null && HeroInven.Instance != null && ItemInven.Instance != null)
        {
            if (0 < HeroInven.Instance.ActiveHero.accessory_id)
            {
                CommonUI.Instance.ToolTipItem(ItemInven.Instance.InfoLilsts[HeroInven.Instance.ActiveHero.accessory_id]);
            }
            else
            {
                CheckMsgInfoEquip();
            }
        }
    }
    public void OnClickEquipWeapon()
    {
        if (CommonUI.Instance != null && HeroInven.Instance != null && ItemInven.Instance != null)
        {
            if (0 < HeroInven.Instance.ActiveHero.weapon_id)
            {
                CommonUI.Instance.ToolTipItem(ItemInven.Instance.InfoLilsts[HeroInven.Instance.ActiveHero.weapon_id]);
            }
            else
            {
                CheckMsgInfoEquip();
            }
        }
    }
    public void OnClickEquipArmor()
    {
        if (CommonUI.Instance != null && HeroInven.Instance != null && ItemInven.Instance != null)
        {
            if (0 < HeroInven.Instance.ActiveHero.armor_id)
            {
                CommonUI.Instance.ToolTipItem(ItemInven.Instance.InfoLilsts[HeroInven.Instance.ActiveHero.armor_id]);
            }
            else
            {
                CheckMsgInfoEquip();
            }
        }
    }
    public void OnClickEquipAttribute()
    {
        if (CommonUI.Instance != null && HeroInven.Instance != null && ItemInven.Instance != null)
        {
            // Unlike the other three slots, an empty attribute slot ignores the click, and a null
            // item entry shows nothing.
            int iItemId = HeroInven.Instance.ActiveHero.attribute_id;
            if (0 < iItemId)
            {
                ItemInfo aItemInfo = ItemInven.Instance.InfoLilsts[iItemId];
                if (aItemInfo != null)
                {
                    CommonUI.Instance.ToolTipItem(aItemInfo);
                }
            }
        }
    }

    /// <summary>
    /// 가능한 행동 표시
    /// </summary>
    private void CheckMarkPossible()
    {
        // Decides which action marks (enchant, evolution, mix, transcendence) appear. Each state
        // starts IMPOSSIBLE, meaning still undecided. Checks on the hero alone may settle it to
        // FROM_PLACE or NONE, and both keep the mark hidden. States left undecided are resolved by
        // scanning the other heroes for a usable partner, and only POSSIBLE shows a mark.
        int IMPOSSIBLE = (int)MARK_POSSIBLE.IMPOSSIBLE;
        int POSSIBLE = (int)MARK_POSSIBLE.POSSIBLE;
        int FROM_PLACE = (int)MARK_POSSIBLE.FROM_PLACE;
        int NONE = (int)MARK_POSSIBLE.NONE;

        int enchant = IMPOSSIBLE;
        int evolution = IMPOSSIBLE;
        int mix = IMPOSSIBLE;
        int transLevel = IMPOSSIBLE;
        // Per-condition slot arrays for evolution; it stays null unless the hero meets the
        // evolution prerequisites below.
        bool[][] evolutionCounter = null;

        // Marks are evaluated only with exactly four mark sprites and a loaded hero inventory;
        // otherwise every mark is hidden.
        if (_aHero != null && _markPossibles != null && _markPossibles.Length == MARK_MAX + 1 &&
            HeroInven.Instance != null && HeroInven.Instance.InfoLists != null)
        {
            // 강화 판별
            if (_aHero.enchant == 5)
            {
                enchant = FROM_PLACE;
            }

            // Mix 판별
            if (_aHero.tableData.Grade == 6)
            {
                mix = FROM_PLACE;
            }
            else if (_aHero.enchant != 5 || _aHero.level != 30 || _aHero.IsPartyMember() || 0 < _aHero.town_object_seq ||
                0 < _aHero.guild_dispatch_seq || _aHero.isLock == true)
            {
                mix = NONE;
            }

            // 진화 판별 -> 하트가 4, 7, 10 개
            // 조건 : 상위 진화는 사용했던 진화 재료가 들어갈 수 없습니다.
            if (_aHero.EvolutionData == null)
            {
                evolution = FROM_PLACE;
            }
            else if (_aHero.enchant == 5 && _aHero.level == 30 &&
                _aHero.IsPartyMember() == false && _aHero.town_object_seq == 0 &&
                _aHero.guild_dispatch_seq == (int)HeroInven.GuildDispatchEnum.kNone)
            {
                if (evolutionCounter == null)
                {
                    evolutionCounter = new bool[3][];
                }

                int iEvolutionCount = 0;

                // 같은 영웅 조건 확인
                iEvolutionCount = _aHero.EvolutionData.SameHeroCount;
                if (0 < iEvolutionCount)
                {
                    iEvolutionCount += 1;
                    evolutionCounter[0] = new bool[iEvolutionCount];
                    for (int i = 0; i < iEvolutionCount; i++)
                    {
                        evolutionCounter[0][i] = false;
                    }
                }

                // 진화 영웅 조건 확인
                if (0 < _aHero.EvolutionData.EvolutionHeroID)
                {
                    iEvolutionCount = 2;
                    evolutionCounter[1] = new bool[iEvolutionCount];
                    for (int i = 0; i < iEvolutionCount; i++)
                    {
                        evolutionCounter[1][i] = false;
                    }
                }

                // 재료 영웅 조건 확인
                iEvolutionCount = _aHero.EvolutionData.MeterielHeroCount;
                if (0 < iEvolutionCount)
                {
                    iEvolutionCount += 1;
                    evolutionCounter[2] = new bool[iEvolutionCount];
                    for (int i = 0; i < iEvolutionCount; i++)
                    {
                        evolutionCounter[2][i] = false;
                    }
                }
            }
            else
            {
                evolution = NONE;
            }

            // 초월 판별
            if (_aHero.tableData.Grade < (int)HeroTableData.HeroGeadeEnum.kenumGrade6 || _aHero.level < HeroEnum.MAX_HERO_LEVEL)
            {
                transLevel = NONE;
            }
            else
            {
                if (_aHero.MaxLevel < HeroUIManager.Instance.MaxTransLevel)
                {
                    HeroTranscendenceTableData aTransLevelUpData = Table<HeroTranscendenceTableData>.GetProperty(_aHero.hero_table_id);
                    if (aTransLevelUpData == null)
                    {
                        transLevel = NONE;
                    }
                }
                else
                {
                    transLevel = FROM_PLACE;
                }
            }


            // The scan runs only if some state is still undecided; if all are settled, the branch
            // below hides every mark.
            if (enchant == IMPOSSIBLE || mix == IMPOSSIBLE || evolution == IMPOSSIBLE || transLevel == IMPOSSIBLE)
            {
                List<HeroInfo> aListHero = null;
                Dictionary<int, HeroInfo>.ValueCollection listValue 
                    = HeroInven.Instance.InfoLists.Values; 
                if (listValue != null)
                {
                    aListHero = listValue.ToList<HeroInfo>();
                }

                if (aListHero != null && 0 < aListHero.Count)
                {
                    for (int i = 0; i < aListHero.Count; i++)
                    {
                        HeroInfo aCompare = aListHero[i];

                        // A partner must be a different hero that is not placed, dispatched, in a
                        // party or locked; other heroes count toward no mark.
                        if (aCompare != null && aCompare.uid != _aHero.uid && 
                            aCompare.town_object_seq <= 0 && aCompare.guild_dispatch_seq <= 0 && 
                            aCompare.IsPartyMember() == false && aCompare.isLock == false)
                        {
                            if (enchant == IMPOSSIBLE)
                            {
                                // Any free partner is enough for the enchant mark.
                                enchant = POSSIBLE;
                            }
                            // Mix needs a partner of equal grade at enchant 5 and level 30.
                            if (mix == IMPOSSIBLE && aCompare.tableData.Grade == _aHero.tableData.Grade &&
                                aCompare.enchant == 5 && aCompare.level == 30)
                            {
                                mix = POSSIBLE;
                            }

                            if (transLevel == IMPOSSIBLE && ((int)HeroTableData.HeroGeadeEnum.kenumGrade6) <= aCompare.tableData.Grade)
                            {
                                transLevel = POSSIBLE;
                            }

                            if (evolution == IMPOSSIBLE)
                            {
                                // All three condition arrays must exist. If a count was zero its
                                // array stays null, and the scan then never marks evolution
                                // POSSIBLE.
                                if (evolutionCounter != null && evolutionCounter[0] != null &&
                                    evolutionCounter[1] != null && evolutionCounter[2] != null)
                                {
                                    int iMarking = 0;
                                    int iMarked = 0;
                                    // 같은 영웅 조건 확인
                                    if (0 < evolutionCounter[(int)EVOLUTIONCONDITION.kSame].Length &&
                                        evolutionCounter[(int)EVOLUTIONCONDITION.kSame][(int)MARK.COUNT] == false)
                                    {
                                        // A partner whose table id matches the required same-hero
                                        // id, or the hero's own id, fills the next free slot.
                                        // continue then skips to the next partner, so one partner
                                        // counts toward only one condition.
                                        if (_aHero.EvolutionData.SameHeroID == aCompare.hero_table_id ||
                                            _aHero.hero_table_id == aCompare.hero_table_id)
                                        {
                                            iMarked = (int)MARK.MARK_NUMBER;
                                            // After a free slot is set, iMarked becomes that index
                                            // plus one. The flag is set when that equals the array
                                            // length, which happens when the last slot fills or no
                                            // free slot is left.
                                            for (; iMarked < evolutionCounter[(int)EVOLUTIONCONDITION.kSame].Length; iMarked++)
                                            {
                                                if (evolutionCounter[(int)EVOLUTIONCONDITION.kSame][iMarked] == false)
                                                {
                                                    evolutionCounter[(int)EVOLUTIONCONDITION.kSame][iMarked] = true;
                                                    iMarked++;
                                                    break;
                                                }
                                            }

                                            if (iMarked == evolutionCounter[(int)EVOLUTIONCONDITION.kSame].Length)
                                            {
                                                evolutionCounter[(int)EVOLUTIONCONDITION.kSame][(int)MARK.COUNT] = true;
                                            }

                                            continue;
                                        }
                                    }

                                    // 진화 영웅 조건 확인
                                    iMarking = (int)EVOLUTIONCONDITION.kEvolution;
                                    if (0 < evolutionCounter[iMarking].Length &&
                                        evolutionCounter[iMarking][(int)MARK.COUNT] == false &&
                                        _aHero.EvolutionData.EvolutionHeroID == aCompare.hero_table_id)
                                    {
                                        iMarked = (int)MARK.MARK_NUMBER;
                                        for (; iMarked < evolutionCounter[iMarking].Length; iMarked++)
                                        {
                                            if (evolutionCounter[iMarking][iMarked] == false)
                                            {
                                                evolutionCounter[iMarking][iMarked] = true;
                                                iMarked++;
                                                break;
                                            }
                                        }

                                        if (iMarked == evolutionCounter[iMarking].Length)
                                        {
                                            evolutionCounter[iMarking][(int)MARK.COUNT] = true;
                                        }

                                        continue;
                                    }

                                    // 재료 영웅 조건 확인
                                    iMarking = (int)EVOLUTIONCONDITION.kMeterial;
                                    // Material partners must share the hero's grade and not be
                                    // MaterialType heroes. This condition keeps accepting partners
                                    // while either the flag or the MARK_NUMBER slot is still
                                    // false.
                                    if (0 < evolutionCounter[iMarking].Length &&
                                        (evolutionCounter[iMarking][(int)MARK.COUNT] == false ||
                                            evolutionCounter[iMarking][(int)MARK.MARK_NUMBER] == false) &&
                                        _aHero.tableData.Grade == aCompare.tableData.Grade &&
                                        aCompare.tableData.HeroType != (int)HeroSlot.HeroType.MaterialType)
                                    {
                                        iMarked = (int)MARK.MARK_NUMBER;
                                        for (; iMarked < evolutionCounter[iMarking].Length; iMarked++)
                                        {
                                            if (evolutionCounter[iMarking][iMarked] == false)
                                            {
                                                evolutionCounter[iMarking][iMarked] = true;
                                                iMarked++;
                                                break;
                                            }
                                        }

                                        if (iMarked == evolutionCounter[iMarking].Length)
                                        {
                                            evolutionCounter[iMarking][(int)MARK.COUNT] = true;
                                        }

                                        continue;
                                    }

                                    // Reached only by a partner that matched no condition, since
                                    // matches skip ahead with continue. It tests slot 0 of each
                                    // array.
                                    if (evolutionCounter[(int)EVOLUTIONCONDITION.kSame][0] == true &&
                                        evolutionCounter[(int)EVOLUTIONCONDITION.kEvolution][0] == true &&
                                        evolutionCounter[(int)EVOLUTIONCONDITION.kMeterial][0] == true)
                                    {
                                        evolution = POSSIBLE;
                                    }
                                }
                            }
                        }

                        // Ends the scan once all four states are settled. A partner consumed by an
                        // evolution condition skips this test through continue.
                        if (enchant != IMPOSSIBLE && mix != IMPOSSIBLE && evolution != IMPOSSIBLE && transLevel != IMPOSSIBLE)
                        {
                            break;
                        }
                    }

                    // Only POSSIBLE shows a mark; FROM_PLACE, NONE and a still undecided state all
                    // hide it.
                    if (enchant == POSSIBLE)
                    {
                        _markPossibles[MARK_ENCHANT].gameObject.SetActive(true);
                    }
                    else
                    {
                        _markPossibles[MARK_ENCHANT].gameObject.SetActive(false);
                    }

                    // The evolution mark also shows when slot 0 of all three arrays ended true.
                    // This covers a completion reached on a partner that skipped the earlier test.
                    if (evolution == POSSIBLE ||
                        (evolutionCounter != null &&
                        evolutionCounter[(int)EVOLUTIONCONDITION.kSame] != null && evolutionCounter[(int)EVOLUTIONCONDITION.kSame][0] == true &&
                        evolutionCounter[(int)EVOLUTIONCONDITION.kEvolution] != null && evolutionCounter[(int)EVOLUTIONCONDITION.kEvolution][0] == true &&
                        evolutionCounter[(int)EVOLUTIONCONDITION.kMeterial] != null && evolutionCounter[(int)EVOLUTIONCONDITION.kMeterial][0] == true))
                    {
                        _markPossibles[MARK_EVOLUTION].gameObject.SetActive(true);
                    }
                    else
                    {
                        _markPossibles[MARK_EVOLUTION].gameObject.SetActive(false);
                    }
                    
                    if (mix == POSSIBLE)
                    {
                        _markPossibles[MARK_MIX].gameObject.SetActive(true);
                    }
                    else
                    {
                        _markPossibles[MARK_MIX].gameObject.SetActive(false);
                    }

                    if (transLevel == POSSIBLE)
                    {
                        // The transcendence mark uses index MARK_MAX.
                        _markPossibles[MARK_MAX].gameObject.SetActive(true);
                    }
                    else
                    {
                        _markPossibles[MARK_MAX].gameObject.SetActive(false);
                    }
                }
            }
            else if (_markPossibles != null && 0 < _markPossibles.Length)
            {
                // With every state settled before the scan, no mark can be POSSIBLE, so all
                // sprites are hidden.
                for (int i = 0; i < _markPossibles.Length; i++)
                {
                    if (_markPossibles[i] != null)
                    {
                        _markPossibles[i].gameObject.SetActive(false);
                    }
                }
            }
        }
        else if (_markPossibles != null && 0 < _markPossibles.Length)
        {
            for (int i = 0; i < _markPossibles.Length; i++)
            {
                if (_markPossibles[i] != null)
                {
                    _markPossibles[i].gameObject.SetActive(false);
                }
            }
        }

        // Below grade 6 the mix button shows and transcendence hides; from grade 6 they swap. This
        // runs whether or not the marks were evaluated.
        if (_btnMix != null && _btnTransLevel != null)
        {
            if (_aHero.tableData.Grade < 6)
            {
                if (_btnMix.gameObject.activeSelf == false)
                {
                    _btnMix.gameObject.SetActive(true);
                }
                if (_btnTransLevel.gameObject.activeSelf == true)
                {
                    _btnTransLevel.gameObject.SetActive(false);
                }
            }
            else
            {
                if (_btnMix.gameObject.activeSelf == true)
                {
                    _btnMix.gameObject.SetActive(false);
                }
                if (_btnTransLevel.gameObject.activeSelf == false)
                {
                    _btnTransLevel.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// 영웅 강화 이벤트 표시
    /// </summary>
    private void CheckEventEnchantUp()
    {
        if (_spriteEventEnchantUp != null)
        {
            // The enchant event badge follows UserInfo's active-event flag and is hidden when
            // UserInfo is absent.
            if (UserInfo.Instance != null && UserInfo.Instance.IsActiveEvent(EventID.kHeroEnchantUp) == true)
            {
                _spriteEventEnchantUp.gameObject.SetActive(true);
            }
            else
            {
                _spriteEventEnchantUp.gameObject.SetActive(false);
            }
        }
    }

    private void CheckMsgInfoEquip()
    {
        // Asks whether to open equipment management. The box calls OnInfoEquip by name on
        // confirmation and is skipped when either localized text is missing.
        if (MessageBoxUI.Instance != null)
        {
            string aMsg = InGameMessageTable.GetPropertyFromLanguage("HeroInfoUI.CheckMsgInfoEquip");
            string aOkText = InGameMessageTable.GetPropertyFromLanguage("_valueMessgeBoxOK");

            if (string.IsNullOrEmpty(aMsg) == false && string.IsNullOrEmpty(aOkText) == false)
            {
                MessageBoxUI.Instance.PushMessageBox(
                    aMsg,
                    gameObject,
                    "OnInfoEquip",
                    aOkText
                    );
            }
        }
    }

    /// <summary>
    /// 팝업 확인 버튼을 누를시 장비 관리 창으로 이동 동작
    /// </summary>
    public void OnInfoEquip()
    {
        // Builds a GameObject named like the equipment button so that OnClickInfo takes its
        // equipment branch, reusing that path's marker and state changes.
        GameObject aGo = new GameObject();
        aGo.name = "Button_HeroUI_Info_Equip";

        OnClickInfo(aGo);
    }

    public void ShowTransLevelInfo()
    {
        // With transcendence levels and the hero below its cap, the level is shown in the
        // transcendence label instead. It uses the percent text ExpGuage just wrote, e.g. "32
        // (45%) Max35".
        if (_heroTransLevel != null && _heroLevel != null && _heroLevelPercent != null)
        {
            if (0 < _aHero.trans_level && _aHero.level < _aHero.MaxLevel)
            {
                string msg = string.Empty;

                msg = string.Format("{0} {1} Max{2}", _aHero.level, _heroLevelPercent.text, _aHero.MaxLevel);

                if (string.IsNullOrEmpty(msg) == false)
                {
                    _heroTransLevel.text = msg;
                }

                if (_heroLevel.gameObject.activeSelf == true)
                {
                    _heroLevel.gameObject.SetActive(false);
                }

                if (_heroTransLevel.gameObject.activeSelf == false)
                {
                    _heroTransLevel.gameObject.SetActive(true);
                }

            }
            else
            {
                // Otherwise the plain level label returns and the transcendence label hides.
                if (_heroLevel.gameObject.activeSelf == false)
                {
                    _heroLevel.gameObject.SetActive(true);
                }
                if (_heroTransLevel.gameObject.activeSelf == true)
                {
                    _heroTransLevel.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 영웅 Lock 표시 버튼 액션
    /// </summary>
    public void OnClickHeroLock()
	{
        Send_C2S_Hero_Lock();
    }

	public void Send_C2S_Hero_Lock()
	{
        // Without a hero or a socket, nothing is sent and client error 1 is shown.
        if (_aHero != null && ClientSocket.Instance != null)
        {
            // 영웅 정보를 이용해서 보낸다.
            CPacket send = new CPacket();
            C2S_Hero_Lock tSend = new C2S_Hero_Lock();

            tSend.hero_uid = _aHero.uid;
            // Requests the opposite of the current lock state, 1 to lock and 0 to unlock. The
            // local flag stays unchanged until the server replies.
            tSend.is_lock = (_aHero.isLock == false) ? 1 : 0;

            send.AddBsonPacket<C2S_Hero_Lock>(tSend, PacketType.Hero_Lock);
            ClientSocket.Instance.SendPacketWaitRequest(send);
        }
        else
        {
            ClientError(1);
        }
	}

	/// <param name="packet">Packet.</param>
	public void Recv_S2C_Hero_Lock(CPacket packet)
	{
        // Applies the server's lock answer. A null packet reports client error 2, and a body that
        // fails to decode reports error 3.
        if (packet != null)
        {
            _prHeroLock = packet.GetBsonPacket<S2C_Hero_Lock>();
            if (_prHeroLock != null)
            {
                switch (_prHeroLock.result)
                {
                    // Result 0 applies the server's lock value to the badge, the sell button and
                    // the hero. The marks are then recomputed, because the lock blocks mixing and
                    // removes the hero as a partner.
                    case 0:
                        if (_tglHeroLock != null)
                        {
                            if (0 < _prHeroLock.is_lock)
                            {
                                _tglHeroLock.gameObject.SetActive(true);
                                _btnHeroSell.isEnabled = false;
                                _aHero.isLock = true;
                            }
                            else
                            {
                                _tglHeroLock.gameObject.SetActive(false);
                                _btnHeroSell.isEnabled = true;
                                _aHero.isLock = false;
                            }
                        }
                        CheckMarkPossible();
                        break;
                    // Results 1 and 2 show their own localized message, then close the panel
                    // through ErrorToClose.
                    case 1:
                        string errEmpty = InGameMessageTable.GetPropertyFromLanguage(
                            "HeroInfo_ClientError_HeroLock_NoUID");
                        if (MessageBoxUI.Instance != null && string.IsNullOrEmpty(errEmpty) == false)
                        {
                            MessageBoxUI.Instance.PushMessageBox(errEmpty);
                        }
                        ErrorToClose();
                        break;
                    case 2:
                        string errUnique = InGameMessageTable.GetPropertyFromLanguage(
                            "HeroInfo_ClientError_HeroLock_Unique");
                        if (MessageBoxUI.Instance != null && string.IsNullOrEmpty(errUnique) == false)
                        {
                            MessageBoxUI.Instance.PushMessageBox(errUnique);
                        }
                        ErrorToClose();
                        break;
                    // Result 98 is ignored, leaving the panel unchanged.
                    case 98:
                        break;
                    default:
                        // Any other result shows the generic server message with the code filled
                        // in, then closes the panel.
                        string errNONE = InGameMessageTable.GetPropertyFromLanguage(
                            "HeroInfo_ServerError_HeroLock");
                        if (MessageBoxUI.Instance != null && string.IsNullOrEmpty(errNONE) == false)
                        {
                            MessageBoxUI.Instance.PushMessageBox(string.Format(errNONE, _prHeroLock.result));
                        }
                        ErrorToClose();
                        break;
                }
            }
            else
            {
                ClientError(3);
            }
        }
        else
        {
            ClientError(2);
        }
    }

    /// <summary>
    /// Shows the client error text with the numeric code inserted. Confirming the box calls
    /// ErrorToClose by name, which returns to the team screen.
    /// </summary>
    public void ClientError(int errorCode)
    {
        string msg = InGameMessageTable.GetPropertyFromLanguage("HeroInfo_ClientError_HeroLock");
        msg = string.Format(msg, errorCode);

        MessageBoxUI.Instance.PushMessageBox(
            msg,
            gameObject,
            "ErrorToClose"
        );
    }

    /// <summary>
    /// Named callback target for message boxes; it closes the panel the same way Escape or the exit
    /// button does.
    /// </summary>
    public void ErrorToClose() { CloseUI(); }
}
