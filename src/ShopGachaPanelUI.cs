/*
 * Builds a paged gacha view that scrolls sideways. Each Show clears the slot panel. If the season
 * is open, it adds one page per special row, then one page per pair of normal rows sorted by slot
 * group, each page 1200 units further right. Arrow clicks and swipes change a page index, a spring
 * moves the draggable camera to it, and ArrowSetting then updates the arrows and the free-summon
 * alarm. While pages are built, normal slot cards add themselves to the shared slot list through
 * the static Instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ShopGachaPanelUI : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake; ShopNormalGacha.Init reaches the shared slot list through it.
	/// </summary>
	public static ShopGachaPanelUI		Instance;

	public GameObject					specialGachaPanel;
	public GameObject					normalGachaPanel;

	public GameObject					_gachaSlotPanel;

	public UIDraggableCamera			_draggableCamera;
	public SpringPosition				_draggCamSpring;

	public GameObject					leftArrowObj;
	public GameObject					rightArrowObj;
	public GameObject					freeAlarmObj;

	public UILabel						_txt_freeAlerm;

	/// <summary>
	/// Page the camera is on; page n sits at x = n * _arrowMovingWidth.
	/// </summary>
	int									_cameraMoveCount = 0;
	/// <summary>
	/// After Show this is the last page index, not the page count: four pages give 3. If no page is
	/// built it ends at -1, which hides both arrows.
	/// </summary>
	int									_slotPanelMax = 0;
	bool								isFirst = true;

	/// <summary>
	/// Cleared in Show, filled by ShopNormalGacha.Init and read by FreeAlarmSetting.
	/// </summary>
	public List<ShopGachaSlot>			_listShopNoramlGachaSlot = new List<ShopGachaSlot>();
	
	private void Awake()
	{
		// A second instance destroys its own GameObject, so Instance keeps the first one.
		if (Instance)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		Instance = this;
	}
	/// <summary>
	/// Shared by page placement and camera moves, which keeps camera stops lined up with pages.
	/// </summary>
	float								_arrowMovingWidth = 1200f;

	public void Show()
	{
		if(isFirst)
		{
			// Points the draggable camera's viewport at the camera named "UI Camera2"; if none
			// matches, the source camera is left unchanged.
			var cams = Camera.allCameras;
			for(int i = 0; i < cams.Length; i++)
			{
				if(cams[i].name == "UI Camera2")
				{
					_draggableCamera.GetComponent<UIViewport>().sourceCamera = cams[i];
        			break;
				};
			}
			_txt_freeAlerm.text = InGameMessageTable.GetPropertyFromLanguage("GachaUI_FreeAlarm");
		}
		_gachaSlotPanel.SetActive(true);
		if(!_draggableCamera.gameObject.activeSelf)
			_draggableCamera.gameObject.SetActive(true);
		// Destroy takes effect at the end of the frame, so old pages still exist while the new
		// ones are added below.
		DestroySlotPanel();

		_cameraMoveCount = 0;
		_slotPanelMax = 0;
		if(ShopUI.Instance._prShopUI.seasonOpen)
		{
			// Type 0 rows are special gachas; each gets its own page ahead of the normal pages.
			List<GachaInfoTableData> specialGachaList = Table<GachaInfoTableData>.TableList.FindAll(val =>
			{
				return val.GachaType == 0;
			}) as List<GachaInfoTableData>;
			if(specialGachaList != null)
			{
				for(int i = 0; i < specialGachaList.Count; i++)
				{
					GameObject obj = NGUITools.AddChild(_gachaSlotPanel, specialGachaPanel);
					obj.GetComponent<ShopSpecialGacha>().Init(specialGachaList[i]);
					obj.transform.localPosition = Vector3.right * (_arrowMovingWidth * _slotPanelMax);
					_slotPanelMax++;
				}
			}
		}

		// Must be emptied before the normal pages are built, because each ShopNormalGacha.Init
		// appends its visible slots here.
		_listShopNoramlGachaSlot.Clear();
		List<GachaInfoTableData> normalGachaList = Table<GachaInfoTableData>.TableList.FindAll(val =>
		{
			return val.GachaType > 0;
		}) as List<GachaInfoTableData>;
		if(normalGachaList != null)
		{
			normalGachaList.Sort(SortNormalTable);
			// Rows go two to a page: five rows give pages (1,2), (3,4) and (5,null), and the null
			// entry makes ShopNormalGacha hide that card.
			GachaInfoTableData[] normalGachaInfo = new GachaInfoTableData[2];
			int slotCount = 0;
			for(int i =0, iMax = normalGachaList.Count; i < iMax; i ++)
			{
				normalGachaInfo[slotCount] = normalGachaList[i];
				slotCount ++;
				if(slotCount == 2)
				{
					GameObject obj = NGUITools.AddChild(_gachaSlotPanel, normalGachaPanel);
					obj.GetComponent<ShopNormalGacha>().Init(normalGachaInfo);
					obj.transform.localPosition = Vector3.right * (_arrowMovingWidth * _slotPanelMax);
					_slotPanelMax++;
					normalGachaInfo = new GachaInfoTableData[2];
					slotCount = 0;
				}
				else if(slotCount == 1 && i.Equals(normalGachaList.Count -1))
				{
					GameObject obj = NGUITools.AddChild(_gachaSlotPanel, normalGachaPanel);
					obj.GetComponent<ShopNormalGacha>().Init(normalGachaInfo);
					obj.transform.localPosition = Vector3.right * (_arrowMovingWidth * _slotPanelMax);
					_slotPanelMax++;
					break;
				}
			}
			normalGachaInfo[slotCount] = null;
		}
		// Turns the page count into the last index: one special and three normal pages give 3.
		_slotPanelMax--;

		SlotPositionSet();
		ArrowSetting();
	}

	/// <summary>
	/// Ascending by GachaSlotGroup; List.Sort is not stable, so rows in the same group keep no
	/// fixed order.
	/// </summary>
	int SortNormalTable(GachaInfoTableData a, GachaInfoTableData b)
	{
		if(a.GachaSlotGroup > b.GachaSlotGroup) return 1;
		if(a.GachaSlotGroup < b.GachaSlotGroup) return -1;
		return 0;
	}

	void DestroySlotPanel()
	{
		if(_gachaSlotPanel.transform.childCount > 0)
		{
			int _max = _gachaSlotPanel.transform.childCount;
			for(int i =0; i < _max; i ++)
			{
				if(_gachaSlotPanel.transform.GetChild(i) != null)
				{
					UnityEngine.Object.Destroy(_gachaSlotPanel.transform.GetChild(i).gameObject);
				}
			}
		}
	}
	public void SlotPositionSet()
	{
		// The spring is switched off first, so it cannot pull the camera back toward an earlier
		// target after the snap.
		if(_draggCamSpring.enabled)
			_draggCamSpring.enabled = false;
		_draggableCamera.transform.localPosition = Vector3.right * (_cameraMoveCount * _arrowMovingWidth);
	}

	public void OnClickLeftArrow()
	{
		// Steps one page left and lets the spring animate there; on page 0 only the sound plays.
		if(_cameraMoveCount < 0)	_cameraMoveCount = 0;
		if(_cameraMoveCount > 0)
		{
			_cameraMoveCount --;
			_draggCamSpring.target = Vector3.right * (_cameraMoveCount * _arrowMovingWidth);
			_draggCamSpring.enabled = true;
		}

		SoundManager.Instance.PlaySound("UIFX_Button_01");
		ArrowSetting();
	}
	public void OnClickRightArrow()
	{
		// Mirrors the left arrow, bounded by the last page index.
		if(_cameraMoveCount > _slotPanelMax) _cameraMoveCount = _slotPanelMax;
		if(_cameraMoveCount < _slotPanelMax)
		{
			_cameraMoveCount ++;
			_draggCamSpring.target = Vector3.right * (_cameraMoveCount * _arrowMovingWidth);
			_draggCamSpring.enabled = true;
		}

		SoundManager.Instance.PlaySound("UIFX_Button_01");
		ArrowSetting();
	}
	public void ArrowSetting()
	{
		leftArrowObj.SetActive(_cameraMoveCount > 0);
		rightArrowObj.SetActive(_cameraMoveCount < _slotPanelMax );
		FreeAlarmSetting();
	}
	public void FreeAlarmSetting()
	{
		// The alarm shows only while the camera is before the last page and at least one
		// registered normal slot is free.
		if(_cameraMoveCount < _slotPanelMax )
		{
			for(int i =0; i < _listShopNoramlGachaSlot.Count; i++)
			{
				if(_listShopNoramlGachaSlot[i].IsFree)
				{
					freeAlarmObj.SetActive(true);	
					return;
				}
			}
			freeAlarmObj.SetActive(false);	
		}
		else
		{
			freeAlarmObj.SetActive(false);	
		}
	}
	float					_firstToughPosY = 0f;
	public void OnPress()
	{
		_firstToughPosY = UICamera.currentTouch.pos.x;
	}
	public void OnRelease()
	{
		// A drag longer than 20 units turns the page: pressing at x 500 and releasing at 560 gives
		// -60, which goes one page left. Shorter drags do nothing.
		float value = _firstToughPosY - UICamera.currentTouch.pos.x;
		if(value < -20f)
		{
			OnClickLeftArrow();
		}
		else if(value > 20f)
		{
			OnClickRightArrow();
		}
	}
}
