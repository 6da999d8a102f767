/*
 * Confirmation dialog for sending one of the player's heroes as guild support to a named member.
 * Setup clears the stored hero uid, then looks the hero up in HeroInven and fills the portrait,
 * the question text, the level and the attribute stone icons before showing the dialog.
 * OnClickSupport passes the stored uid to GuildSupportUI.OnClickSupportConfirm and closes. Both
 * failure paths in Setup report a client error through GuildSupportUI and leave the dialog hidden.
 */
using UnityEngine;

public class GuildSupportHeroConfirmUI : MonoBehaviour
{
    #region [그 외 객체 구성요소]
    public static GuildSupportHeroConfirmUI Instance;
    public UnityEngine.GameObject _uiObj;

    public GuildSupportSlotPortraitUI _supportHeroPortrait;
    public UILabel _lblSupportHero;
    public UILabel _lblHeroLevel;

    /// <summary>
    /// Set by Setup and read only by OnClickSupport; 0 after a failed Setup.
    /// </summary>
    private int _supportHeroUID;

    #region [해외 작업을 위한 UILabel]
    public UILabel _txtTitle;
    public UILabel _txtExplain;
    public UILabel _txtExplain2;
    public UILabel _txtBtnSupport;
    public UILabel _txtBtnCancel;
    #endregion [~해외 작업을 위한 UILabel]

    #region [속성석]
    public UISprite _imgAttribute;
    public UISprite _imgAttributeBack;
    #endregion [~속성석]


    private void Awake()
    {
        if( Instance != null )
        {
            Destroy( gameObject );
            return;
        }

        Instance	= this;

        // Starts hidden; Unity runs Start, and so Localization, only on the first Show.
        Hide();
    }

    private void Start()
    {
        _uiObj.SetActive(true);

        Localization();
    }

    private void Localization()
    {
        // A missing or empty message leaves the label's prefab text in place.
        string txt_temp = string.Empty;

        txt_temp = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildSupportHeroConfirm_Title");
        if( _txtTitle != null && !string.IsNullOrEmpty(txt_temp) ) { _txtTitle.text = txt_temp; }

        txt_temp = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildSupportHeroConfirm_Explain");
        if( _txtExplain != null && !string.IsNullOrEmpty(txt_temp) ) { _txtExplain.text = txt_temp; }

        txt_temp = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildSupportHeroConfirm_Explain2");
        if( _txtExplain2 != null && !string.IsNullOrEmpty(txt_temp) ) { _txtExplain2.text = txt_temp; }

        txt_temp = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildSupportHeroConfirm_BtnSupport");
        if( _txtBtnSupport != null && !string.IsNullOrEmpty(txt_temp) ) { _txtBtnSupport.text = txt_temp; }

        txt_temp = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildSupportHeroConfirm_BtnCancel");
        if( _txtBtnCancel != null && !string.IsNullOrEmpty(txt_temp) ) { _txtBtnCancel.text = txt_temp; }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
    #endregion [~그 외 객체 구성요소]
    #region [버튼 클릭 이벤트 함수]
    /// <summary>
    /// Closes the dialog in every case; with no GuildSupportUI, the whole guild UI is also closed.
    /// </summary>
    public void OnClickSupport()
    {
        if( GuildSupportUI.Instance != null )
        {
            GuildSupportUI.Instance.OnClickSupportConfirm(_supportHeroUID);
        }
        else if( GuildUI.Instance != null )
        {
            GuildUI.Instance.Hide();
        }

        Hide();
    }

    public void OnClickCancle()
    {
        Hide();
    }

    public void OnClickClose()
    {
        Hide();
    }
    #region [그 외 사용자 정의 함수]
    /// <summary>
    /// Resetting the uid first means a rejected Setup cannot leave a previous hero to be confirmed.
    /// </summary>
    public void Setup( int heroUID, string supportMemberName )
    {
        _supportHeroUID = 0;

        // The uid is stored before the HeroInven lookup, so a uid not found there stays stored,
        // although the dialog is not shown.
        if( HeroInven.Instance != null && 0 < heroUID && !string.IsNullOrEmpty(supportMemberName) )
        {
            _supportHeroUID = heroUID;
            HeroInfo dispatchHero = HeroInven.Instance.GetHeroInfo( heroUID );
            if( dispatchHero != null )
            {
                Show();
                // Only the table id and transcendence level are copied, which is all the slot
                // portrait needs in its confirm mode.
                S2C_Guild_Support_Info.Dispatch_Hero portraitHero = new S2C_Guild_Support_Info.Dispatch_Hero();
                portraitHero.hero_tid = dispatchHero.hero_table_id;
                portraitHero.trans = dispatchHero.trans_level;
                _supportHeroPortrait.Setup( portraitHero, GuildSupportSlotUI.SlotTypeEnum.kSupportConfirm );

                if( _lblSupportHero != null )
                {
                    string tempMsg = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildSupportHeroConfirm_Ask");
                    if( !string.IsNullOrEmpty(tempMsg) )
                    {
                        // The particle is chosen by ChattingUI from the hero name; without
                        // ChattingUI it stays empty.
                        string josa = string.Empty;
                        if( ChattingUI.Instance != null )
                        {
                            josa = ChattingUI.Instance.GetJosa( dispatchHero.tableData.name, ChattingUI.JosaType.kItem );
                        }

                        // Format slots: {0} hero name, {1} particle, {2} member name.
                        _lblSupportHero.text = string.Format( tempMsg, dispatchHero.tableData.Name, josa, supportMemberName );
                    }
                    else
                    {
                        // A dash replaces the text when the message key has no value.
                        _lblSupportHero.text = "-";
                    }
                }

                if( _lblHeroLevel != null ) { _lblHeroLevel.text = string.Format( "Lv {0}", dispatchHero.level ); }

                #region [속성석 셋팅]
                if( _imgAttribute != null && _imgAttributeBack != null )
                {
                    // Both icons are shown only when the hero has an attribute item whose table
                    // entry has an attribute id above 0; otherwise both are hidden.
                    if( 0 < dispatchHero.attribute_id )
                    {
                        ItemInfo info_attribute = ItemInven.Instance.GetItemInfo( dispatchHero.attribute_id );
                        if( info_attribute != null && 0 < info_attribute.tableData.AttributeID )
                        {
                            _imgAttribute.gameObject.SetActive(true);
                            _imgAttributeBack.gameObject.SetActive(true);
                            _imgAttribute.spriteName = info_attribute.tableData.IconID;
                            _imgAttributeBack.spriteName = info_attribute.tableData.IconBackID;
                        }
                        else
                        {
                            _imgAttribute.gameObject.SetActive(false);
                            _imgAttributeBack.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        _imgAttribute.gameObject.SetActive(false);
                        _imgAttributeBack.gameObject.SetActive(false);
                    }
                }
                #endregion [~속성석 셋팅]
            }
            else if( GuildSupportUI.Instance != null )
            {
                GuildSupportUI.Instance.ClientError( GuildSupportUI.ClientModuleErrorCode._HeroConfirm_UidErr );
            }
        }
        else if( GuildSupportUI.Instance != null )
        {
            GuildSupportUI.Instance.ClientError( GuildSupportUI.ClientModuleErrorCode._HeroConfirm_UidErr );
        }
    }
    #endregion [~그 외 사용자 정의 함수]
    #endregion [~버튼 클릭 이벤트 함수]
}
