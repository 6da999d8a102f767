/*
 * Singleton panel that shows one of three hero teams as three hero cards. Setup(team) stores the
 * 1-based team as a 0-based index and resets the cards. It then reads that team's slots from
 * HeroInven's party table, tags each found hero with its team and slot, and fills the matching
 * card. The tab handlers send the team choice to the server through _state, except on the first
 * tab event after showing. For teams 2 and 3, when the team's first slot is empty, the handlers
 * only refresh locally. OnClickTeamManage opens the team screen for whichever mode state is active
 * and hides the lobby.
 */
using UnityEngine;

public class HeroUITeam : MonoBehaviour {
	
	
	/// <summary>
	/// Awake keeps the first instance; any later copy destroys its own GameObject.
	/// </summary>
	public static HeroUITeam Instance;
	
	
	public UILabel[] _staticLabels;
	
	
	public HeroUIStateTeam _state;
	
	
	private int _teamNum = 0;
	
	
	
	
	
	
	public HeroUISlotHero[] _heroCards;
	public UISprite[] _selectIcons;
	public UIToggle[] _tabs;
	
	
	public TweenPosition[] _tweenObjs;
	
	
	
	
	private HeroInfo _registerHero = null;
	
	
	private HeroUIConst.StateTypeTeam _teamType = HeroUIConst.StateTypeTeam.kNormal;
	
	
	[HideInInspector]
	public bool _isFirstShow = true;
	
	
	void Awake()
	{
		if(Instance != null) {
			Destroy(gameObject);
			return;
		}
		Instance = this;
	}
	void Start() {
		Localization();
	}
	
	
	private void Localization()
	{
		// Keys pair with _staticLabels by index. A key with no translation leaves that label's
		// existing text.
		string[] labels = {
			"Team1",
			"Team2",
			"Team3",
			"Team1",
			"Team2",
			"Team3",
		};
		
		// _staticLabels must not have more entries than the six keys, because both arrays share
		// the index.
		for(int i = 0; i < _staticLabels.Length; ++ i) {
			if(_staticLabels[i] != null && labels[i] != null) {
				string label = InGameMessageTable.GetPropertyFromLanguage(labels[i]);
				if(!string.IsNullOrEmpty(label)) {
					_staticLabels[i].text = label;
				}
			}
		}
		
	}
	
	
	
	public void Setup() {
		if(HeroUIManager.Instance!=null) {
			
			CardInit();
			
			HeroInfo currHero;
			
			int heroEnableCnt = 0;
			
			int baseHeroHeroTableId = 0;
			if(HeroInven.Instance!=null && HeroInven.Instance.ActiveHero!=null) {
				baseHeroHeroTableId = HeroInven.Instance.ActiveHero.hero_table_id;
			}
			
			
			
			// Exactly three slots are read. Each party entry is a key into InfoLists, and zero
			// means an empty slot, which keeps the no-team card state set by CardInit.
			for(int j=0; j<3; j++) {
				
				heroEnableCnt = HeroInven.Instance.HeroInvenData.party[_teamNum][j];
				
				if(heroEnableCnt!=0 && HeroInven.Instance.InfoLists.ContainsKey(heroEnableCnt)) {

					
					currHero = HeroInven.Instance.InfoLists[heroEnableCnt];
					
					if(currHero != null) {
						// Team and slot are passed 1-based: team index 0, slot 2 becomes
						// PartySet(1, 3).
						currHero.PartySet(_teamNum+1, j+1);
						
						_heroCards[j].Setup(currHero);
						
					}
					
				}
				else {
					continue;
				}
			}
			
			
		}
		else {
			
		}
	}
	
	
	
	public void Setup(int team) {
		// team is 1-based, so Setup(1) shows party[0]; TeamGet adds the 1 back.
		_teamNum = team-1;
		Setup();
	}
	
	
	public void Setup(HeroUIConst.StateTypeTeam teamType, int team) {
		_teamType = teamType;
		Setup(team);
	}
	
	
	
