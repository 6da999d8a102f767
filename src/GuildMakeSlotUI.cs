/*
 * One row in the guild making member lists, used in both the dispatch list and the
 * transfer/receive list. Setup picks which button is visible from the slot type. It then fills a
 * representative hero portrait, up to two dispatch hero portraits, and the member's nickname, last
 * connect time, grade icon and contribution score. The row data is kept in _info for the click
 * handlers. In the dispatch list, the visit button sends a someone-hero request for the row's
 * user. In the transfer list, the transfer button pushes a confirmation box whose OK button calls
 * OnTransfer on this object by name, and OnTransfer asks GuildMakeUI to send the make reward
 * request to that user.
 */
using UnityEngine;

public class GuildMakeSlotUI : MonoBehaviour
{
    /// <summary>
    /// kUnknown, or any other unlisted value, leaves both buttons as they are.
    /// </summary>
    public enum SlotType
    {
        kUnknown = 0,

        // 파견 리스트 슬롯
        kDispatchList,
        // 양도 / 획득 리스트 슬롯
        kTransferList,
    }

    public UISprite _backgroundImg;

    /// <summary>
    /// Row data read by all three click handlers. It is replaced only when Setup receives non-null
    /// info.
    /// </summary>
    private GuildMakeListSlotData   _info   = null;
    /// <summary>
    /// Receives the list's UIDraggableCamera in Setup, so that dragging on a row scrolls the list.
    /// </summary>
    public UIDragCamera             _dragCamera = null;

    // 만들기 파견/양도/획득 리스트의 슬롯
    private GuildMakeBase             _guildMakeUI     = null;

    // 사람 대표 영웅
    public GuildMakeHeroPortrait        _slotMyself;
    // 파견 영웅
    public GuildMakeHeroPortrait[]      _slotDispatchHeros;

    public UILabel      _lblNickname;           // 닉네임
    public UILabel      _lblLastConnectTime;    // 마지막 접속 시간
    public UISprite     _imgMemberGrade;        // 멤버 등급 이미지
    public UILabel      _lblContributeScore;    // 기여 점수

    // 파견 리스트에 있는 슬롯에서만 쓰는 방문 버튼
    public UIButton     _btnVisit;

    // 양도 / 획득 리스트에 있는 슬롯에서만 쓰는 양도 버튼
    public UIButton     _btnTransfer;
    public UILabel      _txtTransfer;

	void Start()
    {
	
	}
	
	void Update()
    {
	
	}

    public void     Setup(GuildMakeBase guildMakeUI, SlotType slotType, GuildMakeListSlotData info, UIDraggableCamera cam)
    {
        if ( null != guildMakeUI )  _guildMakeUI = guildMakeUI;

        switch ( slotType )
        {
            case SlotType.kDispatchList:    // 파견 리스트
                {
                    // A row counts as the player's own when user_uid equals the logged-in userID.
                    // If ClientSocket or the login result is missing, the row is treated as
                    // another member's and the visit button is shown.
                    if ( null != ClientSocket.Instance &&
                         null != ClientSocket.Instance._loginResult &&
                         info.user_uid.Equals( ClientSocket.Instance._loginResult.userID ) )
                    {
                        // user_uid가 자신의 uid와 같다면 방문 버튼을 비활성하여 숨겨준다
                        if ( true == _btnVisit.gameObject.activeSelf )
                            _btnVisit.gameObject.SetActive(false);
                    }
                    else
                    {
                        // user_uid가 자신의 uid와 다르면 방문 버튼 활성화
                        if ( false == _btnVisit.gameObject.activeSelf )
                            _btnVisit.gameObject.SetActive(true);
                    }

                    // 양도 버튼 사용 안하기 때문에 숨겨줌
                    if ( true == _btnTransfer.gameObject.activeSelf )
                        _btnTransfer.gameObject.SetActive(false);
                }
                break;

            case SlotType.kTransferList:    // 양도 / 획득 리스트
                {
                    if ( true == _btnVisit.gameObject.activeSelf )
                        _btnVisit.gameObject.SetActive(false);

                    if ( false == _btnTransfer.gameObject.activeSelf )
                        _btnTransfer.gameObject.SetActive(true);
                }
                break;
        }

        // With null info, only the buttons change, and every label and portrait keeps its previous
        // contents.
        if ( null != info )
        {
            _info = info;

            // 사람 대표 영웅
            if ( null != info.main_hero_data && null != _slotMyself )
                _slotMyself.Setup(info.main_hero_data.hero_table_id, info.main_hero_data.trans_level);

            // 파견 영웅 슬롯
            if ( null != info.dispatch_hero_datas )
            {
                if ( null != _slotDispatchHeros )
                {
                    // Only two dispatch slots are filled, unrolled for index 0 and index 1, and
                    // any further data entries are ignored. A missing data entry calls Setup(0,
                    // 0), which hides that portrait's icon.
                    int i = 0;
                    if ( i < info.dispatch_hero_datas.Length &&
                         null != info.dispatch_hero_datas[i] &&
                         i < _slotDispatchHeros.Length &&
                         null != _slotDispatchHeros[i] )
                    {
                        _slotDispatchHeros[i].Setup( info.dispatch_hero_datas[i].hero_table_id,
                                                     info.dispatch_hero_datas[i].trans_level );
                    }
                    else
                    {
                        _slotDispatchHeros[i].Setup(0, 0);
                    }

                    i = 1;
                    // With one dispatch hero, slot 0 shows it and this slot is blanked.
                    if ( i < info.dispatch_hero_datas.Length &&
                         null != info.dispatch_hero_datas[i] &&
                         i < _slotDispatchHeros.Length &&
                         null != _slotDispatchHeros[i] )
                    {
                        _slotDispatchHeros[i].Setup( info.dispatch_hero_datas[i].hero_table_id,
                                                     info.dispatch_hero_datas[i].trans_level );
                    }
                    else
                    {
                        _slotDispatchHeros[i].Setup(0, 0);
                    }
                }
            }
            else
            {
                // dispatch_hero_datas가 null이면 파견 영웅 슬롯을 초기화해준다
                if ( null != _slotDispatchHeros )
                {
                    // Without dispatch data, both slots are blanked so that no earlier hero
                    // remains.
                    int i = 0;
                    if ( i < _slotDispatchHeros.Length &&
                         null != _slotDispatchHeros[i] )
                        _slotDispatchHeros[i].Setup(0, 0);

                    i = 1;
                    if ( i < _slotDispatchHeros.Length &&
                         null != _slotDispatchHeros[i] )
                        _slotDispatchHeros[i].Setup(0, 0);
                }
            }

            // 닉네임
            if ( null != _lblNickname )
                _lblNickname.text = info.nickname;

            // 마지막 접속 시간
            if ( null != _lblLastConnectTime )
                _lblLastConnectTime.text = info.last_connect_time.ToString();

            // 마지막 접속 시간
            if ( null != _lblLastConnectTime )
                _lblLastConnectTime.text = string.Format( InGameMessageTable.GetPropertyFromLanguage("_lastConnectTime"),
                    GameUtil.GetTimeString(info.last_connect_time) );

            // 멤버 등급 이미지
            if ( null != _imgMemberGrade )
                _imgMemberGrade.spriteName = info.GetMemberGradeIcon();

            // 기여 점수
            if ( null != _lblContributeScore )
                _lblContributeScore.text = info.contribute_score.ToString("N0");

            // The camera is wired only when both the component and the argument exist.
            if ( null != _dragCamera && null != cam )
            {
                _dragCamera.draggableCamera = cam;
            }
        }
    }

