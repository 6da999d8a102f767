/*
 * Reward popup for guild making that shows the total make amount, the amount the player can
 * receive, and an optional special item with its icon, grade stars, name and count. Awake
 * registers the first instance as the static Instance and deactivates the object. Setup then calls
 * Show, and GuildMakeSlotUI later reads the item name back through GetSpecialItemName when it
 * builds its transfer prompt. The transfer button hides the popup and switches GuildMakeUI to its
 * transfer list. The get button asks GuildMakeUI to send the reward request for the logged-in
 * user's id. Labels are localized in Start, which runs only once the object is first activated.
 */
using UnityEngine;

public class GuildMakeRewardUI : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance that wakes. Later instances leave it unchanged, and nothing here
    /// clears it.
    /// </summary>
    public static GuildMakeRewardUI    Instance;

    /// <summary>
    /// Inner panel object, switched on in Start.
    /// </summary>
    public GameObject   _uiObj;

    public UILabel      _lblTotalMakeEach;
    public UILabel      _lblTotalMakeGet;

    public UILabel      _lblGetItemName;
    public UILabel      _lblGetItemCount;
    public UISprite     _imgGetItemIcon;
    public UITable      _tblGetItemGrade;
    public UISprite[]   _sprGetItemGradeStars;

    public UIButton     _btnTransfer;

    public GameObject   _objSpecialItem;

    /// <summary>
    /// Holds the item looked up by the last Setup that had a positive id and count. A Setup without
    /// an item does not reset it, so GetSpecialItemName keeps returning the earlier item's name. A
    /// positive id that is missing from the table sets it to null.
    /// </summary>
    private ItemTableData   _itemData = null;


    public UILabel      _txtTitle;          // 보상
    public UILabel      _txtTotalMakeEach;  // 총 만들기량
    public UILabel      _txtTotalMakeGet;   // 받을 수 있는 만들기
    public UILabel      _txtSpecialItem;    // 특별 아이템
    public UILabel      _txtBtnTransfer;    // 양도하기
    public UILabel      _txtBtnGetReward;   // 보상 받기

    // 연맹 만들기 보상 패널에 특별 아이템 없음으로 나타났을때를 위한 변수
    public UILabel      _txtSpecialItemNone;    // 특별 아이템 없음

    /// <summary>
    /// Registers the instance before hiding the object, so callers can reach the hidden popup and
    /// reopen it through Setup, which calls Show.
    /// </summary>
    void Awake()
    {
        if ( null == Instance )
            Instance = this;

        gameObject.SetActive(false);
    }
	
    void Start()
    {
        // Because Awake deactivates the object, Start is deferred until the first Show, and
        // localization happens at that point.
        _uiObj.SetActive(true);
        Localization();
    }

    /** 현지화
     */
    void    Localization()
    {
        // Each label is overwritten only when it is assigned and the lookup returns non-empty
        // text. A missing key therefore keeps the label's existing text.
        string  text = string.Empty;

        text = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeReward_Title");
        if ( null != _txtTitle && false == string.IsNullOrEmpty(text) )
            _txtTitle.text = text;

        text = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeReward_TotalMakeEach");
        if ( null != _txtTotalMakeEach && false == string.IsNullOrEmpty(text) )
            _txtTotalMakeEach.text = text;

        text = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeReward_TotalMakeGet");
        if ( null != _txtTotalMakeGet && false == string.IsNullOrEmpty(text) )
            _txtTotalMakeGet.text = text;

        text = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeReward_SpecialItem");
        if ( null != _txtSpecialItem && false == string.IsNullOrEmpty(text) )
            _txtSpecialItem.text = text;

        text = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeReward_BtnTransfer");
        if ( null != _txtBtnTransfer && false == string.IsNullOrEmpty(text) )
            _txtBtnTransfer.text = text;

        text = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeReward_BtnGetItem");
        if ( null != _txtBtnGetReward && false == string.IsNullOrEmpty(text) )
            _txtBtnGetReward.text = text;

        text = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeReward_SpecialItemNone");
        if ( null != _txtSpecialItemNone && false == string.IsNullOrEmpty(text) )
            _txtSpecialItemNone.text = text;
    }

    public void     Show()  {   gameObject.SetActive(true); }
    public void     Hide()  {   gameObject.SetActive(false);}

    /// <summary>
    /// Always calls Show first. The counts are formatted with "N0", which adds group separators for
    /// the current culture, so 12345 becomes "12,345" under an English culture.
    /// </summary>
    public void     Setup(int totalMakeEach, int makeGet, int itemID, int itemCnt)
    {
        Show();

        // 총 만들기 양
        if ( null != _lblTotalMakeEach )
            _lblTotalMakeEach.text = totalMakeEach.ToString("N0");
        // 받을수 있는 만들기 양
        if ( null != _lblTotalMakeGet )
            _lblTotalMakeGet.text = makeGet.ToString("N0");

        // 받을 수 있는 아이템
        if ( 0 < itemID && 0 < itemCnt )
        {
            // 아이템 아이디로 아이템 정보 얻기
            _itemData = Table<ItemTableData>.GetProperty(itemID);
            // An id that is not found in the item table is treated like having no item.
            if ( null != _itemData )
            {
                // 아이템 아이콘
                if ( null != _imgGetItemIcon )
                {
                    if ( false == _imgGetItemIcon.gameObject.activeSelf )
                        _imgGetItemIcon.gameObject.SetActive(true);

                    _imgGetItemIcon.spriteName = _itemData.IconID;
                }
                // 아이템 등급
                if ( null != _sprGetItemGradeStars )
                {
                    // Stars are shown while i < Grade, so Grade 2 shows indices 0 and 1. There is
                    // no length check against Grade here, so a grade above the star count simply
                    // shows every star.
                    for ( int i=0; i < _sprGetItemGradeStars.Length; ++i )
                    {
                        if ( i < _sprGetItemGradeStars.Length &&
                             null != _sprGetItemGradeStars[i] )
                        {
                            if ( i < _itemData.Grade )
                            {
                                if ( false == _sprGetItemGradeStars[i].gameObject.activeSelf )
                                    _sprGetItemGradeStars[i].gameObject.SetActive(true);
                            }
                            else
                            {
                                if ( true == _sprGetItemGradeStars[i].gameObject.activeSelf )
                                    _sprGetItemGradeStars[i].gameObject.SetActive(false);
                            }
                        }
                    }
                }

                // 아이템 등급 이미지 테이블
                if ( null != _tblGetItemGrade )
                    _tblGetItemGrade.repositionNow = true;
                
                // 아이템 이름
                if ( null != _lblGetItemName )
                    _lblGetItemName.text = _itemData.Name;
                // 아이템 수량
                if ( null != _lblGetItemCount )
                    _lblGetItemCount.text = itemCnt.ToString("N0");
                
                // 양도하기 버튼 활성화
                if ( null != _btnTransfer )
                {
                    // The button is enabled only on this path. The no-item branches leave it in
                    // whatever state it already had.
                    if ( false == _btnTransfer.isEnabled )
                        _btnTransfer.isEnabled = true;
                }

                // 아이템 표시 활성화
                if ( null != _objSpecialItem )
                {
                    if ( false == _objSpecialItem.activeSelf )
                        _objSpecialItem.SetActive(true);
                }
                // The special item panel and the "none" label are kept mutually exclusive in every
                // branch.
                if ( null != _txtSpecialItemNone )
                {
                    if ( true == _txtSpecialItemNone.gameObject.activeSelf )
                        _txtSpecialItemNone.gameObject.SetActive(false);
                }
            }
            else
            {
                if ( null != _objSpecialItem )
                {
                    if ( true == _objSpecialItem.activeSelf )
                        _objSpecialItem.SetActive(false);
                }
                if ( null != _txtSpecialItemNone )
                {
                    if ( false == _txtSpecialItemNone.gameObject.activeSelf )
                        _txtSpecialItemNone.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            if ( null != _objSpecialItem )
            {
                if ( true == _objSpecialItem.activeSelf )
                    _objSpecialItem.SetActive(false);
            }
            if ( null != _txtSpecialItemNone )
            {
                if ( false == _txtSpecialItemNone.gameObject.activeSelf )
                    _txtSpecialItemNone.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Hides the popup before switching GuildMakeUI to the transfer list, where each slot offers
    /// the transfer action.
    /// </summary>
    public void     OnClickTransfer()
    {
        Hide();

        if ( null != GuildMakeUI.Instance )
            GuildMakeUI.Instance.SwitchUI(GuildMakeUI.GuildMakeType.kTransferList);
    }
    /// <summary>
    /// Requests the reward for the player's own user id, and the popup stays open.
    /// </summary>
    public void     OnClickGetItem()
    {
        if ( null != GuildMakeUI.Instance )
            GuildMakeUI.Instance.Send_C2S_Guild_Make_Reward( ClientSocket.Instance._loginResult.userID );
    }

    public void     OnClickClose()
    {
        Hide();
    }

    // 안내 메시지 박스에 출력할 특별 아이템 이름
    public string   GetSpecialItemName()
    {
        if ( null != _itemData )    return _itemData.Name;
        return null;
    }
}
