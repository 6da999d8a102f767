/*
 * Keeps the client's copy of the player's hero inventory in a Unity singleton and exchanges hero
 * packets with the server. Recv_S2C_Hero_Inven copies the server snapshot into _heroInven,
 * rebuilds the uid-keyed _infoLists, marks party slots on each hero and rebuilds the building
 * placement grid _placementHeros; most queries below read those three structures. Request methods
 * store a callback in _afterRecvPacket and often their request in _afterRecvData, then send the
 * packet. The matching handler registered in StartAddPacket applies the reply, invokes the
 * callback and clears both fields, so a second request sent before a reply replaces the stored
 * callback. The _update flag is cleared before inventory, team and skill list requests and set
 * when their replies arrive, and coroutines poll it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class HeroInven : MonoBehaviour 
{	public	delegate	void		AfterRecvPacket( object value );

    /// <summary>
    /// Placement slots for heroes put in town buildings. kNone and kMax only bound the range, so
    /// the grid has kMax - 1 = 6 rows and a slot's row is its value minus one; for example kCastle
    /// (6) uses row 5 and kAttribute (1) uses row 0.
    /// </summary>
    public enum PlacementEnum : int
    {
        kNone,
        kAttribute,
        kMine,
        kLeather,
        kElixir,
        kSmith,
		kCastle,
        kMax
    }
    public enum GuildDispatchEnum : int
    {
        kNone,
        kSupport,
        kMake,
        kMax
    }
    /// <summary>
    /// Zero marks an empty slot, and the party arrays in this class treat a uid of 0 the same way.
    /// </summary>
    public enum PARTYENUM : int
    {
        kEMPTY = 0,
    }
    /// <summary>
    /// ChangeTeamMember and the public Send_C2S_Hero_Team_MemberChange only take a member array of
    /// exactly this length.
    /// </summary>
    public const int	MaxPartyHeroCount = 3;
    /// <summary>
    /// Column count of _placementHeros. Only the castle row fills all three columns; every other
    /// building row uses the first two.
    /// </summary>
    private const	int MAX_PLACE_HERO = 3;
    /// <summary>
    /// Set by the first Awake; any later copy destroys its own GameObject instead of replacing
    /// this.
    /// </summary>
    public	static	HeroInven		Instance;

	/// <summary>
	/// Callback for the request now waiting on a reply. Each handler clears it after use, and every
	/// request method overwrites it.
	/// </summary>
	AfterRecvPacket					_afterRecvPacket;
	/// <summary>
	/// Request object or array kept for the reply handler, which casts it back to the type its Send
	/// method stored and then resets it to null.
	/// </summary>
	object							_afterRecvData;
	/// <summary>
	/// Zero until ActiveHero is given a hero with a positive uid; nothing in this class sets it
	/// back to zero.
	/// </summary>
	int								_activeHeroUID;
    /// <summary>
    /// False while an inventory, team or skill list request is outstanding and true once its reply
    /// is applied; HeroAttributeUpdate and WaitHeroSkillChangeSkillList poll it every 0.1 seconds.
    /// </summary>
    bool							_update;
    /// <summary>
    /// Placed hero uids per building, rows indexed by PlacementEnum value minus one and three
    /// columns. It is created by UpdatePlacementHeros and rebuilt in full each time that method
    /// runs.
    /// </summary>
    int[,]							_placementHeros;

    /// <summary>
    /// Hero lookup by uid built from the snapshot array. Mix, enchant, sale and removal replies add
    /// and drop entries here without touching _heroInven.hero, so the two can differ until the next
    /// full inventory reply.
    /// </summary>
    Dictionary<int, HeroInfo> _infoLists = new Dictionary<int, HeroInfo>();

    /// <summary>
    /// The setter swaps the whole dictionary; GetHeroInfo and every query then read the new
    /// instance.
    /// </summary>
    public Dictionary<int, HeroInfo> InfoLists
    {
        get { return _infoLists; }
        set { _infoLists = value; }
    }

    /// <summary>
    /// Resolved by uid on each read, so it returns null once that hero has left _infoLists.
    /// </summary>
    public HeroInfo ActiveHero
    {
        get 
		{ 
			if( 0 < _activeHeroUID ) { return GetHeroInfo( _activeHeroUID ); } 
			return null;
		}
        set 
		{ 
			// Null or a non-positive uid leaves the previous selection in place.
			if( value != null && 0 < value.uid )
			{
				_activeHeroUID = value.uid;
			}
		}
    }

	/// <summary>
	/// Looks the hero up in _infoLists and reads its table leader skill id, passing 0 as the second
	/// argument; null when the uid is not listed.
	/// </summary>
	public	PassiveSkillLevelData	GetHeroLeaderSkill( int uid )
	{
		HeroInfo	hero = GetHeroInfo( uid );
		if( hero != null )
		{
			return( PassiveSkillLevelTable.GetPropertySkillData( hero.tableData.LeaderSkillID, 0 ) );
		}
		return( null );
	}
	
	/// <summary>
	/// Same lookup as GetHeroLeaderSkill, but the hero comes from the leader slot of the given
	/// battle type.
	/// </summary>
	public	PassiveSkillLevelData	GetTeamLeaderSkill( BattleTypeEnum teamIdx )
	{
		HeroInfo	hero = GetTeamLeaderHero( teamIdx );
		if( hero != null )
		{
			return( PassiveSkillLevelTable.GetPropertySkillData( hero.tableData.LeaderSkillID, 0 ) );
		}
		return( null );
	}
	
	/// <summary>
	/// leader_uid is indexed by the BattleTypeEnum value itself. kBattleTypeNone and kSkillTest
	/// have no leader and return null before the array is touched.
	/// </summary>
	public HeroInfo GetTeamLeaderHero( BattleTypeEnum teamIdx )
	{
		HeroInfo	hero = null;
		if( teamIdx == BattleTypeEnum.kBattleTypeNone || teamIdx == BattleTypeEnum.kSkillTest )		{ return( hero ); }
		// A slot value of 0 means no leader; a uid that is set but absent from _infoLists still
		// gives null through GetHeroInfo.
		if( _heroInven != null && _heroInven.leader_uid != null && 0 < _heroInven.leader_uid[(int)teamIdx] )
		{
			hero = GetHeroInfo( _heroInven.leader_uid[(int)teamIdx] );
		}
		return( hero );
	}

	/// <summary>
	/// Same checks as GetTeamLeaderHero but returns the raw uid, without checking _infoLists; 0
	/// when unset.
	/// </summary>
	public int GetTeamLeaderHeroUID( BattleTypeEnum teamIdx )
	{
		int	heroUid = 0;
		if( teamIdx == BattleTypeEnum.kBattleTypeNone || teamIdx == BattleTypeEnum.kSkillTest )		{ return( heroUid ); }
		if( _heroInven != null && _heroInven.leader_uid != null && 0 < _heroInven.leader_uid[(int)teamIdx] )
		{
			heroUid = _heroInven.leader_uid[(int)teamIdx];
		}
		return( heroUid );
	}
	
	/// <summary>
	/// Clears only the local leader slot and sends nothing, so the next inventory reply overwrites
	/// leader_uid with the server's value.
	/// </summary>
	public void RemoveLeaderUid( BattleTypeEnum teamIdx )
	{
		if( teamIdx == BattleTypeEnum.kBattleTypeNone || teamIdx == BattleTypeEnum.kSkillTest )		{ return; }
		if( _heroInven != null && _heroInven.leader_uid != null && 0 < _heroInven.leader_uid[(int)teamIdx] )
		{
			_heroInven.leader_uid[(int)teamIdx] = 0;
		}
	}

	/// <summary>
	/// TryGetValue leaves hero null on a miss, so both returns yield null when the uid is absent.
	/// </summary>
	public HeroInfo	GetHeroInfo( int heroUID )
	{
		HeroInfo hero = null;

		if( _infoLists.TryGetValue( heroUID, out hero ) )
		{
			return hero;			
		}

		return hero;
	}

	/// <summary>
	/// Searches the snapshot array by table id rather than _infoLists, so heroes dropped locally
	/// after a mix or sale still count until the next inventory reply.
	/// </summary>
	public bool ContainsHero( int heroTableID )
	{
		if( _heroInven == null )		{ return(false); }
		
		for( int i = 0; i < _heroInven.hero.Length; ++i )
		{
			if( _heroInven.hero[i].hero_table_id == heroTableID )
			{
				return( true );
			}
		}

		return(false);
	}

	public	bool				IsUpdate					{ get { return( _update ); } }
    #region Instance
    /// <summary>
    /// Keeps the first instance alive; a duplicate destroys its whole GameObject and returns before
    /// registering anything.
    /// </summary>
    void Awake()
    {
        if( Instance != null ) 
        {
            Destroy( gameObject );
            return;
        }

        Instance = this;
	}

	/// <summary>
	/// Reply handlers are registered once here; the Hero_Inven handler is added on demand by
	/// Send_C2S_Hero_Inven instead.
	/// </summary>
	void Start()
	{
		StartAddPacket();
	}
    #endregion
    #region Inven
	/// <summary>
	/// Starts as a fresh object and is refreshed field by field in Recv_S2C_Hero_Inven, not
	/// swapped, so references to it stay valid.
	/// </summary>
	CHeroInvenData      _heroInven = new CHeroInvenData();
    public CHeroInvenData	HeroInvenData		{ get { return( _heroInven ); } }
    /// <summary>
    /// Clears _update first so pollers wait for this reply. The ContainsKey check keeps a single
    /// Hero_Inven handler however often this is called, and the guild id is only filled in when the
    /// user has a non-empty one.
    /// </summary>
    public void	Send_C2S_Hero_Inven()
    {
        OnUpdate();
        if( PacketManager.Instance._packetEvent.ContainsKey( PacketType.Hero_Inven ) == false )
        {
            PacketManager.Instance.AddPacket( PacketType.Hero_Inven , new EventHandler( Recv_S2C_Hero_Inven ) );
        }

        // With no socket nothing is sent and _update stays false.
        if( ClientSocket.Instance != null )
        {
            CPacket send_packet = new CPacket();

            C2S_HeroInven sendData = new C2S_HeroInven();
            if( UserInfo.Instance != null && UserInfo.Instance.UserInfoData != null && string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id) == false )
            {
                sendData.guild_id = UserInfo.Instance.UserInfoData.guild_id;   
            }
            send_packet.AddBsonPacket( sendData , PacketType.Hero_Inven );

            ClientSocket.Instance.SendPacketWaitRequest( send_packet );
        }

    }
    /// <summary>
    /// Empties _infoLists before rebuilding it, so heroes the server no longer reports drop out of
    /// the lookup.
    /// </summary>
    public void Recv_S2C_Hero_Inven( CPacket packet )
    {	
        if( _infoLists != null && 0 < _infoLists.Count )
        {
            _infoLists.Clear();
        }

        S2C_HeroInven received_packet = packet.GetBsonPacket< S2C_HeroInven >();

        // Each field is assigned into the same _heroInven object, so code holding a reference to
        // it sees the new arrays.
        _heroInven.hero = received_packet.hero;
        _heroInven.hero_inven_count = received_packet.hero_inven_count;
        _heroInven.party = received_packet.party;
        _heroInven.plunder_party = received_packet.plunder_party;
		_heroInven.selectPartyNumber = received_packet.selectPartyNumber;
        _heroInven.hero_master_ids = received_packet.hero_master_ids;
        _heroInven.mix_status_cnt = received_packet.mix_status_cnt;
        _heroInven.teamBattle_party = received_packet.teamBattle_party;
        _heroInven.leader_uid = received_packet.leader_uid;
        _heroInven.challenge_party = received_packet.challenge_party;
        _heroInven.worldboss_party = received_packet.worldboss_party;
        
        // Order matters: UpdatePartyInfo and UpdatePlacementHeros look heroes up in _infoLists,
        // which UpdateInfoLists fills first.
        UpdateInfoLists();
        UpdatePartyInfo();
        UpdatePlacementHeros();

        // Uses Unity's object truth test, so a destroyed login screen is skipped.
        if ( LoginMain.Instance )
            LoginMain.Instance.OnRecvLoginInfo( LoginMain.LoginRecvInfoType.kHeroInven );

        if( CostumeListUI.Instance != null && CostumeListUI.Instance.gameObject.activeInHierarchy )
        {
            CostumeListUI.Instance.CheckHero();
        }
        if( HeroManageUI.Instance != null && HeroManageUI.Instance.gameObject.activeSelf )
        {
            HeroManageUI.Instance.UpdateHeroList();
        }
        // Set last, after lists and screens are refreshed, so a coroutine waiting on IsUpdate
        // resumes with the new data already in place.
        _update = true;
    }

    /// <summary>
    /// Resets every hero's party mark, then marks each non-zero slot with 1-based team and slot
    /// numbers; for example party[1][2] == 57 calls PartySet(2, 3) on hero 57. Uids missing from
    /// _infoLists are skipped.
    /// </summary>
    void UpdatePartyInfo()
    {
		for( int i = 0; i < _heroInven.hero.Length; i++ )
		{
			_heroInven.hero[i].PartyClear();
		}

		for( int i = 0; i < _heroInven.party.Length; i++ )
		{
			for( int j =0; j < _heroInven.party[i].Length; j++ )
			{
				if( _heroInven.party[i][j] == 0 )			
				{	continue;	}
				else
				{
					if( false == _infoLists.ContainsKey( _heroInven.party[i][j] ) )
					{
						continue;
					}
					else
					{
						HeroInfo heroinfo = _infoLists[_heroInven.party[i][j]];
						
						if( heroinfo != null )
						{
							heroinfo.PartySet( i+1, j+1 );
						}
					}
				}
			}
        }
    }

	/// <summary>
	/// Adds each snapshot hero under its uid. A duplicate uid keeps the first entry instead of
	/// throwing, as Dictionary.Add would.
	/// </summary>
	void	UpdateInfoLists()
	{
		// HeroCount is hero.Length, so an empty array adds nothing.
		if( _heroInven != null && 0 < HeroCount() )
		{
			int heroCnt = HeroCount();
			HeroInfo hero;
			for( int i = 0; i < heroCnt; i++ )
			{
				hero = _heroInven.hero[i];
				if( false == _infoLists.ContainsKey( hero.uid ) )
				{
					_infoLists.Add( hero.uid, hero );
				}
			}
		}
	}
	
	/// <summary>
	/// Marks inventory-dependent data as stale; called before inventory and skill list requests.
	/// </summary>
	public	void	OnUpdate()
	{
		_update = false;
	}

	/// <summary>
	/// Unlike the single-argument form, rejects uid &lt;= 0 up front and reports the hit as a bool.
	/// </summary>
	public	bool	GetHeroInfo( int uid, out HeroInfo hero )
	{
		if( 0 < uid && _infoLists.ContainsKey( uid ) )
		{
			hero = _infoLists[uid];
			return 	true;
		}

		hero = null;
		return false;
	}

	/// <summary>
	/// Capacity reported by the server, separate from the number of heroes held.
	/// </summary>
	public int	InvenMaxCount()		{ return( _heroInven.hero_inven_count ); }
	public int	HeroCount()			{ return( _heroInven.hero.Length );	}

	/// <summary>
	/// Maps the uid to its table id and searches hero_master_ids for it; uid 0 and an empty list
	/// return false.
	/// </summary>
	public	bool	IsMasterHero( int uid )
	{
		if( uid == 0 )		{ return false; }

		if( _heroInven != null && _heroInven.hero_master_ids.Length > 0 )
		{
			for( int i = 0; i < _heroInven.hero_master_ids.Length; i++ )
			{
				if( _heroInven.hero_master_ids[i] == GetHeroInfo(uid).hero_table_id )
				{
					return true;
				}
			}
			
			return false;
		}
		else
		{
			return false;
		}
		
	}
	
	/// <summary>
	/// Same search keyed directly by table id, so no inventory lookup is needed.
	/// </summary>
	public	bool	IsMasterHeroToTid( int tid )
	{
		if( tid == 0 )		{ return false; }

		if( _heroInven != null && _heroInven.hero_master_ids.Length > 0 )
		{
			for( int i = 0; i < _heroInven.hero_master_ids.Length; i++ )
			{
				if( _heroInven.hero_master_ids[i] == tid )
				{
					return true;
				}
			}
			return false;
		}
		else
		{
			return false;
		}
	}

    /// <summary>
    /// Replaces the list only when both the current list and the argument are non-null. The array
    /// is stored by reference, so later edits by the caller show here.
    /// </summary>
    public  void    SetMasterHero( int[] tableIds )
    {
        if( _heroInven.hero_master_ids != null && tableIds != null )
        {
            _heroInven.hero_master_ids = null;
            _heroInven.hero_master_ids = tableIds;
        }
    }

    /// <summary>
    /// Runs only while _needToUpdatePlaceHeros is set and town objects exist. It builds the
    /// building map on first use, rebuilds the grid from each hero's town_object_seq and clears the
    /// flag, so later calls do nothing until SetPlaceHero sets it again.
    /// </summary>
    void    UpdatePlacementHeros()
    {
        if( _needToUpdatePlaceHeros && TownInfo.Instance != null && TownInfo.Instance.TownInfoData != null 
            && TownInfo.Instance.TownInfoData.town_objects != null && 0 < TownInfo.Instance.TownInfoData.town_objects.Length )
        {
            if( _placementDic.Count == 0 )
            {
                UpdatePlacement();
            }

            _placementHeros = null;
            // Six rows, kAttribute in row 0 through kCastle in row 5, by MAX_PLACE_HERO = 3
            // columns, all starting at 0.
            _placementHeros = new int[(int)PlacementEnum.kMax - 1, MAX_PLACE_HERO];
            int key = 0;
            int uid = 0;

            foreach( KeyValuePair<int, HeroInfo> item in _infoLists ) 
            {
                key = item.Value.town_object_seq;
                uid = item.Value.uid;
                // A seq of 0 means the hero is not placed; seq values that are not a mapped
                // building are ignored.
                if( 0 < key && 0 < uid && _placementDic.ContainsKey( key ) )
                {
                    // Converts the building uid to its grid row, for example a seq mapped to kMine
                    // (2) lands in row 1.
                    key = (int)_placementDic[key] - 1;
                    // The castle fills up to three columns in first-free order, following
                    // dictionary enumeration; a fourth castle hero is left out.
                    if( key == (int)PlacementEnum.kCastle - 1 )
                    {
                        if( _placementHeros[key, 0] == 0 )          { _placementHeros[key, 0] = uid; }
                        else if( _placementHeros[key, 1] == 0 )     { _placementHeros[key, 1] = uid; }
                        else if( _placementHeros[key, 2] == 0 )     { _placementHeros[key, 2] = uid; }
                    }
                    else
                    {
                        // Other buildings hold two heroes; column 2 is forced back to 0, and a
                        // third hero for the same building is left out.
                        if( _placementHeros[key, 0] == 0 )          { _placementHeros[key, 0] = uid; }
                        else if( _placementHeros[key, 1] == 0 )     { _placementHeros[key, 1] = uid; }
                        _placementHeros[key, 2] = 0;
                    }
                }
            }
            _needToUpdatePlaceHeros = false;
        }
    }

    /// <summary>
    /// Maps a town building uid to its placement slot; filled by UpdatePlacement and reused while
    /// non-empty.
    /// </summary>
    private Dictionary<int, PlacementEnum> _placementDic = new Dictionary<int, PlacementEnum>();

    /// <summary>
    /// Clears and refills the map with one entry per building type. Dictionary.Add throws
    /// ArgumentException if two building types return the same uid.
    /// </summary>
    void UpdatePlacement()
    {
        if( TownInfo.Instance != null && _placementDic != null )
        {
            int key = 0;
            _placementDic.Clear();
            key = TownInfo.Instance.GetTownObjectUidFromType( TownObjectTypeEnum.kForge );
            _placementDic.Add( key, PlacementEnum.kSmith );
            key = TownInfo.Instance.GetTownObjectUidFromType( TownObjectTypeEnum.kSkin );
            _placementDic.Add( key, PlacementEnum.kLeather );
            key = TownInfo.Instance.GetTownObjectUidFromType( TownObjectTypeEnum.kMine );
            _placementDic.Add( key, PlacementEnum.kMine );
            key = TownInfo.Instance.GetTownObjectUidFromType( TownObjectTypeEnum.kTree );
            _placementDic.Add( key, PlacementEnum.kAttribute );
            key = TownInfo.Instance.GetTownObjectUidFromType( TownObjectTypeEnum.kMagic );
            _placementDic.Add( key, PlacementEnum.kElixir );
            key = TownInfo.Instance.GetTownObjectUidFromType( TownObjectTypeEnum.kCastle );
            _placementDic.Add( key, PlacementEnum.kCastle );
        }
    }

    /// <summary>
    /// Translates the town building type to its placement slot and returns a copy of that slot's
    /// uids; types with no slot return null rather than an empty array.
    /// </summary>
    public  int[]   GetPlaceHerosFromTownObjectType( TownObjectTypeEnum objType )
    {
        PlacementEnum placeType = PlacementEnum.kNone;
        int[] heros = null;
        switch( objType )
        {
        case TownObjectTypeEnum.kForge:
            placeType = PlacementEnum.kSmith;
            break;
        case TownObjectTypeEnum.kSkin:
            placeType = PlacementEnum.kLeather;
            break;
        case TownObjectTypeEnum.kMine:
            placeType = PlacementEnum.kMine;
            break;
        case TownObjectTypeEnum.kTree:
            placeType = PlacementEnum.kAttribute;
            break;
        case TownObjectTypeEnum.kMagic:
            placeType = PlacementEnum.kElixir; 
            break;
        case TownObjectTypeEnum.kCastle:
            placeType = PlacementEnum.kCastle; 
            break;
        default:
            break;
        }
        if( placeType != PlacementEnum.kNone )
        {
            heros = GetPlaceHerosFromType( placeType );
        }
        return heros;
    }

    /// <summary>
    /// Reverse lookup by linear scan of the map; returns 0 when the type is kNone, not mapped, or
    /// the map is still empty.
    /// </summary>
    public  int GetBuildingUidFromType( PlacementEnum placeType )
    {
        if( placeType != PlacementEnum.kNone && _placementDic.ContainsValue( placeType ) )
        {
            foreach( KeyValuePair<int, PlacementEnum> item in _placementDic )
            {
                if( item.Value == placeType )
                {
                    return item.Key;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// An empty map calls UpdatePlacementHeros, which only builds the map while a placement refresh
    /// is pending and town data exists; otherwise the lookup falls through to kNone.
    /// </summary>
    public  PlacementEnum   GetTypeFromBuildingUid( int buildingUid )
    {
        if( _placementDic.Count <= 0 ) { UpdatePlacementHeros(); }

        if( 0 < buildingUid && _placementDic.ContainsKey( buildingUid ) )
        {
            return _placementDic[buildingUid];
        }
        return PlacementEnum.kNone;
    }
 
    /// <summary>
    /// Returns a new array copied from the grid row: three entries for the castle, two for every
    /// other building, and {0, 0} for kNone or kMax. Editing the result does not change
    /// _placementHeros.
    /// </summary>
    public  int[] GetPlaceHerosFromType( PlacementEnum placeType )
    {
        if( _placementDic.Count <= 0 ) { UpdatePlacementHeros(); }

        int[] value;
        if( placeType != PlacementEnum.kNone && placeType != PlacementEnum.kMax )
        {
            if( placeType == PlacementEnum.kCastle )
            {
                value = new int[MAX_PLACE_HERO];
                // For kCastle (6) this reads row 5.
                int key = (int)placeType - 1;
                value[0] = _placementHeros[key, 0];
                value[1] = _placementHeros[key, 1];
                value[2] = _placementHeros[key, 2];
            }
            else
            {
                value = new int[2];
                int key = (int)placeType - 1;
                value[0] = _placementHeros[key, 0];
                value[1] = _placementHeros[key, 1];
            }
        }
        else
        {
            value = new int[2] { 0, 0 };
        }
        return value;
    }
 
    /// <summary>
    /// Copies a jagged array into the grid, row i going to placement value i + 1, so it may hold at
    /// most six rows of at most three entries. Setting the flag makes the next UpdatePlacementHeros
    /// rebuild the grid from heroes' town_object_seq, replacing what was copied here.
    /// </summary>
    public  void    SetPlaceHero( int[][] heros )
    {
        if( heros != null && 0 < heros.Length )
        {
            for( int i = 0; i < heros.Length; ++i )
            {
                for( int j = 0; j < heros[i].Length; ++j )
                {
                    _placementHeros[i, j] = heros[i][j];
                }
            }
            _needToUpdatePlaceHeros = true;
        }
    }

    /// <summary>
    /// True when any hero in the normal team lineups shares the table id; only party is scanned,
    /// not plunder, raid, challenge or team battle lineups.
    /// </summary>
    public	bool	IsTeamUseHeroTableId( int hero_table_id )
	{
        HeroInfo hero = null;
        for( int i = 0; i < _heroInven.party.Length; ++i )
        {
            for( int j = 0; j < _heroInven.party[i].Length; ++j )
            {
                if( 0 < _heroInven.party[i][j] )
				{
                    hero = _infoLists[_heroInven.party[i][j]];
                    if( hero != null && hero.hero_table_id == hero_table_id )
                    {
                        return true;
                    }
                }
            }
        }
        return false;
	}
    /// <summary>
    /// Scans every placed uid for a hero with this table id, but heroes whose own building is the
    /// castle do not count.
    /// </summary>
    public  bool    IsPlaceUseHeroTableId( int hero_table_id )
    {
        HeroInfo hero = null;
        // Six rows by three columns, as created in UpdatePlacementHeros.
        int dim1 = _placementHeros.GetLength( 0 );
        int dim2 = _placementHeros.GetLength( 1 );
        for( int i = 0; i < dim1; ++i )
        {
            for( int j = 0; j < dim2; ++j )
            {
                if( 0 < _placementHeros[i, j] )
                {
                    // A placed uid that is no longer in _infoLists, for example after selling or
                    // fusing that hero, is skipped.
                    if( false == _infoLists.TryGetValue( _placementHeros[i, j], out hero ) )    { continue; }
                    // The castle test uses the hero's town_object_seq, not the grid row i, so it
                    // follows the hero's current building.
                    if( hero != null && hero.hero_table_id == hero_table_id && GetTypeFromBuildingUid( hero.town_object_seq ) != PlacementEnum.kCastle )
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

	/// <summary>
	/// Checks plunder rows 0 and 1. The uid must also be in _infoLists, so a hero dropped locally
	/// reports false even while still listed.
	/// </summary>
	public	bool		IsPlunderPartyMember( int uid )
	{
		if( 0 < uid && _infoLists.ContainsKey(uid) && _heroInven != null && _heroInven.plunder_party != null )
		{
			for( int i = 0; i < _heroInven.plunder_party[0].Length; i++ )
			{
				if( 0 < _heroInven.plunder_party[0][i] && _heroInven.plunder_party[0][i] == uid )
				{
					return( true );	
				}
			}
			for( int i = 0; i < _heroInven.plunder_party[1].Length; i++ )
			{
				if( 0 < _heroInven.plunder_party[1][i] && _heroInven.plunder_party[1][i] == uid )
				{
					return( true );	
				}
			}
		}
		return( false );
	}

	/// <summary>
	/// Same rule for the single team battle array: positive uid, present in _infoLists, and listed
	/// in teamBattle_party.
	/// </summary>
	public	bool		IsPvpTeamBattleMember( int uid )
	{
		if( 0 < uid && _infoLists.ContainsKey(uid) && _heroInven != null && _heroInven.teamBattle_party != null )
		{
			for( int i = 0; i < _heroInven.teamBattle_party.Length; i++ )
			{
				if( 0 < _heroInven.teamBattle_party[i] && _heroInven.teamBattle_party[i] == uid )
				{
					return( true );	
				}
			}
		}
		return( false );
	}

    /// <summary>
    /// Set once LoadNewSignUpdateTime has read or created the stored time; after that CheckNewSign
    /// and GetUpdateTimeNewSign skip PlayerPrefs.
    /// </summary>
    bool _isUpdateTimeNewSign;
    bool _needToUpdatePlaceHeros = true;
    /// <summary>
    /// Server time in seconds of the stored baseline; heroes created after it count as new.
    /// </summary>
    long _newSignUpdateTime;
    /// <summary>
    /// Appended to the user id so each account on a device keeps its own PlayerPrefs entry.
    /// </summary>
    const string KEY_HERO = "_HeroTabUpdateTime";
    /// <summary>
    /// True when some hero is unplaced, in no party and created after the baseline.
    /// LoadNewSignUpdateTime returns 2 for a stored time and 1 on first entry, so the test 1 &lt;
    /// result makes the first call return false, since the baseline was just set to now.
    /// </summary>
    public bool CheckNewSign()
    {
        if( _heroInven != null && (_isUpdateTimeNewSign || 1 < LoadNewSignUpdateTime() ) )
        {
            HeroInfo item = null;
            for( int i = 0; i < _heroInven.hero.Length; ++i )
            {
                item = _heroInven.hero[i];
                if( item != null && item.town_object_seq == 0 && false == item.IsPartyMember() 
                    && 0 < item.create_time && _newSignUpdateTime < item.create_time )
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns 0 when the hero array, socket, login result, user id or a positive server time is
    /// missing, leaving the baseline and _isUpdateTimeNewSign untouched.
    /// </summary>
    int LoadNewSignUpdateTime()
    {
        int result = 0;
        if( _heroInven != null && _heroInven.hero != null && ClientSocket.Instance != null && ClientSocket.Instance._loginResult != null )
        {
            string key = ClientSocket.Instance._loginResult.userID + KEY_HERO;
            long now = GameUtil.GetServerTimeToSeconds();
            if( string.IsNullOrEmpty( ClientSocket.Instance._loginResult.userID ) == false && now > 0 )
            {
                result = 2;
                if( PlayerPrefs.HasKey( key ) )
                {
                    // Stored as a decimal string because PlayerPrefs has no long setter.
                    _newSignUpdateTime = long.Parse( PlayerPrefs.GetString( key ) );
                }
                else
                {
                    // A missing key records now as the baseline, so heroes already owned are not
                    // flagged as new.
                    _newSignUpdateTime = now;
                    PlayerPrefs.SetString( key, now.ToString() );
                    result = 1; // 최초진입
                    PlayerPrefs.Save();
                }
                _isUpdateTimeNewSign = true;
            }
        }
        return result;
    }

    /// <summary>
    /// Loads from PlayerPrefs on first use; returns 0 when nothing could be loaded.
    /// </summary>
    public  long    GetUpdateTimeNewSign()
    {
        if( _isUpdateTimeNewSign )
        {
            return _newSignUpdateTime;
        }
        if( 0 < LoadNewSignUpdateTime() )
        {
            return _newSignUpdateTime;
        }
        return 0;
    }

    /// <summary>
    /// Moves the baseline to the current server time and saves it, so CheckNewSign turns false
    /// until a newer hero arrives. It does not set _isUpdateTimeNewSign; the next check reads back
    /// the value saved here.
    /// </summary>
    public  void    SetUpdateTimeNewSign()
    {
        if( ClientSocket.Instance != null && ClientSocket.Instance._loginResult != null )
        {
            string key = ClientSocket.Instance._loginResult.userID + KEY_HERO;
            long now = GameUtil.GetServerTimeToSeconds();
            _newSignUpdateTime = now;
            PlayerPrefs.SetString( key, now.ToString() );
            PlayerPrefs.Save();
        }
    }

	/// <summary>
	/// Clears only the matching equip id on the local hero and sends nothing. Other item types and
	/// uid &lt;= 0 are ignored.
	/// </summary>
	public	void	ResetHeroEquipItem( int heroUID, ItemTypeEnum itemType )
	{
		if( 0 < heroUID )
		{
			if( itemType == ItemTypeEnum.kWeapon || itemType == ItemTypeEnum.kArmor || itemType == ItemTypeEnum.kAccessory )
			{
				HeroInfo	hero = null;
				if( GetHeroInfo( heroUID, out hero ) )
				{
					if( itemType == ItemTypeEnum.kWeapon )			{ hero.weapon_id = 0; }
					else if( itemType == ItemTypeEnum.kArmor )		{ hero.armor_id = 0; }
					else if( itemType == ItemTypeEnum.kAccessory )	{ hero.accessory_id = 0; }
				}
				hero = null;
			}
		}
	}
	
	/// <summary>
	/// Local update only; negative levels, an empty lookup and unknown uids are ignored.
	/// </summary>
	public	void	SetHeroTransLevel( int uid, int transLv )
	{
		if( 0 < uid && 0 <= transLv && _infoLists != null && 0 < _infoLists.Count )
		{
			HeroInfo	hero = GetHeroInfo( uid );
			if( hero != null )
			{
				hero.trans_level = transLv;
			}
		}
	}

	/// <summary>
	/// Removes the uid from _infoLists only; the snapshot array and lineups keep it until the next
	/// inventory reply.
	/// </summary>
	public	bool	RemoveHero( int uid )
	{
		bool	result = false;
		if( 0 < uid && _infoLists != null && 0 < _infoLists.Count && _infoLists.ContainsKey( uid ) )
		{
			_infoLists.Remove( uid );
			result = true;
		}
		return( result );
	}
	
   	/// <summary>
   	/// Builds a bit mask of the lineups that hold the hero: each position adds 2^(ToIndex(position)
   	/// + 1), so bit 0 is never set; an index of 2 adds 8. Team bits are added once per matching
   	/// slot, so a uid listed twice in one team adds that power twice and carries into the next bit.
   	/// </summary>
   	public int GetPositionsToBit(int uid)
    {
	    int result = 0;
        if(uid > 0)
	    {
	        // The indexer throws KeyNotFoundException when the uid is not in _infoLists.
	        HeroInfo aHero = _infoLists[uid];
	        if(aHero != null)
	        {
		        result = 0;
		        int	key = 0;
		       	key = CustomExtensions.EnumExtensions.ToIndex( HeroEnum.Position.kTeam1 );
		       	// Each team is checked only when party has a row at that index.
		       	if( _heroInven.party.Length > key )
		       	{
		       		for( int i = 0; i < _heroInven.party[key].Length; i++ )
		       		{
		       			if( 0 < _heroInven.party[key][i] && _heroInven.party[key][i] == uid )
		       			{
		       				result += (int)Math.Pow(2, key + 1);
		       			}
		       		}
		       	}
		       	key = CustomExtensions.EnumExtensions.ToIndex( HeroEnum.Position.kTeam2 );
		       	if( _heroInven.party.Length > key )
		       	{
		       		for( int i = 0; i < _heroInven.party[key].Length; i++ )
		       		{
		       			if( 0 < _heroInven.party[key][i] && _heroInven.party[key][i] == uid )
		       			{
		       				result += (int)Math.Pow(2, key + 1);
		       			}
		       		}
		       	}
		       	key = CustomExtensions.EnumExtensions.ToIndex( HeroEnum.Position.kTeam3 );
		       	if( _heroInven.party.Length > key )
		       	{
		       		for( int i = 0; i < _heroInven.party[key].Length; i++ )
		       		{
		       			if( 0 < _heroInven.party[key][i] && _heroInven.party[key][i] == uid )
		       			{
		       				result += (int)Math.Pow(2, key + 1);
		       			}
		       		}
		       	}
	            
                // Team battle membership is tested on the whole array with Array.Exists.
                key = CustomExtensions.EnumExtensions.ToIndex( HeroEnum.Position.kPvpTeam );
	           	if(_heroInven.teamBattle_party != null && _heroInven.teamBattle_party.Length > 0)
                {
	               if(Array.Exists(_heroInven.teamBattle_party, data => data == aHero.uid) == true)
		           {
                        result += (int)Math.Pow(2, key + 1);
                    }
                }
                key = CustomExtensions.EnumExtensions.ToIndex( HeroEnum.Position.kRush );
                // Plunder membership also requires the uid to be in _infoLists, as
                // IsPlunderPartyMember checks.
                if(IsPlunderPartyMember(uid))
		        {
                    result += (int)Math.Pow(2, key + 1);
                }

                key = CustomExtensions.EnumExtensions.ToIndex( HeroEnum.Position.kCastle );
                // Any non-zero town_object_seq sets the kCastle bit, whichever building the hero
                // is placed in.
                if( aHero.town_object_seq > 0 )
				{
                    result += (int)Math.Pow(2, key + 1);
				}

		    }
	    }
        return result;
	}
    #endregion
    #region Packet
    /// <summary>
    /// Wires each reply type to its handler. Hero_Mix_Ok has no handler here.
    /// </summary>
    void StartAddPacket()
    {
		PacketManager.Instance.AddPacket( PacketType.Hero_Team			, new EventHandler( Recv_S2C_Hero_Team ) );
		PacketManager.Instance.AddPacket( PacketType.Hero_Enchant		, new EventHandler( Recv_S2C_Hero_Enchant ) );
		PacketManager.Instance.AddPacket( PacketType.Hero_Mix			, new EventHandler( Recv_S2C_Hero_Mix ) );
		PacketManager.Instance.AddPacket( PacketType.Hero_Mix_Continue	, new EventHandler( Recv_S2C_Hero_Mix_Continue ) );
        PacketManager.Instance.AddPacket( PacketType.Hero_Mix_Continue_Data, new EventHandler( Recv_S2C_Hero_Mix_Continue_Data ) );
        PacketManager.Instance.AddPacket( PacketType.Hero_Mix_Confirm	, new EventHandler( Recv_S2C_Hero_Mix_Confirm ) );
		PacketManager.Instance.AddPacket( PacketType.Hero_Evolution		, new EventHandler( Recv_S2C_Hero_Evolution ) );
		PacketManager.Instance.AddPacket( PacketType.Hero_Sell_Series	, new EventHandler( Recv_S2C_Hero_Sell_Series ) );
		PacketManager.Instance.AddPacket( PacketType.Hero_RandomLv		, new EventHandler( Recv_S2C_Hero_RandomLv ) );
		PacketManager.Instance.AddPacket( PacketType.Hero_Inven_Extend	, new EventHandler( Recv_S2C_Hero_Inven_Extend ) );
        PacketManager.Instance.AddPacket( PacketType.Hero_Skill_Change  , new EventHandler( Recv_S2C_Hero_Skill_Change ) );
        PacketManager.Instance.AddPacket( PacketType.Hero_Skill_Order_List , new EventHandler( Recv_S2C_Hero_Skill_Order_List ) );

        PacketManager.Instance.AddPacket( PacketType.Town_Object_Team   , new EventHandler( Recv_S2C_Hero_Plunder_Team ) );
        PacketManager.Instance.AddPacket( PacketType.Pvp_Team_team      , new EventHandler( Recv_S2C_TeamBattleMemberChange ) );
        PacketManager.Instance.AddPacket( PacketType.Challenge_Team     , new EventHandler( Recv_S2C_ChallegeTeamMemberChange ) );
        PacketManager.Instance.AddPacket( PacketType.WorldBossRaid_Team , new EventHandler( Recv_S2C_WorldBossRaid_Team ) );
        PacketManager.Instance.AddPacket( PacketType.Hero_Place         , new EventHandler( Recv_S2C_Hero_Place ) );
		PacketManager.Instance.AddPacket( PacketType.Hero_Leader		, new EventHandler( Recv_S2C_Hero_Leader ) );
    }
    #endregion
    #region Change Team
	/// <summary>
	/// Set when a Hero_Team request is sent and cleared when its reply arrives, whatever the reply
	/// contains.
	/// </summary>
	public	bool	isWaitTeamMember = false;

	/// <summary>
	/// Accepts team positions 1 to 3 only. Sends a null party, so only the team index goes out:
	/// position minus one when that team's first slot is filled, otherwise 0.
	/// </summary>
	public	void	ChangeTeam( AfterRecvPacket afterDel, HeroEnum.Position teamPosition)
	{
		if( afterDel != null )
		{
			if( teamPosition == HeroEnum.Position.kTeam1 || teamPosition == HeroEnum.Position.kTeam2 || teamPosition == HeroEnum.Position.kTeam3 )
			{
	        	_afterRecvPacket = afterDel;
           		Send_C2S_Hero_Team_MemberChange( teamPosition, null );
			}
		}
	}
	
	/// <summary>
	/// Requires a callback and exactly MaxPartyHeroCount members; otherwise nothing is sent and the
	/// stored callback is kept.
	/// </summary>
	public	void	ChangeTeamMember( AfterRecvPacket afterDel, HeroEnum.Position teamPosition, int[] teamMembers )
	{
		if( afterDel != null && teamMembers != null && teamMembers.Length == MaxPartyHeroCount )
		{
			if( teamPosition == HeroEnum.Position.kTeam1 || teamPosition == HeroEnum.Position.kTeam2 || teamPosition == HeroEnum.Position.kTeam3 )
			{
		        _afterRecvPacket = afterDel;
		        Send_C2S_Hero_Team_MemberChange( teamPosition, teamMembers );
			}
		}
	}

	/// <summary>
	/// Zeroes the matching slot in the array SelectPartyMembers returns and sends it as the kTeam1
	/// lineup. The loop does not stop, so each matching slot triggers its own request.
	/// </summary>
	public	void	DisplaceTeamMember( int memberUid )
	{
		if( HeroInvenData != null && HeroInvenData.SelectPartyMembers != null && HeroInvenData.SelectPartyMembers.Length > 0 )
		{
			for( int i = 0; i < HeroInvenData.SelectPartyMembers.Length; i++ )
			{
				if( HeroInvenData.SelectPartyMembers[i] == memberUid )
				{
					int[]	heroUids = HeroInvenData.SelectPartyMembers;
					heroUids[i] = 0;
					
					Send_C2S_Hero_Team_MemberChange( HeroEnum.Position.kTeam1, heroUids );
				}
			}
		}
	}

	/// <summary>
	/// Same as DisplaceTeamMember for pvparena_party, sent as the kTeam2 lineup.
	/// </summary>
	public	void	DisplaceArenaTeamMember( int memberUid )
	{
		if( HeroInvenData != null && HeroInvenData.pvparena_party != null && HeroInvenData.pvparena_party.Length > 0 )
		{
			for( int i = 0; i < HeroInvenData.pvparena_party.Length; i++ )
			{
				if( HeroInvenData.pvparena_party[i] == memberUid )
				{
					int[]	heroUids = HeroInvenData.pvparena_party;
					heroUids[i] = 0;
					
					Send_C2S_Hero_Team_MemberChange( HeroEnum.Position.kTeam2, heroUids );
				}
			}
		}
	}

	/// <summary>
	/// Same pattern for the challenge lineup; the request stores the array as the pending challenge
	/// party.
	/// </summary>
	public	void	DisplaceChallengeTeamMember( int memberUid )
	{
		if( HeroInvenData != null && HeroInvenData.challenge_party != null && HeroInvenData.challenge_party.Length > 0 )
		{
			for( int i = 0; i < HeroInvenData.challenge_party.Length; i++ )
			{
				if( HeroInvenData.challenge_party[i] == memberUid )
				{
					int[]	heroUids = HeroInvenData.challenge_party;
					heroUids[i] = 0;
					
					Send_C2S_ChallengeTeamMemeberChange( heroUids );
				}
			}
		}
	}

	/// <summary>
	/// Same pattern for the team battle lineup, which the reply adopts on success.
	/// </summary>
	public	void	DisPlaceTeamParty( int memberUid )
	{
		if( HeroInvenData != null && HeroInvenData.teamBattle_party != null && HeroInvenData.teamBattle_party.Length > 0 )
		{
			for( int i = 0; i < HeroInvenData.teamBattle_party.Length; i++ )
			{
				if( HeroInvenData.teamBattle_party[i] == memberUid )
				{
					int[]	heroUids = HeroInvenData.teamBattle_party;
					heroUids[i] = 0;
					
					Send_C2S_TeamBattleMemeberChange( heroUids );
				}
			}
		}
    }

    /// <summary>
    /// Searches plunder row 0 and then row 1, clears the first match only and sends both rows,
    /// returning after one request; nothing is sent when the uid is absent.
    /// </summary>
    public  void    DisPlaceTeamRush( int memberUid )
    {
        if( HeroInvenData != null )
        {
            if( HeroInvenData.plunder_party[0] != null && HeroInvenData.plunder_party[0].Length > 0 )
            {
                for( int i = 0; i < HeroInvenData.plunder_party[0].Length; i++ )
                {
                    if( HeroInvenData.plunder_party[0][i] == memberUid )
                    {
                        int[][] heroUids = HeroInvenData.plunder_party;
                        heroUids[0][i] = 0;
                        Send_C2S_Hero_Plunder_Team_MemberChange( heroUids );
                        return;
                    }
                }
            }
            
            if( HeroInvenData.plunder_party[1] != null && HeroInvenData.plunder_party[1].Length > 0 )
            {
                for( int i = 0; i < HeroInvenData.plunder_party[1].Length; i++ )
                {
                    if( HeroInvenData.plunder_party[1][i] == memberUid )
                    {
                        int[][] heroUids = HeroInvenData.plunder_party;
                        heroUids[1][i] = 0;
                        Send_C2S_Hero_Plunder_Team_MemberChange( heroUids );
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same as DisPlaceTeamRush for the two raid rows.
    /// </summary>
    public  void    DisPlaceRaidTeam( int memberUid )
    {
        if( HeroInvenData != null )
        {
            if( HeroInvenData.worldboss_party[0] != null && HeroInvenData.worldboss_party[0].Length > 0 )
            {
                for( int i = 0; i < HeroInvenData.worldboss_party[0].Length; i++ )
                {
                    if( HeroInvenData.worldboss_party[0][i] == memberUid )
                    {
                        int[][] heroUids = HeroInvenData.worldboss_party;
                        heroUids[0][i] = 0;
                        Send_C2S_WorldbossRaid_Team( heroUids );
                        return;
                    }
                }
            }
            
            if( HeroInvenData.worldboss_party[1] != null && HeroInvenData.worldboss_party[1].Length > 0 )
            {
                for( int i = 0; i < HeroInvenData.worldboss_party[1].Length; i++ )
                {
                    if( HeroInvenData.worldboss_party[1][i] == memberUid )
                    {
                        int[][] heroUids = HeroInvenData.worldboss_party;
                        heroUids[1][i] = 0;
                        Send_C2S_WorldbossRaid_Team( heroUids );
                        return;
                    }
                }
            }
        }
    }

	/// <summary>
	/// Builds all six building rows from fresh copies, zeroes the matching slot and sends the whole
	/// placement. The send sits inside the loop, so each matching slot sends its own request, later
	/// ones carrying earlier zeroes, and only the last array is kept for the reply.
	/// </summary>
	public	void	DisPlaceTeamPlunderDefence( int memberUid )
	{
        int[][] currentPlaceHeros = new int[(int)HeroInven.PlacementEnum.kMax - 1][];
        currentPlaceHeros[(int)HeroInven.PlacementEnum.kCastle - 1] =  Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kCastle );
        currentPlaceHeros[(int)HeroInven.PlacementEnum.kSmith - 1] =  Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kSmith );
        currentPlaceHeros[(int)HeroInven.PlacementEnum.kElixir - 1] = Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kElixir );
        currentPlaceHeros[(int)HeroInven.PlacementEnum.kLeather - 1] =  Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kLeather );
        currentPlaceHeros[(int)HeroInven.PlacementEnum.kMine - 1] =  Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kMine );
        currentPlaceHeros[(int)HeroInven.PlacementEnum.kAttribute - 1] =  Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kAttribute );
        if( currentPlaceHeros != null && 0 < currentPlaceHeros.Length )
        {
            for( int i = 0; i < currentPlaceHeros.Length; i++ )
            {
                for( int u = 0; u < currentPlaceHeros[i].Length; u++ )
                {
                    if(currentPlaceHeros[i][u] == memberUid)
                    {
						currentPlaceHeros[i][u] = 0;
						Send_Hero_Place( currentPlaceHeros );
                    }
                }
            }
        }
	}
	
	/// <summary>
	/// Returns a HeroEnum.ChangeTeam code as int, starting at kMsgStage, which is what an unknown
	/// uid, kUnknown, or a uid outside the given team gets. kTeam1 membership gives kNoErr. For
	/// kTeam2 or kTeam3 with a filled first slot, the first-slot hero gives kNoErr only when slots
	/// 1 and 2 are empty and kMsgArena otherwise, while other members give kNoErr; an empty first
	/// slot stays kMsgStage. kMax always gives kNoErr.
	/// </summary>
	public	int		CheckDisplaceTeamMember( HeroEnum.Position teamPosition, int memberUid )
	{
		int	result = (int)HeroEnum.ChangeTeam.kMsgStage;
		if( 0 < memberUid && teamPosition != HeroEnum.Position.kUnknown && _infoLists.ContainsKey( memberUid ) )
		{
			if( teamPosition != HeroEnum.Position.kMax )
			{
				// Example for kTeam2: with {57, 0, 0} removing 57 gives kNoErr; with {57, 61, 0}
				// removing 57 gives kMsgArena and removing 61 gives kNoErr.
				int[] party = Instance._heroInven.party[ CustomExtensions.EnumExtensions.ToIndex( teamPosition ) ];

				if( _heroInven != null && _heroInven.party != null && Array.Exists( party, data => data == memberUid ) )
				{
					if( teamPosition == HeroEnum.Position.kTeam1 )		{ result = (int)HeroEnum.ChangeTeam.kNoErr; }
					else if( teamPosition == HeroEnum.Position.kTeam2 || teamPosition == HeroEnum.Position.kTeam3 )
					{
		                if( 0 < party[0] )
		                {
							if( party[0] == memberUid )
							{
								if( party[1] == 0 && party[2] == 0 )
								{
									result = (int)HeroEnum.ChangeTeam.kNoErr;
								}
								else
								{
									result = (int)HeroEnum.ChangeTeam.kMsgArena;
								}
							}
							else
							{
								result = (int)HeroEnum.ChangeTeam.kNoErr;
							}
						}
					}
				}
			}
			else
			{
				bool bCheckPvp = false;
				bool bSelectedInPlunderTeam = false;
				for( int i = 0; i < Instance._heroInven.party.Length; i++ )
				{
					for( int u = 0; u < Instance._heroInven.party[i].Length; u++ )
					{
						if( Instance._heroInven.party[i][u] == memberUid )
						{
							bSelectedInPlunderTeam = true;
							break;
						}
					}
				}
				if( bCheckPvp )					
				{
					result = (int)HeroEnum.ChangeTeam.kNoErr;
				}
				else if( !bSelectedInPlunderTeam )
                {
                    result = (int)HeroEnum.ChangeTeam.kNoErr;
                }
                else
				{
					result = (int)HeroEnum.ChangeTeam.kNoErr;
				}
			}
		}
		return( result );
	}

	/// <summary>
	/// With a full member array, builds new copies of every team row with row teamPosition - 1
	/// replaced, so the current party is not modified before the reply. Without members the party
	/// field is sent as null and only the team index matters.
	/// </summary>
	public	void	Send_C2S_Hero_Team_MemberChange( HeroEnum.Position teamPosition, int[] teamMembers )
	{
		if( HeroInvenData != null && HeroInvenData.party != null )
		{
	        _update = false;

	        int[][]	receiveArray = null;
	        CPacket send_packet = new CPacket();
	        C2S_Hero_Team aData = new C2S_Hero_Team();
	       	if (teamMembers != null && teamMembers.Length == MaxPartyHeroCount)
	       	{
	       		receiveArray = new int[HeroInvenData.party.Length][];
	       		for( int i = 0; i < HeroInvenData.party.Length; ++i)
	       		{
	       			receiveArray[i] = new int[HeroInvenData.party[i].Length];
	       			// The row index is the position's enum value minus one.
	       			if(i == (int)teamPosition - 1)
	       			{
			        	// Copies as many entries as the current row holds, so each lineup keeps
			        	// its stored length.
			        	Array.Copy( teamMembers, 0, receiveArray[i], 0, receiveArray[i].Length );
	       			}
	       			else
	       			{
			        	Array.Copy( this.HeroInvenData.party[i], 0, receiveArray[i], 0, receiveArray[i].Length );
	       			}
	       		}
				// For example sending {0, 12, 15} still updates that row but selects team 0.
				if( 0 < teamMembers[0])
				{
			        aData.team = (int)teamPosition - 1;
			    }
			    else
			    {
			        aData.team = 0;
			    }
	        }
	        else
	        {
			    if(this.HeroInvenData.party[(int)teamPosition - 1][0] > 0)
			    {
			        aData.team = (int)teamPosition - 1;
			    }
			    else
			    {
			        aData.team = 0;
			    }
	        }
	        isWaitTeamMember = true;

	        aData.party = receiveArray;
	       	send_packet.AddBsonPacket( aData, PacketType.Hero_Team );
	       	ClientSocket.Instance.SendPacketWaitRequest(send_packet);
	    }
    }

	/// <summary>
	/// Builds all three rows, taking a row from teamMap when present and a copy of the current row
	/// otherwise, and sends the current selectPartyNumber. Rows taken from the map are sent by
	/// reference, not copied.
	/// </summary>
	private	void	Send_C2S_Hero_Team_MemberChange( ref Dictionary<HeroEnum.Position, int[]> teamMap )
	{
		if( HeroInvenData != null && HeroInvenData.party != null && teamMap != null && 0 < teamMap.Count )
		{
	        int[][]	party = new int[3][];
			int key = 0;
	        if( teamMap.ContainsKey( HeroEnum.Position.kTeam1 ) )
	        {
	        	party[key] = teamMap[HeroEnum.Position.kTeam1];
	        }
	       	else
	       	{
				party[key] = new int[MaxPartyHeroCount];
				Array.Copy( HeroInvenData.party[key], 0, party[key], 0, party[key].Length );
	       	}
			key = 1;
	        if( teamMap.ContainsKey( HeroEnum.Position.kTeam2 ) )
	        {
	        	party[key] = teamMap[HeroEnum.Position.kTeam2];
	        }
	       	else
	       	{
				party[key] = new int[MaxPartyHeroCount];
				Array.Copy( HeroInvenData.party[key], 0, party[key], 0, party[key].Length );
	       	}
			key = 2;
	        if( teamMap.ContainsKey( HeroEnum.Position.kTeam3 ) )
	        {
	        	party[key] = teamMap[HeroEnum.Position.kTeam3];
	        }
	       	else
	       	{
				party[key] = new int[MaxPartyHeroCount];
				Array.Copy( HeroInvenData.party[key], 0, party[key], 0, party[key].Length );
	       	}

	        CPacket send_packet = new CPacket();
	        C2S_Hero_Team	sendData = new C2S_Hero_Team();
	        sendData.party = party;
			sendData.team = HeroInvenData.selectPartyNumber;
	       	send_packet.AddBsonPacket( sendData, PacketType.Hero_Team );
	       	ClientSocket.Instance.SendPacketWaitRequest(send_packet);
	    }
    }
	
	/// <summary>
	/// Applies the selected team and, when present, the new party arrays, refreshes open team
	/// screens, then clears the wait flag and runs the callback. _afterRecvPacket is cleared even
	/// when the packet is null.
	/// </summary>
	void Recv_S2C_Hero_Team(CPacket packet)
    {
        if (packet != null)
        {
            // Set before the reply is decoded, so pollers continue even if the body is empty.
            _update = true;

            S2C_Hero_Team p = packet.GetBsonPacket<S2C_Hero_Team>();
			if( p != null )
			{
				HeroInvenData.selectPartyNumber = p.team;
				if( p.party != null )
				{
					HeroInvenData.party = null;
					HeroInvenData.party = p.party;
				}
				if( TeamManageUI.Instance.gameObject.activeSelf )
				{
					TeamManageUI.Instance.AfterChangeRefresh();
				}
				// the older team screen's own handler for this reply is never registered: it is handed the reply
				if( HeroTeamUI.Instance != null && HeroTeamUI.Instance.gameObject.activeSelf )
				{
					HeroTeamUI.Instance.Recv_S2C_Hero_Team( packet );
				}
			}
            isWaitTeamMember = false;

            if (_afterRecvPacket != null)
            {
                // The callback receives null; the new lineups are already in HeroInvenData when it
                // runs.
                _afterRecvPacket(null);
			}
        }
        _afterRecvPacket = null;
    }
    #endregion
    #region Plunder Team
	/// <summary>
	/// Pending lineup shared by the raid and plunder requests; each send replaces it. The raid
	/// reply stores it on success, while the plunder reply uses the party the server returns.
	/// </summary>
	int[][]		partyCopy;
	/// <summary>
	/// Set when a raid lineup is sent and cleared only by a success reply.
	/// </summary>
	public	bool	isWaitRaidTeam = false;

    /// <summary>
    /// Copies each row of teamMembers into new arrays shaped like the current raid rows, so later
    /// edits by the caller do not change what is stored. Each row of teamMembers needs at least as
    /// many entries as the matching current row; null members send a null lineup.
    /// </summary>
    public  void    Send_C2S_WorldbossRaid_Team( int[][] teamMembers )
    {
        if( HeroInvenData != null && HeroInvenData.worldboss_party != null )
        {
            partyCopy = null;
            CPacket send_packet = new CPacket();
            C2S_WorldBossRaid_Team aData = new C2S_WorldBossRaid_Team();
            if( teamMembers != null )
            {
                partyCopy = new int[HeroInvenData.worldboss_party.Length][];
                for( int i = 0; i < HeroInvenData.worldboss_party.Length; ++i)
                {
                    partyCopy[i] = new int[HeroInvenData.worldboss_party[i].Length];
                    Array.Copy( teamMembers[i], 0, partyCopy[i], 0, partyCopy[i].Length );
                }
            }
            
            isWaitRaidTeam = true;
            aData.teamMember = partyCopy;
            send_packet.AddBsonPacket( aData, PacketType.WorldBossRaid_Team );
            ClientSocket.Instance.SendPacketWaitRequest( send_packet );
        }
    }
    
    /// <summary>
    /// Result 0 stores the copied lineup and refreshes the castle team screen if it is active.
    /// Results 1 and 2 show a localized message looked up by key; they and any other code leave the
    /// lineup and the wait flag as they were.
    /// </summary>
    void    Recv_S2C_WorldBossRaid_Team( CPacket packet )
    {
        if( packet != null )
        {
            S2C_WorldBossRaid_Team msgData = packet.GetBsonPacket< S2C_WorldBossRaid_Team >();
            
            if( msgData.result == 0 )
            {
                if( partyCopy != null )
                {
                    HeroInvenData.worldboss_party = null;
                    HeroInvenData.worldboss_party = partyCopy;
                    partyCopy = null;
                }
                if( CastleTeamManageUI.Instance.gameObject.activeSelf )
                {
                    CastleTeamManageUI.Instance.OnAfterChangeCastleMember();
                }
                isWaitRaidTeam = false;
            }
            else if( msgData.result == 1 )
            {
                MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("HeroPlaceErrCode12") );
            }
            else if( msgData.result == 2 )
            {
                MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("HeroPlaceErrCode11") );
            }
        }       
        _afterRecvPacket = null;
    }

	/// <summary>
	/// Set when a plunder lineup is sent and cleared only by a success reply.
	/// </summary>
	public	bool	isWaitPlunderTeam = false;

    /// <summary>
    /// Copies rows the same way as the raid request; the copy is what gets sent.
    /// </summary>
    public  void    Send_C2S_Hero_Plunder_Team_MemberChange( int[][] teamMembers )
    {
        if( HeroInvenData != null && HeroInvenData.plunder_party != null )
        {
			partyCopy = null;
	        CPacket send_packet = new CPacket();
	       	C2S_Hero_Town_Object_Team aData = new C2S_Hero_Town_Object_Team();
	       	if( teamMembers != null )
	       	{
	       		partyCopy = new int[HeroInvenData.plunder_party.Length][];
	       		for( int i = 0; i < HeroInvenData.plunder_party.Length; ++i)
	       		{
	       			partyCopy[i] = new int[HeroInvenData.plunder_party[i].Length];
			        Array.Copy( teamMembers[i], 0, partyCopy[i], 0, partyCopy[i].Length );
	       		}
	       	}
	       	
	        isWaitPlunderTeam = true;
	       	aData.party = partyCopy;
	       	send_packet.AddBsonPacket( aData, PacketType.Town_Object_Team );
	       	ClientSocket.Instance.SendPacketWaitRequest(send_packet);
	    }
    }
    
    /// <summary>
    /// On success takes the party array the server returns rather than partyCopy. Results 1 and 2
    /// show the same messages as the raid reply, and the wait flag stays set on failure.
    /// </summary>
    void    Recv_S2C_Hero_Plunder_Team( CPacket packet )
    {
        if( packet != null )
        {
            S2C_Hero_Town_Object_Team msgData = packet.GetBsonPacket< S2C_Hero_Town_Object_Team >();
            
            if( msgData.result == 0 )
            {
                if( msgData.party != null )
                {
                    HeroInvenData.plunder_party = null;
                    HeroInvenData.plunder_party = msgData.party;
                }
                if( CastleTeamManageUI.Instance.gameObject.activeSelf )
                {
                    CastleTeamManageUI.Instance.OnAfterChangeCastleMember();
                }
                isWaitPlunderTeam = false;
            }
            else if( msgData.result == 1 )
            {
                MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("HeroPlaceErrCode12") );
            }
            else if( msgData.result == 2 )
            {
                MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("HeroPlaceErrCode11") );
            }
        }       
        _afterRecvPacket = null;
    }
#endregion
#region Plunder Defence Team
	/// <summary>
	/// Set when a placement is sent and cleared only when the server accepts it.
	/// </summary>
	public	bool	isWaitPlunderDefence = false;
    
    private HeroInven.PlacementEnum _requestPlaceType;
    /// <summary>
    /// Placement sent most recently; copied into the grid only when the reply reports success.
    /// </summary>
    private int[][] _currentPlaceHerosCopy;
    /// <summary>
    /// Starts from copies of all six building rows and swaps in teamMembers for the chosen
    /// building. PlaceIdx must lie between kAttribute and kCastle, since its row is the value minus
    /// one.
    /// </summary>
    public  void    ChangeDefenceTeamMember( HeroInven.PlacementEnum PlaceIdx, int[] teamMembers )
    {
        int[][] result = new int[(int)HeroInven.PlacementEnum.kMax - 1][];
        result[(int)HeroInven.PlacementEnum.kCastle - 1] =  Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kCastle );
        result[(int)HeroInven.PlacementEnum.kSmith - 1] =  Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kSmith );
        result[(int)HeroInven.PlacementEnum.kElixir - 1] = Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kElixir );
        result[(int)HeroInven.PlacementEnum.kLeather - 1] =  Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kLeather );
        result[(int)HeroInven.PlacementEnum.kMine - 1] =  Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kMine );
        result[(int)HeroInven.PlacementEnum.kAttribute - 1] =  Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kAttribute );
        result[(int)PlaceIdx - 1] = teamMembers;
        Send_Hero_Place( result );
    }
    
    /// <summary>
    /// Keeps the caller's array itself, not a copy, so edits made to it before the reply also reach
    /// the grid.
    /// </summary>
    public  void    Send_Hero_Place( int[][] heroUids )
    {
        _currentPlaceHerosCopy = heroUids;
        isWaitPlunderDefence = true;
        CPacket send_packet = new CPacket();
        C2S_Hero_Place	sendData = new C2S_Hero_Place();
        sendData.hero_uids = heroUids;
        send_packet.AddBsonPacket( sendData, PacketType.Hero_Place );
        ClientSocket.Instance.SendPacketWaitRequest( send_packet );
    }
    
    /// <summary>
    /// On success copies the sent placement into the grid through SetPlaceHero, which also marks
    /// the grid for a rebuild from heroes' town_object_seq. On any other result nothing changes and
    /// isWaitPlunderDefence stays true.
    /// </summary>
    public  void    Recv_S2C_Hero_Place( CPacket packet )
    {
        S2C_Hero_Place msgData = packet.GetBsonPacket< S2C_Hero_Place >();
        
        if( msgData != null && msgData.result == 0 )
        {
            SetPlaceHero( _currentPlaceHerosCopy );
            _currentPlaceHerosCopy = null;
            if( CastleDefenceTeamManageUI.Instance.gameObject.activeSelf )
            {
                CastleDefenceTeamManageUI.Instance.OnAfterChangeCastleMember();
            }
            isWaitPlunderDefence = false;
        }
    }
#endregion
#region World Team Battle
    /// <summary>
    /// Team battle lineup held by reference until the reply confirms it.
    /// </summary>
    private int[] _tempPvPTeamMember;

	public	bool isWaitTeamBattleMember = false;
	
	/// <summary>
	/// The array is stored after sending and becomes teamBattle_party on success; it is not copied.
	/// </summary>
	public	void Send_C2S_TeamBattleMemeberChange(int[] teamMembers)
	{
		isWaitTeamBattleMember = true;
		CPacket sendPacket = new CPacket();
		C2S_Pvp_Team_Member_Change aData = new C2S_Pvp_Team_Member_Change();
		aData.teamMember = teamMembers;
		sendPacket.AddBsonPacket(aData, PacketType.Pvp_Team_team);
		ClientSocket.Instance.SendPacketWaitRequest(sendPacket);
		_tempPvPTeamMember = teamMembers;
	}
	
	/// <summary>
	/// Result 0 adopts the pending lineup and refreshes the team battle screen when it is active in
	/// manage state. Codes 1 to 3 show localized messages by key, any other code shows its number;
	/// every failure resets the screen's event slot and leaves the wait flag set.
	/// </summary>
	public	void Recv_S2C_TeamBattleMemberChange( CPacket packet )
	{
		if(packet != null)
        {
           S2C_Pvp_Team_Member_Change data = packet.GetBsonPacket<S2C_Pvp_Team_Member_Change>();
          
            if(data.result == 0)
            {
                Instance.HeroInvenData.teamBattle_party = _tempPvPTeamMember;
                _tempPvPTeamMember = null;

                if( PvpTeamUI.Instance._state == PvpTeamUI.PvpTeamUIState.kPvPTeamManage && PvpTeamUI.Instance.gameObject.activeSelf )
                {
                    PvpTeamManageUI.Instance.OnAfterChangePvpTeamBattleMember();
                }
                isWaitTeamBattleMember = false;
            }
            else if(data.result == 1)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroPlaceErrCode10"));
                PvpTeamManageUI.Instance.ResetEventSlot();
            }
            else if(data.result == 2)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroPlaceErrCode13"));
                PvpTeamManageUI.Instance.ResetEventSlot();
            }
			else if(data.result == 3)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroPlaceErrCode14"));
                PvpTeamManageUI.Instance.ResetEventSlot();
            }
			else
			{
				MessageBoxUI.Instance.PushMessageBox(string.Format ("Server Err : Code{0}",data.result));
				PvpTeamManageUI.Instance.ResetEventSlot();
			}
		}
	}
#endregion
#region World Challenge Team
	/// <summary>
	/// Challenge lineup held by reference until the reply confirms it.
	/// </summary>
	private int[] _tempChallengeTeamMember;

	public	bool isWaitChallengeTeamMember = false;
	
	/// <summary>
	/// Same pattern as the team battle request: the array becomes challenge_party only on success.
	/// </summary>
	public	void Send_C2S_ChallengeTeamMemeberChange(int[] teamMembers)
	{
		isWaitChallengeTeamMember = true;
		CPacket sendPacket = new CPacket();
		C2S_Challenge_Team aData = new C2S_Challenge_Team();
		aData.teamMember = teamMembers;
		sendPacket.AddBsonPacket(aData, PacketType.Challenge_Team);
		ClientSocket.Instance.SendPacketWaitRequest(sendPacket);
		_tempChallengeTeamMember = teamMembers;
	}
	
	/// <summary>
	/// Result 0 adopts the pending lineup and refreshes the team screen; code 1 shows a localized
	/// message, other codes show their number, and failures reset the screen's event slot with the
	/// wait flag still set.
	/// </summary>
	public	void Recv_S2C_ChallegeTeamMemberChange( CPacket packet )
	{
        if(packet != null)
        {
            S2C_Challenge_Team data = packet.GetBsonPacket<S2C_Challenge_Team>();
            if(data.result == 0)
            {
                Instance.HeroInvenData.challenge_party = _tempChallengeTeamMember;
                _tempChallengeTeamMember = null;
                TeamManageUI.Instance.AfterChangeRefresh();
                isWaitChallengeTeamMember = false;
            }
            else if(data.result == 1)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroPlaceErrCode10"));
                TeamManageUI.Instance.ResetEventSlot();
            }
            else
            {
                MessageBoxUI.Instance.PushMessageBox(string.Format ("Server Err : Code{0}",data.result));
                TeamManageUI.Instance.ResetEventSlot();
            }
        }

	}
#endregion
#region Enchant
	/// <summary>
	/// Needs a callback, a positive base uid and at least one material; otherwise nothing is sent.
	/// </summary>
	public	void	HeroEnchant( AfterRecvPacket afterDel, int baseHero, int[] materialHero )
	{
        if( afterDel != null && baseHero > 0 && materialHero != null && materialHero.Length > 0 )
        {
            _afterRecvPacket = afterDel;
            Send_C2S_Hero_Enchant( baseHero, materialHero );
        }
	}

    void Send_C2S_Hero_Enchant( int baseHero, int[] materialHeros )
    {
        CPacket send_packet = new CPacket();
        C2S_Hero_Enchant sendData = new C2S_Hero_Enchant();
        sendData.base_uid = baseHero;
        sendData.material_uids = materialHeros;
        send_packet.AddBsonPacket( sendData, PacketType.Hero_Enchant );
        ClientSocket.Instance.SendPacketWaitRequest( send_packet );
    }

    /// <summary>
    /// On success updates the base hero's enchant and enchant_exp and drops the material uids from
    /// _infoLists, but only when the reply carries both a skill list and a non-empty removal list.
    /// The callback then gets the reply whatever the result.
    /// </summary>
    public void Recv_S2C_Hero_Enchant(CPacket packet)
    {
        if (packet != null)
        {
            S2C_Hero_Enchant recvData = packet.GetBsonPacket<S2C_Hero_Enchant>();
            if(recvData != null )
            {
                if (recvData.result == 0)
                {
                    if (0 < recvData.base_uid)
                    {
                        HeroInfo hero = GetHeroInfo(recvData.base_uid);
                        if (hero != null )
                        {
                            if (recvData.skill_enchant_list != null && recvData.remove_material_uids != null && 0 < recvData.remove_material_uids.Length)
                            {
                                hero.enchant = recvData.enchant;
                                hero.enchant_exp = recvData.enchant_exp;
                                for (int i = 0; i < recvData.remove_material_uids.Length; ++i)
                                {
                                    _infoLists.Remove(recvData.remove_material_uids[i]);
                                }
                            }
                        }
                    }
                }
				if( _afterRecvPacket != null )
				{
					_afterRecvPacket(recvData);
				}
            }
        }
        _afterRecvPacket = null;
	}
#endregion
#region Hero Mix
	/// <summary>
	/// Needs a callback and positive base and material uids; the tutorial flag is passed through
	/// unchanged.
	/// </summary>
	public	void	HeroMix( HeroInven.AfterRecvPacket afterDel, int baseHero, int materialHero, bool isTutorial )
	{
	    if(afterDel != null && baseHero > 0 && materialHero > 0)
	    {
		    _afterRecvPacket = afterDel;
			Send_C2S_Hero_Mix( baseHero, materialHero, isTutorial );
		}
	}

    void Send_C2S_Hero_Mix( int baseHero, int materialHero, bool isTutorial)
    {
	    CPacket send_packet = new CPacket();
	    C2S_Hero_Mix sendData = new C2S_Hero_Mix();
	    sendData.uidBase = baseHero;
	    sendData.uidMaterial = materialHero;
        sendData.isTutorial = isTutorial;
	    send_packet.AddBsonPacket( sendData, PacketType.Hero_Mix );
	    ClientSocket.Instance.SendPacketWaitRequest( send_packet );
        // The request is kept so the reply knows which two uids to drop.
        _afterRecvData = sendData;
    }

    /// <summary>
    /// On success both source heroes leave _infoLists, their equipment is released when they were
    /// listed, and the result hero is added; Dictionary.Add throws if its uid is already present.
    /// Local failures become result 101 or 99 for the callback.
    /// </summary>
    public void Recv_S2C_Hero_Mix(CPacket packet)
    {
        if (packet != null)
        {
			S2C_Hero_Mix recvData = packet.GetBsonPacket< S2C_Hero_Mix >();
            if(recvData != null )
			{
				if(recvData.result == 0)
				{
					if(recvData.hero != null && 0 < recvData.hero.uid && recvData.hero.tableData != null && _afterRecvData != null)
	                {
                        C2S_Hero_Mix cTeamChange = ( C2S_Hero_Mix )_afterRecvData;
                        if(0 < cTeamChange.uidBase && 0 < cTeamChange.uidMaterial )
                        {
                            if( InfoLists.Remove( cTeamChange.uidBase ) )	{	EquipInven.Instance.RemoveAllHeroEquip( cTeamChange.uidBase );	}
                            if( InfoLists.Remove( cTeamChange.uidMaterial ) )	{	EquipInven.Instance.RemoveAllHeroEquip( cTeamChange.uidMaterial );	}
                            
                            InfoLists.Add(recvData.hero.uid, recvData.hero);
                            if( UserInfo.Instance )
                            {
                                UserInfo.Instance.SendUserInfo();//DB에 데미지 변경이 일어나므로 유저 인포를 다시 받아준다
                            }
                        }
                        else
                        {
                            recvData.result = 101; // client hero sync fail result value
                        }
                    }
					else
					{
						recvData.result = 99; // failed data synk
					}
				}

                // Stopping first leaves a single refresh coroutine running when replies arrive
                // close together; stopping by name only affects coroutines started by name.
                base.StopCoroutine( "HeroAttributeUpdate" );
                base.StartCoroutine( "HeroAttributeUpdate" );
				
                _afterRecvPacket(recvData);
			}
        }
		_afterRecvData = null;
        _afterRecvPacket = null;
    }
#endregion
#region Hero Mix OK
	/// <summary>
	/// Sent with SendPacket rather than SendPacketWaitRequest, and no reply handler for it is
	/// registered in StartAddPacket.
	/// </summary>
	public	void	HeroMixOk( int confirmHero )
	{
	    if(confirmHero > 0)
	    {
			Send_C2S_Hero_Mix_Ok( confirmHero );
		}
	}
    
    void Send_C2S_Hero_Mix_Ok( int confirmHero )
    {
	    CPacket send_packet = new CPacket();
	    C2S_Hero_Mix_Ok sendData = new C2S_Hero_Mix_Ok();
	    sendData.uid = confirmHero;
	    send_packet.AddBsonPacket( sendData, PacketType.Hero_Mix_Ok );
	    ClientSocket.Instance.SendPacket( send_packet );
    }
#endregion
#region Mix Continue
	/// <summary>
	/// Needs a callback and a positive uid; the uid is kept in the request for the reply.
	/// </summary>
	public	void	HeroMixContinue( AfterRecvPacket afterDel, int remixHero )
	{
        if( afterDel != null && remixHero > 0 )
        {
            _afterRecvPacket = afterDel;
            Send_C2S_Hero_Mix_Continue( remixHero );
        }
	}

    void Send_C2S_Hero_Mix_Continue( int remixHero )
    {
        CPacket send_packet = new CPacket();
        C2S_Hero_Mix_Continue sendData = new C2S_Hero_Mix_Continue();
        sendData.uid_first = remixHero;
        send_packet.AddBsonPacket( sendData, PacketType.Hero_Mix_Continue );
        ClientSocket.Instance.SendPacketWaitRequest( send_packet );
        _afterRecvData = sendData;
    }

    /// <summary>
    /// On success with a hero in the reply, the first hero's info is attached to the reply as
    /// firstHero before it leaves _infoLists, so the reply still carries it. Results of 999 or more
    /// show an error message formatted with the code.
    /// </summary>
    public void Recv_S2C_Hero_Mix_Continue(CPacket packet)
    {
        if (packet != null)
        {
			S2C_Hero_Mix_Continue recvData = packet.GetBsonPacket< S2C_Hero_Mix_Continue >();
            if(recvData != null )
			{
				if(recvData.result == 0)
				{
					if(recvData.hero != null && _afterRecvData != null)
					{
						C2S_Hero_Mix_Continue cTeamChange = ( C2S_Hero_Mix_Continue )_afterRecvData;
						if( 0 < cTeamChange.uid_first )
						{
							recvData.firstHero = GetHeroInfo( cTeamChange.uid_first );
							if( recvData.firstHero != null )
							{
								InfoLists.Remove( cTeamChange.uid_first ); //선택한 재료는 삭제시킴
							}
						}
					    if( UserInfo.Instance )
					    {
					        UserInfo.Instance.SendUserInfo();//DB에 데미지 변경이 일어나므로 유저 인포를 다시 받아준다
					    }
					}
				}
				else if(recvData.result >= 999)
				{
					string error_format = string.Format( InGameMessageTable.GetPropertyFromLanguage( "StoveError" ), recvData.result );
					MessageBoxUI.Instance.PushMessageBox( error_format );
				}

				_afterRecvPacket(recvData);
			}
        }
		_afterRecvData = null;
        _afterRecvPacket = null;
	}
#endregion
#region Mix Continue Data
    /// <summary>
    /// Asks for the current mix-continue state; the request has no fields.
    /// </summary>
    public  void    HeroMixContinueData( AfterRecvPacket afterDel )
    {
        if( afterDel != null  )
        {
            _afterRecvPacket = afterDel;
            Send_C2S_Hero_Mix_Continue_Data();
        }
    }
    
    void Send_C2S_Hero_Mix_Continue_Data()
    {
        CPacket send_packet = new CPacket();
        C2S_Hero_Mix_Continue_Data sendData = new C2S_Hero_Mix_Continue_Data();
        send_packet.AddBsonPacket( sendData, PacketType.Hero_Mix_Continue_Data );
        ClientSocket.Instance.SendPacketWaitRequest( send_packet );
    }
    
    /// <summary>
    /// Passes the reply to the callback unchanged and changes no local data.
    /// </summary>
    public void Recv_S2C_Hero_Mix_Continue_Data(CPacket packet)
    {
        if (packet != null)
        {
            S2C_Hero_Mix_Continue_Data recvData = packet.GetBsonPacket< S2C_Hero_Mix_Continue_Data >();
            if(recvData != null )
            {
                _afterRecvPacket(recvData);
            }
        }
        _afterRecvData = null;
        _afterRecvPacket = null;
    }
#endregion
#region Mix Confirm
	/// <summary>
	/// Only a callback is required; the uid arrays are not checked here.
	/// </summary>
	public	void	HeroMixConfirm( AfterRecvPacket afterDel, int[] confirmHero, int[] removeHero )
	{
	    if(afterDel != null )
	    {
			_afterRecvPacket = afterDel;
			Send_C2S_Hero_Mix_Confirm( confirmHero, removeHero );
		}
	}

    /// <summary>
    /// Only the first entries of confirmHero and removeHero are sent, but the whole confirmHero
    /// array is kept; its entries 0 and 1 become the uid and table id of the hero added on success.
    /// </summary>
    void Send_C2S_Hero_Mix_Confirm( int[] confirmHero, int[] removeHero )
    {
	    CPacket send_packet = new CPacket();
	    C2S_Hero_Mix_Confirm sendData = new C2S_Hero_Mix_Confirm();
	 	sendData.uid_confirm = confirmHero[0];
	 	sendData.uid_remove = removeHero[0];
	    send_packet.AddBsonPacket( sendData, PacketType.Hero_Mix_Confirm );
	    ClientSocket.Instance.SendPacketWaitRequest( send_packet );
	 	_afterRecvData = confirmHero;
    }

    /// <summary>
    /// On success adds a minimal HeroInfo built locally at level 1, unlocked, with the reply's
    /// skill list. HeroAttributeUpdate then reloads the inventory, which replaces it with the
    /// server's full data.
    /// </summary>
    public void Recv_S2C_Hero_Mix_Confirm(CPacket packet)
    {
        if (packet != null)
        {
			S2C_Hero_Mix_Confirm recvData = packet.GetBsonPacket< S2C_Hero_Mix_Confirm >();
            if(recvData != null )
			{
				if(recvData.result == 0)
				{
					int[] newHero = ( int[] ) _afterRecvData;
					HeroInfo remixHero = new HeroInfo();
					remixHero.uid = newHero[ 0 ];
					remixHero.hero_table_id = newHero[ 1 ];
					remixHero.level = 1;
					remixHero.isLock = false;
					remixHero.skill_enchant_list = recvData.skill_enchant_list;
					InfoLists.Add( remixHero.uid, remixHero );
				}
                base.StopCoroutine( "HeroAttributeUpdate" );
                base.StartCoroutine( "HeroAttributeUpdate" );

                _afterRecvPacket(recvData);
			}
        }
		_afterRecvData = null;
        _afterRecvPacket = null;
	}

    /// <summary>
    /// Runs the user info and then the inventory request in sequence, polling each IsUpdate every
    /// 0.1 seconds, and refreshes the hero screen only after both replies have arrived.
    /// </summary>
    IEnumerator HeroAttributeUpdate()
    {
        UserInfo.Instance.SendUserInfo();
        while( UserInfo.Instance.IsUpdate == false )
        { yield return new WaitForSeconds( 0.1f ); }
        Instance.Send_C2S_Hero_Inven();
        while( Instance.IsUpdate == false )
        {   yield return new WaitForSeconds( 0.1f ); }
        
        HeroManageUI.Instance.UpdateHeroList();
        HeroManageUI.Instance.UpdateHeroEquip();
        HeroManageUI.Instance.RefreshHeroDisplay();
    }
#endregion
#region Extend Numbers Of Inventory
	/// <summary>
	/// Needs a callback and a positive inventory product id.
	/// </summary>
	public	void	HeroInvenExtend( AfterRecvPacket afterDel, int buyInvenId )
	{
	    if( afterDel != null  && buyInvenId > 0)
	    {
		    _afterRecvPacket = afterDel;
			Send_C2S_Hero_Inven_Extend( buyInvenId );
		}
	}

    void Send_C2S_Hero_Inven_Extend( int buyInvenId )
    {
	    CPacket send_packet = new CPacket();
	    C2S_Hero_Inven_Extend sendData = new C2S_Hero_Inven_Extend();
	    sendData.inven_id = buyInvenId;
        send_packet.AddBsonPacket( sendData, PacketType.Hero_Inven_Extend );
	    ClientSocket.Instance.SendPacketWaitRequest( send_packet );
	    _afterRecvData = sendData;
    }

    /// <summary>
    /// On success only user info is requested again. The callback runs even when the body fails to
    /// decode, receiving null.
    /// </summary>
    void Recv_S2C_Hero_Inven_Extend(CPacket packet)
    {
        if (packet != null)
        {
			S2C_Hero_Inven_Extend recvData = packet.GetBsonPacket< S2C_Hero_Inven_Extend >();
			if(recvData != null )
			{
				if(recvData.result == 0)
				{
					UserInfo.Instance.SendUserInfo();//DB에 데미지 변경이 일어나므로 유저 인포를 다시 받아준다
				}
			}
			_afterRecvPacket(recvData);
		}
		_afterRecvData = null;
        _afterRecvPacket = null;
	}
#endregion
#region Natural Evolution 
	/// <summary>
	/// Needs a callback and at least one uid; Send repeats the uid check.
	/// </summary>
	public	void	HeroEvolution( AfterRecvPacket afterDel, int[] evolutionUids )
	{
		if( afterDel != null && evolutionUids != null && 0 < evolutionUids.Length )
		{
			_afterRecvPacket = afterDel;
			Send_C2S_Hero_Evolution( evolutionUids );
		}
	}
	
	void Send_C2S_Hero_Evolution( int[] evolutionUids )
	{
		if( evolutionUids != null && 0 < evolutionUids.Length )
		{
			CPacket send_packet = new CPacket();
			C2S_Hero_Evolution	sendData = new C2S_Hero_Evolution();
			sendData.evolution_uids = evolutionUids;
			send_packet.AddBsonPacket( sendData, PacketType.Hero_Evolution );
			ClientSocket.Instance.SendPacketWaitRequest( send_packet );
			_afterRecvData = sendData;
		}
	}
	
	/// <summary>
	/// Passes the reply to the callback without changing local data.
	/// </summary>
	void Recv_S2C_Hero_Evolution(CPacket packet)
	{
		if (packet != null)
		{
			S2C_Hero_Evolution receivedData = packet.GetBsonPacket< S2C_Hero_Evolution >();
			if( receivedData != null )
			{
				_afterRecvPacket(receivedData);
			}
		}
		_afterRecvData = null;
		_afterRecvPacket = null;
	}
#endregion
#region Sell Series
	/// <summary>
	/// Needs a callback and at least one uid; the price is sent as given.
	/// </summary>
	public	void	HeroSellSeries( AfterRecvPacket afterDel, int[] sellHeroUids, int price )
	{
		if( afterDel != null && sellHeroUids != null && 0 < sellHeroUids.Length )
		{
			_afterRecvPacket = afterDel;
			Send_C2S_Hero_Sell_Series( ref sellHeroUids, price );
		}
	}

    void Send_C2S_Hero_Sell_Series( ref int[] sellHeroUids, int price )
    {
        CPacket send_packet = new CPacket();
        C2S_Hero_Sell_Series sendData = new C2S_Hero_Sell_Series();
        sendData.hero_uids = sellHeroUids;
        sendData.sell_price = price;
        send_packet.AddBsonPacket( sendData, PacketType.Hero_Sell_Series );
        ClientSocket.Instance.SendPacketWaitRequest( send_packet );

        _afterRecvData = sendData;
    }

    /// <summary>
    /// On success removes every sold uid from _infoLists and requests user info when the user data
    /// and top bar exist. Result 7 shows a message and returns early, so the callback is not run
    /// and both pending fields keep their values until the next request.
    /// </summary>
    void Recv_S2C_Hero_Sell_Series(CPacket packet)
    {
        if (packet != null)
        {
			S2C_Hero_Sell_Series recvData = packet.GetBsonPacket< S2C_Hero_Sell_Series >();
			if( recvData != null )
			{
				if( recvData.result == 0  )
				{	
                    C2S_Hero_Sell_Series sentData = ( C2S_Hero_Sell_Series )_afterRecvData;
                    if(sentData != null)
                    {
                        for(int i = 0; i < sentData.hero_uids.Length; i++)
                        {
                            if(_infoLists.ContainsKey(sentData.hero_uids[i]))
                            {
                                _infoLists.Remove(sentData.hero_uids[i]);
                            }
                        }
                        if( UserInfo.Instance && TopInfoUI.Instance && UserInfo.Instance.UserInfoData != null )
                        {
                            UserInfo.Instance.SendUserInfo();	//DB에 데미지 변경이 일어나므로 유저 인포를 다시 받아준다
                        }
                    }
                }
                else if(recvData.result == 7)
                {
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Sell_Hero_Err_7"));
                    return;
                }
			}
			if( _afterRecvPacket != null )
			{
				_afterRecvPacket( recvData );
			}
		}
		_afterRecvData = null;
        _afterRecvPacket = null;
	}
#endregion
#region Hero Random Level

	/// <summary>
	/// Needs a callback and a positive uid; gemPrice is not sent but kept for a local deduction on
	/// success.
	/// </summary>
	public	void	HeroRandomLevel( AfterRecvPacket afterDel, int uid, int gemPrice )
	{
		if( afterDel != null && 0 < uid )
		{
			_afterRecvPacket = afterDel;
			Send_C2S_Hero_RandomLv( uid, gemPrice );
		}
	}

    void Send_C2S_Hero_RandomLv( int uid, int gemPrice )
    {
        CPacket send_packet = new CPacket();
        C2S_Hero_RandomLv sendData = new C2S_Hero_RandomLv();
        sendData.uid = uid;
        send_packet.AddBsonPacket( sendData, PacketType.Hero_RandomLv );
        ClientSocket.Instance.SendPacketWaitRequest( send_packet );
		
		// gemPrice is set on the request object only after it was handed to AddBsonPacket, and the
		// reply handler reads it from _afterRecvData.
		sendData.gemPrice = gemPrice;
        _afterRecvData = sendData;
    }

    /// <summary>
    /// When the reply uid matches the request and the hero is found, subtracts the gem price
    /// locally, records grade, level, exp and stats as BeforeData, then applies the new level and
    /// exp. A mismatched uid or missing hero sets result 101 for the callback.
    /// </summary>
    void Recv_S2C_Hero_RandomLv(CPacket packet)
    {
        if (packet != null)
        {
            S2C_Hero_RandomLv recvData = packet.GetBsonPacket<S2C_Hero_RandomLv>();
			if( recvData != null )
			{
				if( recvData.result == 0  )
				{
					C2S_Hero_RandomLv sentData = ( C2S_Hero_RandomLv )_afterRecvData;
					if(sentData != null )
					{
						if( sentData.uid == recvData.uid )
						{
							HeroInfo hero;
							GetHeroInfo( recvData.uid, out hero );
							if(hero != null)
							{
								if( UserInfo.Instance && TopInfoUI.Instance && UserInfo.Instance.UserInfoData != null )
								{
									UserInfo.Instance.UserInfoData.gem -= sentData.gemPrice;
									TopInfoUI.Instance.UpdateGemLabel();
								}
								
								recvData.BeforeData = new S2C_Hero_RandomLv.BeforeHeroData();
								recvData.BeforeData.grade = hero.tableData.Grade;
								recvData.BeforeData.level = hero.level;
								recvData.BeforeData.exp = hero.exp;
								hero.ClearEquipItemInfos();
								recvData.BeforeData.Attack = hero.Attack;
								recvData.BeforeData.Defense = hero.Defense;
								recvData.BeforeData.HP = hero.HP;
								hero.level = recvData.level;
								hero.exp = recvData.exp;
								
								hero = null;
							}
							else
							{
								recvData.result = 101; // 서버에서 보낸 UID를 인벤에서 찾을 수 없음
							}
						}
						else
						{
							recvData.result = 101; // 서버에서 준 uid 가 틀림
						}
					}
				}
				else if(recvData.result >= 999)
				{
					string error_format = string.Format( InGameMessageTable.GetPropertyFromLanguage( "StoveError" ), recvData.result );
					MessageBoxUI.Instance.PushMessageBox( error_format );
				}
			}
            // Runs even when the reply failed to decode, passing null.
            _afterRecvPacket(recvData);
        }
		_afterRecvData = null;
        _afterRecvPacket = null;
	}

#endregion
#region Check Skill
	/// <summary>
	/// Needs at least two skill ids, all positive; any id &lt;= 0 returns before the callback is
	/// stored or anything is sent.
	/// </summary>
	public	void	HeroSkillChangeOrder( AfterRecvPacket afterDel, int uid, int[] skillIds )
	{
		if( afterDel != null && 0 < uid && skillIds.Length > 1 )
		{
            for( int i = 0; i < skillIds.Length; i++ )
            {
                if( skillIds[i] <= 0 )  return;
            }
			_afterRecvPacket = afterDel;
			Send_C2S_Hero_Skill_Change( uid, ref skillIds );
		}
	}

    void Send_C2S_Hero_Skill_Change( int uid, ref int[] skillIds )
    {
        CPacket send_packet = new CPacket();
        C2S_Hero_Skill_Change sendData = new C2S_Hero_Skill_Change();
        sendData.uid = uid;
		sendData.skill_ids = skillIds;
        send_packet.AddBsonPacket( sendData, PacketType.Hero_Skill_Change );
        ClientSocket.Instance.SendPacketWaitRequest( send_packet );
		
        _afterRecvData = sendData;
    }

    /// <summary>
    /// On success with a stored request, starts WaitHeroSkillChangeSkillList and returns, leaving
    /// the callback and request for that coroutine. Otherwise the callback runs now, with result
    /// 102 when the request was lost. The coroutine is stopped first so only one waits.
    /// </summary>
    void Recv_S2C_Hero_Skill_Change(CPacket packet)
    {
        base.StopCoroutine( "WaitHeroSkillChangeSkillList" );
        if ( packet != null )
        {
			S2C_Hero_Skill_Change recvData = packet.GetBsonPacket< S2C_Hero_Skill_Change >();
			if( recvData != null && recvData.result == 0 )
			{
				C2S_Hero_Skill_Change sentData = ( C2S_Hero_Skill_Change )_afterRecvData;

				if( sentData != null )
				{
					base.StartCoroutine( "WaitHeroSkillChangeSkillList", recvData );
					return;
				}
				else
				{
					recvData.result = 102; //failed data synk
				}
            }
            _afterRecvPacket( recvData );
        }
		_afterRecvData = null;
        _afterRecvPacket = null;
    }

    /// <summary>
    /// Requests the skill order list, which clears _update, and waits until its reply sets _update
    /// again, then hands the original change reply to the callback.
    /// </summary>
    IEnumerator WaitHeroSkillChangeSkillList( object recvData )
    {
        Send_C2S_Hero_Skill_Order_List();
        while ( _update == false )		{	yield return new WaitForSeconds( 0.1f );	}
        _afterRecvPacket( recvData );
        _afterRecvData = null;
        _afterRecvPacket = null;
    }
#endregion
#region Hero Skill Order List
    /// <summary>
    /// Latest skill order list reply, replaced whole on each reply.
    /// </summary>
    public  S2C_Hero_Skill_Order_List   HeroSkillList;
    public  void    Send_C2S_Hero_Skill_Order_List()
    {
        OnUpdate();
        if( ClientSocket.Instance != null )
        {
            CPacket send_packet = new CPacket();
            C2S_Hero_Skill_Order_List sendData = new C2S_Hero_Skill_Order_List();
            send_packet.AddBsonPacket( sendData, PacketType.Hero_Skill_Order_List );
            ClientSocket.Instance.SendPacketWaitRequest( send_packet );
        }
    }

    /// <summary>
    /// Setting _update releases WaitHeroSkillChangeSkillList.
    /// </summary>
    public  void    Recv_S2C_Hero_Skill_Order_List( CPacket packet )
    {
        HeroSkillList = packet.GetBsonPacket< S2C_Hero_Skill_Order_List >();
        _update = true;
    }
#endregion
#region Leader Setting
	/// <summary>
	/// Needs a callback and a positive uid; sets the leader for kMainLeader.
	/// </summary>
	public	void	LeaderSet( AfterRecvPacket afterDel, int uid )
	{
		if( afterDel != null && 0 < uid )
		{
			_afterRecvPacket = afterDel;
			Send_C2S_Hero_Leader( uid, BattleTypeEnum.kMainLeader );
		}
	}

    /// <summary>
    /// party_type is the BattleTypeEnum value, the same index leader_uid uses. This stores no
    /// callback, so the reply handler runs whatever callback was stored last.
    /// </summary>
    public void Send_C2S_Hero_Leader( int uid, BattleTypeEnum teamIdx )
    {
        CPacket send_packet = new CPacket();
        C2S_Hero_Leader sendData = new C2S_Hero_Leader();
        sendData.leader_uid = uid;
        sendData.party_type = ( int )teamIdx;
        send_packet.AddBsonPacket( sendData, PacketType.Hero_Leader );
        ClientSocket.Instance.SendPacketWaitRequest( send_packet );
    }

	/// <summary>
	/// Result 0 requests user info and the whole inventory, so the new leader arrives through
	/// leader_uid, then leaves leader selection on the first active screen in the order listed.
	/// Other codes show the literal text given, not a localized message.
	/// </summary>
	void Recv_S2C_Hero_Leader(CPacket packet)
	{
		if( packet != null )
		{
			S2C_Hero_Leader received_packet = packet.GetBsonPacket<S2C_Hero_Leader>();
			switch(received_packet.result)
			{
			case 0:
				UserInfo.Instance.SendUserInfo();
				Send_C2S_Hero_Inven();
				if( TeamManageUI.Instance.gameObject.activeSelf )
					TeamManageUI.Instance.CloseLeaderSetMode();
				else if( PvpTeamUI.Instance._state == PvpTeamUI.PvpTeamUIState.kPvPTeamManage && PvpTeamUI.Instance.gameObject.activeSelf )
				{
					PvpTeamManageUI.Instance.CloseLeaderSetMode();
				}
                else if( CastleTeamManageUI.Instance.gameObject.activeSelf )
                {
                    CastleTeamManageUI.Instance.CloseLeaderSetMode();
                }
				else if( CastleDefenceTeamManageUI.Instance.gameObject.activeSelf )
				{
					CastleDefenceTeamManageUI.Instance.CloseLeaderSetMode();
				}
				else if( HeroManageUI.Instance.gameObject.activeSelf )
				{
					HeroManageUI.Instance._sprLeaderSelect.gameObject.SetActive(false);
				}
				break;
				
			case 1:
				MessageBoxUI.Instance.PushMessageBox("HERO_NOT_EXIST");
				break;
				
			case 2:
				MessageBoxUI.Instance.PushMessageBox("HERO_NOT_EXIST_IN_PARTY");
				break;
				
			case 3:
				MessageBoxUI.Instance.PushMessageBox("NO_CHANGE");
				break;
				
			default:
				MessageBoxUI.Instance.PushMessageBox("DB_ERROR : " + received_packet.result);
				break;
			}

            if( _afterRecvPacket != null )
			{
				_afterRecvPacket( received_packet );
			}
		}
		_afterRecvPacket = null;
	}
#endregion

#region SpecialQuests
    /// <summary>
    /// Sorted, de-duplicated hero list from the last auto team call.
    /// </summary>
    private HeroInfo[] _heroInfoAlign;
    public HeroInfo[] HeroInfoAlign
    {
        get { return _heroInfoAlign; }
        set { _heroInfoAlign = value; }
    }

    /// <summary>
    /// Reused by the auto team methods; each holds an array taken from HeroInvenData or a new
    /// placement array.
    /// </summary>
    private int[] teamMember;
    private int[] teamBattleMember;
    private int[][] worldBossMember;
    private int[][] teamDefenceMember;

    /// <summary>
    /// Attack * 6.5 + HP, truncated toward zero; Attack 100 and HP 1200 give 650 + 1200 = 1850.
    /// </summary>
    public int getHeroBattlePoint(HeroInfo heroData)
    {
        return (int)((heroData.Attack * 6.5) + heroData.HP);
    }

    HeroInfo tempInfo;


    /// <summary>
    /// Sorts the snapshot array in place by descending battle point with pairwise swaps and returns
    /// that same array, so _heroInven.hero order changes for every reader. Equal scores may swap
    /// places, and heroes dropped locally from _infoLists are still included.
    /// </summary>
    public HeroInfo[] GetAutoTeamHeroData()
    {
        for( int i = 0; i < Instance.HeroInvenData.hero.Length - 1; ++i )
        {
            for( int j = i + 1; j < Instance.HeroInvenData.hero.Length; ++j )
            {
                if( getHeroBattlePoint( Instance.HeroInvenData.hero[i] ) < getHeroBattlePoint( Instance.HeroInvenData.hero[j] ) )
                {
                    tempInfo = Instance.HeroInvenData.hero[i];
                    Instance.HeroInvenData.hero[i] = Instance.HeroInvenData.hero[j];
                    Instance.HeroInvenData.hero[j] = tempInfo;
                }
            }
        }
        HeroInfo[] newSortedArr = Instance.HeroInvenData.hero;
        return newSortedArr;
    }

    /// <summary>
    /// Keeps the first hero for each table id, so after sorting each id is represented by its
    /// strongest copy; points 900 (id 3), 800 (id 5), 700 (id 3) keep the first two.
    /// </summary>
    public HeroInfo[] PrcAutoTeamSet(HeroInfo[] arrData)
    {
        List<int> tIdx = new List<int>();
        List<HeroInfo> nHero = new List<HeroInfo>();
        for(int i = 0; i < arrData.Length; i++)
        {
            if(tIdx.Contains(arrData[i].hero_table_id))
                continue;

            tIdx.Add(arrData[i].hero_table_id);
            nHero.Add(arrData[i]);
        }

        return nHero.ToArray();
    }

    /// <summary>
    /// Fills a lineup with the strongest distinct heroes in descending order and sends it; teamType
    /// is read as a BattleTypeEnum. Slots beyond the sorted list's length keep their current uid.
    /// </summary>
    public void SetAutoTeam3Member(int teamType)
    {
        HeroInfoAlign = GetAutoTeamHeroData();
        HeroInfoAlign = PrcAutoTeamSet(HeroInfoAlign);
        switch((BattleTypeEnum)teamType)
        {
            case BattleTypeEnum.kAdvQuest:
                teamMember = this.HeroInvenData.SelectPartyMembers;
                for(int i = 0; i < teamMember.Length; i++)
                {
                    if(HeroInfoAlign.Length > i)
                    {
                        teamMember[i] = HeroInfoAlign[i].uid;
                    }
                }
                Send_C2S_Hero_Team_MemberChange( HeroEnum.Position.kTeam1, teamMember );
                break;
            case BattleTypeEnum.kPvpArena:
                teamMember = this.HeroInvenData.pvparena_party;
                for(int i = 0; i < teamMember.Length; i++)
                {
                    if(HeroInfoAlign.Length > i)
                    {
                        teamMember[i] = HeroInfoAlign[i].uid;
                    }
                }
                Send_C2S_Hero_Team_MemberChange( HeroEnum.Position.kTeam2, teamMember );
                break;
            case BattleTypeEnum.kChallengeTower:
                teamMember = this.HeroInvenData.challenge_party;
                for(int i = 0; i < teamMember.Length; i++)
                {
                    if(HeroInfoAlign.Length > i)
                    {
                        teamMember[i] = HeroInfoAlign[i].uid;
                    }
                }
                Send_C2S_ChallengeTeamMemeberChange(teamMember);
                break;
            // The team battle array is zeroed and only indexes 3, 4 and 5 take the top three
            // heroes, so it needs at least six entries and the first three stay 0.
            case BattleTypeEnum.kPvpTeam:
                teamBattleMember = Instance.HeroInvenData.teamBattle_party;
                for(int i = 0; i < teamBattleMember.Length; i++)
                {
                    teamBattleMember[i] = 0;
                }
			    for(int i = 0; i < teamBattleMember.Length; i++)
                {
                    if(HeroInfoAlign.Length > i)
                    {
                        if(i == 0)
                            teamBattleMember[3] = HeroInfoAlign[i].uid;
                        else if(i == 1)
                            teamBattleMember[4] = HeroInfoAlign[i].uid;
                        else if(i == 2)
                            teamBattleMember[5] = HeroInfoAlign[i].uid;
                    }
                }
                Send_C2S_TeamBattleMemeberChange(teamBattleMember);
                break;
            // Row 0 takes sorted heroes from index 0 and row 1 continues from index 3; with five
            // heroes row 1 gets heroes 3 and 4 and keeps its old third slot.
            case BattleTypeEnum.kBossRaid:
                worldBossMember = Instance.HeroInvenData.worldboss_party;
                for(int i = 0; i < worldBossMember[0].Length; i++)
                {
                    if(HeroInfoAlign.Length > i)
                    {
                        worldBossMember[0][i] = HeroInfoAlign[i].uid;
                    }
                }
                for(int i = 0; i < worldBossMember[1].Length; i++)
                {
                    if(HeroInfoAlign.Length > i+3)
                    {
                        worldBossMember[1][i] = HeroInfoAlign[i+3].uid;
                    }
                }
                Send_C2S_WorldbossRaid_Team(worldBossMember);
                break;
        }
    }

    /// <summary>
    /// Same fill for the plunder attack rows and for building placement; teamType is read as a
    /// TGLFORMATIONENUM.
    /// </summary>
    public void SetAutoTeamMember(int teamType)
    {
        HeroInfoAlign = GetAutoTeamHeroData();
        HeroInfoAlign = PrcAutoTeamSet(HeroInfoAlign);
        switch((TGLFORMATIONENUM)teamType)
        {
            case TGLFORMATIONENUM.kPlunderAttack:
                // Uses the raid scratch field to hold the plunder rows, filled the same way: row 0
                // from index 0, row 1 from index 3.
                worldBossMember = Instance.HeroInvenData.plunder_party;
                for(int i = 0; i < worldBossMember[0].Length; i++)
                {
                    if(HeroInfoAlign.Length > i)
                    {
                        worldBossMember[0][i] = HeroInfoAlign[i].uid;
                    }
                }
                for(int i = 0; i < worldBossMember[1].Length; i++)
                {
                    if(HeroInfoAlign.Length > i+3)
                    {
                        worldBossMember[1][i] = HeroInfoAlign[i+3].uid;
                    }
                }
                Send_C2S_Hero_Plunder_Team_MemberChange(worldBossMember);
                break;
            case TGLFORMATIONENUM.kPlunderDefence:
                // Offsets give each building its own slice of the sorted list: castle from 0,
                // smith from 3, elixir from 5, leather from 7, mine from 9 and attribute from 11,
                // matching three castle slots and two per other building. Slots past the list's
                // end keep their current occupant.
                teamDefenceMember = new int[(int)HeroInven.PlacementEnum.kMax - 1][];
                teamDefenceMember[(int)HeroInven.PlacementEnum.kCastle - 1] =  Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kCastle );
                teamDefenceMember[(int)HeroInven.PlacementEnum.kSmith - 1] =  Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kSmith );
                teamDefenceMember[(int)HeroInven.PlacementEnum.kElixir - 1] = Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kElixir );
                teamDefenceMember[(int)HeroInven.PlacementEnum.kLeather - 1] =  Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kLeather );
                teamDefenceMember[(int)HeroInven.PlacementEnum.kMine - 1] =  Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kMine );
                teamDefenceMember[(int)HeroInven.PlacementEnum.kAttribute - 1] =  Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kAttribute );
                
                for(int i = 0; i < teamDefenceMember[(int)HeroInven.PlacementEnum.kCastle - 1].Length; i++)
                {
                    if(HeroInfoAlign.Length > i)
                    {
                        teamDefenceMember[(int)HeroInven.PlacementEnum.kCastle - 1][i] = HeroInfoAlign[i].uid;
                    }
                }
                for(int i = 0; i < teamDefenceMember[(int)HeroInven.PlacementEnum.kSmith - 1].Length; i++)
                {
                    if(HeroInfoAlign.Length > i+3)
                    {
                        teamDefenceMember[(int)HeroInven.PlacementEnum.kSmith - 1][i] = HeroInfoAlign[i+3].uid;
                    }
                }
                for(int i = 0; i < teamDefenceMember[(int)HeroInven.PlacementEnum.kElixir - 1].Length; i++)
                {
                    if(HeroInfoAlign.Length > i+5)
                    {
                        teamDefenceMember[(int)HeroInven.PlacementEnum.kElixir - 1][i] = HeroInfoAlign[i+5].uid;
                    }
                }
                for(int i = 0; i < teamDefenceMember[(int)HeroInven.PlacementEnum.kLeather - 1].Length; i++)
                {
                    if(HeroInfoAlign.Length > i+7)
                    {
                        teamDefenceMember[(int)HeroInven.PlacementEnum.kLeather - 1][i] = HeroInfoAlign[i+7].uid;
                    }
                }
                for(int i = 0; i < teamDefenceMember[(int)HeroInven.PlacementEnum.kMine - 1].Length; i++)
                {
                    if(HeroInfoAlign.Length > i+9)
                    {
                        teamDefenceMember[(int)HeroInven.PlacementEnum.kMine - 1][i] = HeroInfoAlign[i+9].uid;
                    }
                }
                for(int i = 0; i < teamDefenceMember[(int)HeroInven.PlacementEnum.kAttribute - 1].Length; i++)
                {
                    if(HeroInfoAlign.Length > i+11)
                    {
                        teamDefenceMember[(int)HeroInven.PlacementEnum.kAttribute - 1][i] = HeroInfoAlign[i+11].uid;
                    }
                }
                Instance.Send_Hero_Place(teamDefenceMember);
                break;
        }
    }

    /// <summary>
    /// True when any uid in tempParty maps to a hero sharing the base hero's table id, including
    /// the base hero itself if it is listed; a null base hero gives false.
    /// </summary>
    public bool CheckPartyMemberEqualTid(HeroInfo baseHeroInfo, int[] tempParty)
    {
        if(baseHeroInfo != null)
        {
            for(int i = 0; i < tempParty.Length; i++)
            {
                HeroInfo infoData = Instance.GetHeroInfo(tempParty[i]);
                if(infoData != null && infoData.hero_table_id == baseHeroInfo.hero_table_id)
                {
                    return true;
                }
            }
            return false;
        }
        else
            return false;
    }

    /// <summary>
    /// Puts the uid in the first empty slot of the row chosen by the PlunderAttackTeam value and
    /// sends both rows. Returns false and sends nothing when that row is full.
    /// </summary>
    public bool SetPlunderPartyEmptyMember( HeroEnum.PlunderAttackTeam plunderTeam, int tempSelectUid )
    {
        int[][] teamMember = Instance.HeroInvenData.plunder_party;
        for(int i = 0; i < teamMember[(int)plunderTeam].Length; i++)
        {
            if(teamMember[(int)plunderTeam][i] == 0)
            {
                teamMember[(int)plunderTeam][i] = tempSelectUid;
                Instance.Send_C2S_Hero_Plunder_Team_MemberChange( teamMember );
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same as SetPlunderPartyEmptyMember for the raid rows.
    /// </summary>
    public bool SetWorldBossPartyEmptyMember( HeroEnum.PlunderAttackTeam plunderTeam, int tempSelectUid )
    {
        int[][] teamMember = Instance.HeroInvenData.worldboss_party;
        for(int i = 0; i < teamMember[(int)plunderTeam].Length; i++)
        {
            if(teamMember[(int)plunderTeam][i] == 0)
            {
                teamMember[(int)plunderTeam][i] = tempSelectUid;
                Instance.Send_C2S_WorldbossRaid_Team( teamMember );
                return true;
            }
        }
        return false;
    }

#endregion

}
