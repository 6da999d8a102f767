/*
 * Drives one player row of the in-battle arena ranking list. The row shows a hero icon, star
 * grade, nickname, rank, kill count, score, buff icon and death mark, and keeps its target
 * selection in step with the local player's target. SetInfo fills the row from a PAUserHeroInfo
 * and stores the row's user UID. Update, the IsTarget setter and the click handler then use that
 * UID to look up the matching character through CharacterManager. Update hides the buff icon when
 * the buff runs out and toggles the death mark while the arena is running, and SetPlusScore reads
 * a score gain from the global table and replays a fade of the gain label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PvpArenaPlayerSlot : MonoBehaviour
{
	public UISprite _heroIcon = null;
	public UILabel _label_NickName = null;
	public UILabel _label_Rank = null;
	public UILabel _label_KillCount = null;
	
	public UILabel _label_Score = null;
	public UILabel _label_Plus_Score = null;
	
	public UISprite _firstIcon = null;
	public UISprite _buffIcon = null;
	public UISprite _packetIcon = null;
	public UISprite _DeathSprite = null;
	/// <summary>
	/// Star sprites in display order; SetHeroGrade shows the first grade entries and hides the
	/// rest.
	/// </summary>
	public UISprite[] _star_grade = null;
	
	public GameObject _selectedBG = null;
	
	public UILabel _label_Distance = null;

	public bool _isInSight = false;
	public float _buffLifeTime = 0;
	
	/// <summary>
	/// Buff component of the character passed to SetBuffCharacter; Update polls its remaining life
	/// time and clears this field when it runs out.
	/// </summary>
	public Buff _buffScript = null;
	
	/// <summary>
	/// UID of the user this row shows; a value of 0 or less makes Update skip the death-mark check.
	/// </summary>
	public int _userUID = 0;

	public UISprite _spriteTransLevelGuard = null;
	
	/// <summary>
	/// Mark effect attached to the targeted character by the IsTarget setter; it is created at most
	/// once while this row is targeted.
	/// </summary>
	private GameObject _targetEffect = null;
	
	private bool _isTransLevelGuard = false;
	private bool _isPlayer = false;
	private bool _isGetBuff = false;
	private bool _isTarget = false;
	
	/// <summary>
	/// Setting false destroys the mark effect if one is held. Setting true adds a boss mark effect
	/// to this row's character only when no effect is held and the character is found, so repeated
	/// sets do not stack effects.
	/// </summary>
	public bool IsTarget {
		get { return _isTarget; }
		
		set {
			_isTarget = value;
			
			if ( _isTarget == false ) {
				
				if( _targetEffect != null )	{
					Destroy( _targetEffect );
				}
				
			} else {
				
				if( _targetEffect == null ) {
					
					Character target = CharacterManager.Instance.GetPvpCharacter( _userUID );
					if( target != null ) {
						_targetEffect = target.CharacterAddEffect( EffectID.kBoss_mark, true );
					}
				}
			}
		}
	}
	
	public bool IsTransLevelGuard {
		get { return _isTransLevelGuard; }
	}	
	
	/// <summary>
	/// Hides the selection background before any SetInfo call decides whether this row is targeted.
	/// </summary>
	void Awake()
	{
		_selectedBG.gameObject.SetActive( false );
	}
	
	// Use this for initialization
	void Start ()
	{
		// Starts the score at 0 and makes the gain label fully transparent, so nothing shows until
		// CoAniPlusScore fades it in.
		SetScoreLabel( 0 );
		
		if ( _label_Plus_Score != null ) {
			_label_Plus_Score.alpha = 0;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Polls the buff every frame. At 0.1 or below the icon is hidden and the buff is dropped,
		// so later frames skip this check until SetBuffCharacter is called again.
		if ( _buffIcon!=null && _buffScript!=null ) {
			
			_buffLifeTime = getBuffLifeTime( _buffScript );
			if ( _buffLifeTime <= 0.1f ) {
				
				_buffIcon.gameObject.SetActive( false );
				_buffScript = null;
			}
		}
		
		
		// Only runs for a row bound to a user once the arena has started; the death mark follows
		// the character's IsDead flag on each frame.
		if(_userUID > 0 && PvpArenaManager.Instance._isPvpArenaStart)
		{
			if(CharacterManager.Instance.GetPvpCharacter(_userUID))
			{
				if(CharacterManager.Instance.GetPvpCharacter(_userUID).IsDead)
				{
					_DeathSprite.gameObject.SetActive(true);
					
					// A dead character cannot stay targeted: the selection and mark effect are
					// cleared, but only while the selection background is showing.
					if(IsTarget && _selectedBG.gameObject.activeSelf)
					{
						IsTarget = false;
						_selectedBG.gameObject.SetActive( false );
						
						if(_targetEffect != null)
							Destroy(_targetEffect);
					}
				}
				else
				{
					_DeathSprite.gameObject.SetActive(false);
				}
			}
		}
	}

	// Set Info and UI Control
	public void SetInfo( PAUserHeroInfo info, int rank, bool isPlayer, int userUID, bool ignoreCheck )
	{
		// The buff icon is hidden only when the row switches to a different user, so refreshing
		// the same user keeps its buff showing.
		if ( _userUID != info.user_uid ) {
			_buffIcon.gameObject.SetActive( false );
		}
		
		SetUserUID( info.user_uid );
		
		_heroIcon.atlas = LinkObjects.Instance.HeroAtlas;
		
		HeroInfo heroInfo = null;
		// Picks the hero whose uid equals play_hero_index. If several match, the last one wins; if
		// none match, the icon and grade stay as they were.
		for (int i=0; i<info.hero.Length; i++)
		{
			if (info.hero[i].uid == info.play_hero_index)
			{
				heroInfo = info.hero[i];
			}
		}
		
		if (heroInfo != null)
		{
			SetHeroIcon(heroInfo.tableData.IconID);
			SetHeroGrade(heroInfo.tableData.Grade);
		}
		
		SetNicknameLabel( info.nick_name );
		SetRankLabel( rank );
		SetKillCountLabel( info.killCount );
		SetPlayer( isPlayer );
		
		SetScoreLabel( info.battleScore );
		
		if (isPlayer) {
			_label_NickName.color = new Color(1.0f, 0.4f, 0.0f, 1.0f);
			_label_Rank.color 	  = new Color(1.0f, 0.4f, 0.0f, 1.0f);
			_label_KillCount.color= new Color(1.0f, 0.4f, 0.0f, 1.0f);
		} else {
			_label_NickName.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			_label_Rank.color 	  = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			_label_KillCount.color= new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
		
		// -1 stands for no current target and is replaced by the pvp UID of the local player's
		// target when there is one.
		int userSelectUID = -1;
		
		if ( PlayerManager.Instance.GetPlayCharacter() ) {
			
			Character target = PlayerManager.Instance.GetPlayCharacter()._target;
			if ( target != null ) userSelectUID = target._pvpUID;
		}
		
		// With ignoreCheck set, the current target state and selection background are left
		// untouched. Otherwise the row is targeted exactly when its user is the local player's
		// target.
		if ( !ignoreCheck ) {
			
			IsTarget = userSelectUID == info.user_uid ? true : false;
			_selectedBG.gameObject.SetActive( IsTarget );			
		}
		
		// The guard sprite and flag change only when a hero was found and the sprite is assigned;
		// otherwise the earlier state carries over.
		if ( heroInfo != null && _spriteTransLevelGuard != null ) {
		
			if ( heroInfo.trans_level > 0 ) {
				_spriteTransLevelGuard.gameObject.SetActive( true );
				_isTransLevelGuard = true;
			} else {
				_spriteTransLevelGuard.gameObject.SetActive( false );
				_isTransLevelGuard = false;
			}
		}
	}
	
	// Set Info and UI Control
	public void SetInfo( PAUserHeroInfo info, bool isPlayer,int userUID )
	{
		// This lighter refresh takes the UID from the caller and leaves the rank and score labels
		// unchanged, and it always hides the selection background and buff icon.
		SetUserUID( userUID );
		
		_heroIcon.atlas = LinkObjects.Instance.HeroAtlas;
		
		HeroInfo heroInfo = null;
		for (int i=0; i<info.hero.Length; i++)
		{
			if (info.hero[i].uid == info.play_hero_index)
			{
				heroInfo = info.hero[i];
			}
		}
		
		if (heroInfo != null)
		{
			SetHeroIcon(heroInfo.tableData.IconID);
			SetHeroGrade(heroInfo.tableData.Grade);
		}
		
		SetNicknameLabel( info.nick_name );
		SetKillCountLabel( info.killCount );
		SetPlayer( isPlayer );
		
		if (isPlayer) {
			_label_NickName.color = new Color(1.0f, 0.4f, 0.0f, 1.0f);
			_label_Rank.color 	  = new Color(1.0f, 0.4f, 0.0f, 1.0f);
			_label_KillCount.color= new Color(1.0f, 0.4f, 0.0f, 1.0f);
		} else {
			_label_NickName.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			_label_Rank.color 	  = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			_label_KillCount.color= new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
		
		_selectedBG.gameObject.SetActive( false );
		_buffIcon.gameObject.SetActive( false );
		
		if ( heroInfo != null && _spriteTransLevelGuard != null ) {
			
			if ( heroInfo.trans_level > 0 ) {
				_spriteTransLevelGuard.gameObject.SetActive( true );
				_isTransLevelGuard = true;
			} else {
				_spriteTransLevelGuard.gameObject.SetActive( false );
				_isTransLevelGuard = false;
			}
		}
	}

	public void SetSelectBG( bool isTarget )
	{
		IsTarget = isTarget;
		_selectedBG.gameObject.SetActive( isTarget );
		
		if( !isTarget && _targetEffect != null ) {
			Destroy(_targetEffect);
		}
	}
	
	public void SetUserUID (int userUID)
	{
		_userUID = userUID;
	}
	
	public void SetPlayer( bool isPlayer )
	{
		_isPlayer = isPlayer;
	}

	/// <summary>
	/// Example: grade 3 with five star sprites shows stars 0 to 2 and hides 3 and 4; a grade of 0
	/// or less hides all of them.
	/// </summary>
	public void SetHeroGrade(int grade)
	{
		if( _star_grade == null ) return;
		
		for( int i = 0; i < _star_grade.Length; i++ ) {
			_star_grade[i].gameObject.SetActive( i < grade );
		}
	}
	
	public void SetHeroIcon(string iconName)
	{
		_heroIcon.spriteName = iconName;
	}
	
	public void SetNicknameLabel(string nickName)
	{
		_label_NickName.text = nickName;
	}
	
	/// <summary>
	/// rank is zero-based, so rank 2 is shown as 3 through the localized format. Rank 0 hides the
	/// label and shows the first-place icon instead.
	/// </summary>
	public void SetRankLabel(int rank)
	{
		_label_Rank.text = string.Format("{0}위", rank + 1);
		_label_Rank.text = string.Format( InGameMessageTable.GetPropertyFromLanguage("Label_PvpArenaResultRank"), ( int )( rank + 1 ) );
		_label_Rank.gameObject.SetActive(rank != 0);
		SetVisibleFirstIcon(rank == 0);
	}
	
	public void SetKillCountLabel(int killCount)
	{
		_label_KillCount.text =  string.Format("{0}Kill", killCount);
	}
	
	public void SetScoreLabel(int score)
	{
		_label_Score.text = string.Format( InGameMessageTable.GetPropertyFromLanguage("Label_PvpArenaScore"), score );
	}
	
	public void SetVisibleFirstIcon(bool visible)
	{
		_firstIcon.gameObject.SetActive(visible);
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
	
	//PVP UI Slot Click Event
	public void OnPlayerSlotClick()
	{
		// Clicking the local player's own row does nothing.
		if( PlayerManager.Instance != null && PlayerManager.Instance.GetPlayCharacter() != null &&PlayerManager.Instance.GetPlayCharacter()._pvpUID == _userUID)
		{
			return;
		}
		
		// A missing or dead character cannot be selected, and the row loses its target state.
		if(CharacterManager.Instance.GetPvpCharacter(_userUID) == null || CharacterManager.Instance.GetPvpCharacter(_userUID).IsDead)
		{	
			IsTarget = false;
			return;
		}

		// A second click on a row that is already targeted makes that character the local player's
		// attack target.
		if( IsTarget && _userUID != PlayerManager.Instance.GetPlayCharacter()._pvpUID ) {
			if(CharacterManager.Instance.GetPvpCharacter(_userUID) != null)
			{
				if(CharacterManager.Instance.GetPvpCharacter(_userUID).IsDead == false)
				{
					PlayerManager.Instance.GetPlayCharacter()._target = CharacterManager.Instance.GetPvpCharacter(_userUID);
				}
			}	
		} else {
			
			// A first click only moves the selection: this row is marked in the battle UI's rank
			// list, and every row with a different UID is unmarked.
			for (int i = 0; i < PvpArenaBattleUI.Instance._arenaBattleRankList.Length; i++) {

				if (PvpArenaBattleUI.Instance._arenaBattleRankList[i]._userUID == _userUID) {
					PvpArenaBattleUI.Instance._arenaBattleRankList[i].IsTarget = true;
					PvpArenaBattleUI.Instance._arenaBattleRankList[i]._selectedBG.SetActive( true );
				}
				else {
					PvpArenaBattleUI.Instance._arenaBattleRankList[i].IsTarget = false;
					PvpArenaBattleUI.Instance._arenaBattleRankList[i]._selectedBG.SetActive( false );
				}
			}
		}
	}
	
	public void SetDistance( float distance )
	{
		// Updates the text only while the distance label is active.
		if(_label_Distance.gameObject.activeSelf)
			_label_Distance.text = distance.ToString();
	}
	
	public void SetBuffIconName( string BuffIconName )
	{
		// A null name is ignored and leaves the icon as it was.
		if ( BuffIconName != null )
		{
			_buffIcon.spriteName = BuffIconName;
			_buffIcon.gameObject.SetActive( true );
		}
	}
	
	public void SetBuffCharacter( Character buffChar )
	{
		// Update reads the life time of this buff on each frame to decide when to hide the icon.
		_buffScript = buffChar.GetComponent< Buff >();
		_isGetBuff = true;
	}

	/// <summary>
	/// Returns 0 for a null buff, which Update treats as expired.
	/// </summary>
	public float getBuffLifeTime( Buff buff )
	{
		if ( buff != null ) {
			return buff._lifeTime;	
		}
		
		return 0.0f;
	}
	
	// 플러스 점수 올라가는거
	public void SetPlusScore( int state )
	{
		int plusScore = 0;
		// Kill and assist gains are shown with a leading plus, while the death value is shown as
		// stored in the table. An unknown state leaves the label text unchanged but still replays
		// the animation.
		switch( state ) {
			case ( int )PABattleScoreState.KILL :
				plusScore = Table<GlobalTableData>.GetProperty( "PvpArenaGetScoreKill" ).Note;
				_label_Plus_Score.text = string.Format ("+" + plusScore.ToString () );
				break;
			
			case ( int )PABattleScoreState.ASSIST :
				plusScore = Table<GlobalTableData>.GetProperty( "PvpArenaGetScoreAssist" ).Note;
				_label_Plus_Score.text = string.Format ("+" + plusScore.ToString () );
				break;
			
			case ( int )PABattleScoreState.DIE :
				plusScore = Table<GlobalTableData>.GetProperty( "PvpArenaGetScoreDeath" ).Note;
				_label_Plus_Score.text = plusScore.ToString();
				break;
		}

		// Stopping by name before starting restarts the fade, so a new gain during a running
		// animation does not leave two coroutines tweening the same label.
		StopCoroutine( "CoAniPlusScore" );
		StartCoroutine( "CoAniPlusScore" );
	}

	/// <summary>
	/// Fades the gain label in over 0.5 seconds, waits 1 second from the start of that fade, then
	/// fades it out over 0.5 seconds, so it stays fully visible for about half a second.
	/// </summary>
	IEnumerator CoAniPlusScore()
	{
		TweenAlpha.Begin ( _label_Plus_Score.gameObject, 0.5f, 1.0f );
		yield return new WaitForSeconds (1.0f);
		TweenAlpha.Begin ( _label_Plus_Score.gameObject, 0.5f, 0.0f );
	}
	
	public void BuffIconOff()
	{
		if( _buffIcon != null ) {
			_buffIcon.gameObject.SetActive( false );
		}
	}
	
}
