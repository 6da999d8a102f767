/*
 * Fills one mail list row: Setup takes a MailInfo, looks up the attached reward in the item, hero
 * or equipment table, picks the icon atlas, builds the description text and starts an expiry
 * countdown. The ExpireTime coroutine updates the expiry label once per second and, at zero, calls
 * SwitchState(kExpire), which hides the fetch button; Setup calls SwitchState(kNormal) to show it
 * again. Setup first stops any running countdown, so the slot can be set up again with another
 * mail. Clicks on the fetch button are passed to the MailUI singleton with this slot.
 */
using UnityEngine;
using System.Collections;

public class MailUISlot : MonoBehaviour
{
    /// <summary>
    /// SwitchState only acts on kNormal and kExpire; Unknown leaves the fetch button as it is.
    /// </summary>
    public enum State
    { 
        Unknown         = 0,
        kNormal         = 1,        // 일반
        kExpire         = 2,         // 만료
    } 

    /// <summary>
    /// Row looked up in Setup for the mail's table_type and table_id, cast back to ItemTableData,
    /// HeroTableData or EquipItemTableData by that same type.
    /// </summary>
    public BaseProperty     _itemData;
    public MailInfo         _mailInfo;
    public UISprite         _itemImage;
    public UILabel          _contextLabel;
    public UILabel          _expireLabel;
    public UIDragCamera     _dragCamera;
    public UIButton         _fetchButton;

    public UIAtlas          _heroIconAtlas;
    public UIAtlas          _itemIconAtlas;

    public UIAtlas          _petIconAtlas;

    public UILabel          _labelFetch;
    public UILabel          _txtExpire;

    public State            _state;

    /// <summary>
    /// Start runs once per object, so these button and expiry captions are set once, not on every
    /// Setup.
    /// </summary>
    void Start()
    {
        _labelFetch.text = InGameMessageTable.GetPropertyFromLanguage("MailUI_Fetch_Text");
        _txtExpire.text = InGameMessageTable.GetPropertyFromLanguage("MailUISlot_Expire_Label");
    }

    /// <summary>
    /// UI상에서 보이게..
    /// </summary>
    public void Show()
    {
        if (false == gameObject.activeSelf)
            gameObject.SetActive(true);
    }

    /// <summary>
    /// UI상에서 숨기기...
    /// </summary>
    public void Hide()
    {
        if (true == gameObject.activeSelf)
            gameObject.SetActive(false);
    }

    /// <summary>
    /// Gives the slot's UIDragCamera the list's draggable camera, so drags that start on this slot
    /// move that camera.
    /// </summary>
    public void SetDraggableCamera(UIDraggableCamera camera)
    {
        _dragCamera.draggableCamera = camera;
    }

