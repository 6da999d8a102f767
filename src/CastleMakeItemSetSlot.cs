/*
 * Fills one panel of craftable items from a single set: the set's name, option tooltips and star
 * count come from the first list entry, and each item gets a card whose state flags and labels are
 * worked out from the town's research data. Set must run first, because it binds cards to data,
 * fills in each card's research total and may start the ResearchTime coroutine. ResearchTime
 * counts down the research values shared in TownInfo once a second and asks for fresh town info
 * when one reaches zero. The six slot handlers pass the chosen card to ItemCreateUI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CastleMakeItemSetSlot : MonoBehaviour
{	
	public UIDragCamera _dragCamera;
	/// <summary>
	/// Indexed in step with the list given to Set, so that list must not be longer than this array.
	/// </summary>
	public MakeItemCard[] _makeItemCard;
	public UILabel label_setName;
	public UISprite[] sprite_stars;
	public UILabel txt_setOption;
	public UILabel label_2setOption;
	public UILabel label_4setOption;
	public UILabel label_6setOption;

	[System.Serializable]
	public class MakeItemCard
	{
		public GameObject obj_block;
		public GameObject obj_lock;
		public GameObject obj_resource_lack;
		public UISprite sprite_icon;
		public UISprite sprite_bg_grade;
		public UILabel label_state;
		public UISlider slider_researchTime;//연구 시간
		public UILabel txt_resource_lack;
		public GameObject obj_select;
		
		public bool _isReserch = false;
		public bool _isReserchCondition = false;
		public bool _isConditionTownUpgrade = false;//제작대, 연구소 레벨조건
		public bool _isReserching = false;
		/// <summary>
		/// Research time from the condition table divided by 100; it stays 0 for any card not
		/// researching, which is how ResearchTime skips it.
		/// </summary>
		public int totalReserchTime;
		public MakeItemTableData _data;
	}

	private List<MakeItemTableData> _datalist = new List<MakeItemTableData>();
	public void Set(List<MakeItemTableData> list, UIDraggableCamera draggableCamera)
	{
		_datalist = list;
		gameObject.SetActive (true);
		_dragCamera.draggableCamera = draggableCamera;
		//1. 세트 옵션
		txt_setOption.text = InGameMessageTable.GetPropertyFromLanguage ("CommonInfo_TxtSetItem");
		// Set-wide text is read only from the first entry, so the list must hold at least one
		// item; an empty list throws here.
		label_setName.text = list [0].SetName;
		label_2setOption.text = list [0].SetInfoToolTip2Set;
		label_4setOption.text = list [0].SetInfoToolTip4Set;
		label_6setOption.text = list [0].SetInfoToolTip6Set;

		//2. 별정보
		for (int j = 0; j < sprite_stars.Length; j++) {
			// Tab_Type doubles as the star count: with Tab_Type 3, stars 0 to 2 show and the rest
			// are hidden.
			if( j < list[0].Tab_Type ) {
				sprite_stars[j].gameObject.SetActive(true);
			}else{
				sprite_stars[j].gameObject.SetActive(false);
			}
		}
		
		
		//3. 만들기 정보
		for( int i = 0; i < list.Count; i++ )
		{
			// Every card is reset first so a reused panel keeps no flags, total or overlays from
			// an earlier set.
			if(_makeItemCard[i] != null)
			{
				//초기화
				_makeItemCard[i].obj_block.SetActive(false);
				_makeItemCard[i].obj_lock.SetActive(false);
				_makeItemCard[i].slider_researchTime.gameObject.SetActive(false);
				_makeItemCard[i]._isReserch = false;
				_makeItemCard[i]._isReserching = false;
				_makeItemCard[i]._isReserchCondition = false;
				_makeItemCard[i]._isConditionTownUpgrade = false;
				_makeItemCard[i].totalReserchTime = 0;
				_makeItemCard[i].obj_resource_lack.SetActive(false);
				_makeItemCard[i]._data = list[i];
				_makeItemCard[i].txt_resource_lack.text = InGameMessageTable.GetPropertyFromLanguage("_label_MakeItemNotEnoughMaterial");
				_makeItemCard[i].sprite_icon.spriteName = list[i].Icon;
				// With Tab_Type 3 this gives the sprite name "grade_item_03".
				_makeItemCard[i].sprite_bg_grade.spriteName  = string.Format("grade_item_0{0}",list[i].Tab_Type);

				//돈으로 만들기 상태 체크
				if( TownInfo.Instance.TownInfoData != null )
				{
					// Three cases follow: the set group is already researched, an entry for this
					// condition exists in single_research_list, or neither, in which case the
					// building grade decides what the card shows.
					if( TownInfo.Instance.TownInfoData.research_complete_group_id_list.ContainsKey( list[i].SetGroupID ) )
					{
						_makeItemCard[i]._isReserch = true;
						
						//조사조건
						_makeItemCard[i]._isReserchCondition = true;
						_makeItemCard[i]._isConditionTownUpgrade = true;
						
						if( MaterialLack(list[i]) ) {
							_makeItemCard[i].label_state.text = InGameMessageTable.GetPropertyFromLanguage("_label_MakeItemNotEnoughMaterial");
						}else{
							_makeItemCard[i].label_state.text = InGameMessageTable.GetPropertyFromLanguage("make_possible");
						}
						
						_makeItemCard[i].obj_resource_lack.SetActive( MaterialLack(list[i]) );
					}
					else if( TownInfo.Instance.TownInfoData.single_research_list.ContainsKey(list[i].ResearchConditionID) )
					{
						// A value of 0 means the research is finished, so the card behaves as
						// researched; a positive value is the remaining count that ResearchTime
						// lowers by one each second.
						if(TownInfo.Instance.TownInfoData.single_research_list[list[i].ResearchConditionID] == 0)
						{
							_makeItemCard[i]._isReserch = true;
							//조사조건
							_makeItemCard[i]._isReserchCondition = true;
							_makeItemCard[i]._isConditionTownUpgrade = true;

							if( MaterialLack(list[i]) ) {
								_makeItemCard[i].label_state.text = InGameMessageTable.GetPropertyFromLanguage("_label_MakeItemNotEnoughMaterial");
							}else{
								_makeItemCard[i].label_state.text = InGameMessageTable.GetPropertyFromLanguage("make_possible");
							}
							
							_makeItemCard[i].obj_resource_lack.SetActive( MaterialLack(list[i]) );
							
							
						}else{

							//연구중
							_makeItemCard[i].obj_block.SetActive( true );
							//조사조건
							_makeItemCard[i]._isReserchCondition = true;
							_makeItemCard[i]._isConditionTownUpgrade = true;
							
							_makeItemCard[i]._isReserching = true;
							_makeItemCard[i].slider_researchTime.gameObject.SetActive(true);
							_makeItemCard[i].label_state.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Researching");
							MakeItemReserchConditionTableData makeItemReserchConditionTableData =  Table<MakeItemReserchConditionTableData>.GetProperty(list[i].ResearchConditionID);
							if(makeItemReserchConditionTableData != null)
							{
								// The slider shows remaining divided by this total; for example
								// ResearchTime 36000 gives 360, and 180 left shows a half-full
								// slider.
								_makeItemCard[i].totalReserchTime = makeItemReserchConditionTableData.ResearchTime/100;
							}
							// Restarting by name keeps a single coroutine running even when
							// several cards are researching, since that one loop walks every card.
							StopCoroutine("ResearchTime");
							StartCoroutine("ResearchTime");
						}
					}
					else
					{
						//조건-건물검사
						_makeItemCard[i].obj_block.SetActive(true);
						//건물업그레이드, 연구소 레벨조건
						MakeItemReserchConditionTableData makeItemReserchConditionTableData =  Table<MakeItemReserchConditionTableData>.GetProperty(list[i].ResearchConditionID);
						if(makeItemReserchConditionTableData != null)
						{
							TownObjectTableData t_TownObjectTableData = Table<TownObjectTableData>.GetProperty(makeItemReserchConditionTableData.ConditionTownObjectID);
							if(t_TownObjectTableData != null)
							{
									for(int j = 0; j < TownInfo.Instance.TownInfoData.town_objects.Length; j++)
									{
										// Only the first town object of the required type is
										// checked; break ends the search whether or not its grade
										// is high enough.
										if( TownInfo.Instance.TownInfoData.town_objects[j].tableData.TownObjectType == t_TownObjectTableData.TownObjectType)
										{
											//체크되었는지 확인
											if(TownInfo.Instance.TownInfoData.town_objects[j].tableData.Grade >= t_TownObjectTableData.Grade)
											{
												_makeItemCard[i]._isConditionTownUpgrade = true;
												
												_makeItemCard[i].label_state.text = InGameMessageTable.GetPropertyFromLanguage("Txt_NeedResearch");
												//조건검사( 조건이 없으면 묻지도 따지지도 않고 넘어간다. )
												if(TownInfo.Instance.TownInfoData.research_complete_group_id_list.ContainsKey(makeItemReserchConditionTableData.ResearchConditionSetGroupID) || makeItemReserchConditionTableData.ResearchConditionSetGroupID == 0 ) {
													//조사조건
													_makeItemCard[i]._isReserchCondition = true;
												}
											}
											else
											{
												_makeItemCard[i].obj_lock.SetActive(true);
												//Lock//건물
												_makeItemCard[i].label_state.text = InGameMessageTable.GetPropertyFromLanguage("Txt_NeedTownObject");
											}
											break;
										}
									}
							}
						}
					}
				}
			}
		}
	}
	 
	/// <summary>
	/// Returns true as soon as any required count exceeds what the player holds. The last material
	/// is compared with the player's gold; every earlier one is compared with the save_point of the
	/// town object whose MakeItem matches it, or 0 when no such object exists. _Material_Counts
	/// must be at least as long as _Material_IDs.
	/// </summary>
	bool MaterialLack(MakeItemTableData makeItemData)
	{
		if(makeItemData!=null)
		{
			int materialCount =0;
			int haveCount = 0;
			
			// 재료 for문 시작			
			for(int i =0 ; i<makeItemData._Material_IDs.Length;i++)
			{
				ItemTableData itemdata = null;
				itemdata = Table<ItemTableData>.GetProperty (makeItemData._Material_IDs[i]);
				materialCount = makeItemData._Material_Counts[i];					
				if(itemdata!=null)
				{					
					if (i == makeItemData._Material_IDs.Length-1)
						haveCount = UserInfo.Instance.UserInfoData.gold;
					else
					{
						TownObjectInfo findItembox= System.Array.Find(TownInfo.Instance.TownInfoData.town_objects,(TownObjectInfo val)=>{return val.tableData.MakeItem==itemdata.ID;});
						haveCount = findItembox != null ? findItembox.save_point : 0;
					}
				}
				itemdata = null;
				if(haveCount < materialCount)
				{
					return true;
				}
			}
		}

		return false;
	}
	
	
	/// <summary>
	/// Each second, lowers the remaining value in single_research_list for every card with a
	/// research total and updates that card's slider.
	/// </summary>
	IEnumerator ResearchTime()
	{
		for (;;) {			
			for (int i = 0; i < _makeItemCard.Length; i++)
			{
				// Cards that are not researching keep a total of 0, which also keeps the
				// division below from running on zero.
				if(_makeItemCard[i].totalReserchTime == 0)
				{
					continue;
				}
				if(_makeItemCard[i]._data != null)
				{
					// With 1 left, the value drops to 0 and the slider shows empty; on the next
					// tick the else branch runs.
					if( TownInfo.Instance.TownInfoData.single_research_list[_makeItemCard[i]._data.ResearchConditionID] > 0 )
					{
						TownInfo.Instance.TownInfoData.single_research_list[_makeItemCard[i]._data.ResearchConditionID]--;
						_makeItemCard[i].slider_researchTime.value = (float)( TownInfo.Instance.TownInfoData.single_research_list[_makeItemCard[i]._data.ResearchConditionID] ) / (float)_makeItemCard[i].totalReserchTime;
					}
					else
					{

						TownInfo.Instance.Send_C2S_TownInfo();
						// yield break ends the whole loop, so the countdowns of other researching
						// cards also stop until Set starts the coroutine again.
						yield break;
					}
				}
			}
			yield return new WaitForSeconds (1f);
		}
	}
	
	//1번칸
	public void OnClickSlot_1()
	{
		SettingSlotInfo (0);
	}
	//2번칸
	public void OnClickSlot_2()
	{
		SettingSlotInfo (1);
	}
	//3번칸
	public void OnClickSlot_3()
	{
		SettingSlotInfo (2);
	}
	//4번칸
	public void OnClickSlot_4()
	{
		SettingSlotInfo (3);
	}
	//5번칸
	public void OnClickSlot_5()
	{
		SettingSlotInfo (4);
	}
	//6번칸
	public void OnClickSlot_6()
	{
		SettingSlotInfo (5);
	}

	/// <summary>
	/// slotIdx must lie within _makeItemCard; the six handlers use 0 to 5.
	/// </summary>
	private void SettingSlotInfo(int slotIdx)
	{
		ItemCreateUI.Instance.MakeItemInfoSet (_makeItemCard [slotIdx]);
	}

	/// <summary>
	/// Clears the selection highlight on every card, so obj_select must be assigned on each one.
	/// </summary>
	public void SelectSpriteOFF()
	{
		for (int i = 0; i < _makeItemCard.Length; i++)
		{
			_makeItemCard[i].obj_select.SetActive(false);
		}
	}
	
}
