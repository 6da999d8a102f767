/*
 * Icon for a guild making special reward, which can be either an item or a hero, with an
 * explanation naming the reward, its count and the first_refusal_name holder. Each instance adds
 * itself to a static list in Awake. Pressing one icon shows its own explanation backing and hides
 * the backing of every other registered icon, and releasing it hides its own. Setup fills the
 * labels and the icon from server data and picks the item or hero atlas by table type, while the
 * static Clear hides the icon and explanation on every registered instance. Entries are added and
 * never removed here, so destroyed icons stay in the list; the loops' null checks rely on Unity's
 * overloaded null comparison for them.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildMakeSpecialItem : MonoBehaviour
{
    public UISprite _imgIcon;
    public UISprite _sprExplainBack;
    public UILabel  _lblExplainItem;
    public UILabel  _lblExplainPriority;

    public UIAtlas  _atlasHeroIcon;
    public UIAtlas  _atlasItemIcon;


    // 만들기 우선권 획득 아이콘 리스트
    private static List<GuildMakeSpecialItem>    Items = new List<GuildMakeSpecialItem>();

    /// <summary>
    /// The Contains check keeps an instance from being registered twice.
    /// </summary>
    void    Awake()
    {
        // Items에 자신을 저장
        if ( null != Items && false == Items.Contains(this) )
            Items.Add(this);
    }

    /// <summary>
    /// Called only from Clear. It hides the icon and the explanation backing but leaves the label
    /// text untouched.
    /// </summary>
    void    Init()
    {
        // 아이템 아이콘 숨겨주기
        if ( null != _imgIcon && true == _imgIcon.gameObject.activeSelf )
            _imgIcon.gameObject.SetActive(false);
        
        // 설명 숨겨주기
        ReleaseExplain();
    }

    /// <summary>
    /// Does nothing unless all four widgets are assigned and the data has a positive table_type,
    /// item_id and count and a non-empty first_refusal_name. Nothing is hidden on invalid data,
    /// because blanking the icon is Clear's job.
    /// </summary>
    public void     Setup(S2C_Guild_Make_Get.SpecialItemData specialItemdata)
    {
        if ( null != _imgIcon &&
             null != _sprExplainBack &&
             null != _lblExplainItem &&
             null != _lblExplainPriority )
        {
            // 최상위 만들기 조회해서 얻어온 값 만들기
            if ( null != specialItemdata &&
                 0 < specialItemdata.table_type &&
                 0 < specialItemdata.item_id &&
                 0 < specialItemdata.count &&
                 false == string.IsNullOrEmpty( specialItemdata.first_refusal_name) )
            {
                // Only kItem and kHero are handled, so any other table type leaves the widgets
                // unchanged.
                MailUI.TableType    type = (MailUI.TableType)specialItemdata.table_type;

                // 아이템
                if ( type == MailUI.TableType.kItem &&
                     null != _atlasItemIcon )
                {
                    // Get Icon Image Name From ItemTable
                    ItemTableData   itemTable = Table<ItemTableData>.GetProperty(specialItemdata.item_id);
                    if ( null != itemTable )
                    {
                        // The info text takes the table name as {0} and the count as {1}, and the
                        // who text takes first_refusal_name as {0}. Both must be non-empty before
                        // anything is shown.
                        string  txtExplainItem  = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeState_SpecialItemInfo");
                        string  txtExplainWho   = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeState_SpecialItemWho");

                        if ( false == string.IsNullOrEmpty(txtExplainItem) &&
                             false == string.IsNullOrEmpty(txtExplainWho) )
                        {
                            // 조합할 문장들 만들기
                            txtExplainItem  = string.Format( txtExplainItem, itemTable.Name, specialItemdata.count );
                            txtExplainWho   = string.Format( txtExplainWho, specialItemdata.first_refusal_name );

                            _lblExplainItem.text = txtExplainItem;
                            _lblExplainPriority.text = txtExplainWho;

                            // 아이템 아틀라스 넣기
                            _imgIcon.atlas = _atlasItemIcon;
                            _imgIcon.spriteName = itemTable.IconID;

                            // 슬롯 아이템 아이콘 보여주기
                            if ( false == _imgIcon.gameObject.activeSelf )
                                _imgIcon.gameObject.SetActive(true);
                        }
                    }
                }
                // 영웅
                else if ( type == MailUI.TableType.kHero &&
                          null != _atlasHeroIcon )
                {
                    // Get Icon Image Name From HeroTable
                    HeroTableData  heroTable = Table<HeroTableData>.GetProperty(specialItemdata.item_id);
                    if ( null != heroTable )
                    {
                        string  txtExplainItem  = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeState_SpecialItemInfo");
                        string  txtExplainWho   = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeState_SpecialItemWho");

                        if ( false == string.IsNullOrEmpty(txtExplainItem) &&
                             false == string.IsNullOrEmpty(txtExplainWho) )
                        {
                            // 조합할 문장들 만들기
                            txtExplainItem  = string.Format( txtExplainItem, heroTable.Name, specialItemdata.count );
                            txtExplainWho   = string.Format( txtExplainWho, specialItemdata.first_refusal_name );

                            _lblExplainItem.text = txtExplainItem;
                            _lblExplainPriority.text = txtExplainWho;

                            _lblExplainItem.text = txtExplainItem;
                            _lblExplainPriority.text = txtExplainWho;

                            // 영웅 아틀라스 넣기
                            _imgIcon.atlas = _atlasHeroIcon;
                            _imgIcon.spriteName = heroTable.IconID;

                            // 슬롯 아이템 아이콘 보여주기
                            if ( false == _imgIcon.gameObject.activeSelf )
                                _imgIcon.gameObject.SetActive(true);
                        }
                    }
                }
            }
        }
    }
    
    // 설명 표시
    // 아이템 강조
    private void    PressExplain()
    {
        // Also requires this instance's own backing sprite, even though the loop closes the other
        // instances' backings.
        if ( null != Items && Items.Count > 0 &&
             null != _sprExplainBack )
        {
            for ( int i=0; i < Items.Count; ++i )
            {
                if ( null != Items[i] )
                {
                    // 자기 자신일 때
                    if ( Items[i] == this )
                    {
                        // 뒷배경의 ui를 출력
                        if ( false == _sprExplainBack.gameObject.activeSelf )
                            _sprExplainBack.gameObject.SetActive(true);
                    }
                    else
                    {
                        // 다른 아이템들은 뒷배경의 ui를 닫아준다
                        Items[i].ReleaseExplain();
                    }
                }
            }
        }
    }
    // 설명 닫기
    // 아이템 강조 취소
    private void    ReleaseExplain()
    {
        if ( null != _sprExplainBack && true == _sprExplainBack.gameObject.activeSelf )
            _sprExplainBack.gameObject.SetActive(false);
    }

    /// <summary>
    /// Static, so one call resets every registered icon, including ones in other lists.
    /// </summary>
    public static void     Clear()
    {
        if ( null != Items && Items.Count > 0 )
        {
            for ( int i=0; i < Items.Count; ++i )
            {
                if ( null != Items[i] )
                    Items[i].Init();
            }
        }
    }


    /// <summary>
    /// Public hooks for the press and release events, which only forward to the private explain
    /// methods.
    /// </summary>
    public void OnPressItem()
    {
        PressExplain();
    }

    public void OnReleaseItem()
    {
        ReleaseExplain();
    }
}
