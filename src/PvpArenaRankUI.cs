/*
 * Shows the arena ranking panel in one of two views: the player's current party heroes, or a paged
 * list of up to 50 rank rows for all players or for the player's group. Show builds the row pool
 * once, hides the rows and, after a short delay, requests ranks 1 to 50. PvpArenaRankList_Send
 * marks a request as pending, and Recv_S2C_PARankList fills the rows from the reply, repositions
 * the table and moves the scroll camera. Update asks for the next or previous page when the scroll
 * camera is dragged past either end, but only while no request is pending. _state picks both the
 * request message and how the reply is parsed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PvpArenaRankUI : MonoBehaviour {

	/// <summary>
	/// Set by the first instance to wake; later instances neither replace it nor register packet
	/// handlers.
	/// </summary>
	public static PvpArenaRankUI Instance;

	/// <summary>
	/// List mode; it picks the request message in PvpArenaRankList_Send and the reply type in
	/// Recv_S2C_PARankList.
	/// </summary>
	public enum RANKSTATE
	{
		NONE = -1,
		GROUP ,	
		ALL,
		MAX ,
	}
	public enum ViewType
	{
		TEAM = 0 ,
		RANK	 ,
	}
	public GameObject _uiObj;

	public GameObject _teamObj;

	public RANKSTATE _state;
	public ViewType	 _viewType = ViewType.TEAM;
	public UILabel static_label_rank_group;
	public UILabel static_label_rank_all;
	public RankSlotUI _rankMySlotUI;
	public GameObject _pvpArenaRankListObj;
	public UITable	  _rankTable;
	public UIDraggableCamera _pvpArenaRankDraggableCamera;

	S2C_PARankList	 _pvpArenaRankListData;
	S2C_PAGroupRankList _pvpArenaGroupRankListData;
	
	public UILabel _Txt_teamTitle;
	public UILabel _Txt_teamBuff;
	public HeroUISlotHero[] _heroSlot;

	/// <summary>
	/// Page size: the number of pooled rows and of ranks requested per page.
	/// </summary>
	public readonly int kMaxRankSlot = 50;
	public readonly int kSlotHeight  = 110;

	/// <summary>
	/// Row pool filled once by Show and reused for every page.
	/// </summary>
	List<RankSlotUI> _rankSlotList = new List<RankSlotUI> ();

	/// <summary>
	/// True from a request until its reply is handled; this keeps Update from sending the same page
	/// request on every frame.
	/// </summary>
	private bool _isWaitList = false;
	/// <summary>
	/// Rank of the first row on the current page, taken from the first entry of each non-empty
	/// reply.
	/// </summary>
	int	 _currentStartRankIndex = 1;
	int	 _currentRankSize = 50;

	bool _bFirst = true;
	
	private bool _isFirstShow = true;

	void Awake () {
		if (Instance == null) {
			// Both list replies go to the same handler, which reads _state to decide which packet
			// type to parse.
			PacketManager.Instance.AddPacket (PacketType.Pvp_Arena_Rank_All, new EventHandler(Recv_S2C_PARankList));
			PacketManager.Instance.AddPacket (PacketType.Pvp_Arena_Rank_Group, new EventHandler(Recv_S2C_PARankList));
			Instance = this;
		}
		
		// Every instance starts in the all-players list.
		_state = RANKSTATE.ALL;
	}
	
	void Localization(){
		if ( static_label_rank_all != null ) {
			static_label_rank_all.text = InGameMessageTable.GetPropertyFromLanguage( "TextPvpTeamRankAll" );
		}

		if ( static_label_rank_group != null ) {
			static_label_rank_group.text = InGameMessageTable.GetPropertyFromLanguage( "TextPvpTeamRankGroup" );
		}
	}
	void Update ()
	{
		// Example with the current page starting at rank 1: scrolling past the lower threshold
		// requests ranks 51 to 100.
		if ( _isWaitList == false && _pvpArenaRankDraggableCamera.gameObject.transform.localPosition.y < -5285.0f) {
			PvpArenaRankList_Send(_currentStartRankIndex + kMaxRankSlot , _currentStartRankIndex + kMaxRankSlot * 2 - 1);
		}
		else if ( _isWaitList == false && _pvpArenaRankDraggableCamera.gameObject.transform.localPosition.y > 110.0f) {
			// Scrolling past the upper threshold asks for the page before. From rank 51 this
			// requests 1 to 50; from rank 21 the start is clamped and ranks 1 to 20 are requested;
			// from rank 1 the end would be 0, so nothing is sent.
			int nextStartRankIndex = _currentStartRankIndex - kMaxRankSlot;
			int nextEndRankIndex = nextStartRankIndex + kMaxRankSlot -1 ;
			if ( nextEndRankIndex > 0 ) {
				if ( nextStartRankIndex < 1 ) nextStartRankIndex = 1;
				PvpArenaRankList_Send(nextStartRankIndex , nextEndRankIndex);
			}
		}
	}
	
	void ResetTopCamera ()
	{
		// The spring is turned off first so it cannot pull the camera away from the position set
		// below.
		SpringPosition sp =_pvpArenaRankDraggableCamera.GetComponent< SpringPosition >();
		if ( sp != null ) {
			sp.enabled = false;
		}

		_pvpArenaRankDraggableCamera.gameObject.transform.localPosition = new Vector3( _pvpArenaRankDraggableCamera.gameObject.transform.localPosition.x , -48 , _pvpArenaRankDraggableCamera.gameObject.transform.localPosition.z );		
	}

	void ResetBottomCamera ()
	{
		SpringPosition sp =_pvpArenaRankDraggableCamera.GetComponent< SpringPosition >();
		if ( sp != null ) {
			sp.enabled = false;
		}
		// Places the camera near the bottom of the list but above the lower paging threshold in
		// Update, so a page reached by scrolling up is shown from its end without at once
		// requesting the next page.
		_pvpArenaRankDraggableCamera.gameObject.transform.localPosition = new Vector3( _pvpArenaRankDraggableCamera.gameObject.transform.localPosition.x , -5000 , _pvpArenaRankDraggableCamera.gameObject.transform.localPosition.z );		
	}

	public void Show()
	{

		// Localized labels are set once, on the first Show.
		if(_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}
		gameObject.SetActive(true);

		if (_viewType == ViewType.TEAM) {
			_uiObj.SetActive(false);
			_teamObj.SetActive(true);
			
			// Reads the hero ids of the selected party. A slot is shown only when its index is
			// inside that array and its id is greater than 0; every other slot is hidden.
			int[] teamHero = HeroInven.Instance.HeroInvenData.party[HeroInven.Instance.HeroInvenData.selectPartyNumber];		
			
			for (int i=0; i<_heroSlot.Length; ++i) {
				
				if (teamHero.Length > i && teamHero[i] > 0) {
					_heroSlot[i].gameObject.SetActive(true);
					_heroSlot[i].Setup(HeroInven.Instance.GetHeroInfo(teamHero[i]));
				} else {
					_heroSlot[i].gameObject.SetActive(false);
					
				}
			}
		} else {
			_uiObj.SetActive(true);
			_teamObj.SetActive(false);
			if( PvpArenaManager.Instance._pvpArenaInfo != null )
			{
				SetArenaRankListMyRank( PvpArenaManager.Instance._pvpArenaInfo );
			}

			// The row pool is built only on the first rank-view Show, and each row gets the
			// draggable camera so dragging a row scrolls the list.
			if ( _bFirst )
			{
				for ( int i = 0 ; i < kMaxRankSlot ; ++i )
				{
					GameObject tempObj = NGUITools.AddChild (_pvpArenaRankListObj , LinkObjects.Instance.RankSlotUI);
					if ( tempObj )
					{
						RankSlotUI tempRankSlot = tempObj.GetComponent< RankSlotUI > ();
						if ( tempRankSlot )
						{
							tempRankSlot.SetDraggableCamera( _pvpArenaRankDraggableCamera ); 
							_rankSlotList.Add ( tempRankSlot );
						}
					}
				}	
				_bFirst = false;
			}
			
			gameObject.SetActive(true);
			_pvpArenaRankListObj.gameObject.SetActive(true);

			// Every rank-view Show restarts paging at rank 1.
			_currentStartRankIndex = 1;
			_currentRankSize = kMaxRankSlot;

			// The first page is requested 0.2 seconds later through WaitSendTime, and all rows
			// stay hidden until it arrives.
			StartCoroutine( "WaitSendTime" );

			// CoverLever 랭킹리스트가 올때까지 꺼주기
			for ( int i = 0 ; i < kMaxRankSlot ; ++i )
			{
				_rankSlotList[ i ].gameObject.SetActive( false );
			}
		}
	}
	
	IEnumerator WaitSendTime ()
	{
		yield return new WaitForSeconds( 0.2f );
		
		PvpArenaRankList_Send( 1 , kMaxRankSlot );
	}

	public void Hide()
	{
		gameObject.SetActive(false);
		_pvpArenaRankListObj.gameObject.SetActive(false);
	}

	void Recv_S2C_PARankList (CPacket packet)
	{
		ConnectUI.Instance.Hide();

		if (_state == RANKSTATE.ALL)
		{
			_pvpArenaRankListData = packet.GetBsonPacket< S2C_PARankList > (); 
			// An empty or null list leaves the current page as it is; a camera left past the bottom
			// trigger is moved back above it below, and the wait flag is still cleared.
			if (_pvpArenaRankListData.pvp_arena_rank_list != null && _pvpArenaRankListData.pvp_arena_rank_list.Length > 0)
			{
				int preStartRankIndex = _currentStartRankIndex;
				// Example: a reply starting at rank 51 with 30 entries fills rows 0 to 29 and
				// hides rows 30 to 49.
				_currentStartRankIndex = _pvpArenaRankListData.pvp_arena_rank_list[0].rank; 
				_currentRankSize = _pvpArenaRankListData.pvp_arena_rank_list.Length;

				for ( int i = 0 ; i < _rankSlotList.Count ; ++i )
				{
					if ( i >= _currentRankSize ) {
						_rankSlotList[i].gameObject.SetActive(false);
					} else {
						_rankSlotList[i].SetPvpTeamRankSlot(_pvpArenaRankListData.pvp_arena_rank_list[i]);
						_rankSlotList[i].gameObject.SetActive(true);
					}
				}

				_rankTable.Reposition();
				
				//리랭킹을 했으면 위치를 0으로..
				if(_currentStartRankIndex >= preStartRankIndex) {
					ResetTopCamera();
				}
				
				else {
					ResetBottomCamera();
				}
			}
		}
		else if (_state == RANKSTATE.GROUP)
		{
			// The group list is filled the same way, but it always resets the view to the top.
			_pvpArenaGroupRankListData = packet.GetBsonPacket< S2C_PAGroupRankList > (); 
			
			if (_pvpArenaGroupRankListData.pvp_arena_group_rank_list != null && _pvpArenaGroupRankListData.pvp_arena_group_rank_list.Length > 0)
			{
				int preStartRankIndex = _currentStartRankIndex;	
				_currentStartRankIndex = _pvpArenaGroupRankListData.pvp_arena_group_rank_list[0].rank;	
				_currentRankSize = _pvpArenaGroupRankListData.pvp_arena_group_rank_list.Length;

				for ( int i = 0 ; i < _rankSlotList.Count ; ++i )
				{
					if ( i >= _currentRankSize) {
						_rankSlotList[i].gameObject.SetActive(false);
					} else {
						_rankSlotList[i].SetPvpTeamRankSlot(_pvpArenaGroupRankListData.pvp_arena_group_rank_list[i]);
						_rankSlotList[i].gameObject.SetActive(true);
					}
				}

				_rankTable.Reposition();
				
				ResetTopCamera();
			}
		}
		if (_pvpArenaRankDraggableCamera.gameObject.transform.localPosition.y < -5285.0f)
		{
			ResetBottomCamera();
		}
		
		_isWaitList = false;

	}

	/// <summary>
	/// _state is changed before sending so that the request and the parse of its reply use the same
	/// list; the reply then resets the paging start from its first entry.
	/// </summary>
	public void OnClickAllRank()
	{
		_state = RANKSTATE.ALL;

		PvpArenaRankList_Send( 1 , kMaxRankSlot );
		PvpArenaInfoUI.Instance.UpdateInfo();
	}
	
	public void OnClickGroupRank()
	{
		_state = RANKSTATE.GROUP;

		PvpArenaRankList_Send( 1 , kMaxRankSlot );
		PvpArenaInfoUI.Instance.UpdateInfo();
	}
	
	/// <summary>
	/// Marks a request as pending, then builds the all-players or group message from _state for the
	/// rank range startIdx to endIndex, where 1 to 50 is one page.
	/// </summary>
	public void PvpArenaRankList_Send(int startIdx , int endIndex)
	{
		_isWaitList = true;
		CPacket packet = new CPacket ();
		
		if(_state == RANKSTATE.ALL)
		{
			C2S_PARankList message = new C2S_PARankList();
			message.start_rank = startIdx;
			message.end_rank = endIndex;

			packet.AddBsonPacket ( message , PacketType.Pvp_Arena_Rank_All );
		}
		else if (_state == RANKSTATE.GROUP)
		{
			C2S_PAGroupRankList message = new C2S_PAGroupRankList();
			message.start_rank = startIdx;
			message.end_rank = endIndex;
			
			packet.AddBsonPacket ( message , PacketType.Pvp_Arena_Rank_Group );
		}
		
		ClientSocket.Instance.SendPacketWaitRequest (packet);
	}
	
	/// <summary>
	/// Picks the overall or group rank from _state. Ranks 1 to 3 show a medal sprite; any other
	/// value hides the sprites and shows the number with the localized suffix.
	/// </summary>
	public void SetArenaRankListMyRank(S2C_PAInfo myInfo)
	{
		if( myInfo != null)
		{
			int MyRank = 0;
			
			if(_state == RANKSTATE.ALL)
			{
				MyRank = myInfo.cur_season_rank;
			}
			else if (_state == RANKSTATE.GROUP)
			{
				MyRank = myInfo.cur_season_group_rank;
			}
			
			switch (MyRank)
			{
			case 1:
				_rankMySlotUI._sprite_Rank1.gameObject.SetActive(true);
				_rankMySlotUI._sprite_Rank2.gameObject.SetActive(false);
				_rankMySlotUI._sprite_Rank3.gameObject.SetActive(false);
				_rankMySlotUI._label_Rank.gameObject.SetActive(false);
				break;
			case 2:
				_rankMySlotUI._sprite_Rank1.gameObject.SetActive(false);
				_rankMySlotUI._sprite_Rank2.gameObject.SetActive(true);
				_rankMySlotUI._sprite_Rank3.gameObject.SetActive(false);
				_rankMySlotUI._label_Rank.gameObject.SetActive(false);
				break;
			case 3:
				_rankMySlotUI._sprite_Rank1.gameObject.SetActive(false);
				_rankMySlotUI._sprite_Rank2.gameObject.SetActive(false);
				_rankMySlotUI._sprite_Rank3.gameObject.SetActive(true);
				_rankMySlotUI._label_Rank.gameObject.SetActive(false);
				break;
			default:
				_rankMySlotUI._sprite_Rank1.gameObject.SetActive(false);
				_rankMySlotUI._sprite_Rank2.gameObject.SetActive(false);
				_rankMySlotUI._sprite_Rank3.gameObject.SetActive(false);
				_rankMySlotUI._label_Rank.gameObject.SetActive(true);
				_rankMySlotUI._label_Rank.text = string.Format("{0}{1}", MyRank , InGameMessageTable.GetPropertyFromLanguage( "StaticLabel_RankAt" ) );
				break;
			}
			
			_rankMySlotUI._label_NickName.text = string.Format("{0}",UserInfo.Instance.UserInfoData.nickname);
			_rankMySlotUI._label_Score.text = string.Format("{0}{1}",myInfo.cur_season_point, InGameMessageTable.GetPropertyFromLanguage( "StaticLabel_Score" ) );
		}
	} 
}