    // 방문 버튼 클릭
    public void     OnClickVisit()
    {
        // Sends only when both the user uid and the nickname are non-empty.
        if ( null != SomeoneUI.Instance &&
             null != _info &&
             false == string.IsNullOrEmpty(_info.user_uid) &&
             false == string.IsNullOrEmpty(_info.nickname) )
            SomeoneUI.Instance.Send_C2S_Someone_Hero(_info.user_uid, _info.nickname);
    }
    // 양도 확인 클릭(GetItem / Tranfer)
    public void     OnTransfer()
    {
        // Called by name from the message box set up in OnClickTransfer, so renaming this method
        // also requires changing the "OnTransfer" string there.
        if ( null != GuildMakeUI.Instance &&
             null != _info &&
             false == string.IsNullOrEmpty(_info.user_uid) )
            GuildMakeUI.Instance.Send_C2S_Guild_Make_Reward(_info.user_uid);
    }

    /// <summary>
    /// Builds the transfer question from the row's nickname and the special item name that
    /// GuildMakeRewardUI last stored.
    /// </summary>
    public void     OnClickTransfer()
    {
        if ( null != GuildMakeRewardUI.Instance )
        {
            // 출력 양식
            // 연맹원(닉네임) 님에게 / 해당 연맹원이
            // XXX 아이템(특별 아이템)을 / 가 양도하시겠습니까?
            string  itemName = string.Empty;
            string  itemJosa = string.Empty;

            itemName = itemJosa = GuildMakeRewardUI.Instance.GetSpecialItemName();

            // 한국만 가운데에 조사 형식으로 슬롯을 출력하기 때문에
            // 나머지는 [c]아이템 이름[/c] 출력 형식으로 쓴다
            if ( false == string.IsNullOrEmpty(itemJosa) &&
                 null != GameOptionsUI.Instance &&
                 CountryTypeEnum.kKorea == GameOptionsUI.Instance.GetLanguage() )
            {
                itemJosa = itemJosa.Replace("[-]", string.Empty);
                itemJosa = ChattingUI.Instance.GetJosa( itemJosa, ChattingUI.JosaType.kItem );

                itemName = string.Format("[c]{0}[/c]{1}", itemName, itemJosa);
            }
            else
            {
                // Other languages show the name wrapped in the NGUI [c] tags with nothing
                // appended.
                itemName = string.Format("[c]{0}[/c]", itemName);
            }

            // The question pattern takes the nickname as {0} and the item text as {1}.
            string  msg        = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildMakeList_AskTransfer");
            string  btnOKMsg   = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildMakeList_BtnTransferOK");

            if ( false == string.IsNullOrEmpty(msg) &&
                 false == string.IsNullOrEmpty(btnOKMsg) &&
                 false == string.IsNullOrEmpty(itemName) )
            {
                MessageBoxUI.Instance.PushMessageBox( string.Format(msg, _info.nickname, itemName),
                                                      gameObject, "OnTransfer", btnOKMsg );
            }
        }
    }
}
