/*
 * Displays one guild support member slot: Setup stores a server Support_Member record as the
 * slot's shared state and fills the main hero portrait, up to two dispatch hero portraits, a count
 * label and the selection marker. The click handlers read that stored record to pass choices on to
 * the GuildSupportUI, GuildSupportBuildingUI and GuildSupportHeroInfoUI singletons, so Setup has
 * to run first. OnDiscardConfirm builds the dispatch list without the discarded portrait and sends
 * it through GuildSupportUI.
 */
using UnityEngine;

public class GuildSupportSlotUI : MonoBehaviour {
	
	
	#region propertys
	
	/// <summary>
	/// Record from the last successful Setup; null until then, so the getters return their
	/// fallbacks.
	/// </summary>
	private S2C_Guild_Support_Info.Support_Member _slotInfo = null;

	public S2C_Guild_Support_Info.Dispatch_Hero[] GetDispatchHeros{
		get{ 
			if(_slotInfo != null && _slotInfo.heroes != null)
				return _slotInfo.heroes;

			return null;
		}
	}

	public int DispatchBuildingUID
	{
		get
		{
			// -1 means no record has been loaded.
			if( _slotInfo != null )
				return _slotInfo.dispatch_building;
			
			return -1;
		}
		
		set
		{
			// A value is applied only if it is non-negative and differs from the current one, and
			// only once a record and the building sprite exist; the record field changes after
			// SetupDispatchBuilding runs.
			if(value >= 0 && _slotInfo != null && _imgDispatchBuilding != null && _slotInfo.dispatch_building != value )
			{
				SetupDispatchBuilding( value );
				_slotInfo.dispatch_building = value;
			}
		}
	}

	#endregion
	
	#region UIs
	
	public GuildSupportSlotPortraitUI _mainHero			= null;
	public UILabel 					_lblDispatchHeroNum	= null;
	public GuildSupportSlotPortraitUI 	_dispatchHero1		= null;
	public GuildSupportSlotPortraitUI 	_dispatchHero2 		= null;
	public UISprite					_imgDispatchBuilding	= null;
	public UIDragCamera _dragCamera		= null;
	public UISprite _backgroundImg		= null;
	public UISprite _sprSelect			= null;
	#endregion

	/// <summary>
	/// Passed to the portrait Setup: kMain for the member's own hero, kDispatch for heroes sent to
	/// this slot.
	/// </summary>
	public enum SlotTypeEnum
	{
		kUnknown				= 0,
		kMain						,
		kDispatch					,
		kSupportConfirm				,
	}//SlotTypeEnum
	

	// Use this for initialization
	void Start () 
	{
		
	}
	
	public void Show()
	{
		gameObject.SetActive( true );
	}
	
	public void Hide()
	{
		gameObject.SetActive( false );
	}
	
	public void Setup( S2C_Guild_Support_Info.Support_Member slotInfo, UIDraggableCamera cam  )
	{
		// The do/while(false) lets any break fall through to Hide below, while the return skips
		// it, so a null record or a missing portrait hides the whole slot.
		do
		{
			if( slotInfo == null ||
			   	_mainHero == null ||
			   	_dispatchHero1 == null ||
			   	_dispatchHero2 == null )
				break;
						
			_slotInfo = slotInfo;
			
			Show();

			if( cam != null )
			{
				_dragCamera.draggableCamera = cam;
			}

			// The main portrait is filled only when the tid is positive, trans is non-negative and
			// a name is present; otherwise it keeps its previous content.
			if( _mainHero != null && slotInfo.member_hero_tid > 0 && slotInfo.member_hero_trans >= 0 && !string.IsNullOrEmpty( slotInfo.member_name ))
			{
				// The member's own hero is wrapped in a Dispatch_Hero so the same portrait Setup
				// serves both kinds.
				S2C_Guild_Support_Info.Dispatch_Hero mainHero = new S2C_Guild_Support_Info.Dispatch_Hero();
				mainHero.hero_tid = slotInfo.member_hero_tid;
				mainHero.trans = slotInfo.member_hero_trans;
				mainHero.dispatch_member_name = slotInfo.member_name;

				_mainHero.Setup( mainHero, SlotTypeEnum.kMain );
			}

			if( slotInfo.heroes != null )
			{
				// A portrait is set up when dispatch_cnt exceeds its index and hidden otherwise;
				// for example, dispatch_cnt 1 fills the first portrait from heroes[0] and hides
				// the second. If the count allows a portrait but the array lacks that entry, the
				// portrait is left as it was.
				int idxSlot = 0;
				if( _dispatchHero1 != null )
				{
					if( slotInfo.dispatch_cnt > idxSlot )
					{						
						if( slotInfo.heroes.Length > idxSlot && slotInfo.heroes[idxSlot] != null )
						{
							_dispatchHero1.Setup( slotInfo.heroes[idxSlot], SlotTypeEnum.kDispatch );
						}
					}
					else
					{
						_dispatchHero1.Hide();
					}
				}
				
				idxSlot = 1;
				if( _dispatchHero2 != null )
				{
					if( slotInfo.dispatch_cnt > idxSlot )
					{
						if(slotInfo.heroes.Length > idxSlot && slotInfo.heroes[idxSlot] != null )
						{
							_dispatchHero2.Setup( slotInfo.heroes[idxSlot], SlotTypeEnum.kDispatch );
						}
					}
					else
					{
						_dispatchHero2.Hide();
					}
				}
			}
			else
			{
				if( _dispatchHero1 != null )
				{
					_dispatchHero1.Hide();
				}
				
				if( _dispatchHero2 != null )
				{
					_dispatchHero2.Hide();
				}
			}
			
			if( _lblDispatchHeroNum != null )
			{
				// For example, dispatch_cnt 1 shows "(1 / 2)".
				_lblDispatchHeroNum.text = string.Format("({0} / 2)", slotInfo.dispatch_cnt );
			}

			SetupDispatchBuilding( _slotInfo.dispatch_building );

			if( _sprSelect != null &&
			   	GuildSupportUI.Instance != null )
			{
				// Keeps the marker in line with GuildSupportUI's selected member uid.
				if( GuildSupportUI.Instance.IsSelectSlot( slotInfo.member_uid ) )
				{
					ShowSelectImg();
				}
				else
				{
					HideSelectImg();
				}
			}

			return;
			
		}while( false );
		
		Hide();
	}

