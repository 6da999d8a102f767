using System;
using UnityEngine;

/// <summary>
/// 장비 강화 UI를 담당하는 클래스
/// </summary>
public class HeroUIEquipUp : HeroUIEquipBase
{
	#region Define

	private const int ITEM_BASE = 0x00;
	private const int ITEM_MATERIAL = 0x01;
	private const int ITEM_COUNT = 0x02;

	#endregion

	#region Variable Field

	public static HeroUIEquipUp Instance;

	public UILabel[] _staticLabels;

	public HeroUIEquipSlot[] _equipSlots;

	/// <summary>
	/// 강화 UI 에서 사용할 카드 정보( 슬롯 번호로 사용 )
	/// </summary>
	private ItemCardUP[] _itemCardUpData = null;

	/// <summary>
	/// 강화를 위한 카드 프리팹
	/// </summary>
	public GameObject _itemCardUpPrefab;

	/// <summary>
	/// 강화를 위한 카드 위치
	/// </summary>
	public GameObject[] _itemCardUpPositions;

	public UILabel _successRateLabel;

	public UILabel _successRateMaterialLabel;

	public UILabel _enchantPointLabel;

	public UILabel _priceLabel;

	public UIButton _equipUpButton;

	public bool _stageBack = false;

	private int _price;

	public UILabel _successRateLabel2;

	public UILabel _priceLabel2;

	private UITweener _tweenBase;

	private UITweener _tweenMaterial;

	public UILabel[] _itemBeforeNames;

	public UILabel[] _itemAfterNames;

	public UILabel[] _itemBeforeValues;

	public UILabel[] _itemAfterValues;

	public UILabel[] _itemAfterDiffs;

	public UILabel _itemName;

	public UISprite[] _spriteResults;

	private S2C_Item_Enchant _packetResult;

	public UILabel _itemEnchantPoint;

	private int _beforeItemEnchantPoint;

	private int _activeItemEnchantRate;

	//아이템 강화 전 카드 선택 방식을 바꿀 때는 플래그를 조정해서 카드를 갱신하지 않아야 한다. 안그러면 강화 연출에 나와야 할 추가 포인트가 강화의 재료 아이템을 선택 취소했을 때...즉...슬롯에 카드를 갱신할 때 선택되어 있는 재료 카드의 결과에 나와버린다. -_-;
	private bool _preventUpdateBase;

	public UISprite _spriteEventEnchantUp;

	public UILabel _lblEventEnchantUp;

	private float _eventEnchantUpRate = -1;

	/// <summary>
	/// 강화 첫 단계(1)에서 사용할 아이템 모델 정보( 슬롯 번호로 사용 )
	/// </summary>
	private HeroUIEquipSlot[] _itemModels = new HeroUIEquipSlot[ITEM_COUNT];

	#endregion

	#region Mono

	//--------------------------------------------------
	// Mono
	//--------------------------------------------------

	/// <summary>
	/// Awake 메소드
	/// </summary>
	private new void Awake()
	{
		// Only the first instance is kept. Any later copy destroys its own GameObject.
		if (Instance)
		{
			// 현재 인스턴스가 존재한다면
			Destroy(gameObject);
		}
		else
		{
			// 현재 인스턴스를 등록
			Instance = this;
		}
	}

	/// <summary>
	/// Start 메소드
	/// </summary>
	private void Start()
	{
		Localization();
		// The handler is registered in Start, so a response that arrives before Start runs is not
		// handled here.
		PacketManager.Instance.AddPacket( PacketType.Item_Enchant , new EventHandler( Recv_S2C_Item_Enchant ) );
	}

	#endregion

