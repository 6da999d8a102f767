/*
 * Singleton that drives hero enchanting. The active hero is the base, a hero picked from the list
 * is the material, and the server request consumes the material. SetupStage(n) walks the screens:
 * 0 selection, 1 confirmation with both 3D models and slot titles, 2 merge animation that removes
 * the material model, 3 success result with before and after stats, 4 failure. OnClickSlot
 * computes the success rate and gold price from the hero-up tables, multiplying by any event rate
 * that CheckEventEnchantUp recorded during stage 0. _materialCard, _priceNum and _heroObjModels
 * carry state between steps, so stage 1 onward relies on a material having been selected.
 */
using UnityEngine;
using System.Linq;

public class HeroUIUP : MonoBehaviour {

	
	/// <summary>
	/// One slot for the base hero and one for the material, used for both models and slot titles.
	/// </summary>
	private const int MaxHeroSlot = 2;
	
	public static HeroUIUP Instance;
	
	
	public UILabel[] _staticLabels;
	
	
	public HeroUIStateUP _state;
	
	
	/// <summary>
	/// Gold cost set by the last OnClickSlot; OnClickHeroUPBegin compares it with the user's gold.
	/// </summary>
	public int _priceNum = 0;
	/// <summary>
	/// Stays -1 until the first SetupStage call; RecoveryFromStore branches on it.
	/// </summary>
	private int _stageNum = -1;
	
	
	
	public UILabel _successRate;
	public UILabel	_successRateMaterial;	public UILabel _enchantPoint;	public UILabel _price;	

	
	public HeroUISlotHero[] _heroCardObjs;
	
	
	private HeroUISlotHero _materialCard = null;
	
	
	public UIButton _buttonHeroUP;
	
	public UIButton _buttonHeroUP2;

	public UILabel _successRate2;
	
	public UILabel _price2;
	
	
	public GameObject _heroSlotTitlePrefab;
	public GameObject[] _heroSlotTitlePositions;
	private HeroBG_Slot[] _heroSlotTitles;
	
	/// <summary>
	/// Index 0 holds the base model and index 1 the material model. Stage 1 fills both, and
	/// OnTweenFinishedHandler2 destroys and clears index 1.
	/// </summary>
	private GameObject[] _heroObjModels = new GameObject[MaxHeroSlot];
	
	
	public UILabel _enchantPointGet;
	
	public UILabel[] _statusBefore;	public UILabel[] _statusCurrent;
	public UILabel[] _statusGap;
	public GameObject _statusGapPosition;
	

	private int _beforeEnchantPoint = 0;
	
	
	private UITweener _eventDelegate;
	
	
	