	private void SetupDispatchBuilding( int buildingUID )
	{
	}

	public void ShowSelectImg()
	{
		// The activeSelf check skips SetActive when the marker is already in the wanted state.
		if( _sprSelect != null &&
		   !_sprSelect.gameObject.activeSelf )
		{
			_sprSelect.gameObject.SetActive(true);
		}
	}

	public void HideSelectImg()
	{
		if( _sprSelect != null &&
		   _sprSelect.gameObject.activeSelf )
		{
			_sprSelect.gameObject.SetActive(false);
		}
	}

	public void OnClickBuilding()
	{
		if( GuildSupportBuildingUI.Instance != null )
		{
			GuildSupportBuildingUI.Instance.Setup();
		}
	}
	
	public void OnClickDispatchHeroFirst()
	{		
		int idx = 0;
		// Index 0 pairs with the first portrait; the info view gets that hero and the portrait's
		// RemainTime.
		if(_slotInfo.heroes != null &&
		   idx < _slotInfo.heroes.Length &&
		   _slotInfo.heroes[idx] != null &&
		   GuildSupportHeroInfoUI.Instance != null &&
		   _dispatchHero1 != null )
		{
			GuildSupportHeroInfoUI.Instance.Setup( _slotInfo.heroes[idx], _dispatchHero1.RemainTime );
		}
	}
	
	public void OnClickDispatchHeroSecond()
	{		
		int idx = 1;
		if(_slotInfo.heroes != null &&
		   idx < _slotInfo.heroes.Length &&
		   _slotInfo.heroes[idx] != null &&
		   GuildSupportHeroInfoUI.Instance != null &&
		   _dispatchHero2 != null )
		{
			GuildSupportHeroInfoUI.Instance.Setup( _slotInfo.heroes[idx], _dispatchHero2.RemainTime );
		}
	}

	public string GetSlotUID()
	{
		if( _slotInfo != null )
		{
			return _slotInfo.member_uid;
		}

		return string.Empty;
	}
	
	public void OnClickSlot()
	{
		if( GuildSupportUI.Instance != null )
		{
			// Selection is keyed by member_uid, the same key Setup checks with IsSelectSlot.
			GuildSupportUI.Instance.SelectSlot( _slotInfo.member_uid );
		}
	}

	public void OnDiscardConfirm( GuildSupportSlotPortraitUI discardHero )
	{
		if( discardHero != null )
		{
			if(_slotInfo != null )
			{
				// One entry per portrait position; the discarded portrait, found with Equals, and
				// any position without a hero leave their entry unfilled.
				C2S_Guild_Support_Dispatch.DispatchData[] data = new C2S_Guild_Support_Dispatch.DispatchData[2];
				if( _dispatchHero1 != null &&
				   _slotInfo.heroes != null &&
				   _slotInfo.heroes.Length > 0 && _slotInfo.heroes[0] != null &&
				   !_dispatchHero1.Equals(discardHero) )
				{
					data[0].target_userid = _slotInfo.heroes[0].dispatch_member_uid;
					data[0].dispatch_hero_uid = _slotInfo.heroes[0].hero_uid;
				}

				if( _dispatchHero2 != null &&
				   _slotInfo.heroes != null &&
				   _slotInfo.heroes.Length > 1 && _slotInfo.heroes[1] != null &&
				   !_dispatchHero2.Equals(discardHero) )
				{
					data[1].target_userid = _slotInfo.heroes[1].dispatch_member_uid;
					data[1].dispatch_hero_uid = _slotInfo.heroes[1].hero_uid;
				}

				if( GuildSupportUI.Instance != null )
				{
					GuildSupportUI.Instance.Send_C2S_Guild_Support_Dispatch( data );
				}
			}
		}
	}
}