	/// <summary>
	/// 현지화 메소드
	/// </summary>
	public void Localization()
	{
		string[] table = {
			"Text_HeroUI_EquipUP_BackSubTitle1", "Text_HeroUI_EquipUP_BackSubTitle2",									// 0
			"Text_HeroUI_EquipUP_Explain", "Text_HeroUI_UP_SuccessRate", "Text_HeroUI_UP_SuccessRateMaterial",			// 2
			"AdvQuestFail_Static_Ok_Button_Label",																		// 5
			// 3번 강화 준비
			"Text_HeroUI_EquipUP2_BackTitle", "Text_HeroUI_EquipUP2_Explain", "Text_HeroUI_UP_SuccessRate",				// 6
			"Text_HeroUI_UP2_Price", "Cancel", "Text_Button_HeroUI_UP_HeroUP",											// 9
			// 4번 강화 진행
			"Text_HeroUI_EquipUP4_BackTitle", "Text_HeroUI_UP4_BackTitleBeforeUP", "Text_HeroUI_UP4_BackTitleAfterUP",	// 12
			"Enchant", "Enchant",																						// 15
			// 5번 강화 성공
			"Text_HeroUI_EquipUP4_Success", "AdvQuestFail_Static_Ok_Button_Label",										// 17
			// 6번 강화 실패
			"Text_HeroUI_EquipUP5_BackTitle", "AdvQuestFail_Static_Ok_Button_Label",									// 19
			//하드코딩 제거를 위해 데이터 테이블에 추가
			"Text_EquipUP2_BackSubTitle1","Text_EquipUP2_BackSubTitle2","Text_HeroUI_UP_SuccessPoint"                   //21
		};
		// The table order must match the order of _staticLabels, and it must have at least as many
		// entries as there are labels.
		for (int i = 0; i < _staticLabels.Length; i++)
		{
			if (_staticLabels[i] != null && table[i] != null)
				_staticLabels[i].text = InGameMessageTable.GetPropertyFromLanguage(table[i]);
		}
	}

	/// <summary>
	/// UI 보여주기 메소드
	/// </summary>
	public override void Show()
	{
		base.Show();

		SwitchStage((int)HeroUIConst.EquipUpEnum.kSelectItemUp);
	}

	/// <summary>
	/// UI 숨기기 메소드
	/// </summary>
	public override void Hide()
	{
		if (IsActive)
			base.Hide();
	}

	#region 단계별 함수