    /// <summary>
    /// Returns true only if mail is non-null, table_id is positive, table_type is item, hero or
    /// equipment, and the description text could be built. An unknown table_type hides the slot,
    /// but the later false returns leave it active with _mailInfo already replaced.
    /// </summary>
    public bool Setup(MailInfo mail)
    {
        // Stopping by name only finds coroutines started by name, which matches
        // StartCoroutine("ExpireTime") below; this runs even when the new mail is rejected.
        StopCoroutine("ExpireTime");

        bool retVal = false;

        if (null != mail && 0 < mail.table_id)
        {
            _mailInfo = mail;

            switch ((MailUI.TableType)_mailInfo.table_type)
            {
                case MailUI.TableType.kItem:
                    _itemData = Table<ItemTableData>.GetProperty(_mailInfo.table_id);
                    break;
                case MailUI.TableType.kHero:
                    _itemData = Table<HeroTableData>.GetProperty(_mailInfo.table_id);
                    break;
                case MailUI.TableType.kEquip:
                    _itemData = Table<EquipItemTableData>.GetProperty(_mailInfo.table_id);
                    break;
                default:
                    gameObject.SetActive(false);
                    return false;
            }

            string itemIconName = string.Empty;
            string itemName = string.Empty;

            // If the lookup returned null, itemIconName stays empty: the sender branch then keeps
            // the old sprite, and both message branches return false.
            if (null != _itemData)
            {
                switch (((MailUI.TableType)_mailInfo.table_type))
                {
                    case MailUI.TableType.kItem:
                        if (_itemImage.atlas != _itemIconAtlas)
                        {
                            _itemImage.atlas = _itemIconAtlas;
                        }
                        itemIconName = (_itemData as ItemTableData).IconID;
                        itemName = (_itemData as ItemTableData).Name;
                        break;
                    case MailUI.TableType.kHero:
                        _itemImage.atlas = _heroIconAtlas;
                        itemIconName = (_itemData as HeroTableData).IconID;
                        itemName = (_itemData as HeroTableData).Name;
                        break;
                    case MailUI.TableType.kEquip:
                        _itemImage.atlas = _itemIconAtlas;
                        itemIconName = (_itemData as EquipItemTableData).Icon_Name;
                        itemName = (_itemData as EquipItemTableData).Name;
                        break;
                }
            }

            // True for msg_type 90 to 1000 and above 1029, so 95 and 1030 take this branch, while
            // 50 and 1010 build a message below. This branch shows only the sender name.
            if (_mailInfo.msg_type >= 90 && (_mailInfo.msg_type <= 1000 || _mailInfo.msg_type > 1029))
            {                
                if (null != _itemImage && false == string.IsNullOrEmpty(itemIconName))
                {
                    _itemImage.spriteName = itemIconName;
                }

                if (null != _contextLabel)
                {
                    if (false == string.IsNullOrEmpty(_mailInfo.sender_name))
                    {
                        _contextLabel.text = string.Format("{0}", _mailInfo.sender_name);
                    }
                    else
                    {
                        _contextLabel.text = string.Empty;
                    }
                }
            }
            else
            {
                string message = string.Empty;

                PopStoreBaseTableData popStoreBaseTable = null;

                // A msg_type found in the PopStoreAOSTableData table is treated as a package mail
                // and gets one extra format argument, the package name.
                popStoreBaseTable = Table<PopStoreAOSTableData>.GetProperty(_mailInfo.msg_type);

                if (popStoreBaseTable != null)
                {
                    // Argument order matters for the localized format: for kHero the arguments are
                    // sender, hero name, item name, count, package name; the other cases drop the
                    // hero name.
                    message = InGameMessageTable.GetPropertyFromLanguage("MailUISlot_Context_Label_Packege");

                    if (false == string.IsNullOrEmpty(itemIconName) && false == string.IsNullOrEmpty(message))
                    {
                        _itemImage.spriteName = itemIconName;

                        // The fallback name is written into _mailInfo.sender_name itself, so later
                        // uses of this MailInfo see it too.
                        if (string.IsNullOrEmpty(_mailInfo.sender_name))
                        {
                            _mailInfo.sender_name = InGameMessageTable.GetPropertyFromLanguage("Label_ChattingUISlot_UserName");
                        }

                        switch ((MailUI.ActionType)_mailInfo.action_type)
                        {
                            // 유닛 end_pack시 유닛 이름나오게
                            //, 팩의 이름
                            case MailUI.ActionType.kHero:
                                // The hero named here comes from action_id, not from the mailed
                                // item's table_id.
                                _contextLabel.text = string.Format(message, _mailInfo.sender_name, Table<HeroTableData>.GetProperty(_mailInfo.action_id).name, itemName, _mailInfo.count, popStoreBaseTable.Name);
                                break;
                            case MailUI.ActionType.kAchieve:
                                {
                                    // With a positive action_id and an achievement found, the
                                    // achievement title replaces the sender name as the first
                                    // argument; otherwise the sender name is used.
                                    if (0 < _mailInfo.action_id
                                        && null != AchieveStorage.Instance)
                                    {
                                        var info = AchieveStorage.Instance.Util_GetAchieveInfo(_mailInfo.action_id);
                                        if (info != null)
                                            _contextLabel.text = string.Format(message, info._data.Title, itemName, _mailInfo.count, popStoreBaseTable.Name);
                                        else
                                            _contextLabel.text = string.Format(message, _mailInfo.sender_name, itemName, _mailInfo.count, popStoreBaseTable.Name);
                                    }
                                    else
                                        _contextLabel.text = string.Format(message, _mailInfo.sender_name, itemName, _mailInfo.count, popStoreBaseTable.Name);
                                }
                                break;
                            default:
                                _contextLabel.text = string.Format(message, _mailInfo.sender_name, itemName, _mailInfo.count, popStoreBaseTable.Name);
                                break;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // The text key is built from msg_type, so msg_type 12 reads
                    // "MailUISlot_Context_Label_12"; an empty text makes Setup return false.
                    message = InGameMessageTable.GetPropertyFromLanguage("MailUISlot_Context_Label_" + _mailInfo.msg_type);

                    if (false == string.IsNullOrEmpty(itemIconName) && false == string.IsNullOrEmpty(message))
                    {
                        _itemImage.spriteName = itemIconName;

                        if (string.IsNullOrEmpty(_mailInfo.sender_name))
                        {
                            _mailInfo.sender_name = InGameMessageTable.GetPropertyFromLanguage("Label_ChattingUISlot_UserName");
                        }

                        switch ((MailUI.ActionType)_mailInfo.action_type)
                        {
                            // 유닛 end_pack시 유닛 이름나오게
                            case MailUI.ActionType.kHero:
                                _contextLabel.text = string.Format(message, _mailInfo.sender_name, Table<HeroTableData>.GetProperty(_mailInfo.action_id).name, itemName, _mailInfo.count);
                                break;
                            case MailUI.ActionType.kAchieve:
                                {
                                    if (0 < _mailInfo.action_id
                                        && null != AchieveStorage.Instance)
										{
											var info = AchieveStorage.Instance.Util_GetAchieveInfo(_mailInfo.action_id);
											if(info != null)
												_contextLabel.text = string.Format(message, info._data.Title, itemName, _mailInfo.count);
											else
												_contextLabel.text = string.Format(message, _mailInfo.sender_name, itemName, _mailInfo.count);
										}
                                    else
                                        _contextLabel.text = string.Format(message, _mailInfo.sender_name, itemName, _mailInfo.count);
                                }
                                break;
                            default:
								_contextLabel.text = string.Format(message, _mailInfo.sender_name, itemName, _mailInfo.count);
								break;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            // recv_time of -1 marks a mail that never expires; any other value is taken as seconds
            // left.
            if (_mailInfo.recv_time == -1)
            {
                _expireLabel.text = InGameMessageTable.GetPropertyFromLanguage("permanant");
            }
            else
            {
                // Unity cannot start a coroutine on an inactive GameObject, so a slot set up while
                // hidden keeps its old expiry label text until it is set up again while active.
                if (true == gameObject.activeSelf)
                {
                    StartCoroutine("ExpireTime");
                }
            }

            // Shows the fetch button again in case an earlier countdown on this slot had hidden
            // it.
            SwitchState(State.kNormal);

            retVal = true;
        }

        return retVal;
    }

    private IEnumerator ExpireTime()
    {
        // The countdown runs on a local copy, so _mailInfo.recv_time keeps its start value. With
        // recv_time 3 the label shows 3, 2 and 1 second and then expires; 0 or a negative value
        // other than -1 expires at once.
        int expireSeconds = _mailInfo.recv_time;

        while (0 < expireSeconds)
        {
            _expireLabel.text = string.Format(GameUtil.GetTimeString(expireSeconds));
            yield return new WaitForSeconds( 1f ) ;
            --expireSeconds;
        }
        
        _expireLabel.text = InGameMessageTable.GetPropertyFromLanguage("expire");
        
        SwitchState(State.kExpire);

        yield return true;
    }
	
	public void SwitchState(State state)
	{
        switch (state)
        {
            case State.kNormal:
                // Only kNormal checks activeSelf before enabling; kExpire disables the button
                // every time.
                if (null != _fetchButton.gameObject && false == _fetchButton.gameObject.activeSelf)
                {
                    _fetchButton.gameObject.SetActive(true);
                }
                break;
            case State.kExpire:
                _fetchButton.gameObject.SetActive(false);
                break;
        }
	}
	
	public void OnClickFetchButton()
	{
        // Clicks are dropped while the MailUI singleton is missing or its object is inactive.
        if (MailUI.Instance != null && MailUI.Instance.gameObject.activeSelf)
        {
            MailUI.Instance.OnClickSlotFetchButton(this);
        }
	}
}
