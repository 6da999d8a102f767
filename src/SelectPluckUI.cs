/*
 * Runs a pick-one-hero popup. Show loads a SelectPluckTableData row by ID, builds SelectPluckItem
 * slots in a three-column grid, fills them with the row's hero IDs and selects the first one.
 * While the popup is shown, Update recycles slots one row at a time as the draggable camera passes
 * a row boundary, so long lists page through a fixed set of slot objects. Clicking a slot stores
 * its hero, redraws the model and stat panel, and records its index. The select button sends that
 * index and the table ID, and Recv_S2C_SelectHero handles the reply.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SelectPluckUI : MonoBehaviour
{

    /// <summary>
    /// Caps how many slot objects are created. Only min(MAX_SLOT, ID count) slots ever exist, so 20
    /// IDs still give 12 slots in four rows of three, and the recycler pages through the rest.
    /// </summary>
    const int MAX_SLOT = 12;
    /// <summary>
    /// Set in Awake, so slots talk to whichever panel woke last; SelectPluckItem reads
    /// SelectHeroIdx and calls back through it.
    /// </summary>
    public static SelectPluckUI Instance;

    [SerializeField]
    public HeroInfoLayout heroInfoLayout;
    public UILabel _txt_title;
    public GameObject _uiObj;

    /// <summary>
    /// _heroTableData is the hero from the last slot click, set through SetHeroData and read by
    /// DisplayModel and UpdateHeroInfo.
    /// </summary>
    private SelectPluckTableData _pluckTableData = null;
    private HeroTableData _heroTableData = null;
    public HeroTableData HeroTableData
    {
        get { return _heroTableData; }
    }

    /// <summary>
    /// obj_list_slot is the slot prefab that CreateListItem instances under obj_list_root.
    /// </summary>
    public GameObject obj_list_root;
    public GameObject obj_list_slot;

    public UILabel static_label_explain;
    public UILabel static_label_select;

    /// <summary>
    /// Dragging moves this camera, and its local position is what ScrollSelectPluckList compares
    /// against the row gap to decide when to recycle.
    /// </summary>
    public UIDraggableCamera _draggable_camera;
    public SpringPosition springpos_draggable;

    /// <summary>
    /// The first anchor places slot 0. Only the y distance to the second anchor (row step) and the
    /// x distance to the third (column step) are used.
    /// </summary>
    public Transform transform_firstSlotPos;
    public Transform transform_secondSlotPos;
    public Transform transform_thirdSlotPos;

    /// <summary>
    /// Both gaps are set in CreateListItem. The vertical gap is stored negative so adding it moves
    /// one row down; anchors at y 0 and y -150 give -150.
    /// </summary>
    private int _iVerCardGap = 0;  //y축
    private int _iHoriCardGap = 0;   //x축

    /// <summary>
    /// ID indices held by the first and last entries of _listItem. The window moves in whole rows
    /// of three, and _icurLastSlot can run past the final ID when the last row is padded with
    /// hidden slots.
    /// </summary>
    private int _icurStartSlot = 0;
    private int _icurLastSlot = 0;

    /// <summary>
    /// _isFirstShow limits Localize to the first Show. _isScrollItemUpdate lets Update run the
    /// recycler only between UpdateScroll and Hide.
    /// </summary>
    private bool _isFirstShow = true;
    private bool _isScrollItemUpdate = false;

    public Camera uiCamera2;
    /// <summary>
    /// Starts as the UIStretch camera and is replaced by uiCamera2 when both are present.
    /// </summary>
    private Camera uistretchCamera = null;

    /// <summary>
    /// -1 matches no slot, since slot indices start at 0, so no highlight shows until a click.
    /// UpdateScroll clicks slot 0 on each Show.
    /// </summary>
    private int _select_hero_idx = -1;
    public int SelectHeroIdx
    {
        get { return _select_hero_idx; }
        set { _select_hero_idx = value; }
    }

    /// <summary>
    /// Kept in screen order, with index 0 the top-left slot. Recycling moves entries between the
    /// front and back, and each layout pass positions slots by list index.
    /// </summary>
    private List<SelectPluckItem> _listItem = new List<SelectPluckItem>();
    private List<ActiveSkillLevelData> _listSkillData = new List<ActiveSkillLevelData>();

    /// <summary>
    /// The panel hides itself on load and appears only through Show. The Select_Hero reply handler
    /// is registered here, once per instance.
    /// </summary>
    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
        // Expects a UIStretch component on this same object.
        uistretchCamera = GetComponent<UIStretch>().uiCamera;

        if (uistretchCamera != null && uiCamera2 != null)
        {
            uistretchCamera = uiCamera2;
        }

        PacketManager.Instance.AddPacket(PacketType.Select_Hero, new EventHandler(Recv_S2C_SelectHero));
    }

    void Start()
    {
        // Start first runs when the panel is first activated by Show, turning _uiObj on at that
        // point.
        _uiObj.SetActive(true);
    }

    /// <summary>
    /// Fills fixed captions from InGameMessageTable by key. heroInfoLayout and its _txt_reuseTime
    /// must be assigned; the other labels are skipped when missing.
    /// </summary>
    void Localize()
    {
        if (static_label_explain != null)
        {
            static_label_explain.text = InGameMessageTable.GetPropertyFromLanguage("static_label_selectPluck_explain");
        }

        if (static_label_select != null)
        {
            static_label_select.text = InGameMessageTable.GetPropertyFromLanguage("HeroMix_SelectHero");
        }

        if (heroInfoLayout.static_label_attack != null)
        {
            heroInfoLayout.static_label_attack.text = InGameMessageTable.GetPropertyFromLanguage("HeroUIPvpTeamItemAttack");
        }
        if (heroInfoLayout.static_label_attack_type != null)
        {
            heroInfoLayout.static_label_attack_type.text = InGameMessageTable.GetPropertyFromLanguage("Type");
        }
        if (heroInfoLayout.static_label_def != null)
        {
            heroInfoLayout.static_label_def.text = InGameMessageTable.GetPropertyFromLanguage("HeroUIPvpTeamItemDefense");
        }
        if (heroInfoLayout.static_label_hp != null)
        {
            heroInfoLayout.static_label_hp.text = InGameMessageTable.GetPropertyFromLanguage("HeroUIPvpTeamItemHP");
        }
        if (heroInfoLayout.static_label_skill != null)
        {
            heroInfoLayout.static_label_skill.text = InGameMessageTable.GetPropertyFromLanguage("Text_PetUI_Info1_Skill");
        }

        if (_txt_title != null)
        {
            _txt_title.text = InGameMessageTable.GetPropertyFromLanguage("Text_HeroSelectCard");
        }

        heroInfoLayout._txt_reuseTime.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtHeroSkillReuseTime");

    }

    /// <summary>
    /// Order matters. InitHeroInfo clears the previous hero's labels and model before the new row
    /// loads, and _icurStartSlot is reset to 0 so UpdateScroll rebuilds the window from the top of
    /// the list.
    /// </summary>
    public void Show(int table_id)
    {
        if (_isFirstShow == true)
        {
            Localize();
            _isFirstShow = false;
        }

        gameObject.SetActive(true);
        InitHeroInfo();

        // If table_id has no row, _pluckTableData is null and UpdateScroll creates and fills
        // nothing.
        _pluckTableData = Table<SelectPluckTableData>.GetProperty(table_id);
        _icurStartSlot = 0;
        UpdateScroll();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        // The per-frame recycler stays off until the next UpdateScroll turns it on again.
        _isScrollItemUpdate = false;
    }

    //스크롤만 업뎃만하자
    void Update()
    {
        if (_isScrollItemUpdate == true)
        {
            ScrollSelectPluckList();
        }
    }


    //가 주어지면, MAX_SLOT개를 미리 생성해두고 Show, Hide 형태로 데이타 
    public void CreateListItem()
    {

        // Gaps are recomputed from the anchors on each call. The first-to-second y distance is the
        // row step and the first-to-third x distance is the column step.
        if (transform_firstSlotPos != null && transform_secondSlotPos != null)
        {
            _iVerCardGap = -(int)Math.Abs(transform_firstSlotPos.localPosition.y - transform_secondSlotPos.localPosition.y);
        }

        if (transform_firstSlotPos != null && transform_thirdSlotPos != null)
        {
            _iHoriCardGap = (int)(Math.Abs(transform_firstSlotPos.localPosition.x - transform_thirdSlotPos.localPosition.x));
        }

        // Creates one slot per ID up to MAX_SLOT. Slots go left to right and wrap after the third
        // column, so slot 4 lands at column 1, row 1 (counting from 0).
        if (_pluckTableData != null && _pluckTableData._SelectItemIDs.Length > 0)
        {
            horizontal = 0;
            vertical = 0;

            for (int i = 0; i < MAX_SLOT; i++)
            {
                if (i < _pluckTableData._SelectItemIDs.Length)
                {
                    // NGUITools.AddChild instances the slot prefab under obj_list_root. The name
                    // records the creation order.
                    GameObject obj = NGUITools.AddChild(obj_list_root, obj_list_slot);
                    obj.name = string.Format("{0}_SelectPluckItem", i);

                    SelectPluckItem item = obj.GetComponent<SelectPluckItem>();
                    item.transform.localPosition = new Vector3(
                                                        transform_firstSlotPos.localPosition.x + (_iHoriCardGap * horizontal),
                                                        transform_firstSlotPos.localPosition.y + (_iVerCardGap * vertical),
                                                        transform_firstSlotPos.localPosition.z);

                    if (horizontal == 2)
                    {
                        vertical++;
                        horizontal = 0;
                    }
                    else
                    {
                        horizontal++;
                    }

                    if (item != null)
                    {
                        // Each slot passes its drags to the shared draggable camera, so dragging
                        // on a slot scrolls the list.
                        item.SetDraggableCamera(_draggable_camera);
                    }

                    _listItem.Add(item);
                }
            }
        }
    }

    /// <summary>
    /// Moves the window forward. Each step moves the front slot to the back and loads the next ID
    /// into it. When fewer than three IDs remain, the row is padded with hidden slots so the window
    /// always advances by three. With 20 IDs and _icurLastSlot 17, repeatNum is 2: IDs 18 and 19
    /// load, then one hidden pad leaves _icurLastSlot at 20.
    /// </summary>
    void DownScrollList(int repeatNum)
    {
        for (int i = 0; i < repeatNum; i++)
        {
            SelectPluckItem item = _listItem[0];
            _listItem.RemoveAt(0);

            _icurStartSlot++;
            _icurLastSlot++;

            item.SetData(_pluckTableData._SelectItemIDs[_icurLastSlot], _icurLastSlot);
            _listItem.Add(item);
        }

        if (repeatNum < 3)
        {
            for (int i = 0; i < 3 - repeatNum; i++)
            {
                SelectPluckItem item = _listItem[0];
                _listItem.RemoveAt(0);

                _icurStartSlot++;
                _icurLastSlot++;

                item.SetData(_pluckTableData._SelectItemIDs[0], _icurLastSlot);
                _listItem.Add(item);
                _listItem[_listItem.Count - 1].Hide();
            }
        }


    }

    /// <summary>
    /// Runs each frame while the popup is shown. When the camera's y passes one row in either
    /// direction, the camera jumps back one row and three slots are recycled to the other end. The
    /// content seems to scroll while only the fixed slot set exists. The SpringPosition is disabled
    /// before each jump so it stops moving the camera while the position is rewritten.
    /// </summary>
    private void ScrollSelectPluckList()
    {
        //스크롤상단
        if (_icurLastSlot < _pluckTableData._SelectItemIDs.Length - 1)
        {
            // _iVerCardGap is negative, so this fires once the camera has moved a full row down.
            // Subtracting the gap lifts the camera by the same amount: y -160 with gap -150
            // becomes -10.
            if (_draggable_camera.transform.localPosition.y <= _iVerCardGap)
            {
                if (springpos_draggable != null)
                {
                    springpos_draggable.enabled = false;
                }

                _draggable_camera.transform.localPosition = new Vector3(10000f,
                    _draggable_camera.transform.localPosition.y - _iVerCardGap, 0f);

                // Recycles a full row when more than three IDs lie past _icurLastSlot. Otherwise
                // it recycles only the remaining ones, and DownScrollList pads the row.
                if (_pluckTableData._SelectItemIDs.Length - _icurLastSlot > 3)
                {
                    DownScrollList(3);
                }
                else
                {
                    DownScrollList(_pluckTableData._SelectItemIDs.Length - _icurLastSlot - 1);
                }

                // All slots are re-laid from the top-left anchor because the list order changed.
                horizontal = 0;
                vertical = 0;

                for (int i = 0; i < _listItem.Count; i++)
                {
                    _listItem[i].transform.localPosition = new Vector3(
                                    transform_firstSlotPos.localPosition.x + (_iHoriCardGap * horizontal),
                                    transform_firstSlotPos.localPosition.y + (_iVerCardGap * vertical),
                                    transform_firstSlotPos.localPosition.z);

                    if (horizontal == 2)
                    {
                        vertical++;
                        horizontal = 0;
                    }
                    else
                    {
                        horizontal++;
                    }
                }
            }
        }

        //스크롤하단
        if (_icurStartSlot > 2)
        {
            if (_draggable_camera.transform.localPosition.y > 0f)
            {
                if (springpos_draggable != null)
                {
                    springpos_draggable.enabled = false;
                }

                _draggable_camera.transform.localPosition = new Vector3(10000f,
                    _draggable_camera.transform.localPosition.y + _iVerCardGap, 0f);

                for (int i = 0; i < 3; i++)
                {
                    SelectPluckItem item = _listItem[_listItem.Count - 1];
                    _listItem.RemoveAt(_listItem.Count - 1);
                    _icurStartSlot -= 1;
                    _icurLastSlot -= 1;

                    item.SetData(_pluckTableData._SelectItemIDs[_icurStartSlot], _icurStartSlot);
                    _listItem.Insert(0, item);
                }

                horizontal = 0;
                vertical = 0;
                for (int i = 0; i < _listItem.Count; i++)
                {
                    _listItem[i].transform.localPosition = new Vector3(
                                    transform_firstSlotPos.localPosition.x + (_iHoriCardGap * horizontal),
                                    transform_firstSlotPos.localPosition.y + (_iVerCardGap * vertical),
                                    transform_firstSlotPos.localPosition.z);

                    // Every slot is shown here because slots hidden as padding may now hold real
                    // IDs again.
                    _listItem[i].Show();
                    if (horizontal == 2)
                    {
                        vertical++;
                        horizontal = 0;
                    }
                    else
                    {
                        horizontal++;
                    }
                }

            }
        }

        // Caps x at 10000, the x value every other placement in this class gives the camera.
        if (_draggable_camera.transform.localPosition.x > 10000f)
        {
            if (springpos_draggable != null)
            {
                springpos_draggable.enabled = false;
            }


            _draggable_camera.transform.localPosition = new Vector3(10000f,
                _draggable_camera.transform.localPosition.y, _draggable_camera.transform.localPosition.z);
        }


    }

    /// <summary>
    /// Fills slots from the start of the ID list, giving slot i ID i and index i; this relies on
    /// _icurStartSlot being 0 as Show sets it. _icurLastSlot starts at _icurStartSlot - 1 and ends
    /// on the last filled slot. With 5 IDs and 12 slots, slots 0 to 4 fill, the rest hide, and
    /// _icurLastSlot is 4.
    /// </summary>
    void UpdateScroll()
    {
        if (_listItem.Count == 0)
            CreateListItem();

        _icurLastSlot = (int)(Mathf.Floor(_icurStartSlot - 1));

        if (_pluckTableData != null)
        {
            for (int i = 0; i < _listItem.Count; i++)
            {
                if (i < _pluckTableData._SelectItemIDs.Length && _icurLastSlot + 1 < _pluckTableData._SelectItemIDs.Length)
                {
                    _icurLastSlot += 1;
                    _listItem[i].SetData(_pluckTableData._SelectItemIDs[i], i);
                    _listItem[i].Show();

                    //정보보여주기 초기화
                    if (i == 0)
                    {
                        // Clicking slot 0 in code selects it and draws its hero, so the info panel
                        // shows the first hero right after Show.
                        _listItem[i].OnClickItem();
                    }
                }
                else
                {
                    _listItem[i].Hide();
                }
            }

            if (springpos_draggable != null)
            {
                springpos_draggable.enabled = false;
            }
            // The camera returns to its fixed start position before the recycler is switched on.
            _draggable_camera.transform.localPosition = new Vector3(10000f, -23f, 0f);

            _isScrollItemUpdate = true;
        }

    }

    public void OnClickExit()
    {
        Hide();
    }

    public void OnClickSelectHero()
    {
        // Sends the current selection, which is 0 right after Show because of the automatic click.
        Send_C2S_SelectHero();
    }

    public void SetHeroData(HeroTableData data)
    {
        _heroTableData = data;
    }

    /// <summary>
    /// _heroTableData must be set first, as SelectPluckItem.OnClickItem does through SetHeroData.
    /// </summary>
    public void UpdateUI()
    {
        DisplayModel();
        UpdateHeroInfo();
    }

    /// <summary>
    /// The model instance on display, replaced on each successful DisplayModel.
    /// </summary>
    GameObject _characterModelObject = null;

    /// <summary>
    /// Loads the hero prefab from ResourceManager by path. If none is found, the previous model
    /// stays. Otherwise the old model and a sibling named shadow are destroyed before the new one
    /// is parented to hero_position.
    /// </summary>
    void DisplayModel()
    {
        string data_code = ResourceManager.CharacterPath() + _heroTableData.DataCode;
        GameObject model = ResourceManager.Instance.RetrieveObject<GameObject>(data_code);
        if (model != null)
        {
            //기존에 있는 키우기용 모델을 지운다.
            if (_characterModelObject != null)
            {
                //Shadow를 찾아서 같이 삭제해준다.
                Transform shadow_transform = _characterModelObject.transform.parent.FindChild("shadow");

                if (shadow_transform != null)
                {
                    Destroy(shadow_transform.gameObject);
                }

                NGUITools.DestroyImmediate(_characterModelObject);
            }

            //영웅의 포지션에 앉힌다.
            _characterModelObject = NGUITools.AddChild(heroInfoLayout.hero_position.gameObject, model);

            //현재 키우기 영웅은 트랜스폼을 적용한 상태이다.
            UICharacter cc = _characterModelObject.AddComponent<UICharacter>();
            cc._showShadow = false;
            cc.transform.localPosition = new Vector3(0f, 0f, 0f);
            // UIScale acts as a percentage for both the transform and its particles, so 150 gives
            // 1.5. The model is then turned 180 degrees about Y.
            cc.transform.localScale = Vector3.one * ((float)_heroTableData.UIScale * 0.01f);
            cc.transform.Rotate(new Vector3(0, 180, 0));

            cc.SetParticleScale(_heroTableData.UIScale * 0.01f);
            cc.SetLayerName("Popup");
        }
    }

   

    /// <summary>
    /// Groups the info panel's widgets into one serializable block. static_label fields hold
    /// captions from Localize, label fields hold per-hero values from UpdateHeroInfo, and the _lbl
    /// and _spr fields make up the skill tooltip.
    /// </summary>
    [System.Serializable]
    public class HeroInfoLayout
    {
        public UILabel static_label_attack_type;
        public UILabel static_label_hp;
        public UILabel static_label_attack;
        public UILabel static_label_def;
        public UILabel static_label_skill;

        public UILabel label_name;
        public UILabel label_attack_type;
        public UILabel label_attack;
        public UILabel label_def;
        public UILabel label_hp;
        public UILabel label_title;
        public Transform hero_position;
        public GameObject btn_hero;
        public UISprite[] sprite_skills;

        public GameObject obj_skill_tooltip_bg;
        public UILabel _lbl_SkillName;
        public UILabel _lbl_reuseTime;
        public UILabel _lbl_Desc;
        public UILabel _lbl_Tier;
        public UILabel _txt_reuseTime;
        public UISprite[] _spr_Level;
    }

    /// <summary>
    /// Blanks the info panel. Value labels, the tooltip and the skill icons are hidden, and the
    /// UICharacter model under hero_position is destroyed when that transform has any child. Every
    /// widget named here must be assigned.
    /// </summary>
    public void InitHeroInfo()
    {
        heroInfoLayout.label_attack.gameObject.SetActive(false);
        heroInfoLayout.label_attack_type.gameObject.SetActive(false);
        heroInfoLayout.label_def.gameObject.SetActive(false);
        heroInfoLayout.label_hp.gameObject.SetActive(false);
        heroInfoLayout.label_name.gameObject.SetActive(false);
        heroInfoLayout.label_title.gameObject.SetActive(false);

        heroInfoLayout.obj_skill_tooltip_bg.SetActive(false);

        for (int i = 0; i < heroInfoLayout.sprite_skills.Length; i++)
        {
            heroInfoLayout.sprite_skills[i].gameObject.SetActive(false);
        }

        if (heroInfoLayout.hero_position.transform.childCount > 0)
        {
            Destroy(heroInfoLayout.hero_position.GetComponentInChildren<UICharacter>().gameObject);
        }
    }

    //30레벨, tier5 고정스탯
    void UpdateHeroInfo()
    {
        // The skill list is rebuilt for each hero, so the OnPressSkill handlers read only the
        // current hero's skills.
        _listSkillData.Clear();

        if (heroInfoLayout.label_name != null)
        {
            heroInfoLayout.label_name.gameObject.SetActive(true);
            heroInfoLayout.label_name.text = _heroTableData.Name;
        }

        // The returned status supplies the hp, attack and defense values shown below.
        HeroUIConst.HeroStatus hero_status = HeroUIDataManager.Instance.HeroStatusGet(_heroTableData, 30, 5);

        if (heroInfoLayout.label_hp != null)
        {
            heroInfoLayout.label_hp.gameObject.SetActive(true);
            heroInfoLayout.label_hp.text = hero_status.hp.ToString();
        }

        if (heroInfoLayout.label_attack != null)
        {
            heroInfoLayout.label_attack.gameObject.SetActive(true);
            heroInfoLayout.label_attack.text = hero_status.attack.ToString();
        }

        if (heroInfoLayout.label_def != null)
        {
            heroInfoLayout.label_def.gameObject.SetActive(true);
            heroInfoLayout.label_def.text = hero_status.defense.ToString();
        }

        if (heroInfoLayout.label_attack_type != null)
        {
            heroInfoLayout.label_attack_type.gameObject.SetActive(true);
            heroInfoLayout.label_attack_type.text = PictureBookUI.Instance.LabelCharacterType(_heroTableData.HeroType);
        }

        if (heroInfoLayout.label_title != null)
        {
            heroInfoLayout.label_title.gameObject.SetActive(true);
            heroInfoLayout.label_title.text = _heroTableData.Title;
        }

        //skill info
        if (_heroTableData.SkillID.Length > 0)
        {
            // All skill icons are hidden first, so a hero with fewer skills than the previous one
            // shows no leftover icons.
            for (int j = 0; j < heroInfoLayout.sprite_skills.Length; j++)
            {
                heroInfoLayout.sprite_skills[j].gameObject.SetActive(false);
            }

            for (int i = 0; i < _heroTableData.SkillID.Length; i++)
            {
                // Each skill is looked up with level argument 0. A missing entry is skipped: its
                // icon stays hidden and nothing is added to _listSkillData.
                _tempSkillData = ActiveSkillLevelTable.GetPropertySkillData(_heroTableData.SkillID[i], 0);

                if (_tempSkillData != null)
                {
                    _listSkillData.Add(_tempSkillData);
                    if (heroInfoLayout.sprite_skills[i] != null)
                    {
                        heroInfoLayout.sprite_skills[i].gameObject.SetActive(true);
                        heroInfoLayout.sprite_skills[i].spriteName = _tempSkillData.skillInfoData.SkillIcon;
                    }
                }

            }
        }
    }


    /// <summary>
    /// Scratch holder for the skill currently looked up inside UpdateHeroInfo's loop.
    /// </summary>
    private ActiveSkillLevelData _tempSkillData = null;

    #region Send_Pakcet

    /// <summary>
    /// Packs the selected slot index and the pick table's ID into a Select_Hero BSON packet.
    /// SendPacketWaitRequest sends it, and the reply reaches Recv_S2C_SelectHero through the
    /// handler registered in Awake.
    /// </summary>
    public void Send_C2S_SelectHero()
    {
        CPacket msg = new CPacket();

        C2S_Select_Hero data = new C2S_Select_Hero();
        data.select_hero_idx = SelectHeroIdx;
        data.table_id = _pluckTableData.ID;
        msg.AddBsonPacket(data, PacketType.Select_Hero);

        ClientSocket.Instance.SendPacketWaitRequest(msg);
    }

    /// <summary>
    /// Holds the attribute from the last reply with result 0 that arrived while a MailUI existed.
    /// </summary>
    public int _save_attribute { get; set; }

    /// <summary>
    /// Result 0 means success. If a MailUI exists, it sends a mail fetch for the active mail slot's
    /// uid and keeps rev.attribute; with no MailUI, nothing happens. Results 1 and 2 show localized
    /// messages by key, and any other code is shown raw after "Err Code".
    /// </summary>
    public void Recv_S2C_SelectHero(CPacket packet)
    {
        if (packet != null)
        {
            S2C_Select_Hero rev = packet.GetBsonPacket<S2C_Select_Hero>();

            if (rev != null)
            {
                // Success Result
                if (rev.result == 0)
                {
                    //초이스
                    if (MailUI.Instance != null)
                    {
                        MailUI.Instance.Send_C2S_Mail_Fetch(MailUI.Instance.ActiveSlot._mailInfo.uid);

                        _save_attribute = rev.attribute;
                    }
                }
                else if (rev.result == 1)
                {
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("msg_hero_inven_over"));
                }
                else if (rev.result == 2)
                {
                    //함정유저
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ShopUIInAppResultkHacking"));
                }
                else
                {
                    MessageBoxUI.Instance.PushMessageBox(string.Format("Err Code : {0}", rev.result));
                }
            }
        }
    }
    #endregion

    #region Skill Button
    /// <summary>
    /// Fills and shows the tooltip from the first entry of _listSkillData, which follows SkillID
    /// order minus skipped skills. Pip i shows when i &lt; SkillLevel, so SkillLevel 3 lights the
    /// first three pips.
    /// </summary>
    public void OnPressSkill1()
    {
        if (heroInfoLayout.obj_skill_tooltip_bg != null && _listSkillData[0] != null)
        {
            heroInfoLayout.obj_skill_tooltip_bg.SetActive(true);
            heroInfoLayout._lbl_SkillName.text = _listSkillData[0].skillInfoData.Name;
            heroInfoLayout._lbl_reuseTime.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblHeroSkillReuseTime"), _listSkillData[0].CoolTimeStr);
            heroInfoLayout._lbl_Desc.text = _listSkillData[0].optionDesc;
            heroInfoLayout._lbl_Tier.text = string.Format("Tier.{0}", _listSkillData[0].TierGrade);

            for (int i = 0; i < heroInfoLayout._spr_Level.Length; i++)
                heroInfoLayout._spr_Level[i].gameObject.SetActive(i < _listSkillData[0].SkillLevel);
        }
    }

    /// <summary>
    /// Same as OnPressSkill1, using the second entry of _listSkillData.
    /// </summary>
    public void OnPressSkill2()
    {
        if (heroInfoLayout.obj_skill_tooltip_bg != null && _listSkillData[1] != null)
        {
            heroInfoLayout.obj_skill_tooltip_bg.SetActive(true);
            heroInfoLayout._lbl_SkillName.text = _listSkillData[1].skillInfoData.Name;
            heroInfoLayout._lbl_reuseTime.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblHeroSkillReuseTime"), _listSkillData[1].CoolTimeStr);
            heroInfoLayout._lbl_Desc.text = _listSkillData[1].optionDesc;
            heroInfoLayout._lbl_Tier.text = string.Format("Tier.{0}", _listSkillData[1].TierGrade);

            for (int i = 0; i < heroInfoLayout._spr_Level.Length; i++)
                heroInfoLayout._spr_Level[i].gameObject.SetActive(i < _listSkillData[1].SkillLevel);
        }
    }


    /// <summary>
    /// Same as OnPressSkill1, using the third entry.
    /// </summary>
    public void OnPressSkill3()
    {
        if (heroInfoLayout.obj_skill_tooltip_bg != null && _listSkillData[2] != null)
        {
            heroInfoLayout.obj_skill_tooltip_bg.SetActive(true);
            heroInfoLayout._lbl_SkillName.text = _listSkillData[2].skillInfoData.Name;
            heroInfoLayout._lbl_reuseTime.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblHeroSkillReuseTime"), _listSkillData[2].CoolTimeStr);
            heroInfoLayout._lbl_Desc.text = _listSkillData[2].optionDesc;
            heroInfoLayout._lbl_Tier.text = string.Format("Tier.{0}", _listSkillData[2].TierGrade);

            for (int i = 0; i < heroInfoLayout._spr_Level.Length; i++)
                heroInfoLayout._spr_Level[i].gameObject.SetActive(i < _listSkillData[2].SkillLevel);
        }
    }


    /// <summary>
    /// Same as OnPressSkill1, using the fourth entry.
    /// </summary>
    public void OnPressSkill4()
    {
        if (heroInfoLayout.obj_skill_tooltip_bg != null && _listSkillData[3] != null)
        {
            heroInfoLayout.obj_skill_tooltip_bg.SetActive(true);
            heroInfoLayout._lbl_SkillName.text = _listSkillData[3].skillInfoData.Name;
            heroInfoLayout._lbl_reuseTime.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblHeroSkillReuseTime"), _listSkillData[3].CoolTimeStr);
            heroInfoLayout._lbl_Desc.text = _listSkillData[3].optionDesc;
            heroInfoLayout._lbl_Tier.text = string.Format("Tier.{0}", _listSkillData[3].TierGrade);

            for (int i = 0; i < heroInfoLayout._spr_Level.Length; i++)
                heroInfoLayout._spr_Level[i].gameObject.SetActive(i < _listSkillData[3].SkillLevel);
        }
    }

    /// <summary>
    /// Hides the tooltip that the OnPressSkill handlers opened.
    /// </summary>
    public void OnReleseSkill()
    {
        if (heroInfoLayout.obj_skill_tooltip_bg != null)
        {
            heroInfoLayout.obj_skill_tooltip_bg.gameObject.SetActive(false);
        }
    }

    #endregion

    #region SlotCamera2_properties
    /// <summary>
    /// Column and row cursors shared by CreateListItem and ScrollSelectPluckList. Each layout pass
    /// resets both to 0, and the column wraps to 0 after reaching 2, moving to the next row.
    /// </summary>
    private int horizontal = 0;
    private int vertical = 0;
    #endregion
}
