/*
 * Shows one notice slot in either achievement form or guild reward form, switching which of the
 * two area objects is active. The achievement Setup looks up the table row and picks the type icon
 * and label from AchievementUI's sprites by mission type. It shows the slot only when the goal
 * text exists. The reward Setup shows either the point label or the coin label, filled with the
 * count. AchieveNoticeUI treats an inactive slot as free, so Show marks the slot as taken.
 */
using UnityEngine;

public class AchieveNoticeUISlot : MonoBehaviour 
{
	public GameObject		_objSlotAchieve				= null;		///< 업적 Area Object	
	public GameObject		_objSlotGuild				= null;		///< 길드 Area Object	
	public UISprite			_imgAchieveType				= null;		///< 업적 종류 Sprite
	public UILabel			_lblAchieveType				= null;		///< 업적 종류 Label
	public UILabel			_lblAchieveDetail			= null;		///< 업적 종류 Goal Label
	public UILabel			_lblAchieveGuildPoint		= null;		///< 길드 포인트 Label
	public UILabel			_lblAchieveGuildCoin		= null;		///< 길드 코인 Label

	void Start () 
	{
	}

	private void Show()
	{
		this.gameObject.SetActive( true );		
	}

	private void Hide()
	{
		this.gameObject.SetActive( false );		
	}

	public void Setup( int table_id )
	{
		// A missing reference or an id of 0 or less leaves the slot hidden and free.
		if( 0 < table_id
			&& null != AchievementUI.Instance
			&& null != _imgAchieveType
			&& null != _lblAchieveType
			&& null != _lblAchieveDetail
			&& null != _objSlotAchieve
			&& null != _objSlotGuild)
		{
			if( false == _objSlotAchieve.activeSelf )
			{
				_objSlotAchieve.SetActive( true );
			}

			if( true == _objSlotGuild.activeSelf )
			{
				_objSlotGuild.SetActive( false );
			}

			AchievementTableData achieveTable = Table<AchievementTableData>.GetProperty( table_id );
			if( null != achieveTable )
			{
				// Mission types outside these cases keep the previous sprite and type text.
				switch( ( AchievementUI.MissionTypeEnum )achieveTable.MissionType )
				{
				case AchievementUI.MissionTypeEnum.kDaily:
					{
						_imgAchieveType.spriteName = AchievementUI.Instance._spriteDaily.spriteName;
						_lblAchieveType.text = string.Format( "{0}{1}", 
							InGameMessageTable.GetPropertyFromLanguage( "_valueAchieveSlotDaily" ),
							InGameMessageTable.GetPropertyFromLanguage( "_staticLabel_Achievement" ) );
					}
					break;
				case AchievementUI.MissionTypeEnum.kWeekly:
					{
						_imgAchieveType.spriteName = AchievementUI.Instance._spriteWeekly.spriteName;
						_lblAchieveType.text = string.Format( "{0}{1}", 
							InGameMessageTable.GetPropertyFromLanguage( "_valueAchieveSlotWeekly" ),
							InGameMessageTable.GetPropertyFromLanguage( "_staticLabel_Achievement" ) );
					}
					break;
				case AchievementUI.MissionTypeEnum.kContinue:
					{
						_imgAchieveType.spriteName = AchievementUI.Instance._spriteContinue.spriteName;
						_lblAchieveType.text = string.Format( "{0}{1}", 
							InGameMessageTable.GetPropertyFromLanguage( "_valueAchieveSlotContinue" ),
							InGameMessageTable.GetPropertyFromLanguage( "_staticLabel_Achievement" ) );
					}
					break;
				case AchievementUI.MissionTypeEnum.kDailyEvent:
				case AchievementUI.MissionTypeEnum.kWeeklyEvent:
				case AchievementUI.MissionTypeEnum.kContinueEvent:
					{
						_imgAchieveType.spriteName = AchievementUI.Instance._spriteEvent.spriteName;
						_lblAchieveType.text = string.Format( "{0}{1}", 
							InGameMessageTable.GetPropertyFromLanguage( "_valueAchieveSlotEvent" ),
							InGameMessageTable.GetPropertyFromLanguage( "_staticLabel_Achievement" ) );
					}
					break;
				}

				string tempGoal = InGameMessageTable.GetPropertyFromLanguage( "AchieveNoticeSlot_lblAchieveDetail_Goal" );
				
				// Without a goal text the slot is not shown, although the area objects have
				// already been switched.
				if( false == string.IsNullOrEmpty( tempGoal ) )
				{
					_lblAchieveDetail.text = string.Format( "{0}[c]{1}[-]" , achieveTable.Title, tempGoal );
					
					Show();
				}
			}
		}
	}

	// Description : 길드 포인트, 코인 획득 이펙트
	public void Setup( int rewardType, int count )
	{
		if( 0 < rewardType
			&& 0 < count
			&& null != _objSlotAchieve
			&& null != _objSlotGuild
			&& null != _lblAchieveGuildPoint
			&& null != _lblAchieveGuildCoin )
		{
			if( true == _objSlotAchieve.activeSelf )
			{
				_objSlotAchieve.SetActive( false );
			}
			
			if( false == _objSlotGuild.activeSelf )
			{
				_objSlotGuild.SetActive( true );
			}

			// Other positive reward types pass the checks but show nothing, leaving the slot
			// inactive.
			if( rewardType == (int)AchieveNoticeUI.GuildRewardEnum.kGuildPoint )
			{
				if( false == _lblAchieveGuildPoint.gameObject.activeSelf )
				{
					_lblAchieveGuildPoint.gameObject.SetActive( true );
				}

				if( true == _lblAchieveGuildCoin.gameObject.activeSelf )
				{
					_lblAchieveGuildCoin.gameObject.SetActive( false );
				}

				string tempGet = InGameMessageTable.GetPropertyFromLanguage( "AchieveNoticeSlot_lblAchieveGuildPoint_Get" );

				if( false == string.IsNullOrEmpty( tempGet ) )
				{
					// The localized string supplies the format, with {0} for the count. If it is
					// empty the label keeps its old text, but the slot is still shown.
					_lblAchieveGuildPoint.text = string.Format( tempGet, count );
				}
				
				Show();
			}
			else
			if( rewardType == (int)AchieveNoticeUI.GuildRewardEnum.kGuildCoin )
			{
				if( true == _lblAchieveGuildPoint.gameObject.activeSelf )
				{
					_lblAchieveGuildPoint.gameObject.SetActive( false );
				}
				
				if( false == _lblAchieveGuildCoin.gameObject.activeSelf )
				{
					_lblAchieveGuildCoin.gameObject.SetActive( true );
				}

				string tempGet = InGameMessageTable.GetPropertyFromLanguage( "AchieveNoticeSlot_lblAchieveGuildCoin_Get" );

				if( false == string.IsNullOrEmpty( tempGet ) )
				{
					_lblAchieveGuildCoin.text = string.Format( tempGet, count );
				}
				
				Show();
			}
		}	
	}
}
