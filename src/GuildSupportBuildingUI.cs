/*
 * Lets the player choose which of up to six town places the guild support building is dispatched
 * to, and sends that choice to the server. Setup rebuilds the building list from TownInfo, puts
 * each building on the button matching its place index, and highlights the one whose uid equals
 * GuildSupportUI.MyDispatchBuildingUID. Place clicks only move the highlight and store a pending
 * index in _dispatchIdxTemp, while _dispatchIdx holds the confirmed one. Confirm sends a request
 * only when the two differ, and a successful reply writes the new uid back to GuildSupportUI and
 * commits the pending index.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;


public class GuildSupportBuildingUI : MonoBehaviour
{
    #region [그 외 객체 구성요소]
    /// <summary>
    /// Upper bound for town objects read, for valid place indices (0 to 5) and for the expected
    /// arrow count.
    /// </summary>
    private const int MAX_BUILDING = 6;

    /// <summary>
    /// Singleton set in Awake; a second instance destroys its own object.
    /// </summary>
    public static GuildSupportBuildingUI Instance;

    public UnityEngine.GameObject _uiObj;

    public class BuildingData
    {
        public int _uid;
        public int _placeIdx;
        public string _iconId;
        public string _buildingName;
    }

    public UISprite[] _sprArrows;
    public UIButton[] _btnBuildings;
    public UILabel[] _lblBuildings;

    /// <summary>
    /// Filled by InitBuildingData on each Setup; looked up by _placeIdx, not by list position.
    /// </summary>
    private List<BuildingData> _buildingDatas = new List<BuildingData>();
    /// <summary>
    /// Confirmed place index, set from the current dispatch uid or a successful server reply; -1
    /// until then.
    /// </summary>
    private int _dispatchIdx = -1;
    /// <summary>
    /// Pending place index chosen on screen; compared with _dispatchIdx on confirm to decide
    /// whether a request is needed.
    /// </summary>
    private int _dispatchIdxTemp = -1;

    /// <summary>
    /// Last reply kept so the default error case can format its result code.
    /// </summary>
    private S2C_Guild_Support_Building _prGuildSupportBuilding;

    #region [해외 작업을 위한 UILabel]
    public UILabel _txtTitle;
    public UILabel _txtBtnConfirm;
    public UILabel _txtExplain;
    #endregion [~해외 작업을 위한 UILabel]

    private void Awake()
    {
        if( Instance )
        {
            Destroy( gameObject );
            return;
        }

        // Hiding here keeps the panel closed until Show, and Unity then delays Start until the
        // object is first active.
        Instance	= this;

        Hide();
    }

    private void Start()
    {
        // Runs on first Show, because Awake deactivates the object and Start waits for it.
        _uiObj.SetActive(true);

        Localization();
    }

    private void Localization()
    {
        // Each label keeps its prefab text if the message key is missing or empty.
        string txt_temp = string.Empty;

        txt_temp = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildSupportBuilding_Dispatch");
        if( _txtTitle != null && !string.IsNullOrEmpty(txt_temp) ) { _txtTitle.text = txt_temp; }

        txt_temp = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildSupportBuilding_BtnConfirm");
        if( _txtBtnConfirm != null && !string.IsNullOrEmpty(txt_temp) ) { _txtBtnConfirm.text = txt_temp; }
        
        txt_temp = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildSupportBuilding_Explain");
        if( _txtExplain != null && !string.IsNullOrEmpty(txt_temp) ) { _txtExplain.text = txt_temp; }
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
    #region [그 외 사용자 정의 함수]
    /// <summary>
    /// Fills the buttons and opens the panel; GuildSupportUI must exist, and it is checked before
    /// InitBuildingData because that method reads it without a null check.
    /// </summary>
    public void Setup()
    {
        if( GuildSupportUI.Instance && InitBuildingData() )
        {
            if( _btnBuildings != null && _lblBuildings != null )
            {
                Show();

                // A button whose place has no building keeps its previous sprite and label; for
                // example a building at place 3 sets only button 3.
                int listIdx = 0;
                for( int btnIdx = 0; btnIdx < _btnBuildings.Length; ++btnIdx )
                {
                    listIdx = _buildingDatas.FindIndex( data => data._placeIdx == btnIdx );
                    if( _btnBuildings[btnIdx] != null && listIdx >= 0 )
                    {
                        _btnBuildings[btnIdx].normalSprite = _buildingDatas[listIdx]._iconId;
                        _lblBuildings[btnIdx].text = _buildingDatas[listIdx]._buildingName;
                    }
                }
            }
        }
        else if( GuildSupportUI.Instance != null )
        {
            GuildSupportUI.Instance.ClientError( GuildSupportUI.ClientModuleErrorCode._GuildSupportBuilding );
        }
        else if( GuildUI.Instance != null )
        {
            GuildUI.Instance.Hide();
        }
    }

    /// <summary>
    /// Returns true only when at least one of the first MAX_BUILDING town objects is non-null with
    /// uid above 0.
    /// </summary>
    private bool InitBuildingData()
    {
        bool result = false;
        // Neither dispatch index is reset here, so if no building matches the current uid they
        // keep their earlier values.
        _buildingDatas.Clear();

        if( TownInfo.Instance != null && TownInfo.Instance.TownInfoData != null && TownInfo.Instance.TownInfoData.town_objects != null )
        {
            int Uid = GuildSupportUI.Instance.MyDispatchBuildingUID;
            for( int idx = 0; idx < MAX_BUILDING; ++idx  )
            {
                if( TownInfo.Instance.TownInfoData.town_objects[idx] != null && 0 < TownInfo.Instance.TownInfoData.town_objects[idx].uid )
                {
                    BuildingData temp = new BuildingData();
                    
                    temp._uid = TownInfo.Instance.TownInfoData.town_objects[idx].uid;
                    temp._placeIdx = TownInfo.Instance.TownInfoData.town_objects[idx].town_place_index;
                    temp._iconId = TownInfo.Instance.TownInfoData.town_objects[idx].tableData.IconID;
                    temp._buildingName = TownInfo.Instance.TownInfoData.town_objects[idx].tableData.Name;

                    _buildingDatas.Add(temp);

                    if( Uid == temp._uid )
                    {
                        // The assignment sets the confirmed index and the same value is passed on,
                        // so the current building starts highlighted and _dispatchIdxTemp equals
                        // _dispatchIdx.
                        ChangeDispatchIdx( _dispatchIdx = temp._placeIdx );    
                    }
                }
            }

            if( 0 < _buildingDatas.Count ) { result = true; }
        }

        return result;
    }

    /// <summary>
    /// Moves the selection arrow to changeIdx, disables that place's button so it cannot be picked
    /// again, re-enables the rest and records changeIdx as pending.
    /// </summary>
    private void ChangeDispatchIdx(int changeIdx)
    {
        if ( changeIdx >= 0 && changeIdx < MAX_BUILDING )
        {
            // All six arrows must be present; any other count closes the panel with an error.
            if ( _sprArrows != null && _sprArrows.Length == MAX_BUILDING )
            {
                for( int idx = 0; idx < _sprArrows.Length; ++idx )
                {
                    if ( _sprArrows[idx] != null && _btnBuildings[idx] != null )
                    {
                        if( idx == changeIdx )
                        {
                            _sprArrows[idx].gameObject.SetActive(true);
                            if( _btnBuildings[idx].enabled == true ) { _btnBuildings[idx].enabled = false; }

                            // Only the in-range path updates the pending index; the other branches
                            // leave it as it was.
                            if( _dispatchIdxTemp != changeIdx ) { _dispatchIdxTemp = changeIdx; }
                        }
                        else
                        {
                            _sprArrows[idx].gameObject.SetActive(false);
                            if( _btnBuildings[idx].enabled == false ) { _btnBuildings[idx].enabled = true; }
                        }
                    }
                }
            }
            else
            {
                ErrorToClose();
            }
        }
        else if ( _sprArrows != null && _sprArrows.Length == 5 )
        {
            for( int idx = 0; idx < _sprArrows.Length; ++idx )
            {
                if ( _sprArrows[idx] != null )
                {
                    _sprArrows[idx].gameObject.SetActive(false);
                    _btnBuildings[idx].enabled = false;
                 }
            }
        }
        else
        {
			ErrorToClose();
        }
    }

    /// <summary>
    /// Place buttons 1 to 6 map to place indices 0 to 5.
    /// </summary>
    public void OnClickPlace1()
    {
        ChangeDispatchIdx(0);
    }

    public void OnClickPlace2()
    {
        ChangeDispatchIdx(1);
    }

    public void OnClickPlace3()
    {
        ChangeDispatchIdx(2);
    }

    public void OnClickPlace4()
    {
        ChangeDispatchIdx(3);
    }

    public void OnClickPlace5()
    {
        ChangeDispatchIdx(4);
    }

    public void OnClickPlace6()
    {
        ChangeDispatchIdx(5);
    }

    /// <summary>
    /// Example: confirmed 2 and pending 2 just closes; pending 4 sends a request and the panel
    /// stays open until the reply.
    /// </summary>
    public void OnClickConfirm()
    {
        if( _dispatchIdx != _dispatchIdxTemp )
        {
            Send_C2S_Guild_Support_Building();
        }
        else
        {
            Hide();
        }
    }

    public void OnClickClose()
    {
        Hide();
    }

    /// <summary>
    /// The panel always hides, even when the message box or the message text is missing.
    /// </summary>
    public void ErrorToClose()
    {
        if( MessageBoxUI.Instance != null )
        {
            string log = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildSupportBuilding_ErrorToClose");

            if( !string.IsNullOrEmpty(log) )
            {
                MessageBoxUI.Instance.PushMessageBox( log );
            }
        }

        Hide();
    }

    #region [패킷 처리]
    public void Send_C2S_Guild_Support_Building()
    {
        if( PacketManager.Instance != null && PacketManager.Instance._packetEvent != null )
        {
            // The reply handler is registered once; later sends reuse the entry already in
            // _packetEvent.
            if( !PacketManager.Instance._packetEvent.ContainsKey(PacketType.Guild_Support_Building) )
            {
                PacketManager.Instance.AddPacket( PacketType.Guild_Support_Building, new EventHandler(Recv_S2C_Guild_Support_Building) );
            }
        }

        // Needs a guild id, a socket and a non-empty building list; otherwise a client error is
        // raised and nothing is sent.
        if( GuildMainUI.Instance != null && GuildMainUI.Instance.Guild_Info != null && !String.IsNullOrEmpty( GuildMainUI.Instance.Guild_Info.guild_id ) && ClientSocket.Instance != null && _buildingDatas != null && 0 < _buildingDatas.Count )
        {
            CPacket packet = new CPacket();
            C2S_Guild_Support_Building body = new C2S_Guild_Support_Building();

            body.guild_id = GuildMainUI.Instance.Guild_Info.guild_id;

            // The variable first holds a list index and is then reused for the building uid.
            int dispatchUid = _buildingDatas.FindIndex( datas => datas._placeIdx == _dispatchIdxTemp );
            if( dispatchUid >= 0 && _buildingDatas[dispatchUid] != null )
            {
                dispatchUid = _buildingDatas[dispatchUid]._uid;
            }
            else
            {
                // With no building at the highlighted place, nothing is sent.
                if( GuildSupportUI.Instance != null ) { GuildSupportUI.Instance.ClientError( GuildSupportUI.ClientModuleErrorCode._BuildingConfirm ); }
                return;
            }

            body.dispatch_building = dispatchUid;

            packet.AddBsonPacket( body, PacketType.Guild_Support_Building );
            
            // Sends the request; the panel is closed from the reply handler, not here.
            ClientSocket.Instance.SendPacketWaitRequest( packet );
        }
        else if( GuildSupportUI.Instance != null )
        {
            GuildSupportUI.Instance.ClientError( GuildSupportUI.ClientModuleErrorCode._BuildingConfirm );
        }
    }

    /// <summary>
    /// Handles the server reply; every result other than a null packet or null body ends with this
    /// panel or the support UI closing.
    /// </summary>
    public void Recv_S2C_Guild_Support_Building( CPacket packet )
    {
        if( packet != null )
        {
            _prGuildSupportBuilding = packet.GetBsonPacket<S2C_Guild_Support_Building>();

            if( _prGuildSupportBuilding != null )
            {
                switch( (GuildSupportUI.ReceiveModuleErrorCode) _prGuildSupportBuilding.result )
                {
                case GuildSupportUI.ReceiveModuleErrorCode._None:
                    // The same place-to-uid lookup as the send path; it assumes _dispatchIdxTemp
                    // has not changed since sending.
                    if( _buildingDatas != null && 0 < _buildingDatas.Count )
                    {
                        int dispatchUid = _buildingDatas.FindIndex( datas => datas._placeIdx == _dispatchIdxTemp );
                        if( dispatchUid >= 0 && _buildingDatas[dispatchUid] != null && GuildSupportUI.Instance != null )
                        {
                            dispatchUid = _buildingDatas[dispatchUid]._uid;
                            GuildSupportUI.Instance.MyDispatchBuildingUID = dispatchUid;
                            // Committing the pending index makes a later confirm without changes
                            // just close.
                            _dispatchIdx = _dispatchIdxTemp;
                        }
                    }

                    // Hides even if the lookup above found no building, in which case nothing is
                    // committed.
                    Hide();
                    break;

                case GuildSupportUI.ReceiveModuleErrorCode._Having_Not_Guild:
                    {
                        string log = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuild");
                        if( MessageBoxUI.Instance != null && !string.IsNullOrEmpty(log) )
                        {
                            MessageBoxUI.Instance.PushMessageBox( log );
                        }

                        // The error cases close through GuildSupportUI.ErrorToClose rather than
                        // this class's own ErrorToClose.
                        if( GuildSupportUI.Instance != null ) { GuildSupportUI.Instance.ErrorToClose(); }
                    }
                    break;
                case GuildSupportUI.ReceiveModuleErrorCode._Not_Guild_Member:
                    {
                        string log = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildMember");
                        if( MessageBoxUI.Instance != null && !string.IsNullOrEmpty(log) )
                        {
                            MessageBoxUI.Instance.PushMessageBox( log );
                        }

                        if( GuildSupportUI.Instance != null ) { GuildSupportUI.Instance.ErrorToClose(); }
                    }
                    break;
                case GuildSupportUI.ReceiveModuleErrorCode._No_Auth:
                    {
                        string log = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildPermit");
                        if( MessageBoxUI.Instance != null && !string.IsNullOrEmpty(log) )
                        {
                            MessageBoxUI.Instance.PushMessageBox( log );
                        }

                        if( GuildSupportUI.Instance != null ) { GuildSupportUI.Instance.ErrorToClose(); }
                    }
                    break;
                default:
                    {
                        string log = InGameMessageTable.GetPropertyFromLanguage("GuildSupport_ServerError");
                        if( MessageBoxUI.Instance != null && !string.IsNullOrEmpty(log) )
                        {
                            // The raw result code fills placeholder {0} of the server-error
                            // message.
                            MessageBoxUI.Instance.PushMessageBox( string.Format( log, _prGuildSupportBuilding.result ) );
                        }

                        if( GuildSupportUI.Instance != null ) { GuildSupportUI.Instance.ErrorToClose(); }
                    }
                    break;
                }
            }
            else
            {
                // A missing body and a missing packet report different client error codes.
                if( GuildSupportUI.Instance != null ) { GuildSupportUI.Instance.ClientError( GuildSupportUI.ClientModuleErrorCode._BuildingConfirm_NullBsonPacket ); }
            }
        }
        else
        {
            if( GuildSupportUI.Instance != null ) { GuildSupportUI.Instance.ClientError( GuildSupportUI.ClientModuleErrorCode._BuildingConfirm_CPacketErr ); }
        }
    }
    #endregion [~패킷 처리]
    #endregion [~그 외 사용자 정의 함수]
}
