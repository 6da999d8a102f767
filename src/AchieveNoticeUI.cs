/*
 * Queues achievement and guild reward notices from the server and shows them after a delay in a
 * fixed pool of slots. Each notice adds its id or amount to one of three pending lists. If neither
 * a wait nor a display is running, it starts the WaitSeconds coroutine. When the wait ends,
 * ShowSlot puts pending items into inactive slots: achievements first, then guild coins, then
 * guild points. Anything left over waits for another delay. Enabling the object resets the flags
 * but drops only the pending achievement ids.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchieveNoticeUI : MonoBehaviour 
{
	public static AchieveNoticeUI	Instance		= null;

	// Description : 길드 리워드 종류를 정해둔 Enum
	public enum GuildRewardEnum
	{
		kUnknown = 0,
		kGuildPoint,	///< Guild Point
		kGuildCoin		///< Guild Coin
	}

	/// <summary>
	/// Slot pool; a slot counts as free while its game object is inactive.
	/// </summary>
	public AchieveNoticeUISlot[] _achieveNoticeSlots	= null;

	/// <summary>
	/// Seconds to wait before showing; 0 or less makes DelaySeconds start no wait.
	/// </summary>
	public int _defaultDelayTime;
	/// <summary>
	/// _isDelay is true while WaitSeconds is pending and _isPlay while ShowSlot runs; a new notice
	/// starts a wait only when both are false.
	/// </summary>
	private bool _isDelay			= false;
	private bool _isPlay			= false;

	// Description : 정보를 셋업하지 못한 상태의 데이터들을 보관할 임시 리스트
	private List< int > _guildPointList = new List< int >();
	private List< int > _guildCoinList	= new List< int >();
	private List< int > _achieveNoticeList	= new List< int >();

	private void Awake()
	{
		if( Instance )
		{
			Destroy( gameObject );
			return;
		}

		Instance = this;
	}

	private void OnEnable()
	{
		_isDelay = false;
		_isPlay = false;

		_achieveNoticeList.Clear();
	}

	private void Start()
	{
		PacketManager.Instance.AddPacket( PacketType.Achieve_Notice, Recv_S2C_Achieve_Notice );
        PacketManager.Instance.AddPacket( PacketType.Guild_Notice_Reward, Recv_S2C_Guild_Notice_Reward);
	}

	/// <summary>
	/// Description : 업적 느낌표 알림 셋업
	/// </summary>
	public void Recv_S2C_Achieve_Notice( CPacket packet )
	{
		if( null != packet )
		{
			S2C_Achieve_Notice recvData = packet.GetBsonPacket<S2C_Achieve_Notice>();

			// Ids of 0 or less are ignored.
			if( null != recvData && 0 < recvData.finish_uid )
			{
                _achieveNoticeList.Add( recvData.finish_uid );
				
				if( false == _isDelay && false == _isPlay )
				{
					DelaySeconds( _defaultDelayTime );
				}
			}
		}
	}

	/// <summary>
	/// Description : 길드 포인트 획득 알림 셋업
	/// </summary>
	public void Recv_S2C_Guild_Notice_Reward( CPacket packet )
	{
		if( null != packet )
		{
			S2C_Guild_Notice_Reward recvData = packet.GetBsonPacket<S2C_Guild_Notice_Reward>();

            if (null != recvData && 0 < recvData.reward_type && 0 < recvData.count )
			{
				// Both the type and the count must be positive; an unknown type returns before any
				// wait starts.
				if( recvData.reward_type == (int)GuildRewardEnum.kGuildCoin
					&& 0 < recvData.count )
				{
					_guildCoinList.Add( recvData.count );
				}
				else
				if( recvData.reward_type == (int)GuildRewardEnum.kGuildPoint
					&& 0 < recvData.count )
				{
					_guildPointList.Add( recvData.count );
				}
				else
				{
					return;
				}
			
				if( false == _isDelay && false == _isPlay )
				{
					DelaySeconds( _defaultDelayTime );
				}
			}
		}
	}

	/// <summary>
	/// Description : 저장된 데이터를 이용해 슬롯을 셋업한다.
	/// </summary>
	private void ShowSlot()
	{
		_isPlay = true;

		if( null != _achieveNoticeList && 0 < _achieveNoticeList.Count )
		{
			// Loops over a copy because entries are removed from the live list inside the loop;
			// items that find no free slot stay queued.
			List< int > tempList = new List< int >( _achieveNoticeList );

			for( int i=0; i<tempList.Count; i++ )
			{
				for( int j=0; j<_achieveNoticeSlots.Length; j++ )
				{
					if( null != _achieveNoticeSlots[j] && false == _achieveNoticeSlots[j].gameObject.activeSelf )
					{
						_achieveNoticeSlots[j].Setup( tempList[i] );
						
						_achieveNoticeList.Remove( tempList[i] );

						break;
					}
				}
			}
		
			tempList.Clear();
			tempList = null;
		}

		if( null != _guildCoinList && 0 < _guildCoinList.Count )
		{
			List< int > tempList = new List< int >( _guildCoinList );

			for( int i=0; i<tempList.Count; i++ )
			{
				for( int j=0; j<_achieveNoticeSlots.Length; j++ )
				{
					if( null != _achieveNoticeSlots[j] && false == _achieveNoticeSlots[j].gameObject.activeSelf )
					{
						_achieveNoticeSlots[j].Setup( ( int )GuildRewardEnum.kGuildCoin, tempList[i] );

						// RemoveAt(0) matches the placed item: slots only become busy during this
						// loop, so once one item finds no slot, no later item does. The placed
						// items are therefore always the head of the list.
						_guildCoinList.RemoveAt( 0 );

						break;
					}
				}
			}
		
			tempList.Clear();
			tempList = null;
		}

		if( null != _guildPointList && 0 < _guildPointList.Count )
		{
			List< int > tempList = new List< int >( _guildPointList );

			for( int i=0; i<tempList.Count; i++ )
			{
				for( int j=0; j<_achieveNoticeSlots.Length; j++ )
				{
					if( null != _achieveNoticeSlots[j] && false == _achieveNoticeSlots[j].gameObject.activeSelf )
					{
						_achieveNoticeSlots[j].Setup( ( int )GuildRewardEnum.kGuildPoint, tempList[i] );

						_guildPointList.RemoveAt( 0 );

						break;
					}
				}
			}
		
			tempList.Clear();
			tempList = null;
		}

		// Leftover items mean every slot was busy, so another delay is scheduled to retry.
		if( 0 < _achieveNoticeList.Count || 0 < _guildCoinList.Count || 0 < _guildPointList.Count )
		{
			DelaySeconds( _defaultDelayTime );
		}

		_isPlay = false;
	}

	public void DelaySeconds( int waitSec )
	{
		if( 0 < waitSec && this.gameObject.activeSelf )
		{
			_isDelay = true;

			// Restarting by name replaces any pending wait, so a new delay pushes the display back
			// instead of stacking a second wait.
			StopCoroutine( "WaitSeconds" );
			StartCoroutine( "WaitSeconds", waitSec );
		}
	}

	private IEnumerator WaitSeconds( int waitSec )
	{
		if( 0 < waitSec )
		{
			yield return new WaitForSeconds( waitSec );
		}

		// Clears the flag so later notices can schedule a wait again.
		_isDelay = false;
		
		if( 0 < _achieveNoticeList.Count || 0 < _guildCoinList.Count || 0 < _guildPointList.Count )
		{
			ShowSlot();
		}
	}
}
