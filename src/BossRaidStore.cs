/*
 * Runs the boss-raid shop screen as a scene-wide singleton. Show fills a scrollable table with one
 * slot per shop entry for the equipment tab. BuyRaidItem remembers the chosen entry and opens a
 * confirmation box, whose confirm button calls Send_Raid_Shop_Purchase by name. Server replies
 * arrive through handlers registered with PacketManager in Awake: the shop-info reply updates the
 * coin count, and the purchase reply either shows the bought items or a localized error. The
 * scroll camera is hidden while bought items are displayed, and UnDisplayCharacterModel, passed to
 * CommonUI as a callback, restores it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BossRaidStore : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; other code reaches the shop through it.
    /// </summary>
    public static BossRaidStore Instance;

    public GameObject _uiObj;

    public UILabel[] static_labels;
    public UILabel label_red_coin;
    public GameObject obj_slot_item;

    public UITable _table;
    public UIDraggableCamera _draggableCamera;
    private bool _isFirstShow = true;

    /// <summary>
    /// Entry chosen by the last BuyRaidItem call; Send_Raid_Shop_Purchase reads its ID, so
    /// BuyRaidItem must run before a purchase is sent.
    /// </summary>
    public RaidStoreTableData BuyItemData { get { return _buyItemData; } }
    private RaidStoreTableData _buyItemData;

    /// <summary>
    /// Last red-coin balance reported by the shop-info reply.
    /// </summary>
    private int _myRedCoin;

    /// <summary>
    /// Tab positions. The numeric value is passed as the tab index to
    /// RaidStoreTable.GetTabPosIndexList, so EQUIP maps to 0.
    /// </summary>
    public enum RAIDSTORESTATE
    {
        EQUIP
    }

    #region Awake & Start

    /// <summary>
    /// The first instance becomes Instance and starts inactive, so it appears only when Show is
    /// called; a later copy destroys its GameObject. The packet handlers are registered in either
    /// branch.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            gameObject.SetActive(false);
        }
        else
        {
            Destroy(gameObject);
        }

        PacketManager.Instance.AddPacket(PacketType.Raid_Shop_Info, Recv_Raid_Shop_Info);
        PacketManager.Instance.AddPacket(PacketType.Raid_Shop_Purchase, Recv_Raid_Shop_Purchase);
    }

    void Start()
    {
        _uiObj.SetActive(true);
        // Looks up the UI camera by its exact name and makes it the viewport's source. If no
        // camera has that name, the source is left unchanged.
        Camera _c = Array.Find(Camera.allCameras, delegate (Camera cam) { return cam.name == "UI Camera1"; });
        if (_c != null)
        {
            _draggableCamera.gameObject.GetComponent<UIViewport>().sourceCamera = _c;
        }
    }

    #endregion Awake & Start

    // 다국어
    private void Localization()
    {
        // static_labels must have at least two entries assigned in the Inspector.
        static_labels[0].text = InGameMessageTable.GetPropertyFromLanguage("BossRaidStore_EquipTab");
        static_labels[1].text = InGameMessageTable.GetPropertyFromLanguage("BossRaidStore_Info");
    }

    public void Show()
    {
        if (_isFirstShow)
            Localization();
        
        gameObject.SetActive(true);
        // Always rebuilds the list for the equipment tab, the only tab the enum defines.
        StoreDataSet(BossRaidStore.RAIDSTORESTATE.EQUIP);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Rebuilds the slot list: destroys the existing table children, adds one slot built from
    /// obj_slot_item per table entry of the tab, then resets the layout and scroll position.
    /// </summary>
    public void StoreDataSet(BossRaidStore.RAIDSTORESTATE _tabPos)
    {
        if (_table != null)
        {
            if (_table.transform.childCount > 0)
            {
                for (int i = 0; i < _table.transform.childCount; i++)
                {
                    GameObject child = _table.transform.GetChild(i).gameObject;
                    if (child != null)
                    {
                        // Unity's Destroy takes effect at the end of the frame, so childCount
                        // stays unchanged while this loop runs.
                        Destroy(child);
                    }
                }
            }
            
            List<RaidStoreTableData> _dataList = new List<RaidStoreTableData>();
            _dataList = RaidStoreTable.GetTabPosIndexList((int)_tabPos);

            if (_dataList != null)
            {
                for (int j = 0; j < _dataList.Count; j++)
                {
                    ShopUIAosSlot _slot = NGUITools.AddChild(_table.gameObject, obj_slot_item).GetComponent<ShopUIAosSlot>();
                    _slot.SetupRaidStore(_dataList[j], _draggableCamera);
                }
            }

            // With fewer than seven entries vertical dragging is turned off by scale.y 0; for
            // example, 5 entries give 0 and 9 entries give 1.
            if (_dataList.Count < 7)
            {
                _draggableCamera.scale.y = 0;
            }
            else
            {
                _draggableCamera.scale.y = 1;
            }

            // Asks the UITable to lay out the new children on its next update, and returns the
            // camera to its origin.
            _table.repositionNow = true;
            _draggableCamera.transform.localPosition = Vector3.zero;
        }
    }
    
    /// <summary>
    /// Only stores the entry and opens a confirmation box; the request is sent when the box invokes
    /// Send_Raid_Shop_Purchase on this GameObject by name. An ID with no table entry does nothing.
    /// </summary>
    public void BuyRaidItem(int _storeID)
    {
        RaidStoreTableData tabPosData = Table<RaidStoreTableData>.GetProperty(_storeID);

        if (tabPosData!= null)
        {
            
            _buyItemData = tabPosData;
            ItemTableData itemData = Table<ItemTableData>.GetProperty(tabPosData.Sell_Item_ID);
            MessageBoxUI.Instance.PushMessageBox(itemData.IconID, tabPosData.Sell_Item_Count.ToString(), gameObject, "Send_Raid_Shop_Purchase", InGameMessageTable.GetPropertyFromLanguage("Buy"), itemData.ItemType);
        }
    }

    /// <summary>
    /// Requests the current raid-coin balance; the reply is handled by Recv_Raid_Shop_Info.
    /// </summary>
    public void Send_Raid_Shop_Info()
    {
        CPacket send = new CPacket();
        C2S_Raid_Shop_Info bson = new C2S_Raid_Shop_Info();
        send.AddBsonPacket(bson, PacketType.Raid_Shop_Info);
        ClientSocket.Instance.SendPacketWaitRequest(send);
    }

    private void Recv_Raid_Shop_Info(CPacket packet)
    {
        S2C_Raid_Shop_Info recv = packet.GetBsonPacket<S2C_Raid_Shop_Info>();
        if (recv != null)
        {
            TopInfoUI.Instance.ShowRaidCoinCount(recv.redCoin);
            _myRedCoin = recv.redCoin;
        }
    }

    private void Send_Raid_Shop_Purchase()
    {
        CPacket send = new CPacket();
        C2S_Raid_Shop_Purchase bson = new C2S_Raid_Shop_Purchase();
        bson.id = _buyItemData.ID;
        send.AddBsonPacket(bson, PacketType.Raid_Shop_Purchase);
        ClientSocket.Instance.SendPacketWaitRequest(send);
    }

    private void Recv_Raid_Shop_Purchase(CPacket packet)
    {
        S2C_Raid_Shop_Purchase recv = packet.GetBsonPacket<S2C_Raid_Shop_Purchase>();

        if (recv != null)
        {
            // Result 0 is success. Codes 1 through 4 each show a localized message looked up by
            // key, and any other code is shown as a raw number.
            switch (recv.result)
            {
                case 0:
                    {
                        // Only a single item or a ten-item package gets a display; other counts go
                        // straight to refreshing. CommonUI calls UnDisplayCharacterModel by name
                        // when the display is closed.
                        if (recv.buy_items.Length == 1)
                        {
                            _draggableCamera.gameObject.SetActive(false);
                            CommonUI.Instance.DisplayItem(recv.buy_items[0].table_id, recv.buy_items[0].prefix_id, this, "UnDisplayCharacterModel");
                        }
                        else if (recv.buy_items.Length == 10)
                        {
                            _draggableCamera.gameObject.SetActive(false);
                            CommonUI.Instance.DisplayPackageItem10(this, recv.buy_items, "UnDisplayCharacterModel");
                        }

                        // The "#,###" format groups thousands, so 12345 becomes 12,345, while a
                        // balance of 0 produces empty text.
                        label_red_coin.text = recv.redCoin.ToString("#,###");
                        // Re-requests equipment, item inventory and user info from the server so
                        // they reflect the purchase.
                        EquipInven.Instance.Send_C2S_Equip_Inven();
                        ItemInven.Instance.Send_C2S_Item_Inven();
                        UserInfo.Instance.SendUserInfo();
                    }
                    break;
                case 1:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("BossRaidStore_EnoughRedCoin"));
                    break;
                case 2:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("BossRaidStore_FullEquipInven"));
                    break;
                case 3:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("BossRaidStore_FullHeroInven"));
                    break;
                case 4:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("BossRaidStore_ProductDoesNotExist"));
                    break;
                case 99:
                    MessageBoxUI.Instance.PushMessageBox("ErrorCode : 99");
                    break;
                default:
                    MessageBoxUI.Instance.PushMessageBox("ErrorCode :" + recv.result);
                    break;
            }
        }
    }

    /// <summary>
    /// Callback from CommonUI after the bought items are shown; hides that display and brings back
    /// the scroll camera.
    /// </summary>
    public void UnDisplayCharacterModel()
    {
        CommonUI.Instance.Hide();
        _draggableCamera.gameObject.SetActive(true);
    }

    private void TopInfoBack()
    {
        TopInfoUI.Instance.OnBackButtonClick();
    }

}