	/// <summary>
	/// 아이템 강화를 위한 UI를 구축
	/// </summary>
	protected override void Initiate()
	{
		ItemInfo activeItem = ItemInven.Instance.GetItemInfo( HeroUIEquip.Instance.ActiveItem.uid );
		if (_stageNum > 0 && activeItem != null)
		{
			switch (_stageNum)
			{
				case (int)HeroUIConst.EquipUpEnum.kSelectItemUp:
					{
						// 서브타입 초기화
						HeroUIEquip.Instance.ClearSubStates();

						if (HeroUIEquipList.Instance != null)
						{
							HeroUIEquipList.Instance.gameObject.SetActive( true );
							HeroUIEquipList.Instance._itemMixButton.gameObject.SetActive( false );

							// 장착 상태가 아니면
							if (HeroUIEquipList.Instance._equipListState != HeroUIConst.EquipListState.kSelect)
							{
								HeroUIEquipList.Instance.OnAllList();
							}
						}

						// 돌아오기 아이템카드 초기화
						if (!_stageBack)
						{
							// 카드 선택을 다시 하는 상태면 강화 예상 성공 포인트 적용까지 성공했기 때문에 
							// 다시 선택 화면이 호출되면 Pass
							_preventUpdateBase = false;

							PrepareData();
							UpdateTopInfo();
							UpdateHeroUpCard();
							UpdateItemList();
							ClearSuccessRate();
						}
						else
						{
							UpdateTopInfo();
							UpdateItemList();
							_stageBack = false;
						}

						// This runs after the cards are rebuilt, so the event multiplier is set
						// before the next SetupSuccessRate call.
						CheckEventEnchantUp(activeItem);
					}
					break;

				case (int)HeroUIConst.EquipUpEnum.kItemUpBegin:
					{
						// 서브타입 초기화
						HeroUIEquip.Instance.ClearSubStates();
						HeroUIEquip.Instance.TurnOnSubState( HeroUIConst.EquipStateSubType.kSubModel );

						// TopInfoUI 비활성
						TopInfoUI.Instance.Hide();

						// 3D 모델연실
						if (HeroUIEquipModel.Instance != null)
						{
							// 3D 슬롯을 구해서 각각의 상태값 설정
							_itemModels[ITEM_BASE] = HeroUIEquipModel.Instance.GetItemModel( HeroUIConst.ModelType.kBase, _itemCardUpData[ITEM_BASE].Uid );
							_itemModels[ITEM_MATERIAL] = HeroUIEquipModel.Instance.GetItemModel( HeroUIConst.ModelType.kMaterial, _itemCardUpData[ITEM_MATERIAL].Uid );

							for( int i = 0 ; i < _itemModels.Length ; i++ )
							{
								_itemModels[i].SwitchState(HeroUIConst.EquipSlotStateEnum.kEquipItemUpBegin);
							}
						}
					}
					break;

				case (int)HeroUIConst.EquipUpEnum.kItemUpProgress:
					{
						// 서브타입 초기화
						HeroUIEquip.Instance.ClearSubStates();
						HeroUIEquip.Instance.TurnOnSubState( HeroUIConst.EquipStateSubType.kSubModel );

						if (TopInfoUI.Instance != null)
						{
							TopInfoUI.Instance.Hide();
						}
						
						// 3D 모델연실
						if (HeroUIEquipModel.Instance != null)
						{
							// 3D 슬롯을 구해서 각각의 상태값 설정
							for( int i = ITEM_BASE ; i < _itemModels.Length ; i++ )
							{
								_itemModels[i].gameObject.SetActive(true);
								_itemModels[i].SwitchState(HeroUIConst.EquipSlotStateEnum.kEquipItemUpProgress);
							}

							_tweenBase = TweenPosition.Begin(_itemModels[ITEM_BASE].gameObject, 0.3f, new Vector3(0f, 30f, 0f));
							_tweenMaterial = TweenPosition.Begin(_itemModels[ITEM_MATERIAL].gameObject, 0.3f, new Vector3(0f, 30f, 0f));
							// Only the material tween reports completion. Both tweens run for 0.3
							// seconds, so it also stands for the base tween.
							EventDelegate.Add(_tweenMaterial.onFinished, OnTweenFinishedHandler);
						}
					}
					break;

				case (int)HeroUIConst.EquipUpEnum.kItemUpSuccess:
					{
						if (IsUpdate)
						{
							if (HeroUIEquipModel.Instance != null)
							{

								int optionCount = activeItem.tableData.OptionNO;

								// 현재 강화 아이템 모델 활성
								_itemModels[ITEM_BASE].gameObject.SetActive(true);
								_itemModels[ITEM_BASE]._itemEnchant.text = string.Format("+{0}", activeItem.enchant);
								_itemModels[ITEM_BASE].transform.localPosition = new Vector3(0, 30f, 0);

								_itemName.text = activeItem.tableData.Name;// 아이템 이름

								int raw = 0;
								int beforeValue = 0;
								int afterValue = 0;

								// The enchant value has already been updated from the server, so
								// the before value is nowEnhant - 1.
								int nowEnhant = activeItem.enchant;   //현재 카드의 강화 수치	


								_itemBeforeValues[0].text = string.Format("+{0}", nowEnhant - 1);
								_itemAfterValues[0].text = string.Format("+{0}", nowEnhant);
								_itemAfterDiffs[0].text = "(+1)";

								// There are six option rows. Label index 0 holds the enchant
								// level, so option i is written to label i + 1.
								for (int i = 0; i < 6; i++)
								{
									if (i < optionCount)
									{
										_itemBeforeNames[i].gameObject.SetActive(true);
										_itemAfterNames[i].gameObject.SetActive(true);

										string str = activeItem.tableData.OptionData[i].Name;

										_itemAfterNames[i].text = _itemBeforeNames[i].text = str;

										raw = activeItem.tableData.OptionPoint[i];//원본
										beforeValue = afterValue = 0;//변화는 0으로 초기화


										if (i == 0)
										{
											// UpPointPlus index k is the bonus at enchant k + 1.
											// Going from +1 to +2 reads indices 0 and 1. At +1
											// there is no before bonus, so it stays 0.
											if ((nowEnhant - 1) < activeItem.tableData.UpPointPlus1.Length)
											{
												//강화도 0+1은 베이스 보너스가 붇지 않음..무조건 1나옴
												if ((0 <= nowEnhant - 2))
												{
													beforeValue = activeItem.tableData.UpPointPlus1[nowEnhant - 2];
												}
												afterValue = activeItem.tableData.UpPointPlus1[nowEnhant - 1];
											}
										}
										else if (i == 1)
										{
											if ((nowEnhant - 1) < activeItem.tableData.UpPointPlus2.Length)
											{
												//강화도 0+1은 베이스 보너스가 붇지 않음..무조건 1나옴
												if ((0 <= nowEnhant - 2))
												{
													beforeValue = activeItem.tableData.UpPointPlus2[nowEnhant - 2];
												}
												afterValue = activeItem.tableData.UpPointPlus2[nowEnhant - 1];
											}

										}
										else if (i == 2)
										{
											if ((nowEnhant - 1) < activeItem.tableData.UpPointPlus3.Length)
											{
												//강화도 0+1은 베이스 보너스가 붇지 않음..무조건 1나옴
												if ((0 <= nowEnhant - 2))
												{
													beforeValue = activeItem.tableData.UpPointPlus3[nowEnhant - 2];
												}
												afterValue = activeItem.tableData.UpPointPlus3[nowEnhant - 1];
											}

										}

										else if (i == 3)
										{
											if ((nowEnhant - 1) < activeItem.tableData.UpPointPlus4.Length)
											{
												//강화도 0+1은 베이스 보너스가 붇지 않음..무조건 1나옴
												if ((0 <= nowEnhant - 2))
												{
													beforeValue = activeItem.tableData.UpPointPlus4[nowEnhant - 2];
												}
												afterValue = activeItem.tableData.UpPointPlus4[nowEnhant - 1];
											}

										}
										else if (i == 4)
										{
											if ((nowEnhant - 1) < activeItem.tableData.UpPointPlus5.Length)
											{
												//강화도 0+1은 베이스 보너스가 붇지 않음..무조건 1나옴
												if ((0 <= nowEnhant - 2))
												{
													beforeValue = activeItem.tableData.UpPointPlus5[nowEnhant - 2];
												}
												afterValue = activeItem.tableData.UpPointPlus5[nowEnhant - 1];
											}

										}
										else if (i == 5)
										{
											if ((nowEnhant - 1) < activeItem.tableData.UpPointPlus6.Length)
											{
												//강화도 0+1은 베이스 보너스가 붇지 않음..무조건 1나옴
												if ((0 <= nowEnhant - 2))
												{
													beforeValue = activeItem.tableData.UpPointPlus6[nowEnhant - 2];
												}
												afterValue = activeItem.tableData.UpPointPlus6[nowEnhant - 1];
											}
										}
										//%로 나오는 수치
										if (activeItem.tableData.OptionData[i].Divide_1 == 100)
										{
											_itemBeforeValues[i + 1].text = string.Format("{0}%", System.Math.Ceiling(((decimal)raw + beforeValue) / 100m).ToString("N0"));
											_itemAfterValues[i + 1].text = string.Format("{0}%", System.Math.Ceiling(((decimal)raw + afterValue) / 100m).ToString("N0"));

											// No difference text is shown when the bonus did not
											// change.
											if (afterValue - beforeValue != 0)
											{
												_itemAfterDiffs[i + 1].text = string.Format("(+{0})", System.Math.Ceiling(((decimal)afterValue - beforeValue) / 100m).ToString("N0"));
											}
											else
											{
												_itemAfterDiffs[i + 1].text = string.Empty;
											}
										}
										else
										{
											_itemBeforeValues[i + 1].text = string.Format("{0}", (raw + beforeValue).ToString("N0"));
											_itemAfterValues[i + 1].text = string.Format("{0}", (raw + afterValue).ToString("N0"));

											if (afterValue - beforeValue != 0)
											{
												_itemAfterDiffs[i + 1].text = string.Format("(+{0})", (afterValue - beforeValue).ToString("N0"));
											}
											else
											{
												_itemAfterDiffs[i + 1].text = string.Empty;
											}


										}
									}
									else
									{
										_itemBeforeNames[i].gameObject.SetActive(false);
										_itemAfterNames[i].gameObject.SetActive(false);
									}
								}

							}
						}
					}
					break;

				case (int)HeroUIConst.EquipUpEnum.kItemUpFail:
					{
						// 3D 강화 실패 연출 재생
						if (HeroUIEquipModel.Instance != null)
						{
							HeroUIEquipModel.Instance.TurnOnEquipUpEffect(HeroUIEquipModel.EffectStage.kEquipUpFail);
						}

						_itemModels[ITEM_BASE].gameObject.SetActive(true);
						_itemModels[ITEM_BASE].transform.localPosition = Vector3.zero;

						_itemEnchantPoint.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("HeroUI_StateUp5_EnchatPoint_Label"), activeItem.enchantPoint - _beforeItemEnchantPoint);
					}
					break;

				default:
					break;
			}
		}
	}

	#endregion

	#region 강화 아이템 카드 선택

	/// <summary>
	/// 슬롯 정보 설정 메소드
	/// </summary>
	private void PrepareData()
	{
		if (_itemCardUpData == null)
		{
			// The cards are created only once. Later calls to PrepareData only reset the uids.
			_itemCardUpData = new ItemCardUP[ITEM_COUNT];

			for (int i = 0; i < _itemCardUpData.Length; i++)
			{
				GameObject itemCard = NGUITools.AddChild(_itemCardUpPositions[i], _itemCardUpPrefab);
				if (itemCard != null)
				{
					// ItemCardUP is a struct, so the element has to be written through the array
					// index. A copy held in a local variable would not keep the Slot.
					_itemCardUpData[i].Slot = itemCard.GetComponent<HeroItemCardSmall>();
				}
			}
		}

		if ((_itemCardUpData[ITEM_BASE].Slot != null) && (_itemCardUpData[ITEM_MATERIAL].Slot != null))
		{
			// 강화에 사용 할 수 있는 아이템 정보 설정			
			_itemCardUpData[ITEM_BASE].Uid = HeroUIEquip.Instance.ActiveItem.uid;
			// Setting the uid to 0 marks the material slot as empty.
			_itemCardUpData[ITEM_MATERIAL].Uid = 0;
		}
	}

	/// <summary>
	/// 슬롯 카드 갱신 메소드
	/// </summary>
	public void UpdateHeroUpCard()
	{
		HeroItemCardSmall card;
		int uid = 0;

		for (int i = 0; i < _itemCardUpData.Length; i++)
		{
			card = _itemCardUpData[i].Slot;
			uid = _itemCardUpData[i].Uid;

			// Uid is never negative because the setter turns anything not positive into 0. An
			// empty slot clears its card and resets every rate label.
			if (0 < uid)
			{
				// 카드 갱신
				if (i == ITEM_BASE && _preventUpdateBase == false)
				{
					card.UpdateCard(uid, false);
					card.IsEnable(false);
					_preventUpdateBase = true;
				}
				else if (i == ITEM_MATERIAL)
				{
					// Passing the uid already shown on the card works as a toggle: it clears the
					// material card and resets the rate instead of updating it again.
					if (uid != card.Uid)
					{
						card.UpdateCard(uid, true);

						// 강화 성공률 계산
						SetupSuccessRate();
					}
					else
					{
						card.ClearCard();

						ClearSuccessRate();
					}

				}
			}
			else
			{
				// 카드 해제
				card.ClearCard();

				ClearSuccessRate();
			}
		}
	}

	private void ClearSuccessRate()
	{
		_activeItemEnchantRate = 0;

		int enchantPoint = _itemCardUpData[ITEM_BASE].Slot.GetEnchantPoint();

		foreach (ItemUpPointTableData item in Table<ItemUpPointTableData>.DataList)
		{
			// Points from 0 to 300 look up the matching MinPoint/MaxPoint range. Above 300 the
			// rate is forced to 10000, which is 100% in hundredths. Negative points give 0. If no
			// range matches, the rate stays 0.
			if (0 <= enchantPoint && enchantPoint <= 300)
			{
				if (item.MinPoint <= enchantPoint && enchantPoint <= item.MaxPoint)
				{
					_activeItemEnchantRate = item.UpgradeRate;
					break;
				}
			}
			else if (300 < enchantPoint)
			{
				_activeItemEnchantRate = 10000;
			}
			else
			{
				_activeItemEnchantRate = 0;
			}
		}

		// _activeItemEnchantRate is in hundredths of a percent, so 10000 shows as 100%.
		_enchantPointLabel.text = string.Format("{0}({1}%)", enchantPoint, _activeItemEnchantRate/100);
		_successRateMaterialLabel.text = string.Format("{0}%", 0);
		_successRateLabel.text = string.Format("{0}%", 0);
		_priceLabel.text = 0.ToString();
		_equipUpButton.isEnabled = false;
	}

	/// <summary>
	/// 두 아이템간 강화 수치 계산
	/// </summary>
	private void SetupSuccessRate()
	{
		// 강화 성공률 계산
		if (_itemCardUpData != null && 0 < _itemCardUpData[ITEM_BASE].Uid && 0 < _itemCardUpData[ITEM_MATERIAL].Uid)
		{
			int baseGrade = _itemCardUpData[ITEM_BASE].Slot.GetGrade();
			int baseEnchant = _itemCardUpData[ITEM_BASE].Slot.GetEnchant();
			int materialGrade = _itemCardUpData[ITEM_MATERIAL].Slot.GetGrade();

			// ToolTip holds the rate in hundredths of a percent, so integer division by 100
			// truncates to a whole percent: a table value of 2550 shows as 25%. Grades are
			// 1-based, so a grade of 0 on either card would index -1 and throw.
			int calcedRate = Table<ItemUpTableData>.DataList[baseGrade - 1].ToolTip[materialGrade - 1] / 100;
			int tableRate = calcedRate;

			// The gold cost is picked by the base item's current enchant level, so the index must
			// stay below the length of UseItemNO for that grade.
			_price = Table<ItemUpTableData>.DataList[baseGrade - 1].UseItemNO[baseEnchant];

			float totalRate = calcedRate;

			// _eventEnchantUpRate is -1 when no event applies, so only a positive multiplier
			// scales the table rate. With a table rate of 20 and an event value of 150, the
			// multiplier is 1.5 and the rate becomes 30.
			if (_eventEnchantUpRate > 0)
			{
				totalRate *= _eventEnchantUpRate;
			}

			// 강화포인트로 계산된 성공율 추가
			totalRate += _activeItemEnchantRate / 100;

			// The displayed chance is capped at 100 even when the event and point bonuses add up
			// to more.
			if (100 < totalRate)
			{
				totalRate = 100;
			}
	
			_successRateMaterialLabel.text = string.Format("{0}%", tableRate);
			_successRateLabel.text = _successRateLabel2.text = string.Format("{0}%", totalRate);
			_priceLabel.text = _priceLabel2.text = _price.ToString("N0");
			_equipUpButton.isEnabled = true;
		}
	}

	/// <summary>
	/// 슬롯 아이템 목록 갱신 메소드
	/// </summary>
	public void UpdateItemList()
	{
		if (HeroUIEquipList.Instance != null)
		{
			HeroUIEquipList.Instance.OnEnchant();
		}
	}

	#endregion
	/// <summary>
	/// 상단 UI 업데이트 메소드
	/// </summary>
	private void UpdateTopInfo()
	{
		if (TopInfoUI.Instance != null)
		{
			TopInfoUI.Instance.Show();
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIEquipUp);
		}
	}

	/// <summary>
	/// 재료 아이템을 선택 메소드
	/// </summary>
	/// <param name="uid"></param>
	public void OnSelectMaterial(int uid)
	{
		if (_itemCardUpData != null && 0 < uid)
		{
			_itemCardUpData[ITEM_MATERIAL].Uid = uid;
			UpdateHeroUpCard();
			HeroUIEquipList.Instance.RefreshCard();
		}
	}

	/// <summary>
	/// 재료 아이템을 선택 해제 메소드
	/// </summary>
	public void OnUnSelectMaterial()
	{
		if (_itemCardUpData != null)
		{
			_itemCardUpData[ITEM_MATERIAL].Uid = 0;
			UpdateHeroUpCard();
			HeroUIEquipList.Instance.RefreshCard();
		}
	}

	#region 이펙셔널 클릭 메소드

	/// <summary>
	/// 강화 시작 클릭 메소드
	/// </summary>
	public void OnClickItemUPBegin()
	{
		if (HeroUIEquip.Instance != null && _stages != null)
		{
			// The gold check uses the price from the last SetupSuccessRate call.
			if (UserInfo.Instance.UserInfoData.gold < _price)
			{
				// 강화에 필요한 골드가 부족해요
				string text = InGameMessageTable.GetPropertyFromLanguage("_valueHeroEquipUp_NeedGold");
				MessageBoxUI.Instance.PushMessageBox(text);
			}
			else
			{
				SwitchStage((int)HeroUIConst.EquipUpEnum.kItemUpBegin);
			}
		}
	}

	/// <summary>
	/// 아이템 강화 패킷 요청
	/// </summary>
	public void Send_C2S_Item_Enchant()
	{
		// 패킷 대기 중
		OnUpdateStart();

		CPacket packet = new CPacket();
		C2S_Item_Enchant sendPacket = new C2S_Item_Enchant();

		sendPacket.uidBase = _itemCardUpData[ITEM_BASE].Uid;
		sendPacket.uidMaterial = _itemCardUpData[ITEM_MATERIAL].Uid;

		packet.AddBsonPacket( sendPacket, PacketType.Item_Enchant );
		ClientSocket.Instance.SendPacketWaitRequest( packet );
	}

	/// <summary>
	/// 아이템 강화 응답 패킷 수신 메소드
	/// </summary>
	/// <param name="packet"> 아이템 강화 응답 패킷 </param>
	public void Recv_S2C_Item_Enchant( CPacket packet )
	{
		if( packet != null )
		{			
			// 응답 패킷 수신 완료
			_packetResult = packet.GetBsonPacket<S2C_Item_Enchant>();
			OnUpdateFinish();

			if( ItemInven.Instance != null && _packetResult != null )
			{
				ItemInfo activeItem = ItemInven.Instance.GetItemInfo( HeroUIEquip.Instance.ActiveItem.uid );

				// On success and on failure alike, the material is removed from the inventory and
				// the material slot is emptied.
				if( _packetResult.success )
				{
					// 강화 성공
					ItemInven.Instance.RemoveItem( _itemCardUpData[ITEM_MATERIAL].Uid );
					_itemCardUpData[ITEM_MATERIAL].Uid = 0;

					activeItem.enchant = _packetResult.enchant;
					activeItem.enchantPoint = _packetResult.enchantPoint;
				}
				else
				{
					// 강화 실패
					ItemInven.Instance.RemoveItem( _itemCardUpData[ITEM_MATERIAL].Uid );
					_itemCardUpData[ITEM_MATERIAL].Uid = 0;

					// The points held before the update are kept so the fail stage can show how
					// many enchant points were gained.
					_beforeItemEnchantPoint = activeItem.enchantPoint;
					activeItem.enchantPoint = _packetResult.enchantPoint;
				}

				// 골드 동기화
				if( UserInfo.Instance != null )
				{
					// This refreshes user info so the gold spent on the server shows on the
					// client.
					UserInfo.Instance.SendUserInfo();
				}

				// 3단계: 강화 진행 화면 출력			
				SwitchStage( (int)HeroUIConst.EquipUpEnum.kItemUpProgress );
			}
			// 통신 문제로 결과가 올바르게 수신되지 않음
			else
			{				
				string text = InGameSystemMessage.GetPropertyFromLanguage( "CantConnect" );
				MessageBoxUI.Instance.PushMessageBox( text );
			}			
		}
	}

	/// <summary>
	/// 강화단계1에서 취소화살표를 누를시 동작하는 함수 강화단계 1로  보냄
	/// </summary>
	public void OnClickEquipUpCancle()
	{
		_stageBack = true;
		SwitchStage((int)HeroUIConst.EquipUpEnum.kSelectItemUp);
	}

	/// <summary>
	/// 강화 진행 클릭 메소드
	/// </summary>
	public void OnClickEquipUpProgress()
	{
		Send_C2S_Item_Enchant();
	}

	/// <summary>
	/// 트윈 종료 후 호출 메소드
	/// </summary>
	public void OnTweenFinishedHandler()
	{
		if (_tweenBase != null && _tweenMaterial != null)
		{
			Destroy( _tweenBase );
			Destroy( _tweenMaterial );
		}

		// 이펙트 애니메이션을 재생해준다.
		_itemModels[ITEM_BASE].gameObject.SetActive(false);
		_itemModels[ITEM_MATERIAL].gameObject.SetActive(false);
		// The callback is bound by method name, so renaming OnTweenFinishedHandler2 breaks it
		// silently. oneShot keeps it from firing again on later animations.
		EventDelegate eventDelegate = new EventDelegate(this, "OnTweenFinishedHandler2");
		eventDelegate.oneShot = true;
		HeroUIEquipModel.Instance.PlayModelAnimation(eventDelegate);
	}

	/// <summary>
	/// 모델 애니메이션 종료 후 호출 메소드
	/// </summary>
	public void OnTweenFinishedHandler2()
	{
		if (_tweenBase != null && _tweenMaterial != null)
		{
			Destroy( _tweenBase );
			Destroy( _tweenMaterial );
		}

		// 현재 강화 아이템 모델 활성
		_itemModels[ITEM_BASE].gameObject.SetActive(true);

		_itemModels[ITEM_BASE].SwitchState(HeroUIConst.EquipSlotStateEnum.kEquipItemUpSuccess);

		HeroUIEquipModel.Instance.TurnOffEffect();

		// 3번째 화면은 통일 되어있기 때문에 강화 결과에 따라 각각 처리 해준다.
		if( _packetResult.success )
		{
			SwitchStage( (int)HeroUIConst.EquipUpEnum.kItemUpSuccess );
		}
		else
		{
			SwitchStage( (int)HeroUIConst.EquipUpEnum.kItemUpFail );
		}
	}
	/// <summary>
	/// 강화 5단계에서 강화수치가 5 미만 일때
	/// </summary>
	public void OnClickOK()
	{
		HeroUIEquipModel.Instance.TurnOffEffect();

		// Items below +5 go back to material selection for another upgrade. Otherwise the screen
		// returns to the item info view.
		if (_itemCardUpData[ITEM_BASE].Slot.GetEnchant() < 5)
		{
			// Stage 1 is used here as a raw number, so it must stay equal to the select-material
			// stage.
			SwitchStage(1);
		}
		else
		{
			HeroUIEquip.Instance.SwitchState( HeroUIConst.EquipStateType.kStateInfo );
		}
	}
	#endregion

	#region 유틸 메소드

	/// <summary>
	/// 베이스 아이템 uid 가져오기 메소드
	/// </summary>
	/// <returns></returns>
	public int GetBaseItemUid()
	{
		if (_itemCardUpData != null)
		{
			return _itemCardUpData[ITEM_BASE].Uid;
		}
		return 0;
	}

	/// <summary>
	/// 재료 아이템 uid 가져오기 메소드
	/// </summary>
	/// <returns></returns>
	public int GetMaterialItemUid()
	{
		if (_itemCardUpData != null)
		{
			return _itemCardUpData[ITEM_MATERIAL].Uid;
		}
		return 0;
	}

	/// <summary>
	/// 재료 슬롯을 비우고 카드를 다시 갱신하는 메소드
	/// </summary>
	public void ResetItemSlots()
	{
		_preventUpdateBase = false;
		_itemCardUpData[ITEM_MATERIAL].Uid = 0;
		UpdateHeroUpCard();
	}

	#endregion

	#region 구조체

	/// <summary>
	/// 강화 UI 구조체
	/// </summary>
	public struct ItemCardUP
	{
		/// <summary>
		///  아이템 카드 
		/// </summary>
		private HeroItemCardSmall _slot;

		/// <summary>
		/// 아이템 uid
		/// </summary>
		private int _uid;

		/// <summary>
		/// 아이템 슬롯 프로퍼티
		/// </summary>
		public HeroItemCardSmall Slot
		{
			get { return _slot; }
			set { _slot = value; }
		}

		/// <summary>
		/// 아이템 Uid 프로퍼티
		/// </summary>
		public int Uid
		{
			get { return _uid; }
			set
			{
				// Zero and negative uids are stored as 0, which stands for an empty slot.
				if (0 < value)
				{
					_uid = value;
				}
				else
				{
					_uid = 0;
				}
			}
		}
	}	

	#endregion

	/// <summary>
	/// 아이템 강화 아이템 강화 이벤트를 체크하여 UI를 반영하는 함수
	/// </summary>
	/// <param name="activeItem"></param>
	private void CheckEventEnchantUp(ItemInfo activeItem)
	{
		// The rate is reset to -1 first, so any failed check below leaves no event multiplier in
		// effect.
		_eventEnchantUpRate = -1;

		if (_spriteEventEnchantUp != null && _lblEventEnchantUp != null)
		{
			if (UserInfo.Instance != null && UserInfo.Instance._eventList != null)
			{
				bool isActiveEvent = UserInfo.Instance.IsActiveEvent(EventID.kItemEnchantUp);

				if (isActiveEvent)
				{
					// The event rate table is indexed by the item's grade, so it needs an entry
					// for every grade used. The value is a percent: 150 becomes a multiplier of
					// 1.5 and is shown as "1.5". A value of 200 becomes 2 and is shown as "2".
					int eventRate = UserInfo.Instance._eventList.item_enchant_up_rate[activeItem.tableData.Grade];

					string strMessage1 = InGameMessageTable.GetPropertyFromLanguage("HeroUI_Event_EnchantUp");

					if (eventRate >= 0 && !string.IsNullOrEmpty(strMessage1))
					{
						_eventEnchantUpRate = eventRate*0.01f;

						_lblEventEnchantUp.text = string.Format(strMessage1, _eventEnchantUpRate - (int)_eventEnchantUpRate == 0 ? 
							((int)_eventEnchantUpRate).ToString() : _eventEnchantUpRate.ToString("N1"));

						_spriteEventEnchantUp.gameObject.SetActive(true);
					}
					else
					{
						_spriteEventEnchantUp.gameObject.SetActive(false);
					}
				}
				else
				{
					_spriteEventEnchantUp.gameObject.SetActive(false);
				}
			}
			else
			{
				_spriteEventEnchantUp.gameObject.SetActive(false);
			}
		}
	}
}