	/// <summary>
	/// _eventEnchantUpRate is -1 when no enchant event applies; otherwise it is the event percent
	/// divided by 100, used as a multiplier on the material success rate.
	/// </summary>
	public UISprite	_spriteEventEnchantUp;	public UILabel	_lblEventEnchantUp;		private float	_eventEnchantUpRate;
		
	
	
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
		// Keys are assigned to _staticLabels by position, so their order must match the label
		// order set in the inspector.
		string[] labels = {
			"Text_HeroUI_UP_BaseHero",
			"Text_HeroUI_UP_MaterialHero",
			"Text_HeroUI_UP_Explain",
			"Text_HeroUI_UP_SuccessRate",
			"Text_HeroUI_UP_SuccessRateMaterial",
			"Text_HeroUI_UP_SuccessPoint",
			"Text_Button_HeroUI_UP_HeroUP",
			
			"Text_HeroUI_UP_BaseHero",
			"Text_HeroUI_UP_MaterialHero",
			"Text_HeroUI_UP2_Explain",
			"Text_HeroUI_UP_SuccessRate",
			"Text_HeroUI_UP2_Price",
			"Cancel",
			"Text_Button_HeroUI_UP_HeroUP",
			
			"Text_HeroUI_UP4_BackTitleBeforeUP",
			"Text_HeroUI_UP4_BackTitleAfterUP",
			
			"Enchant",
			"Enchant",
			
			"Attack",
			"Attack",
			
			"Defense",
			"Defense",
			
			"HP",
			"HP",
			
			"Text_HeroUI_UP4_Success",
			
			"AdvQuestFail_Static_Ok_Button_Label",
			"Text_HeroUI_UP4_BackTitle",
			"Text_HeroUI_UP5_BackTitle",
			"AdvQuestFail_Static_Ok_Button_Label"
		};
		
		
		for(int i = 0; i < _staticLabels.Length; ++ i) {
			if(_staticLabels[i] != null && labels[i] != null) {
				// A missing translation is written as whatever the lookup returns, replacing the
				// prefab text.
				_staticLabels[i].text = InGameMessageTable.GetPropertyFromLanguage(labels[i]);
			}
		}
		
	}
	
	
	// stage 단계 표시
	public void SetupStage(short stageNum) {
		// A negative stage or missing _state is ignored. The stage is stored before the switch, so
		// RecoveryFromStore sees it even when a case's body is skipped.
		if(_state!=null && 0 <= stageNum) {
			
			_stageNum = stageNum;
			switch(stageNum) {
				case 0:
					//Card url / 강화 포인트... / 이펙트 끄기...
					if(_heroCardObjs!=null && HeroInven.Instance.ActiveHero!=null) {
						HeroUIModelManager.Instance.SwitchBackEffect(false);
						_heroCardObjs[0].Setup(HeroInven.Instance.ActiveHero);
						_heroCardObjs[0].ChangeState(HeroUIConst.StateTypeCard.kActive);
						_heroCardObjs[1].ChangeState(HeroUIConst.StateTypeCard.kNoTeamCard);
						// Clearing the material and disabling the button means enchanting cannot
						// start until OnClickSlot picks a material.
						_materialCard = null;
						
						//강화버튼 비활성화
						_buttonHeroUP.isEnabled = false;
						
						//강화포인트
						_beforeEnchantPoint = HeroInven.Instance.ActiveHero.enchant_exp;
						
						
						if(_successRate!=null && _successRateMaterial!=null && _enchantPoint!=null && _price!=null) {
							
							//성공률 0%
							_successRate.text = "0%";
							_successRateMaterial.text = "0%";
							
							//소모 골드 0
							_price.text = "0";
							
							//강화 포인트
							int enchatPoint = HeroInven.Instance.ActiveHero.enchant_exp;
							int enchatPointUp = 0;
							// The point table is scanned for the first row whose
							// MinPoint..MaxPoint range holds the points. UpgradeRate is scaled by
							// 0.01 and rounded, so 1500 becomes 15%. A non-matching row sets 100
							// when points exceed 300, and a matching row found later replaces that
							// value.
							if(0 < enchatPoint) {
								foreach(HeroUpPointTableData dataTemp in Table<HeroUpPointTableData>.DataList) {
									if(dataTemp.MinPoint <= enchatPoint && enchatPoint <= dataTemp.MaxPoint) {
										enchatPointUp = (int)System.Math.Round(dataTemp.UpgradeRate * 0.01f);
										break;
									}
									else {
										if(enchatPoint < 0) {
											enchatPointUp = 0;
										}
										else if(300 < enchatPoint) {
											enchatPointUp = 100;
										}
									}
								}
								_enchantPoint.text = string.Format("{0} ({1}%)", enchatPoint, enchatPointUp);
							}
							else {
								_enchantPoint.text = "0 (0%)";
							}
							
							
							// The event multiplier is refreshed only here, each time stage 0 runs
							// with all four labels present.
							CheckEventEnchantUp();
						}
						
					}
					break;
				case 1:
					if(HeroUIShareList.Instance!=null && TopInfoUI.Instance!=null && HeroUIModelManager.Instance!=null) {
						
						HeroUIModelManager.Instance.SwitchBackEffect(true);
						
						HeroUIShareList.Instance.Hide();
						TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIUp1);
						
						//모델 배치
						HeroUIModelManager.Instance.Show(HeroUIConst.ModelType.HeroAddition);
						
						if(_heroObjModels!=null) {
							
							//베이스가 된 영웅, HeroInfo
							HeroInfo dataHero = HeroInven.Instance.ActiveHero;
							//획득한 영웅, HeroInfo
							HeroInfo dataMaterialHero = _materialCard._heroData;
							
							// GetHeros returns the model for the given table data. The material's
							// data comes from _materialCard, which OnClickSlot sets.
							_heroObjModels[0] = HeroUIModelManager.Instance.GetHeros(HeroUIConst.ModelType.Hero, dataHero.tableData);
							_heroObjModels[1] = HeroUIModelManager.Instance.GetHeros(HeroUIConst.ModelType.HeroAddition, dataMaterialHero.tableData);
							
							//HeroSlot 그리기
							UpdateHeroSlotTitle(dataHero.hero_table_id, dataHero.level, 0);
							UpdateHeroSlotTitle(dataMaterialHero.hero_table_id, dataMaterialHero.level, 1);
							
							if(_heroObjModels[0] != null) {
								
								
								// The base model sits at x -370 and the material model at x 370,
								// both scaled 200 on their parent.
								Vector3 posOptTransTemp = new Vector3(-370, -170, 0);
								_heroObjModels[0].transform.parent.localPosition = posOptTransTemp;
								
								Vector3 posOptScaleTemp = new Vector3(200.0f, 200.0f, 200.0f);
								_heroObjModels[0].transform.parent.localScale = posOptScaleTemp;
								
								// These are raw quaternion components, not Euler angles.
								Quaternion posOptRotateTemp = new Quaternion(0.0f, 180.0f, 0.0f, 0.0f);
								_heroObjModels[0].transform.parent.localRotation = posOptRotateTemp;
								
								
								//범위 이펙트
								HeroUIModelManager.Instance.SwitchCharAreaEffect(HeroUIConst.ModelType.Hero, true);
							}
							else {
								
							}
							if(_heroObjModels[1] != null) {
								
								Vector3 posMatTransTemp = new Vector3(370, -170, 0);
								_heroObjModels[1].transform.parent.localPosition = posMatTransTemp;
								
								Vector3 posOptScaleTemp = new Vector3(200.0f, 200.0f, 200.0f);
								_heroObjModels[1].transform.parent.localScale = posOptScaleTemp;
								
								Quaternion posOptRotateTemp = new Quaternion(0.0f, 180.0f, 0.0f, 0.0f);
								_heroObjModels[1].transform.parent.localRotation = posOptRotateTemp;
								
								
								//범위 이펙트
								HeroUIModelManager.Instance.SwitchCharAreaEffect(HeroUIConst.ModelType.HeroAddition, true);
							}
							else {
								
							}
						}
						
						// Re-enables the confirm button that OnClickHeroUPDoing disables to block
						// repeated presses.
						if(_buttonHeroUP2!=null && _buttonHeroUP2.isEnabled == false) {
							_buttonHeroUP2.isEnabled = true;
						}
					}
					break;
				case 2:
					
					TopInfoUI.Instance.Hide();
					
					//범위 이펙트
					HeroUIModelManager.Instance.SwitchCharAreaEffect(HeroUIConst.ModelType.HeroAddition, false);
					
					HeroUIModelManager.Instance.TurnOnEffect(HeroUIModelManager.EffectEnum.kRight, HeroUIModelManager.EffectEnum.kRed);
					
					// The material model is hidden at once. When the animation ends, the method
					// named in the delegate destroys it and clears slot 1.
					_heroObjModels[1].SetActive(false);
					
					// NGUI's EventDelegate resolves the handler by its name string, so renaming
					// OnTweenFinishedHandler2 stops it from being found.
					EventDelegate eventDelegate = new EventDelegate(this, "OnTweenFinishedHandler2");
					HeroUIModelManager.Instance.PlayModelAnimation(0, eventDelegate);
					
					break;
				case 3:
				{
					
					//성공 시나리오
					
					//강화 후 & 전 영웅의 status
					HeroUIConst.HeroStatus dataHeroStatus = HeroUIDataManager.Instance.HeroStatus(HeroInven.Instance.ActiveHero);
					// Both stat sets are derived from the already-enchanted hero; the before-level
					// label likewise shows enchant - 1.
					HeroUIConst.HeroStatus dataHeroStatusB = HeroUIDataManager.Instance.HeroStatusBeforeEnchant(HeroInven.Instance.ActiveHero);
					
					//범위 이펙트
					HeroUIModelManager.Instance.SwitchCharAreaEffect(HeroUIConst.ModelType.Hero, true);
					
					
					
					if(_statusCurrent!=null && _statusBefore!=null && _statusGap!=null && dataHeroStatus!=null && dataHeroStatusB!=null) {
						
						_statusBefore[0].text = "+" + (HeroInven.Instance.ActiveHero.enchant-1).ToString();
						_statusBefore[1].text = dataHeroStatusB.attack.ToString();
						_statusBefore[2].text = dataHeroStatusB.defense.ToString();
						_statusBefore[3].text = dataHeroStatusB.hp.ToString();
						
						_statusCurrent[0].text = "+" + HeroInven.Instance.ActiveHero.enchant.ToString();
						_statusCurrent[1].text = dataHeroStatus.attack.ToString();
						_statusCurrent[2].text = dataHeroStatus.defense.ToString();
						_statusCurrent[3].text = dataHeroStatus.hp.ToString();
						
						
						
						// The first entry is the enchant level gain of 1; the others are the stat
						// differences.
						int[] statusTable = {
							1,
							(dataHeroStatus.attack - dataHeroStatusB.attack),
							(dataHeroStatus.defense - dataHeroStatusB.defense),
							(dataHeroStatus.hp - dataHeroStatusB.hp)
						};
						
						
						// The largest gain picks the padding width and x offset so the gap column
						// lines up. A maximum of 45 uses width 2 at x 15, and 250 uses width 3 at
						// x 5. A maximum of 0 or less, or of 10000 or more, falls to the last
						// branch, which uses width 4 at x 0.
						int maxNum = statusTable.Max();
						if( 0 < maxNum && maxNum < 10) {
							for(int i=0; i<statusTable.Length; i++) {
								
								_statusGapPosition.transform.localPosition = new Vector3(25, -85.6f, 0);
								
								_statusGap[i].text = string.Format("(+{0})", statusTable[i]);
							}
						}
						else if(10 <= maxNum && maxNum < 100) {
							for(int i=0; i<statusTable.Length; i++) {
								
								_statusGapPosition.transform.localPosition = new Vector3(15, -85.6f, 0);
								
								_statusGap[i].text = string.Format("(+{0,2:N0})", statusTable[i]);
							}
						}
						else if(100 <= maxNum && maxNum < 1000) {
							for(int i=0; i<statusTable.Length; i++) {
								
								_statusGapPosition.transform.localPosition = new Vector3(5, -85.6f, 0);
								
								_statusGap[i].text = string.Format("(+{0,3:N0})", statusTable[i]);
							}
						}
						else if(1000 <= maxNum && maxNum < 10000) {
							for(int i=0; i<statusTable.Length; i++) {
								
								_statusGapPosition.transform.localPosition = new Vector3(0, -85.6f, 0);
								
								_statusGap[i].text = string.Format("(+{0,4:N0})", statusTable[i]);
							}
						}
						else {
							for(int i=0; i<statusTable.Length; i++) {
								
								_statusGapPosition.transform.localPosition = new Vector3(0, -85.6f, 0);
								
								_statusGap[i].text = string.Format("(+{0,4:N0})", statusTable[i]);
							}
						}
					}
					// The base model is moved to x -397 for the result layout.
					_heroObjModels[0].transform.parent.localPosition = new Vector3(-397, -170, 0);
					
					//이펙트
					HeroUIModelManager.Instance.TurnOnEffect(HeroUIModelManager.EffectEnum.kLeft, HeroUIModelManager.EffectEnum.kYellow);
					
					//모델 모션 Idle
					if(_heroObjModels[0] != null) {
						UICharacter uiCharacter = _heroObjModels[0].GetComponent<UICharacter>();
						// Tries "stand1" and falls back to "touch" when that call returns false.
						if(uiCharacter != null && !uiCharacter.PlayAnimation("stand1")){
							uiCharacter.PlayAnimation("touch");
						}
					}
					
					if(TutorialUI.Instance != null) {
					}
					break;
				}
				case 4:
					
					//범위 이펙트
					HeroUIModelManager.Instance.SwitchCharAreaEffect(HeroUIConst.ModelType.Hero, true);
					
					// On failure, the base model is centered at (0, -180) and plays "stun".
					_heroObjModels[0].transform.parent.localPosition = new Vector3(0, -180, 0);
					
					//모델 모션 Idle
					if(_heroObjModels[0] != null) {
						UICharacter uiCharacter = _heroObjModels[0].GetComponent<UICharacter>();
						if(uiCharacter != null){
							uiCharacter.PlayAnimation("stun");
						}
					}
					
					//이펙트
					HeroUIModelManager.Instance.TurnOnEffect(HeroUIModelManager.EffectEnum.kLeft, HeroUIModelManager.EffectEnum.kFail);
					break;
			}
		}
	}
	/// <summary>
	/// Title widgets are created once, lazily, from the prefab under each position. If the prefab
	/// or positions are missing, the method returns without drawing. A positive id and level draw
	/// the slot; otherwise the slot is emptied.
	/// </summary>
	private void UpdateHeroSlotTitle(int id, int level, int member) {
		
		if(0 < id && 0 < level) {
			if(_heroSlotTitles == null) {
				if(_heroSlotTitlePrefab != null && _heroSlotTitlePositions != null) {
					
					GameObject temp = null;
					_heroSlotTitles = new HeroBG_Slot[MaxHeroSlot];
					for(int i = 0; i < MaxHeroSlot; ++i) {
						if(_heroSlotTitlePositions[i] != null) {
							temp = NGUITools.AddChild(_heroSlotTitlePositions[i], _heroSlotTitlePrefab);
							if(temp != null) {
								_heroSlotTitles[i] = temp.GetComponent<HeroBG_Slot>();
							}
						}
					}
				}
				else {
					return;
				}
			}
			if(_heroSlotTitles[member] != null && 0 <= member && member < MaxHeroSlot) {
				_heroSlotTitles[member].SetHeroSlot(id, level);
			}
		}
		else {
			if(_heroSlotTitles[member] != null && 0 <= member && member < MaxHeroSlot) {
				_heroSlotTitles[member].EmptyHeroSlot();
			}
		}
	}
	
	
	
	
	
	
	/// <summary>
	/// Card slot 1 shows the chosen material. The previous material card goes back to kNormal and
	/// the new one becomes kSelect, so only one list card is highlighted.
	/// </summary>
	public void OnClickSlot(HeroUISlotHero selectCard) {
		if(_heroCardObjs!=null && selectCard!=null) {
			_heroCardObjs[1].Setup(selectCard._heroData);
			_heroCardObjs[1].ChangeState(HeroUIConst.StateTypeCard.kActive);
			
			if(_materialCard != null) {
				_materialCard.ChangeState(HeroUIConst.StateTypeCard.kNormal);
			}
			selectCard.ChangeState(HeroUIConst.StateTypeCard.kSelect);
			_materialCard = selectCard;
			
			//강화버튼 활성화
			_buttonHeroUP.isEnabled = true;
			
			//강화 데이터 (강화하는 영웅의 강화포인트/ 합성 재료가 되는 영웅의 등급)
			if(Table<HeroUpTableData>.DataList!=null && Table<HeroUpPointTableData>.DataList != null) {
				
				if(HeroInven.Instance.ActiveHero!=null) {
					
					// Grades 1 to 6 pick the HeroUpTableData row by base grade and its ToolTip
					// column by material grade.
					int gradeBase = HeroInven.Instance.ActiveHero.tableData.Grade;
					int gradeMaterial = _materialCard._heroData.tableData.Grade;
					
					// 변화하는 강화 포인트 (보유한 강화 포인트는 강화포인트 텍스트에 보이는 +표의 수치이다.)
					int enchatPoint = HeroInven.Instance.ActiveHero.enchant_exp;
					int enchatPointUp = 0;
					int sucessRate = 0;
					
					foreach(HeroUpPointTableData dataTemp in Table<HeroUpPointTableData>.DataList) {
						if(dataTemp.MinPoint <= enchatPoint && enchatPoint <= dataTemp.MaxPoint) {
							enchatPointUp = (int)System.Math.Round(dataTemp.UpgradeRate * 0.01f);
							
							break;
						}
						else {
							if(enchatPoint < 0) {
								enchatPointUp = 0;
							}
							else if(300 < enchatPoint) {
								enchatPointUp = 100;
							}
						}
					}
					
					//합성으로 획득 가능한 성공률
					//강화의 성공률은 (합성으로 획득 가능한 성공률 + 포인트 획득량/5)이다.
					if(0 < gradeBase && gradeBase <= 6 && 0 < gradeMaterial && gradeMaterial <= 6) {
						
						// Example: a ToolTip of 3000 rounds to 30%. An event rate of 1.5 makes it
						// 45, adding 15 enchant points gives 60, and totals above 100 are capped.
						// With no event the rate is -1, so the multiply is skipped, and the float
						// is truncated for display.
						sucessRate = (int)System.Math.Round(Table<HeroUpTableData>.DataList[gradeBase-1].ToolTip[gradeMaterial-1] * 0.01f);
						float eventUpRate = sucessRate;
						if(_eventEnchantUpRate > 0)
						{
							eventUpRate *= _eventEnchantUpRate;
						}
						eventUpRate += enchatPointUp;
						if(eventUpRate > 100)
						{
							eventUpRate = 100;
						}
						
						
						_successRate.text = string.Format("{0}%", (int)eventUpRate);
						_successRateMaterial.text = sucessRate + "%";
						_enchantPoint.text = string.Format("{0} ({1}%)", enchatPoint, enchatPointUp);
						
						// The price is indexed by the base hero's current enchant level and shown
						// on both price labels.
						_priceNum = Table<HeroUpTableData>.DataList[gradeBase - 1].UseItemNO[HeroInven.Instance.ActiveHero.enchant];
						_price.text = _price2.text = _priceNum.ToString("N0");
						_successRate2.text = _successRate.text;
						
						
					}
					else {
						//에러
					}
				}
			}
		}
	}
	
	
	
	/// <summary>
	/// Requires a material whose uid differs from the active hero's. At enchant 5 or more, a limit
	/// message is shown instead. With too little gold, the message box offers this object's BuyGold
	/// method by name. Otherwise _state is asked to switch to stage 1.
	/// </summary>
	public void OnClickHeroUPBegin() {
		if(_state != null &&HeroInven.Instance.ActiveHero != null 
									&& _materialCard._heroData != null && HeroInven.Instance.ActiveHero.uid != _materialCard._heroData.uid) {
			
			
			// 5단계 이상일 경우 텍스트 변경하여 그대로 출력 
			if( HeroInven.Instance.ActiveHero.enchant >= 5 ) {
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("limitEnchant"));
			}
			else  {	
				//골드 부족하면 골드구매 모션으로...
				if(UserInfo.Instance!=null && UserInfo.Instance.UserInfoData.gold < _priceNum) {
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_HeroUI_UP_NeedGold"), gameObject, "BuyGold", InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_HeroUI_UP_Buy"));
				}
				else {
					// 돈 지불 
					_state.SwitchStage(1);
				}
			}
		}
		else {
			
		}
	}
	public void BuyGold() {
		if(ShopUI.Instance!=null) {
			ShopUI.Instance.OnClickTopGoldButton();
		}
	}
	
	
	
	/// <summary>
	/// The confirm button stays disabled until stage 1 runs again.
	/// </summary>
	public void OnClickHeroUPDoing() {
		//UI 닫기전에 누르기 방지
		if(_buttonHeroUP2 != null) {
			_buttonHeroUP2.isEnabled = false;
		}
		_state.Send_C2S_Hero_Enchant(HeroInven.Instance.ActiveHero.uid, _materialCard._heroData.uid);
	}
	
	
	
	
	/// <summary>
	/// Hides the models and returns the manager to the enchant state.
	/// </summary>
	public void OnClickHeroCancle() {
		HeroUIModelManager.Instance.Hide();
		HeroUIManager.Instance.SwitchState(HeroUIConst.StateType.kStateUP);
	}
	
	
	public void OnClickOK() {
		
		//범위 이펙트 끄기 체크
		HeroUIModelManager.Instance.SwitchBackEffect(false);
		
		// Below enchant 5 the screen returns to enchanting; at 5 or more it goes back to hero
		// info.
		if(HeroInven.Instance!=null && HeroInven.Instance.ActiveHero!=null && HeroInven.Instance.ActiveHero.enchant < 5) {
			OnClickHeroCancle();
		}
		else {
			HeroUIManager.Instance.SwitchState(HeroUIConst.StateType.kStateInfo);	//영웅 UI로 뒤로가기
			
		}
	}
	
	
	
	
	
	
	
	
	
	/// <summary>
	/// Queues the same finish handler as stage 2 by replaying model animation 0.
	/// </summary>
	public void OnTweenFinishedHandler () {
		
		if(_eventDelegate != null) {
			Destroy(_eventDelegate);
		}
		
		float yPos;
		if(_heroObjModels[0].transform.FindChild("Bip001") != null) {
			yPos = _heroObjModels[0].transform.FindChild("Bip001").localPosition.y*200 - 170;
		}
		else {
			yPos = 1.0f;
		}
		
		
		EventDelegate eventDelegate = new EventDelegate(this, "OnTweenFinishedHandler2");
		HeroUIModelManager.Instance.PlayModelAnimation(0, eventDelegate);
		
	}
	public void OnTweenFinishedHandler2 () {
		
		if(_eventDelegate != null) {
			Destroy(_eventDelegate);
		}
		
		// Slot 1 is cleared after destroying the model, so a later call does not touch the
		// destroyed object.
		HeroUIModelManager.Instance.DestroyModel(_heroObjModels[1]);
		HeroUIModelManager.Instance.TurnOffEffect();
		
		_heroObjModels[1] = null;
	}
		
	
	
	
	
	/// <summary>
	/// In stage 0, resets the material card slot and reloads the share list; in stage 1, cancels
	/// back to the enchant screen. Other stages do nothing.
	/// </summary>
	public void RecoveryFromStore() {
		
		if(_stageNum == 0) {							//강화단계 초기 화면의 리스트
			if(_heroCardObjs[1] != null && HeroUIShare.Instance != null) {
				_heroCardObjs[1].ChangeState(HeroUIConst.StateTypeCard.kNoTeamCard);
				HeroUIShare.Instance.Setup();
			}
		}
		else if(_stageNum == 1) {						//합성중으로 넘어가기 전 화면
			OnClickHeroCancle();
		}
	}
	
	private void CheckEventEnchantUp()
	{
		// Reset first so a rate from an ended event is not reused. If the badge sprite or label is
		// missing, the rate stays -1 even while an event runs.
		_eventEnchantUpRate = -1;
		
		if(_spriteEventEnchantUp != null && _lblEventEnchantUp != null)
		{
			if(UserInfo.Instance != null
				&& UserInfo.Instance._eventList != null
				&& UserInfo.Instance.IsActiveEvent(EventID.kHeroEnchantUp))	
			{
				int	rate = UserInfo.Instance._eventList.hero_enchant_up_rate;
				string text = InGameMessageTable.GetPropertyFromLanguage("HeroUI_Event_EnchantUp");
				// A negative rate or missing text hides the badge and leaves the rate at -1.
				if(rate >= 0 && !string.IsNullOrEmpty(text))
				{
					// The rate is a percent: 150 becomes 1.5 and shows as "1.5", while 200 becomes
					// 2.0 and shows as "2". The translated text is used as the format string.
					_eventEnchantUpRate = rate * 0.01f;
					_lblEventEnchantUp.text = string.Format(text, (_eventEnchantUpRate - (int)_eventEnchantUpRate) == 0 
																	? ((int)_eventEnchantUpRate).ToString() : _eventEnchantUpRate.ToString("N1"));
					_spriteEventEnchantUp.gameObject.SetActive(true);
					_lblEventEnchantUp.gameObject.SetActive(true);
				}	
				else
				{
					_spriteEventEnchantUp.gameObject.SetActive(false);
					_lblEventEnchantUp.gameObject.SetActive(false);
				}
			}
			else
			{
				_spriteEventEnchantUp.gameObject.SetActive(false);
				_lblEventEnchantUp.gameObject.SetActive(false);
			}
		}
	}
}
