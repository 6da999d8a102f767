/*
 * Drives the item-crafting window: a tabbed list of recipe groups, a detail panel for the selected
 * recipe, and the server round trips for crafting and for normal or paid research. Picking a tab
 * rebuilds slot objects from MakeItemTable, grouped by SetGroupID, and a slot's card is handed to
 * MakeItemInfoSet, which shows either the make controls or the research state. MaterialCountSet
 * caches required and owned amounts in two arrays that are checked before each request. Replies
 * update the card flags and request fresh town and user info, while coroutines run the research
 * countdown and the two-second crafting effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ItemCreateUI : MonoBehaviour
{
    /// <summary> 통합 설정 </summary>
    #region Settings
    public const int MAX_MATERAIL_COUNT = 4;
    #endregion

    /// <summary>
    /// Indexed by TabType minus one, so toggle 0 belongs to kTab_1; the array needs one entry per
    /// tab value that can be selected.
    /// </summary>
    public UIToggle[] _tabToggles;
    /// <summary>
    /// Values start at 1, which is why every conversion to or from a toggle index adds or subtracts
    /// one.
    /// </summary>
    public enum TabType
    {
        kTab_1 = 1,
        kTab_2,
        kTab_3,
        kTab_4,
        kTab_5,
        kTab_6,
    }
    public ItemCreateUI.TabType _tabType = TabType.kTab_1;

    /// <summary> 싱글톤 인스턴스 </summary>
    #region Instance
    public static ItemCreateUI Instance;
    #endregion


    /// <summary> UI 오브젝트 설정 </summary>
    #region UI Objects
    public UILabel _label_makeItem_title;
    /// <summary>
    /// Text labels are filled once by Localization on the first Show, not on every open.
    /// </summary>
    public UILabel _label_makeItem_button;
    public UILabel _txt_researching;
    public UILabel _txt_makeItemCount;
    public UILabel _txt_research_btn;
    public UILabel _txt_researchCash_btn;

    public UISprite _makeItem_Icon;
    public GameObject _starInfo_Object;
    public UILabel _label_MakeItem_Name;

    /// <summary>
    /// Number of items to craft, kept between 1 and 10 by Show, IncreaseCount and DecreaseCount;
    /// every material requirement is multiplied by it.
    /// </summary>
    public int _make_item_count;
    public UILabel _label_item_count;
    /// <summary>
    /// Material slots in display order; the last slot always stands for gold, and the earlier ones
    /// for items produced by town objects.
    /// </summary>
    public UISprite[] _material_Icon;
    public UILabel[] _label_material_count;

    public UILabel _label_researchCondition_set;
    public UILabel _label_researchCondition_town;
    public UILabel _label_researchTime;
    public UILabel _label_researchingTime;
    public UILabel _label_townmove_btn;
    public UISprite _sprite_townIcon;

    /// <summary>
    /// Shows remaining research time over total research time, updated once a second by
    /// ResearchTime.
    /// </summary>
    public UISlider _slider_researching;
    public GameObject _obj_researchLabels;
    public GameObject _obj_makeItemCount;
    public GameObject _obj_make_btn;
    public GameObject _obj_research_btn;
    public GameObject _obj_townobjectMove_btn;
    public GameObject _obj_researchCash_btn;

    public GameObject _itemListTable;
    public UIDraggableCamera _draggableCamera;
    /// <summary>
    /// Added to the draggable camera at runtime in Awake; _tabClickSet disables it before jumping
    /// the camera to the top of a new list.
    /// </summary>
    SpringPosition _springPosition;
    #endregion


    /// <summary> 만들기 연출 </summary>
    #region make
    public GameObject obj_makeEffect;
    /// <summary>
    /// Full-screen blocker raised during the crafting effect so nothing underneath can be clicked.
    /// </summary>
    public GameObject obj_block;
    #endregion

    /// <summary> 프리팹 오브젝트 </summary>
    #region Prefab Object
    public GameObject _makeItemSlot;
    /// <summary>
    /// Vertical spacing between group slots: group i is placed at y = SlotHight * i, so with 150
    /// the third group sits at 300.
    /// </summary>
    [SerializeField]
    public int SlotHight;
    #endregion

    // 제작테이블 정보
    private MakeItemTableData makeItem_tableData;
    /// <summary>
    /// The card last passed to MakeItemInfoSet with a non-null value; it outlives list rebuilds and
    /// is what research replies and CreateReturnSelect act on.
    /// </summary>
    private CastleMakeItemSetSlot.MakeItemCard _makeItemCardInfo;

    /// <summary>
    /// All recipes of the current tab; null is tolerated and leaves the list empty.
    /// </summary>
    private List<MakeItemTableData> _makeItemDataList = new List<MakeItemTableData>();
    /// <summary>
    /// Working list reused for each group while _tabClickSet builds slots.
    /// </summary>
    private List<MakeItemTableData> _makeItemGroupDataList = new List<MakeItemTableData>();
    private List<CastleMakeItemSetSlot> _makeItemSlotObjList = new List<CastleMakeItemSetSlot>();
    /// <summary>
    /// Distinct SetGroupID values in the order they first appear in the tab's recipes, which fixes
    /// the top-to-bottom order of the slots.
    /// </summary>
    private List<int> _groupIDList = new List<int>();
    
    #region MonoBehisour

    /// <summary>
    /// Registers the singleton and hides the window at once, so Show must be called before anything
    /// is displayed.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        this.gameObject.SetActive(false);

        // scroll center SpringPosition
        _springPosition = _draggableCamera.gameObject.AddComponent<SpringPosition>();
    }

    /// <summary>
    /// Because Awake deactivates the object, Unity runs Start only after the first Show activates
    /// it, so the three packet handlers are registered from that point on.
    /// </summary>
    private void Start()
    {
        PacketManager.Instance.AddPacket(PacketType.Town_Object_Make, new EventHandler(Recv_S2C_MakeItem));
        PacketManager.Instance.AddPacket(PacketType.Town_Object_Research_Normal, new EventHandler(Recv_S2C_Town_Object_Research_Normal));
        PacketManager.Instance.AddPacket(PacketType.Town_Object_Research_Cash, new EventHandler(Recv_S2C_Town_Object_Research_Cash));
    }

    #endregion

    /// <summary>
    /// Runs only once, guarded by _isFirstShow in Show.
    /// </summary>
    private void Localization()
    {
        _label_makeItem_title.text = InGameMessageTable.GetPropertyFromLanguage("make_item_title_label");
        _label_makeItem_button.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Make");
        _txt_researching.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Researching");
        _txt_makeItemCount.text = InGameMessageTable.GetPropertyFromLanguage("Txt_CreateCount");
        _txt_research_btn.text = InGameMessageTable.GetPropertyFromLanguage("Txt_ResearchStart");
        _txt_researchCash_btn.text = InGameMessageTable.GetPropertyFromLanguage("Label_TownObject_Immedate");
        
        // 팝업 블레이드 비활성화
        if(obj_block != null)
        {
            obj_block.SetActive(false);
        }
    }
    #region Show/Hide UI
    bool _isFirstShow = true;
    /// <summary>
    /// Each open requests fresh town and user info, since research progress and material stock come
    /// from those two sources, and resets the craft count to 1.
    /// </summary>
    public void Show()
    {
        // Localization 실행
        if(true == _isFirstShow)
        {
            Localization();
            _isFirstShow = false;
        }
       
        this.gameObject.SetActive(true);
        TownInfo.Instance.Send_C2S_TownInfo();
        if (BigSizeEventPopupUI.Instance != null)
        {
            BigSizeEventPopupUI.Instance.Send_C2S_EventPopup(BigSizeEventPopupUI.EventPopupCallPlace.kItemCreate);
        }
        UserInfo.Instance.SendUserInfo();
        _make_item_count = 1;
        // The denominator 10 matches the cap enforced in IncreaseCount.
        _label_item_count.text = string.Format("{0}/10", _make_item_count);
    }
    #endregion

    #region _tabClickSet
    /// <summary>
    /// Rebuilds the whole list for a tab: it clears the old slots and the detail panel, resets the
    /// scroll position, collects the tab's group IDs and creates one slot per group.
    /// </summary>
    public void _tabClickSet(ItemCreateUI.TabType type)
    {
        ListAllDestroy();

        if(_springPosition != null)
            _springPosition.enabled = false;

        // The spring is disabled first so it cannot pull the camera back from this position.
        _draggableCamera.transform.localPosition = new Vector3(0f, 2900f, 0f);
       
        _tabType = type;

        // Setting the toggle by code keeps the tab bar in step when the tab is changed from
        // CreateReturnSelect rather than by a click.
        _tabToggles[((int)type) - 1].value = true;
        _makeItemDataList = MakeItemTable.MakeItemTableDataTabType(type);

        // SetGroupID 가져오기
        _groupIDList.Clear();
        if (_makeItemDataList != null)
        {
            for (int i = 0; i < _makeItemDataList.Count; ++i)
            {
                // Skipping IDs already listed keeps one slot per group, e.g. recipes with groups
                // 5, 5, 7 give the list 5, 7.
                if (_groupIDList.Contains(_makeItemDataList[i].SetGroupID))
                    continue;

                _groupIDList.Add(_makeItemDataList[i].SetGroupID);
            }
        }

        _makeItemSlotObjList.Clear();
        if (_groupIDList != null)
        {
            for (int i = 0; i < _groupIDList.Count; ++i)
            {
                // FindAll runs the predicate immediately, so capturing the loop variable i is
                // evaluated against the current group; each group has at least one recipe because
                // its ID came from the same list.
                _makeItemGroupDataList = _makeItemDataList.FindAll(var =>
                {
                    return var.SetGroupID == _groupIDList[i];
                });

                if (_makeItemGroupDataList != null)
                {
                    GameObject makeItemSlotObj = NGUITools.AddChild(_itemListTable, _makeItemSlot);
                    if (makeItemSlotObj)
                    {

                        CastleMakeItemSetSlot castleMakeItemSetSlot = makeItemSlotObj.GetComponent<CastleMakeItemSetSlot>();
                        if (castleMakeItemSetSlot)
                        {
                            // The slot gets the draggable camera so its own contents can scroll
                            // the shared list.
                            castleMakeItemSetSlot.Set(_makeItemGroupDataList, _draggableCamera);
                            castleMakeItemSetSlot.transform.localPosition = new Vector3(0f, SlotHight * i, 0f);
                            _makeItemSlotObjList.Add(castleMakeItemSetSlot);
                        }
                    }
                }
            }
        }
    }

    #endregion

    #region MakeItemInfoSet/MaterialCountSet/ListAllDestroy
    /// <summary>
    /// Shows the detail panel for one card, or clears it when given null. Every optional section is
    /// hidden first and then only those matching the card state are turned back on: researched
    /// cards get the count and make button, cards whose town condition is met get research controls
    /// or a running countdown, and the rest get a button to move to the required town object.
    /// </summary>
    public void MakeItemInfoSet(CastleMakeItemSetSlot.MakeItemCard _info)
    {
        // Stopped by name so an earlier card's countdown cannot keep writing into the panel; this
        // works only because the coroutine is also started by name.
        StopCoroutine("ResearchTime");

        _obj_researchLabels.SetActive(false);
        _obj_makeItemCount.SetActive(false);
        _obj_make_btn.SetActive(false);
        _obj_townobjectMove_btn.SetActive(false);
        _obj_research_btn.SetActive(false);
        _obj_researchCash_btn.SetActive(false);
        _label_researchCondition_set.gameObject.SetActive(false);
        _slider_researching.gameObject.SetActive(false);

        if (_info != null)
        {
            // Turns off the highlight on every slot before lighting this card, so at most one card
            // looks selected.
            if (_info.obj_select != null)
            {
                for (int i = 0; i < _makeItemSlotObjList.Count; i++)
                {
                    _makeItemSlotObjList[i].SelectSpriteOFF();
                }

                _info.obj_select.SetActive(true);
            }
            
            _makeItemCardInfo = _info;

            makeItem_tableData = _info._data;
            // The card is remembered even when it has no data, so in that case the panel stays
            // with every section hidden.
            if (makeItem_tableData == null) return;

            _makeItem_Icon.enabled = true;
            _makeItem_Icon.spriteName = makeItem_tableData.Icon;
            
            _label_MakeItem_Name.text = makeItem_tableData.Name;
            // Researched recipe: the make controls appear and materials are shown for crafting,
            // scaled by the current count.
            if (_info._isReserch == true)
            {
                _obj_makeItemCount.SetActive(true);
                _obj_make_btn.SetActive(true);
                MaterialCountSet();
            }
            else
            {
                if (_info._isConditionTownUpgrade == true)
                {
                    _obj_researchLabels.SetActive(true);
                    _obj_research_btn.SetActive(true);

                    // Research in progress replaces the start button with the progress slider and
                    // the pay-to-finish button.
                    if (_info._isReserching == true)
                    {
                        _obj_researchLabels.SetActive(false);
                        _obj_research_btn.SetActive(false);
                        _slider_researching.gameObject.SetActive(true);
                        _obj_researchCash_btn.SetActive(true);

                        StartCoroutine("ResearchTime");
                    }
                    else
                    {
                        if (_info._isReserchCondition == false)
                        {
                            _label_researchCondition_set.gameObject.SetActive(true);
                            // The message receives the card's Tab_Type minus one and its SetName
                            // as its two format arguments.
                            _label_researchCondition_set.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("ItemCreateUI_ResearchConditionSet"), _info._data.Tab_Type - 1, _info._data.SetName);
                        }
                    }

                    // Both the town-condition and no-condition branches show the research cost and
                    // research time from the research condition table.
                    MakeItemReserchConditionTableData researchData = Table<MakeItemReserchConditionTableData>.GetProperty(_info._data.ResearchConditionID);
                    if (researchData != null)
                    {
                        MaterialCountSet(researchData);
                        // ResearchTime is divided by 100, the same scale that totalReserchTime
                        // receives when research starts.
                        string time = GameUtil.GetTimeString(researchData.ResearchTime / 100);
                        _label_researchTime.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("ItemCreateUI_ResearchTime"), time);

                        TownObjectTableData townObject = Table<TownObjectTableData>.GetProperty(researchData.ConditionTownObjectID);
                        if (townObject != null)
                        {
                            _label_researchCondition_town.text = string.Format("{0} : Lv{1} {2}", InGameMessageTable.GetPropertyFromLanguage("ItemCreateUI_ResearchCondition"), townObject.Grade, townObject.Name);
                        }
                    }
                }
                else
                {
                    _obj_researchLabels.SetActive(true);
                    _obj_townobjectMove_btn.SetActive(true);

                    MakeItemReserchConditionTableData researchData = Table<MakeItemReserchConditionTableData>.GetProperty(_info._data.ResearchConditionID);
                    if (researchData != null)
                    {
                        MaterialCountSet(researchData);
                        string time = GameUtil.GetTimeString(researchData.ResearchTime / 100);
                        _label_researchTime.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("ItemCreateUI_ResearchTime"), time);

                        TownObjectTableData townObject = Table<TownObjectTableData>.GetProperty(researchData.ConditionTownObjectID);
                        if(townObject != null)
                        {
                            // This branch wraps the town level and name in a white colour tag,
                            // unlike the condition-met branch.
                            _label_researchCondition_town.text = string.Format("{0} :[ffffff] Lv{1} {2}[-]", InGameMessageTable.GetPropertyFromLanguage("ItemCreateUI_ResearchCondition"), townObject.Grade, townObject.Name);
                            _label_townmove_btn.text = string.Format("{0} {1}", townObject.Name, InGameMessageTable.GetPropertyFromLanguage("Txt_Move"));
                            _sprite_townIcon.spriteName = townObject.TitleIcon;
                        }
                    }

                }
            }


        }
        else
        {
            // The null path only clears the icon, name and material slots; _makeItemCardInfo is
            // left as it was.
            _makeItem_Icon.enabled = false;
            _starInfo_Object.SetActive(false);
            _label_MakeItem_Name.text = string.Empty;

            for (int i = 0; i < _material_Icon.Length; i++)
            {
                _material_Icon[i].enabled = false;
                _label_material_count[i].text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Ticks once a second while research runs. The remaining time for the card's research is read
    /// from TownInfo's single_research_list keyed by ResearchConditionID; the slider shows
    /// remaining over total, e.g. 300 left of 1200 gives 0.25. When the remaining value is no
    /// longer positive the card is marked researched and town info is requested again.
    /// </summary>
    IEnumerator ResearchTime()
    {
        while (true)
        {
            // Stops when no total is known, which also keeps the slider division from dividing by
            // zero.
            if (_makeItemCardInfo.totalReserchTime == 0)
                yield break;

            if (_makeItemCardInfo._data != null)
            {
                if (TownInfo.Instance.TownInfoData.single_research_list[_makeItemCardInfo._data.ResearchConditionID] > 0)
                {
                    _slider_researching.value = (float)TownInfo.Instance.TownInfoData.single_research_list[_makeItemCardInfo._data.ResearchConditionID] / (float)_makeItemCardInfo.totalReserchTime;
                    string tempTime = GameUtil.GetTimeString(TownInfo.Instance.TownInfoData.single_research_list[_makeItemCardInfo._data.ResearchConditionID]);
                    _label_researchingTime.text = tempTime;
                }
                else
                {
                    _makeItemCardInfo._isReserch = true;
                    _makeItemCardInfo._isReserching = false;

                    TownInfo.Instance.Send_C2S_TownInfo();

                    yield break;
                }
            }

            yield return new WaitForSeconds(1f);
        }
    }
    /// <summary>
    /// Required amounts per material slot; null until MaterialCountSet first runs, and read by the
    /// make and research requests.
    /// </summary>
    private int[] makeMaterialCount;
    /// <summary>
    /// Owned amounts per material slot: the save_point of the matching town object for item slots,
    /// or the user's gold for the last slot.
    /// </summary>
    private int[] saveMaterialCount;
    /// <summary>
    /// Fills the material slots for crafting the current recipe. Each requirement is the per-item
    /// count times _make_item_count, e.g. 5 per item with a count of 3 gives 15; with a save_point
    /// of 12 the label reads 12 / 15 in red. The loop runs over the icon slots, so the label array
    /// and the recipe's material arrays need at least as many entries, and there can be no more
    /// icons than MAX_MATERAIL_COUNT.
    /// </summary>
    private void MaterialCountSet()
    {

        if (makeItem_tableData != null)
        {
            makeMaterialCount = new int[MAX_MATERAIL_COUNT];
            saveMaterialCount = new int[MAX_MATERAIL_COUNT];

            for (int i = 0; i < _material_Icon.Length; i++)
            {
                _material_Icon[i].enabled = true;

                ItemTableData icon = null;
                icon = Table<ItemTableData>.GetProperty(makeItem_tableData._Material_IDs[i]);


                makeMaterialCount[i] = makeItem_tableData._Material_Counts[i] * _make_item_count;

                if (icon != null)
                {
                    _material_Icon[i].spriteName = icon.IconID;

                    // The last slot is gold: its label shows only the required amount, and the
                    // owned amount is taken from the user's gold.
                    if (i == (_material_Icon.Length - 1))
                    {
                        _label_material_count[i].text = makeMaterialCount[i].ToString();
                        saveMaterialCount[i] = UserInfo.Instance.UserInfoData.gold;
                    }
                    else
                    {
                        // An item material is owned through the town object whose MakeItem is that
                        // item; if none matches, the label keeps its earlier text and the owned
                        // amount stays 0.
                        TownObjectInfo townobj = System.Array.Find(TownInfo.Instance.TownInfoData.town_objects, val => val.tableData.MakeItem == icon.ID);
                        if (townobj != null)
                        {
                            saveMaterialCount[i] = townobj.save_point;                            
                            _label_material_count[i].text = string.Format("{0}{1}[-] / {2}", makeMaterialCount[i] > saveMaterialCount[i] ? "[ff0000]" : "[ffffff]",
                                                                                      saveMaterialCount[i].ToString(),                                                                                                                     makeMaterialCount[i].ToString());
                        }
                        townobj = null;
                    }
                    
                }
                else
                {
                    // A slot with no matching item table entry is shown blank.
                    _material_Icon[i].spriteName = " ";
                    _label_material_count[i].text = string.Empty;
                }

                icon = null;
            }
        }
    }

    /// <summary>
    /// Same as the crafting version but reads materials from the research condition row; the
    /// amounts are still multiplied by _make_item_count.
    /// </summary>
    private void MaterialCountSet(MakeItemReserchConditionTableData researchData)
    {
        if (researchData != null)
        {
            makeMaterialCount = new int[MAX_MATERAIL_COUNT];
            saveMaterialCount = new int[MAX_MATERAIL_COUNT];

            for (int i = 0; i < _material_Icon.Length; i++)
            {
                _material_Icon[i].enabled = true;

                ItemTableData icon = null;
                icon = Table<ItemTableData>.GetProperty(researchData._Material_IDs[i]);


                makeMaterialCount[i] = researchData._Material_Counts[i] * _make_item_count;

                if (icon != null)
                {
                    _material_Icon[i].spriteName = icon.IconID;

                    if (i == (_material_Icon.Length - 1))
                    {
                        _label_material_count[i].text = makeMaterialCount[i].ToString();
                        saveMaterialCount[i] = UserInfo.Instance.UserInfoData.gold;
                    }
                    else
                    {
                        TownObjectInfo townobj = System.Array.Find(TownInfo.Instance.TownInfoData.town_objects, val => val.tableData.MakeItem == icon.ID);
                        if (townobj != null)
                        {
                            saveMaterialCount[i] = townobj.save_point;

                            _label_material_count[i].text = string.Format("{0}{1}[-] / {2}", makeMaterialCount[i] > saveMaterialCount[i] ? "[ff0000]" : "[ffffff]",
                                                                                      saveMaterialCount[i].ToString(),
                                                                                      makeMaterialCount[i].ToString());
                        }
                        townobj = null;
                    }
                }
                else
                {
                    _material_Icon[i].spriteName = " ";
                    _label_material_count[i].text = string.Empty;
                }

                icon = null;
            }
        }
    }

    /// <summary>
    /// Clears the selected recipe and the detail panel, then destroys every slot under the list
    /// table, walking children from last to first; Unity completes Destroy at the end of the frame.
    /// </summary>
    public void ListAllDestroy()
    {
        makeItem_tableData = null;
        MakeItemInfoSet(null);

        for (int i = _itemListTable.transform.childCount - 1; i >= 0; i--)
        {
            GameObject obj = _itemListTable.transform.GetChild(i).gameObject;
            if (obj != null)
            {
                Destroy(obj);
            }
        }
    }
    #endregion

    #region MoneyInc/Dec
    /// <summary>
    /// Steps the count up to at most 10, then steps it back if the equipment inventory could not
    /// hold that many items, e.g. capacity 100 with 97 used rejects a count of 4.
    /// </summary>
    public void IncreaseCount()
    {
        if (_make_item_count < 10) ++_make_item_count;

        if (UserInfo.Instance.UserInfoData.accountInfo.nowEquipInvenCount + _make_item_count > UserInfo.Instance.UserInfoData.accountInfo.EquipInvenCount)
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ItemCreate_InvenOver"));
            _make_item_count--;
            return;
        }
        _label_item_count.text = string.Format("{0}/10",_make_item_count);
        
        // Runs after the label so that the new requirements match the shown count.
        MaterialCountSet();
    }

    /// <summary>
    /// Never goes below 1; it always refreshes the label and materials even when the count did not
    /// change.
    /// </summary>
    public void DecreaseCount()
    {
        if (_make_item_count > 1) --_make_item_count;

        _label_item_count.text = string.Format("{0}/10", _make_item_count);
        MaterialCountSet();
    }
    #endregion

    #region OnClick
    /// <summary>
    /// Acts only on the toggle that is now on, so a toggle being switched off triggers no rebuild.
    /// </summary>
    public void OnClickToggle(UIToggle _toggle)
    {
        for (int i = 0; i < _tabToggles.Length; i++)
        {
            if (_toggle == _tabToggles[i])
            {
                if (_tabToggles[i].value == true)
                {
                    _tabClickSet((TabType)(i + 1));
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Checks materials on the client, then the mail inventory check, then sends the craft request
    /// with the recipe ID and count, showing ConnectUI until Recv_S2C_MakeItem hides it.
    /// </summary>
    public void OnClickMakeButton()
    {
        if (makeItem_tableData == null) return;
        // Only the first three slots are compared here; the gold slot is handled by the server's
        // kNotEnoughGold reply.
        for(int i=0; i < 3; i++){
            if(makeMaterialCount[i] > saveMaterialCount[i]){
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_ItemCreate_NotEnough_Material"));
                return;
            }
        }

        if (MailUI.Instance.CheckItemInvenOver()) { return; }

        CPacket packet = new CPacket();
        C2S_MakeItem c2sPacket = new C2S_MakeItem();
        c2sPacket.make_item_table_id = makeItem_tableData.ID;
        c2sPacket.make_item_count = _make_item_count;
        packet.AddBsonPacket(c2sPacket, PacketType.Town_Object_Make);
        ClientSocket.Instance.SendPacketWaitRequest(packet);

        ConnectUI.Instance.Show();
    }

    #endregion

    #region Packet
    /// <summary>
    /// Clearing the list before deactivating means the next Show starts with an empty panel until a
    /// tab is chosen.
    /// </summary>
    public void Hide()
    {
        ListAllDestroy();

        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the waiting overlay, then reacts to the craft result; whatever the result, user and
    /// town info are requested again afterwards.
    /// </summary>
    public void Recv_S2C_MakeItem(CPacket packet)
    {
        ConnectUI.Instance.Hide();
        S2C_MakeItem _packeyType = packet.GetBsonPacket<S2C_MakeItem>();
        switch ((MakeItemResult)_packeyType.result)
        {
            case MakeItemResult.kSuccess:
                UserInfo.Instance.SendUserInfo();
                // Setting 1 and calling DecreaseCount leaves the count at 1 because of its guard,
                // but rewrites the label and material amounts.
                _make_item_count = 1;
                DecreaseCount();
                StopCoroutine("PlayMakeAniSuccess");
                // Started by name so a repeat result can stop the previous run first.
                StartCoroutine("PlayMakeAniSuccess", _packeyType);
                break;
            case MakeItemResult.kFail:
                StopCoroutine("PlayMakeAniFail");
                StartCoroutine("PlayMakeAniFail", _packeyType);
                break;
            case MakeItemResult.kNotEnoughMaterials:
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_ItemCreate_NotEnough_Material"));
                break;
            case MakeItemResult.kInvenOver:
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("LabelMakeItemInvenOver"));
                break;
            case MakeItemResult.kNotEnoughGold:
                // On confirmation the message box calls BuyGold on this object by name, so
                // renaming that method breaks the link.
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroEnchantUI_kNoMoney"), gameObject, "BuyGold");
                break;
            default:
                MessageBoxUI.Instance.PushMessageBox(String.Format("Server Error!!\nCode : " + _packeyType.result));
                break;
        }
        UserInfo.Instance.SendUserInfo();
        TownInfo.Instance.Send_C2S_TownInfo();
    }

    void BuyGold()
    {
        TopInfoUI.Instance.OnGoldButtonClick();
    }

    /// <summary>
    /// Applies the same three-slot material check as crafting, then sends the research start for
    /// the current recipe's research condition; makeItem_tableData must be set.
    /// </summary>
    public void Send_C2S_Town_Object_Research_Normal()
    {
        // 재료 부족하면 알림
        for (int i = 0; i < 3; i++)
        {
            if (makeMaterialCount[i] > saveMaterialCount[i])
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_ItemCreate_NotEnough_Material"));
                return;
            }
        }


        CPacket packet = new CPacket();
        C2S_Town_Object_Research_Normal sendItem = new C2S_Town_Object_Research_Normal();
        sendItem.research_id = makeItem_tableData.ResearchConditionID;
        packet.AddBsonPacket(sendItem, PacketType.Town_Object_Research_Normal);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    /// <summary>
    /// On success the card is marked as researching and given its total time, and town info is
    /// refreshed so single_research_list contains the new entry; the panel itself is not redrawn
    /// here.
    /// </summary>
    void Recv_S2C_Town_Object_Research_Normal(CPacket packet)
    {
        S2C_Town_Object_Research_Normal research = packet.GetBsonPacket<S2C_Town_Object_Research_Normal>();
        if (research != null)
        {
            switch ((S2C_Town_Object_Research_Normal_Result)research.result)
            {
                case S2C_Town_Object_Research_Normal_Result.SUCCESS:
                    _makeItemCardInfo._isReserching = true;

                    MakeItemReserchConditionTableData reservhTable = Table<MakeItemReserchConditionTableData>.GetProperty(_makeItemCardInfo._data.ResearchConditionID);
                    // Stored on the same scale as the remaining time read by ResearchTime, which
                    // makes their ratio the slider value.
                    _makeItemCardInfo.totalReserchTime = reservhTable.ResearchTime / 100;

                    TownInfo.Instance.Send_C2S_TownInfo();
                    UserInfo.Instance.SendUserInfo();
                    break;
                case S2C_Town_Object_Research_Normal_Result.NOT_ENOUGH_TOWNOBJECT_LEVEL:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ItemCreateUI_Result_NOT_ENOUGH_TOWNOBJECT_LEVEL"));
                    break;
                case S2C_Town_Object_Research_Normal_Result.NOT_ENOUGH_MATERIAL:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ItemCreateUI_Result_NOT_ENOUGH_MATERIAL"));
                    break;
                case S2C_Town_Object_Research_Normal_Result.NOT_ENOUGH_RESEARCH_GROUP:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ItemCreateUI_Result_NOT_ENOUGH_RESEARCH_GROUP"));
                    break;
                case S2C_Town_Object_Research_Normal_Result.OTHER_RESEARCH_IN_PROGRESS:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ItemCreateUI_Result_OTHER_RESEARCH_IN_PROGRESS"));
                    break;
                case S2C_Town_Object_Research_Normal_Result.DATA_ALREADY_EXIST:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ItemCreateUI_Result_DATA_ALREADY_EXIST"));
                    break;
                case S2C_Town_Object_Research_Normal_Result.NOT_ENOUGH_GOLD:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Costume_Buy_Result.kNotEnoughGold"));
                    break;
                case S2C_Town_Object_Research_Normal_Result.DB_ERROR:
                    MessageBoxUI.Instance.PushMessageBox("DB_Error");
                    break;
                default:
                    MessageBoxUI.Instance.PushMessageBox(string.Format("Error Code: {0}", research.result));
                    break;
            }
        }
    }

    /// <summary>
    /// Asks for confirmation before paying to finish research. The cost scales with the share of
    /// time left, rounded up: 300 left of 1200 with an UpJewelCount of 10 gives 2.5, so 3.
    /// </summary>
    public void OnClickTownObjectResearchCash()
    {
        int needRuby = 0;

        MakeItemReserchConditionTableData reservhTable = Table<MakeItemReserchConditionTableData>.GetProperty(_makeItemCardInfo._data.ResearchConditionID);
        if (reservhTable != null)
        {
            ItemTableData itemTable = Table<ItemTableData>.GetProperty(reservhTable.UpJewelID);
            if (itemTable != null)
            {
                needRuby = (int)Math.Ceiling((double)TownInfo.Instance.TownInfoData.single_research_list[_makeItemCardInfo._data.ResearchConditionID] / (double)_makeItemCardInfo.totalReserchTime * reservhTable.UpJewelCount);

                string message = string.Format(InGameMessageTable.GetPropertyFromLanguage("ItemCreateUI_Research_Immedate"), itemTable.Name, needRuby);
                // The confirm button calls Send_C2S_Town_Object_Research_Cash by name.
                MessageBoxUI.Instance.PushMessageBox(message, gameObject, "Send_C2S_Town_Object_Research_Cash");
            }
        }
    }

    public void Send_C2S_Town_Object_Research_Cash()
    {
        CPacket packet = new CPacket();
        C2S_Town_Object_Research_Cash sendItem = new C2S_Town_Object_Research_Cash();
        sendItem.research_id = makeItem_tableData.ResearchConditionID;
        packet.AddBsonPacket(sendItem, PacketType.Town_Object_Research_Cash);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }
    /// <summary>
    /// Success marks the card as researched immediately; DB_ERROR and unknown results show nothing.
    /// </summary>
    void Recv_S2C_Town_Object_Research_Cash(CPacket packet)
    {
        S2C_Town_Object_Research_Cash research = packet.GetBsonPacket<S2C_Town_Object_Research_Cash>();
        if (research != null)
        {
            switch ((S2C_Town_Object_Research_Cash_Result)research.result)
            {
                case S2C_Town_Object_Research_Cash_Result.SUCCESS:
                    _makeItemCardInfo._isReserching = false;
                    _makeItemCardInfo._isReserch = true;

                    TownInfo.Instance.Send_C2S_TownInfo();
                    UserInfo.Instance.SendUserInfo();
                    break;
                case S2C_Town_Object_Research_Cash_Result.NOT_ENOUTH_JEWEL:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("kAdvSecondGetItemNotEnoughRuby"));
                    break;
                case S2C_Town_Object_Research_Cash_Result.ALREADY_COMPLETE:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ItemCreateUI_Result_DATA_ALREADY_EXIST"));
                    break;
                case S2C_Town_Object_Research_Cash_Result.DB_ERROR:
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Looks for the user's first town object with the same type as the research condition's
    /// object, then closes this window and opens that object's info; if none matches, nothing
    /// happens.
    /// </summary>
    public void OnClickGotoTownInfo()
    {
        MakeItemReserchConditionTableData _reservhTable = Table<MakeItemReserchConditionTableData>.GetProperty(makeItem_tableData.ResearchConditionID);
        if (_reservhTable != null)
        {
            TownObjectTableData _townObject = Table<TownObjectTableData>.GetProperty(_reservhTable.ConditionTownObjectID);

            for (int i = 0; i < TownInfo.Instance.TownInfoData.town_objects.Length; ++i)
            {
                if (TownInfo.Instance.TownInfoData.town_objects[i].tableData.TownObjectType == _townObject.TownObjectType)
                {
                    Hide();
                    TownObjectInfoUI.Instance.Show(TownInfo.Instance.TownInfoData.town_objects[i]);
                    break;
                }
            }
        }
    }
    #endregion

    #region Animatio

    /// <summary>
    /// Blocks input, disables the list camera's UICamera and hides the top bar while the effect
    /// plays for two seconds, then shows the success result and restores all three.
    /// </summary>
    IEnumerator PlayMakeAniSuccess(S2C_MakeItem makeItem)
    {
        if (obj_block != null)
        {
            obj_block.SetActive(true);
        }

        if (_draggableCamera != null)
        {
            _draggableCamera.GetComponent<UICamera>().enabled = false;
        }

        TopInfoUI.Instance.Hide();

        if (obj_makeEffect != null)
        {
            obj_makeEffect.SetActive(true);
        }

        yield return new WaitForSeconds(2.0f);

        if (obj_makeEffect != null)
        {
            obj_makeEffect.SetActive(false);
        }

        ItemCreateResult.Instance.Show(true, makeItem);

        if (obj_block != null)
        {
            obj_block.SetActive(false);
        }

        if (_draggableCamera != null)
        {
            _draggableCamera.GetComponent<UICamera>().enabled = true;
        }

        TopInfoUI.Instance.Show();
    }

    /// <summary>
    /// Same sequence as PlayMakeAniSuccess, but the result popup is shown with false.
    /// </summary>
    IEnumerator PlayMakeAniFail(S2C_MakeItem makeItem)
    {
        if (obj_block != null)
        {
            obj_block.SetActive(true);
        }

        if (_draggableCamera != null)
        {
            _draggableCamera.GetComponent<UICamera>().enabled = false;
        }
        TopInfoUI.Instance.Hide();

        if (obj_makeEffect != null)
        {
            obj_makeEffect.SetActive(true);
        }

        yield return new WaitForSeconds(2.0f);

        if (obj_makeEffect != null)
        {
            obj_makeEffect.SetActive(false);
        }

        ItemCreateResult.Instance.Show(false, makeItem);

        if (obj_block != null)
        {
            obj_block.SetActive(false);
        }

        if (_draggableCamera != null)
        {
            _draggableCamera.GetComponent<UICamera>().enabled = true;
        }

        TopInfoUI.Instance.Show();
    }


    #endregion

    /// <summary>
    /// Only while the window is open: rebuilds the current tab, which clears the panel, then shows
    /// the remembered card again if it is researched or researching.
    /// </summary>
    public void CreateReturnSelect()
    {
        if (this.gameObject.activeSelf == true)
        {
            _tabClickSet(_tabType);

            if (_makeItemCardInfo != null)
            {
                if (_makeItemCardInfo._isReserch == true || _makeItemCardInfo._isReserching == true)
                     MakeItemInfoSet(_makeItemCardInfo);
            }
        }
    }
}
