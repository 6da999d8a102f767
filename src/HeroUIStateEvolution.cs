/*
 * Runs the hero evolution (promotion) screen as a stage machine of four panels: material
 * selection, a before/after model preview, and a result display through CommonUI. Entering the
 * main stage looks up the HeroEvolutionTableData row for the inventory's active hero and fills up
 * to five EvolutionCard slots with the required material kinds. Material uids enter the slots
 * through OnClickCard, PlacementCard, OnClickAutoSelect or the same-hero shortcut button, and each
 * change re-runs CheckSlotComplete, which enables the evolution button. Once the gold check passes
 * and the preview is confirmed, the five slot uids are sent to the server. The reply rewrites the
 * base hero in place, removes the consumed heroes from HeroInven and switches to the result stage.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroUIStateEvolution : HeroUIStateBase
{
	/// <summary>
	/// Single live instance. Awake destroys any later copy, and EvolutionCard.Update reaches back
	/// through it to re-run CheckSlotComplete.
	/// </summary>
	public static HeroUIStateEvolution Instance;
	
	/// <summary>
	/// Means no panel is shown; CloseStage stores it and GetStage returns it.
	/// </summary>
	private const int STAGE_NONE = -1;
	private const int STAGE_MAIN = 0; // GAMEUI_HeroUIEvolution_1S
	private const int STAGE_PREVIEW = 1; // GAMEUI_HeroUIEvolution_2S
	private const int STAGE_EVOLUTION = 2; // GAMEUI_HeroUIEvolution_3S
	private const int STAGE_RESULT = 3; // GAMEUI_HeroUIEvolution_4S (공용 승급 UI)
	private const int MAX_SLOT = 5;
	/// <summary>
	/// Send gate: Show and each server reply set it to true, and Send_HeroEvolution sets it to
	/// false, so a second start click while a request is pending sends nothing.
	/// </summary>
	private bool _isUpdate;
	
	// 승급 대상 영웅 정보
	private HeroInfo _activeHero;
	// 승급 결과 정보
	private S2C_Hero_Evolution _packetResult;
	// 승급 정보
	private HeroEvolutionTableData _evolutionData;
	
	public GameObject _ui;
	
	/// <summary>
	/// Index into _stages of the panel that is active now, or STAGE_NONE after CloseStage.
	/// </summary>
	private int _stageNum = STAGE_NONE;
	public GameObject[] _stages;
	
	public GameObject[] _cardPositions;
	public GameObject _cardPrefab;
	
	/// <summary>
	/// One entry per card position. Index 0 is the base hero, and the later indices hold whatever
	/// material kinds UpdateStage assigns. Because EvolutionCard is a struct, calls and field
	/// writes through _evolutionCard[i] change the array element in place.
	/// </summary>
	private EvolutionCard[] _evolutionCard;
	
	public UIButton _s1ButtonEvolution;
	public UILabel[] _s1LabelSubTitles;
	
	public UILabel _s1LabelCost;
	public UILabel _s2LabelCost;
	
	public UILabel _textEvolutionRate;
	public UILabel _textEvolutionExplain;
	public UILabel _textEvolutionExplain2;
	public UILabel _textEvolutionAutoSelect;
	public UILabel _textEvolutionPreEvolution; // 사전 승급
	public UILabel _txtEvolutionSameHeroMaterial; // % 환산 재료
	public UISprite _imgSameHeroMaterial; // 동일영웅 또는 기초영웅 이미지
	public UIButton _btnSameHeroMaterial; // 동일영웅 또는 기초영웅 버튼
	public UILabel _textEvolutionBeforeHero; // 승급전 영웅
	public UILabel _textEvolutionAfterHero; // 승급후 영웅
	public UILabel _textEvolutionWarning; // 제외 시킵니다.
	public UILabel _textEvolutionRate2; // 승급확률 100% 
	public UILabel _textEvolutionCost; // 승급 비용
	public UILabel _textEvolutionCancle;
	public UILabel _textEvolutionStart;
	/// <summary>
	/// Preview models: [0] is the hero before evolution and [1] the hero after.
	/// OnTweenFinishedHandler destroys both and sets them to null.
	/// </summary>
	private UnityEngine.GameObject[] _heroObjModels = new GameObject[2];
	
	void Awake()
	{
		// A second component that wakes while an instance already exists removes its own
		// GameObject, so the static keeps pointing at the first one.
		if( Instance != null )
		{
			Destroy(gameObject);
			return;
		}
		
		Instance = this;
	}
	
	void Start()
	{
		Localization();
		
		// Every Hero_Evolution reply from the server is delivered to Recv_S2C_Hero_Evolution from
		// here on.
		PacketManager.Instance.AddPacket(PacketType.Hero_Evolution, Recv_S2C_Hero_Evolution);
	}
	
	void Localization()
	{
		_textEvolutionRate.text = InGameMessageTable.GetPropertyFromLanguage("_textEvolutionRate");
		_textEvolutionExplain.text = InGameMessageTable.GetPropertyFromLanguage("_textEvolutionExplain");
		_textEvolutionExplain2.text = InGameMessageTable.GetPropertyFromLanguage("_txtHeroEvolutionExplain2");
		_textEvolutionAutoSelect.text = InGameMessageTable.GetPropertyFromLanguage("_textEvolutionAutoSelect");
		_textEvolutionPreEvolution.text = InGameMessageTable.GetPropertyFromLanguage("_textEvolutionPreEvolution");
		_textEvolutionBeforeHero.text = InGameMessageTable.GetPropertyFromLanguage("_textEvolutionBeforeHero");
		_textEvolutionAfterHero.text = InGameMessageTable.GetPropertyFromLanguage("_textEvolutionAfterHero");
		_textEvolutionWarning.text = InGameMessageTable.GetPropertyFromLanguage("_textEvolutionWarning");
		_textEvolutionRate2.text = InGameMessageTable.GetPropertyFromLanguage("_textEvolutionRate2");
		_textEvolutionCost.text = InGameMessageTable.GetPropertyFromLanguage("_textEvolutionCost");
		_textEvolutionCancle.text = InGameMessageTable.GetPropertyFromLanguage("_textEvolutionCancle");
		_textEvolutionStart.text = InGameMessageTable.GetPropertyFromLanguage("_textEvolutionStart");
		
		// 승급
		_txtEvolutionSameHeroMaterial.text = InGameMessageTable.GetPropertyFromLanguage("_txtHeroEvolutionUse");
	}
	
	//------------------------------------------------------------------------------------------------
	
	public override void Show()
	{
		// Nothing is shown unless the UI root, TopInfoUI and the hero list all exist.
		if( _ui != null && TopInfoUI.Instance != null && HeroListUI_OLD.Instance != null )
		{
			_ui.SetActive(true);
			
			// Zeroing each slot's uid also clears each slot's IsUpdate flag, so the main stage
			// rebuilds every card. On the first Show the slot array is still null and this does
			// nothing.
			ClaerSelectCard();
			
			// 제일 첫번째 단계부터~
			SwitchStage(STAGE_MAIN);
			
			_isUpdate = true;
		}
	}
	
	public override void Hide()
	{
		// Runs before the null checks, so _stageNum returns to STAGE_NONE even when the UI root is
		// missing.
		CloseStage();
		
		if( _ui != null && HeroListUI_OLD.Instance != null )
		{
			_ui.SetActive(false);
			
			// 영웅 리스트 숨기기
			HeroListUI_OLD.Instance.Hide();
		}
	}
	
	public void SwitchStage(short stage)
	{
		// The range comes from the _stages array length, not from the constants, so a stage number
		// is valid only if that many panels are assigned.
		if( STAGE_NONE < stage && stage < _stages.Length )
		{
			for( short i=0 ; i<_stages.Length ; ++i )
			{
				if( i == stage )
				{
					// UpdateStage runs only when the target panel was inactive. Switching to the
					// panel already shown neither rebuilds nor refreshes it.
					if( _stages[i].activeSelf == false )
					{
						_stages[i].SetActive(true);
						
						_stageNum = i;
						
						UpdateStage(i);
					}
				}
				else
				{
					if( _stages[i].activeSelf == true )
					{
						_stages[i].SetActive(false);
					}
				}
			}
		}
	}
	
	public void CloseStage()
	{
		for( short i=0 ; i<_stages.Length ; ++i )
		{
			if( _stages[i].activeSelf == true )
			{
				_stages[i].SetActive(false);
			}
		}
		
		_stageNum = STAGE_NONE;
	}
	
	public void UpdateStage(int stage)
	{
		if( stage != STAGE_NONE )
		{
			if( stage == STAGE_MAIN ) // 게임UI_승급메인
			{
				// The evolution row is found by matching its ID to the active hero's table id, so
				// _evolutionData.ID is the pre-evolution hero's table id.
				_activeHero = HeroInven.Instance.ActiveHero;
				
				if( _activeHero != null )
				{
					// 승급 정보 얻기 (타겟 영웅 또는 동일 영웅 존재 -> 영웅테이블에 따라 승급 정보가 달라짐)
					_evolutionData = System.Array.Find(Table<HeroEvolutionTableData>.DataList, ( HeroEvolutionTableData data ) => { return data.ID == _activeHero.hero_table_id; });
				}
				
				if( _evolutionData != null )
				{
					TopInfoUI.Instance.Show();
					
					if( TopInfoUI.Instance != null )
					{
						if( TopInfoUI.Instance._state != TopInfoUI.TopInfoUIState.kHeroUIEvolution ){
							TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIEvolution);
						}else{
							if( !TopInfoUI.Instance.gameObject.activeSelf ){
								TopInfoUI.Instance.Show();
							}
						}
					}
					
					// 영웅 리스트 보이기
					HeroListUI_OLD.Instance.Show();
					
					// 승급
					SetSameHeroMaterial(_evolutionData.SameHeroID);
					
					// Slots are allocated and their card prefabs created only once; later visits
					// reuse the same HeroCard objects.
					if( _evolutionCard == null ){
						_evolutionCard = new EvolutionCard[5];
						
						// 카드 위치 프리팹 생성
						CreateSlot();
					}
					
					for( int i=0 ; i<_cardPositions.Length ; i++ )
					{
						_cardPositions[i].SetActive(true);
					}
					
					// Slots are filled in a fixed order: base hero (type 1), then same hero (type
					// 2) if SameHeroCount is 1, then the evolution hero (type 3) if it has a table
					// row, then MeterielHeroCount same-grade heroes (type 4), capped at the array
					// length. For example, SameHeroCount 1, a valid EvolutionHeroID and
					// MeterielHeroCount 2 give types 1,2,3,4,4 in slots 0 to 4.
					int slot = 0; // 기초 영웅 (필수 영웅)
					// A slot whose IsUpdate is still true keeps its current card. Only slots whose
					// uid changed since their last Update are set up again.
					if( !_evolutionCard[slot].IsUpdate ){
						_evolutionCard[slot].Setup(1, _activeHero.hero_table_id);
						_evolutionCard[slot].SlotCard.UnSelectedCard();
						_s1LabelSubTitles[slot].text = InGameMessageTable.GetPropertyFromLanguage("_valueEvolutionBaseHero");
						
						// Setting the uid clears IsUpdate, and the Update call below sets it back,
						// so the base slot counts as current until its uid is reset.
						_evolutionCard[slot].MaterialCardUid = _activeHero.uid;
						
						// Both stage labels show the same required gold, formatted with group
						// separators.
						_s1LabelCost.text = _s2LabelCost.text = _evolutionData.EvolutionMoneyCount.ToString("N0");
						
						_evolutionCard[slot].Update();
					}
					++slot;
					
					if( _evolutionData.SameHeroCount == 1 ) // 승급 재료 영웅
					{
						if( !_evolutionCard[slot].IsUpdate ){
							_evolutionCard[slot].Setup(2, _activeHero.hero_table_id);
							_s1LabelSubTitles[slot].text = InGameMessageTable.GetPropertyFromLanguage("_valueEvolutionSameHero");
							
							_evolutionCard[slot].Update();
						}
						++slot;
					}
					
					if( 0 < _evolutionData.EvolutionHeroID ){
						HeroTableData tableData = Table<HeroTableData>.GetProperty(_evolutionData.EvolutionHeroID);
						if( tableData != null ){
							if( !_evolutionCard[slot].IsUpdate ){
								_evolutionCard[slot].Setup(3, tableData.ID);
								_s1LabelSubTitles[slot].text = tableData.Name;
								
							}
							++slot;
						}
					}
					
					for( int i=0 ; i<_evolutionData.MeterielHeroCount ; i++  )
					{
						if( slot < _evolutionCard.Length ){
							if( !_evolutionCard[slot].IsUpdate ){
								_evolutionCard[slot].Setup(4, _activeHero.hero_table_id);
								_s1LabelSubTitles[slot].text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_valueEvolutionEtcHero"), _activeHero.tableData.Grade );
							}
							++slot;
						}
					}
					
					// Positions with no requirement are switched off. Their Type is reset to 0, so
					// CheckSlotComplete does not count them.
					for( ; slot<_evolutionCard.Length ; slot++  )
					{
						// The rebuilt struct keeps only its HeroCard. Type, TableID and uid become
						// 0 and IsUpdate becomes false. For example, with only the base slot and
						// one type-4 slot, slots 2 to 4 are cleared and hidden.
						_evolutionCard[slot] = new EvolutionCard { SlotCard = _evolutionCard[slot].SlotCard };
						_cardPositions[slot].SetActive(false);
					}
					CheckSlotComplete();
				}else{
					// 승급 가능한 영웅이 없으면 도감으로 돌아가라...
					Hide();
					// With no evolution row for the active hero, the hero UI, its models and this
					// screen are all closed, and the town lobby is loaded.
					HeroUIManager.Instance.Hide();
					HeroUIModelManager.Instance.Hide();
					TownInfo.Instance.LoadTownLobby();
				}
			}
			else if( stage == STAGE_PREVIEW ) // 게임UI_승급확인
			{
				if( HeroListUI_OLD.Instance != null && TopInfoUI.Instance != null && HeroUIModelManager.Instance != null )
				{
					HeroUIModelManager.Instance.SwitchBackEffect(true);
					
					HeroListUI_OLD.Instance.Hide();
					
					TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIEvolution1);
					
					HeroUIModelManager.Instance.Show(HeroUIConst.ModelType.HeroAddition);
					if( _heroObjModels != null )
					{
						// GetHeroID gives the table row of the hero after evolution. Without that
						// row, OnClickCancle sends the player back to the main stage.
						HeroTableData tableData = Table<HeroTableData>.GetProperty(_evolutionData.GetHeroID);
						
						if( tableData != null ){
							// 승급 전
							_heroObjModels[0] = HeroUIModelManager.Instance.GetHeros(HeroUIConst.ModelType.Hero, _activeHero.tableData);
							// 승급 후
							_heroObjModels[1] = HeroUIModelManager.Instance.GetHeros(HeroUIConst.ModelType.HeroAddition, tableData);
							
							if( _heroObjModels[0] != null ) 
							{
								// The two models sit mirrored 370 units left and right of centre
								// at the same height and scale, with the pre-evolution hero on the
								// left.
								_heroObjModels[0].transform.parent.localPosition = new Vector3(-370, -170, 0.0f);
								_heroObjModels[0].transform.parent.localScale = new Vector3(200, 200, 200);
								_heroObjModels[0].transform.parent.localRotation = new Quaternion(0,180,0,0);
								
								HeroUIModelManager.Instance.SwitchCharAreaEffect(HeroUIConst.ModelType.Hero, true);
							}
							
							if( _heroObjModels[1] != null ) 
							{
								_heroObjModels[1].transform.parent.localPosition = new Vector3(370, -170, 0.0f);
								_heroObjModels[1].transform.parent.localScale = new Vector3(200, 200, 200);
								_heroObjModels[1].transform.parent.localRotation = new Quaternion(0,180,0,0);
								
								HeroUIModelManager.Instance.SwitchCharAreaEffect(HeroUIConst.ModelType.HeroAddition, true);
							}
						}else{
							OnClickCancle();
						}
					}
				}
			}
			else if( stage == STAGE_RESULT ) // 승급 완료 보여주기
			{
				if( CommonUI.Instance != null && HeroInven.Instance != null && HeroUIModelManager.Instance != null )
				{
					HeroListUI_OLD.Instance.Hide();
					
					// The receive handler runs before this stage and has already switched the
					// active hero's table id, so this row describes the evolved hero.
					HeroTableData resultHero = HeroInven.Instance.ActiveHero.tableData;
					
					HeroUIModelManager.Instance.Hide();
					
					// 승급에 사용된 재료들
					HeroInfo[] evolutionHeros = new HeroInfo[4];
					for( int i=0 ; i<evolutionHeros.Length ; ++i )
					{
						if( i + 1 < _evolutionCard.Length ){ // 0 은 기초 영웅이므로 빼고 넣기
							evolutionHeros[i] = _evolutionCard[i+1].SlotCard.Info;
						}
					}
					
					if( _evolutionData != null && 0 < _evolutionData.ID )
					{
						// Shows the hero before evolution next to the result. If the row is
						// missing or _evolutionData is absent, both sides show the result hero.
						// "OnClickOK" is the method name CommonUI calls back on this component.
						HeroTableData srcTableData = Table<HeroTableData>.GetProperty(_evolutionData.ID);
						if( srcTableData != null )
						{
							CommonUI.Instance.DisplayEvolutionCharacterModel(srcTableData.DataCode, resultHero.DataCode, resultHero.Title , resultHero.Name, resultHero.Grade, this, "OnClickOK", evolutionHeros);
						}
						else // 테이블 오류 : 보이기 동일 영웅으로 보여주기
						{
							CommonUI.Instance.DisplayEvolutionCharacterModel(resultHero.DataCode, resultHero.DataCode, resultHero.Title , resultHero.Name, resultHero.Grade, this, "OnClickOK", evolutionHeros);
						}
					}
					else
					{
						CommonUI.Instance.DisplayEvolutionCharacterModel(resultHero.DataCode, resultHero.DataCode, resultHero.Title , resultHero.Name, resultHero.Grade, this, "OnClickOK", evolutionHeros);
					}
				}
			}
		}
	}
	
	public void OnTweenFinishedHandler() // breakdoor 에서 효과가 끝나면 호출
	{
		// The preview models are released and the effects turned off before the result stage
		// opens, so the result display does not sit on top of them.
		HeroUIModelManager.Instance.DestroyModel(_heroObjModels[0]);
		HeroUIModelManager.Instance.DestroyModel(_heroObjModels[1]);
		HeroUIModelManager.Instance.TurnOffEffect();
		_heroObjModels[0] = null;
		_heroObjModels[1] = null;
		
		// 승급 결과 보여주기
		SwitchStage(STAGE_RESULT);
	}
	
	//------------------------------------------------------------------------------------------------
	
	public void CreateSlot() // UpdateStage() 에서 호출
	{
		// 리스트 카드 슬롯 생성
		if( _cardPositions != null && _cardPrefab != null && _evolutionCard != null )
		{
			// Position i feeds slot i. Each prefab copy is parented under its position, and its
			// HeroCard becomes the slot's SlotCard.
			for( int i=0 ; i< _cardPositions.Length ; ++i )
			{
				if( _cardPositions[i] != null )
				{
					GameObject slot = NGUITools.AddChild(_cardPositions[i], _cardPrefab);
					if( slot != null )
					{
						HeroCard card = slot.GetComponentInChildren<HeroCard>();
						if( card != null )
						{
							_evolutionCard[i].SlotCard = card;
						}
					}
				}
			}
		}
	}
	
	public void OnClickCard(HeroCard card)
	{
		if( card != null )
		{
			int evolutionSlot = 0;
			
			// 승급 슬롯 찾기
			evolutionSlot = System.Array.FindIndex(_evolutionCard, slot => slot.SlotCard == card);
			
			if( 0 <= evolutionSlot )
			{
				// 6% 환산 재료를 클릭했을 때
				if( _evolutionCard[evolutionSlot].Type == 2 )
				{
					UnSelectSameHeroMaterial();
				}
				
				// An empty slot other than the base shows a message, chosen by slot index, about
				// where that material can be found. A filled one is emptied. Slot 0 is never
				// emptied here.
				if( _evolutionCard[evolutionSlot].MaterialCardUid == 0 ){
					if( 0 < evolutionSlot && MessageBoxUI.Instance != null )
					{
						string messageStr = string.Empty;
						if( evolutionSlot == 1 )
						{
							messageStr = InGameMessageTable.GetPropertyFromLanguage("HeroUIStateEvolution_getWhere_sameHero");
						}
						else if( evolutionSlot == 2 )
						{
							messageStr = InGameMessageTable.GetPropertyFromLanguage("HeroUIStateEvolution_getWhere_cube");
						}
						else if( evolutionSlot == 4 || evolutionSlot == 3 )
						{
							messageStr = InGameMessageTable.GetPropertyFromLanguage("HeroUIStateEvolution_getWhere_sameGrade");
						}
						
						if( !string.IsNullOrEmpty(messageStr) )
						{
							MessageBoxUI.Instance.PushMessageBox(messageStr);
						}
					}
				}
				else if( 0 < evolutionSlot ){
					_evolutionCard[evolutionSlot].MaterialCardUid = 0;
				}
				
				RefreshSelectCard();
			}
			else
			{
				// 카드 컨트롤러를 갖고있는 카드에서 Uid 로 조회
				evolutionSlot = System.Array.FindIndex(_evolutionCard, material => material.MaterialCardUid == card.Info.uid);
				
				// A list card not yet in any slot is offered to PlacementCard. One already in a
				// material slot is taken back out. A match on slot 0, the base hero, is ignored.
				if( evolutionSlot < 0 )
				{
					// 승급 시킬 재료 카드 배치하기
					PlacementCard(card.Info);
				}
				else if( 0 < evolutionSlot )
				{
					// 6% 환산 재료를 클릭했을 때
					if( _evolutionCard[evolutionSlot].Type == 2 )
					{
						UnSelectSameHeroMaterial();
					}
					
					_evolutionCard[evolutionSlot].MaterialCardUid = 0;
					
					RefreshSelectCard();
				}
			}
		}
	}
	
	private void PlacementCard(HeroInfo cardInfo) // OnClickCard() 에서 호출
	{
		if( cardInfo != null )
		{
			// 1 동일 영웅 or 동일영웅환산카드
			if( cardInfo.hero_table_id == _evolutionCard[1].TableID && _evolutionCard[1].MaterialCardUid <= 0 )
			{
				_evolutionCard[1].MaterialCardUid = cardInfo.uid;
				
				SelectSameHeroMaterial();
			}
			else if( cardInfo.hero_table_id == _evolutionData.SameHeroID && _evolutionCard[1].MaterialCardUid <= 0 )
			{
				_evolutionCard[1].MaterialCardUid = cardInfo.uid;
				
				SelectSameHeroMaterial();
			}
			// 2 큐브 : 승급 대상 영웅 or 동일 등급 영웅으로 교체
			else if( _evolutionData.EvolutionHeroID == cardInfo.hero_table_id && _evolutionCard[2].MaterialCardUid <= 0 )
			{
				_evolutionCard[2].MaterialCardUid = cardInfo.uid;
			}
			
			// 3 ~ 4 재료 영웅
			else if( cardInfo.tableData.Grade == _activeHero.tableData.Grade ) 
			{
				if( cardInfo.tableData.HeroType != 3 )
				{
					// Once slot 3 holds a card, each further same-grade pick is written to slot 4
					// and replaces any card already there.
					if( 0 < _evolutionCard[3].MaterialCardUid )
					{
						_evolutionCard[4].MaterialCardUid = cardInfo.uid;
					}
					else
					{
						_evolutionCard[3].MaterialCardUid = cardInfo.uid;
					}
				}
				else // 승급 재료가 아닙니다.
				{
					string messageStr = InGameMessageTable.GetPropertyFromLanguage("HeroUIStateEvolution_NotUseMaterial");
					if( !string.IsNullOrEmpty(messageStr) )
					{
						MessageBoxUI.Instance.PushMessageBox(messageStr);
					}
				}
			}
			
			// Runs even when no rule matched, so the slot cards and list highlights always match
			// the current uids.
			RefreshSelectCard();
		}
	}
	
	public void ClaerSelectCard() {
		
		if( _evolutionCard != null )
		{
			for( int i=0 ; i<_evolutionCard.Length ; ++i )
			{
				// Going through the setter also clears IsUpdate, so the next refresh or stage
				// update redraws each slot.
				_evolutionCard[i].MaterialCardUid = 0;
			}
		}
	}
	
	public void RefreshSelectCard()
	{
		if( _evolutionCard != null && HeroListUI_OLD.Instance != null )
		{
			int invenCardUid = 0;
			
			bool isUpdate = false;
			// Only slots marked changed are redrawn. A uid above 0 shows that hero's card, looked
			// up in the hero list. A uid of 0 calls Setup(), which shows the required-material
			// placeholder only for slots with a type and table id, so cleared slots stay as they
			// are.
			for( int i=1 ; i<_evolutionCard.Length ; ++i ) // 0 은 기초 영웅은 별도 처리
			{
				invenCardUid = _evolutionCard[i].MaterialCardUid;
				isUpdate = _evolutionCard[i].IsUpdate;
				
				if( isUpdate == false )
				{
					if( 0 < invenCardUid )
					{
						HeroInfo info = HeroListUI_OLD.Instance.GetInfoFromUid(invenCardUid);
						if( info != null ){
							_evolutionCard[i].UpdateCardInfo(info);
						}
					}
					else
					{
						_evolutionCard[i].Setup();
					}
				}
			}
			
			HeroListUI_OLD.Instance.RefreshSelectCard();
		}
	}
	
	public bool IsSelectCard(int invenCardUid) // HeroCard.cs 에서 호출
	{
		if( 0 < invenCardUid && _evolutionCard != null )
		{
			int materialCardUid = 0;
			for( int i=0 ; i<_evolutionCard.Length ; ++i )
			{
				materialCardUid = _evolutionCard[i].MaterialCardUid;
				
				if( 0 < materialCardUid && invenCardUid == materialCardUid )
				{
					return true;
				}
			}
		}
		
		return false;
	}
	
	public void OnClickAutoSelect()
	{
		if( HeroListUI_OLD.Instance != null )
		{
			ClaerSelectCard();
			
			// 등급 :  기초 영웅이 설정되면 정렬하기
			UpdateStage(STAGE_MAIN);
			
			HeroInfo[] heros = HeroListUI_OLD.Instance.HeroList;
			
			// 기초 영웅 제외
			for( int i=0 ; i<_evolutionCard.Length ; ++i )
			{
				if( 0 < _evolutionCard[i].MaterialCardUid )
				{
					int idx = System.Array.FindIndex(heros, info => info != null && info.uid == _evolutionCard[i].MaterialCardUid );
					if( 0 <= idx )
					{
						heros[idx] = null;
					}
				}
			}
			
			if( heros != null && 0 < heros.Length )
			{
				int heroInfoIdx;
				// Each empty material slot takes the last matching hero in the list. Type 2 tries
				// copies of the active hero, then SameHeroID cards. Type 3 takes EvolutionHeroID.
				// Type 4 takes any hero of the same grade whose HeroType is not 3.
				for( int i=1 ; i<_evolutionCard.Length ; ++i )
				{
					HeroInfo[] list = null;
					heroInfoIdx = 0;
					if( _evolutionCard[i].Type == 2 && _evolutionCard[i].MaterialCardUid == 0 )
					{
						list = System.Array.FindAll(heros, card => card != null && card.hero_table_id == _activeHero.hero_table_id );
						if( list != null && 0 < list.Length ){
							heroInfoIdx = list[list.Length-1].uid;
							_evolutionCard[i].MaterialCardUid = heroInfoIdx;
							SelectSameHeroMaterial();
						}else{
							// 리스트가 없으면 동일영웅변환 재료 찾기
							list = System.Array.FindAll(heros, card => card != null && card.hero_table_id == _evolutionData.SameHeroID );
							if( list != null && 0 < list.Length ){
								heroInfoIdx = list[list.Length-1].uid;
								_evolutionCard[i].MaterialCardUid = heroInfoIdx;
								
								SelectSameHeroMaterial();
							}
						}
					}
					else if( _evolutionCard[i].Type == 3 && _evolutionCard[i].MaterialCardUid == 0 )
					{
						list = System.Array.FindAll(heros, card => card != null && card.hero_table_id == _evolutionData.EvolutionHeroID ); 
						if( list != null && 0 < list.Length ){
							heroInfoIdx = list[list.Length-1].uid;
							_evolutionCard[i].MaterialCardUid = heroInfoIdx;
						}
					}
					else if( _evolutionCard[i].Type == 4 && _evolutionCard[i].MaterialCardUid == 0 )
					{
						list = System.Array.FindAll(heros, card => card != null && card.tableData.HeroType != 3 && card.tableData.Grade == _activeHero.tableData.Grade );
						if( list != null && 0 < list.Length ){
							heroInfoIdx = list[list.Length-1].uid;
							_evolutionCard[i].MaterialCardUid = heroInfoIdx;
						}
					}
					
					// heroInfoIdx first holds the chosen uid and then that hero's index. Setting
					// the entry to null stops one hero from filling two slots.
					if( 0 < heroInfoIdx ){
						heroInfoIdx = System.Array.FindIndex(heros, card => card != null && card.uid == heroInfoIdx );
						if( 0 <= heroInfoIdx ){
							heros[heroInfoIdx] = null;
						}
					}
				}
				
				RefreshSelectCard();
			}
		}
	}
	
	public void OnClickEvolution() // 게임UI_승급메인의 재료 카드모드에서 승급 데이터에 맞는 재료를 카드로 설정한 후 승급버튼 누르기 
	{
		// If gold is below EvolutionMoneyCount, a message box offers to buy gold and calls BuyGold
		// on this GameObject when the player accepts. When UserInfo is missing, the check is
		// skipped and the preview opens.
		if( UserInfo.Instance != null && UserInfo.Instance.UserInfoData.gold < _evolutionData.EvolutionMoneyCount )
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_valueEvolutionNeedGold"),gameObject,"BuyGold", InGameMessageTable.GetPropertyFromLanguage("_valueEvolutionBuyGold"));
		}else{
			SwitchStage(STAGE_PREVIEW);
		}
	}
	
	public void BuyGold() // MessageBoxUI 에서 OnClickMessageYesEvent 옵션 함수
	{
		if( ShopUI.Instance != null ){
			ShopUI.Instance.OnClickTopGoldButton();
		}
	}
	
	public void OnClickStartEvolution() // 게임UI_승급확인 에서 최정 승급 실행하기
	{
		if( _isUpdate )
		{
			Send_HeroEvolution();
		}
	}
	
	public void OnClickCancle() { 
		// Hides the preview models and goes back to material selection. This is also the fallback
		// when the evolved hero has no table row.
		HeroUIModelManager.Instance.Hide();
		SwitchStage(STAGE_MAIN);
	}
	
	public void OnClickOK() {
		// Turns off the preview background, brings back the hero's area effect and returns the
		// hero UI to its info state before closing the result display.
		HeroUIModelManager.Instance.SwitchBackEffect(false);
		HeroUIModelManager.Instance.SwitchCharAreaEffect(HeroUIConst.ModelType.Hero, true);
		HeroUIManager.Instance.SwitchState(HeroUIConst.StateType.kStateInfo);
		
		// 보상 모델 UI 끄기
		CommonUI.Instance.Hide();
	}
	
	
	//------------------------------------------------------------------------------------------------
	
	private void Send_HeroEvolution()
	{
		// Closes the send gate and packs the five slot uids in slot order. Empty slots are sent as
		// 0, and index 0 is the base hero.
		_isUpdate = false;
		int[] evolution = new int[5];
		for( int i=0 ; i<evolution.Length ; i++ )
		{
			evolution[i] = _evolutionCard[i].MaterialCardUid;
		}

		CPacket msg = new CPacket();

		C2S_Hero_Evolution sendData = new C2S_Hero_Evolution();
		sendData.evolution_uids = evolution;
		
		msg.AddBsonPacket(sendData, PacketType.Hero_Evolution);
		ClientSocket.Instance.SendPacketWaitRequest(msg);
		
	}
	private void Recv_S2C_Hero_Evolution(CPacket packet)
	{
		if( packet != null )
		{
			_packetResult = packet.GetBsonPacket<S2C_Hero_Evolution>();
			// Any reply reopens the send gate, even a failed one, so the player can try again.
			_isUpdate = true;
			
			if( _packetResult != null && 0 < _packetResult.table_id && 0 < _packetResult.uid )
			{
				int heroUid = _packetResult.uid;
				if( 0 < heroUid && UserInfo.Instance != null )
				{
					for( int i=0 ; i<_evolutionCard.Length ; ++i )
					{
						if( 0 < _evolutionCard[i].MaterialCardUid )
						{
							// The base hero is kept and rewritten in place: level, exp and enchant
							// values return to zero, and its table id becomes the one the server
							// returned.
							if( i == 0 ) // 기초 영웅 재활용 (동일 정보 갱신)
							{
								HeroInfo heroInfo = null;
								HeroInven.Instance.InfoLists.TryGetValue(_evolutionCard[i].MaterialCardUid, out heroInfo);
								if( heroInfo != null && heroInfo.skill_enchant_list != null )
								{
									// 영웅 초기화
									heroInfo.level = 1;
									heroInfo.exp = 0;
									heroInfo.enchant = 0;
									heroInfo.enchant_exp = 0;
									
									// The enchant levels are copied before the live dictionary is
									// cleared. Without the copy, the previous levels would be lost
									// before the rebuild.
									Dictionary<int, int> prevSkillSetList = new Dictionary<int, int>(heroInfo.skill_enchant_list);
								
									heroInfo.hero_table_id = _packetResult.table_id;
									
									// 스킬
									if( prevSkillSetList != null && heroInfo.tableData != null && 0 < heroInfo.tableData.SkillCount )
									{
										heroInfo.skill_enchant_list.Clear();
										
										int skillID = 0;
										// The skill list is rebuilt from tableData's SkillID list,
										// up to SkillCount and the array length. A skill id that
										// was present before keeps its level, and a new one starts
										// at 0. For example, {101:3, 102:1} with new ids [101,
										// 205] becomes {101:3, 205:0}.
										for( int s=0 ; s<heroInfo.tableData.SkillCount ; ++s )
										{
											if( s < heroInfo.tableData.SkillID.Length )
											{
												skillID = heroInfo.tableData.SkillID[s];
												if( 0 < skillID )
												{
													if( prevSkillSetList.ContainsKey(skillID) )
													{
														heroInfo.skill_enchant_list.Add(skillID, prevSkillSetList[skillID]);
													}
													else
													{
														heroInfo.skill_enchant_list.Add(skillID, 0);
													}
												}
											}
										}
									}
								}
							}
							else
							{
								// Every other material hero was used up and is removed from the
								// inventory.
								HeroInven.Instance.InfoLists.Remove(_evolutionCard[i].MaterialCardUid);
							}
							
							// Grid 에서 비우기
							_evolutionCard[i].MaterialCardUid = 0;
						}
					}
					
					// 승급 결과 보여주기
					SwitchStage(STAGE_RESULT);
					
					// 승급 비용이므로 유저 정보 리프레쉬
					UserInfo.Instance.SendUserInfo();
				}
			}
			else
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_txtHeroEvolutionServerError"));
			}
		}
	}
	
	
	
	//------------------------------------------------------------------------------------------------
	
	public void CheckSlotComplete() // 슬롯이 다 채워졌으면 승급버튼 활성하기
	{
		if( _evolutionCard != null && _s1ButtonEvolution != null )
		{
			bool isComplete = true;
			// Only slots whose type is above 0 need a uid. For example, types 1,4,0,0,0 with slot
			// 1 empty leave the button disabled, and it enables once slot 1 holds a uid.
			for( int i=0 ; i<5 ; i++  )
			{
				// 재료 등급이 설정된 경우에만 체크하기
				if( 0 < _evolutionCard[i].Type && _evolutionCard[i].MaterialCardUid <= 0 )
				{
					isComplete = false;
				}
			}
			
			if( isComplete )
			{
				_s1ButtonEvolution.isEnabled = true;
			}
			else
			{
				_s1ButtonEvolution.isEnabled = false;
			}
		}
	}
	
	/// <summary>
	/// State of one material slot: the required kind (1 base, 2 same hero, 3 evolution hero, 4 same
	/// grade), the table id it was set up with, the chosen hero uid and a flag that is true while
	/// the card shows that state.
	/// </summary>
	struct EvolutionCard
	{
		public HeroCard SlotCard;
		
		private int _type;
		
		private int _tableID;
		
		private bool _isUpdate;
		
		private int _materialCardUid;
		public int MaterialCardUid
		{
			get{ return _materialCardUid; }
			set{ 
				// Negative values are ignored. Any other value clears the flag, which marks the
				// slot for a redraw by RefreshSelectCard or UpdateStage.
				if( 0 <= value ){
					_materialCardUid = value;
					_isUpdate = false;
				}	
			}
		}
		
		public int Type
		{
			get{ return _type; }
		}
		
		public int TableID
		{
			get{ return _tableID; }
		}
		
		public bool IsUpdate
		{
			get{ return _isUpdate; }
		}
		
		public void Setup() // 승급 재료 별도 설정은 타입과 테이블 아이디가 설정되어 있어야 한다.
		{
			// Redraws the empty placeholder from the stored type and table id. Slots cleared to
			// type 0 are skipped.
			if( 0 < _type && 0 < _tableID )
			{
				SlotCard.SetEvolution(_type, _tableID);
				SlotCard.SelectedCard();
				Update();
			}
		}
		
		public void Setup(int type, int tableID)
		{
			// Without a SlotCard nothing is stored, so the type and table id stay as they were.
			if( SlotCard != null ){
				_type = type;
				_tableID = tableID;
				
				SlotCard.SetEvolution(type, tableID);
				SlotCard.SelectedCard();
				Update();
			}
		}
		
		public void UpdateCardInfo(HeroInfo info)
		{
			if( info != null )
			{
				// Writes the field directly instead of using the setter, so the flag is not
				// cleared here, and Update sets it to true.
				_materialCardUid = info.uid;
				SlotCard.UpdateCard(info);
				SlotCard.UnSelectedCard();
				
				Update();
			}
		}
		
		public void Update()
		{
			// Marks the slot as current and re-checks whether the evolution button should be
			// enabled.
			_isUpdate = true;
			if( HeroUIStateEvolution.Instance != null )
			{
				HeroUIStateEvolution.Instance.CheckSlotComplete();
			}
		}
	}
	
	#region SameHeroExchanceCard
	
	// 슬롯 : 동일영웅 교환카드 재료를 따로 버튼으로 표시
	private void SetSameHeroMaterial(int table_id)
	{
		// The shortcut button is shown only when the hero list holds a SameHeroID hero and that id
		// has a table row. Its enabled state follows whether slot 1 is filled.
		if( 0 < table_id && HeroListUI_OLD.Instance != null && HeroListUI_OLD.Instance.ExistHeroList(table_id) )
		{
			_btnSameHeroMaterial.gameObject.SetActive(true);
			
			HeroTableData tableData = Table<HeroTableData>.GetProperty(table_id);
			if( tableData != null ){
				_imgSameHeroMaterial.spriteName = tableData.IconID;
				
				// 동일 영웅카드가 1번 슬롯에 들어가 있으면 비활성화 시키기
				if( _evolutionCard != null && 0 < _evolutionCard[1].MaterialCardUid ){
					SelectSameHeroMaterial();
				}else{
					UnSelectSameHeroMaterial();
				}
			}else{
				_btnSameHeroMaterial.gameObject.SetActive(false);
			}
		}
		else{
			_btnSameHeroMaterial.gameObject.SetActive(false);
		}
	}
	
	// 슬롯 : 동일영웅 교환카드 재료를 재료창에 넣었을 때 선택 비활성화
	private void SelectSameHeroMaterial()
	{
		// Only disables the button when it is visible and enabled, so a hidden button is left
		// alone.
		if( _btnSameHeroMaterial.gameObject.activeSelf && _btnSameHeroMaterial.isEnabled ){
			_btnSameHeroMaterial.isEnabled = false;
		}
	}
	
	// 슬롯 : 동일영웅 교환카드 재료를 제거하면 선택 활성화
	private void UnSelectSameHeroMaterial()
	{
		// Re-enables the button only if it is visible and disabled. Removing a type-2 material
		// calls this.
		if( _btnSameHeroMaterial.gameObject.activeSelf && !_btnSameHeroMaterial.isEnabled ){
			_btnSameHeroMaterial.isEnabled = true;
		}
	}
	
	// 슬롯 : 동일영웅 교환카드 재료 이동카드 클릭했을 때 (재료 영웅으로 이동)
	public void OnClickSameHeroMaterial() 
	{
		// If a SameHeroID hero sits in a type-4 slot, its uid is moved to slot 1. Otherwise a
		// positive index in the hero list makes that card act as if clicked, which goes through
		// PlacementCard. Failing that, the first SameHeroID hero in the list is put straight into
		// slot 1.
		if( _btnSameHeroMaterial.isEnabled && HeroListUI_OLD.Instance != null )
		{
			int slotIdx = 0;
			
			slotIdx = System.Array.FindIndex(_evolutionCard, slot => slot.SlotCard != null && slot.SlotCard.Info != null && slot.SlotCard.Info.hero_table_id == _evolutionData.SameHeroID);
			if( 0 < slotIdx && _evolutionCard[slotIdx].Type == 4 )
			{
				_evolutionCard[1].MaterialCardUid = _evolutionCard[slotIdx].MaterialCardUid;
				_evolutionCard[slotIdx].MaterialCardUid = 0;
				
				SelectSameHeroMaterial();
				
				RefreshSelectCard();
			}
			else
			{
				slotIdx = HeroListUI_OLD.Instance.GetSlotHeroIdx(_evolutionData.SameHeroID);
				if( 0 < slotIdx ){ // 동일 영웅 카드가 배치되어있으면 슬롯에 자동으로 배치하기
					HeroCard heroListCard = HeroListUI_OLD.Instance.SlotList[slotIdx];
					if( heroListCard != null ){
						heroListCard.OnClickCard();
					}
				}
				else // 동일 영웅이 없으면 카드 배치하기 
				{
					HeroInfo info = System.Array.Find(HeroListUI_OLD.Instance.HeroList, hero => hero.hero_table_id == _evolutionData.SameHeroID);
					if( info != null ){
						_evolutionCard[1].MaterialCardUid = info.uid;
						SelectSameHeroMaterial();
						RefreshSelectCard();
					}
				}
			}
		}
	}
	
	#endregion
	
	/// <summary>
	/// Gives the active stage index, or -1 when no panel is open.
	/// </summary>
	public int GetStage(){
		return _stageNum;
	}
}