	private void CardInit() {
		// Cards are reset only when both arrays hold exactly three entries; otherwise they keep
		// their previous state.
		if(_heroCards.Length==3 && _selectIcons.Length == 3) {
			for(int i=0; i<3; i++) {
				//C_card에 팀 편성하는 경우가 있을 수 있으니까... 
				_heroCards[i].ChangeState(HeroUIConst.StateTypeCard.kNoTeamCard);
				
				//bg_bluetri icon 초기화
				_selectIcons[i].gameObject.SetActive(false);
			}
			
		}
		else {
			
		}
	}
	
	
	
	
	
	
	
	
	public void OnClickTeamOne() {
		
		
		
		// The tab handler acts only when the tab has become selected. _isFirstShow swallows the
		// first selection after showing, so opening the panel sends no team request, and the flag
		// is cleared either way.
		if(_tabs[0].value) {
			if(!_isFirstShow) {
				_state.Send_C2S_Hero_Team(0, HeroInven.Instance.HeroInvenData.party);
			}
			_isFirstShow = false;
		}
	}
	
	
	
	
	
	public void OnClickTeamTwo() {
		if(_tabs[1].value) {
			// Teams 2 and 3 send a request only when their first party slot holds a hero.
			if(!_isFirstShow) {
				
				//해금 팀인지 확인
				if(0 < HeroInven.Instance.HeroInvenData.party[1][0]) {
					_state.Send_C2S_Hero_Team(1, HeroInven.Instance.HeroInvenData.party);
				}
				else {
					
					// With no hero in the first slot, no request is sent and the panel rebuilds
					// locally for this team.
					teamChange(2);
				}
				
				
			}
			_isFirstShow = false;
		}
		
		
	}
	
	
	
	
	
	public void OnClickTeamThree() {
		if(_tabs[2].value) {
			if(!_isFirstShow) {
				//해금 팀인지 확인
				if(0 < HeroInven.Instance.HeroInvenData.party[2][0]) {
					_state.Send_C2S_Hero_Team(2, HeroInven.Instance.HeroInvenData.party);
				}
				else {
					
					teamChange(3);
				}
				
			}
			_isFirstShow = false;
		}
	}
	
	
	
	public void teamChange(int team) {
		
		// Passing kNormal leaves _teamType unchanged, because SwitchTeamState ignores kNormal;
		// Setup(team) then redraws the cards.
		SwitchTeamState(HeroUIConst.StateTypeTeam.kNormal);
		
		//UI/CARD 갱신
		Setup(team);
		if(HeroUIShare.Instance!=null) {
			//Share 영웅 리스트 다시 뿌리기(편성된 영웅이 갱신되었으니까)
			HeroUIShare.Instance.Setup();
		}
	}
	
	
	public void OnClickSlot(HeroUISlotHero selectCard) {
		
	}
	
	
	
	public int TeamGet() {
		return _teamNum+1;
	}
	
	
	
	public void SwitchTeamState(HeroUIConst.StateTypeTeam state) {
		
		// kNormal never overwrites the type. Once another type is set, only Setup(teamType, team)
		// can put kNormal back.
		if(HeroUIConst.StateTypeTeam.kNormal != state) {
			_teamType = state;
		}
		
	}
	
	
	
	public HeroUIConst.StateTypeTeam StateGet() {
		return _teamType;
	}
	
	
	
	public void ClearPartyRegisterHero() {
		// Zeroes the first two partyData entries of the held hero, if one is held.
		if(_registerHero != null) {
			_registerHero.partyData[0] = 0;
			_registerHero.partyData[1] = 0;
		}
	}
	
	
	
	
	
	
	
	
	public void OnClickTeamManage() {
		if(HeroUIManager.Instance!=null && MainLobbyUI.Instance!=null) {
			
			// Mode states are checked in order: adventure, PVP team, PVP arena, town battle. The
			// first active one wins. If none is active, no screen opens but the lobby is still
			// hidden.
			if(HeroUIStateAdv.Instance != null && HeroUIStateAdv.Instance.gameObject.activeSelf == true) {
				HeroUIManager.Instance.Show(HeroUIConst.ContentType.kAdvTeam);
			}
			else if(HeroUIStatePvpTeam.Instance != null && HeroUIStatePvpTeam.Instance.gameObject.activeSelf == true) {
				HeroUIManager.Instance.Show(HeroUIConst.ContentType.kPvpTeamTeam);
			}
			else if(HeroUIStatePvpArena.Instance != null && HeroUIStatePvpArena.Instance.gameObject.activeSelf == true) {
				HeroUIManager.Instance.Show(HeroUIConst.ContentType.kPvpArenaTeam);
			}
			else if(HeroUIStateTownBattle.Instance != null && HeroUIStateTownBattle.Instance.gameObject.activeSelf == true) {
				HeroUIManager.Instance.Show(HeroUIConst.ContentType.kTownBattleTeam);
			}
			
			
			MainLobbyUI.Instance.Hide();
			
		}
	}
}
