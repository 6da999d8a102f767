/*
 * Keeps only a window of slot objects active as this transform scrolls. Set stores the slots, the
 * per-slot spacing, the visible count, the axis and a step multiplier, records the start position
 * and hides slots past the window. Update then moves a window index one step whenever the position
 * crosses a step boundary, snaps the position to that boundary and toggles one slot at each edge.
 * Until Set runs, the slot list is empty and Update returns at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraDragScroll : MonoBehaviour {
	float slot_Grab;
	int MAX_VIEW_SLOT;
	
	Transform _cameraTrans;
	float _cameraLastPos;
	int _lastSlotNum;
	List<GameObject> _slotObjList = new List<GameObject>();
	Vector3 _camPos = new Vector3();

	float multiple			= 1;
	bool isHorizontal		= true;

	void Awake() {
		_cameraTrans = this.transform;
	}

	public void Set(List<GameObject> _obj,float _slot_Grab,int _maxViewSlot,bool _isHorizontal,float _multiple = 1) {
		if ( _cameraTrans == null )	_cameraTrans	= this.transform;
		
		_slotObjList 			= _obj;			// 슬롯 객체
		slot_Grab				= _slot_Grab;		// 슬롯 하나당 차이
		// The window is padded by 3; with _maxViewSlot 5 it is 8, and slots 0 to 8 stay active.
		MAX_VIEW_SLOT			= _maxViewSlot + 3;	// 최대 표시되는 슬롯 갯수
		multiple				= _multiple;		// 몇단계로 움직일지
		isHorizontal			= _isHorizontal;	// 가로나, 세로
		_lastSlotNum			= 0;				// 지나간 슬롯
		_cameraLastPos			= isHorizontal?_cameraTrans.localPosition.x:_cameraTrans.localPosition.y;	// 기준점

		// 처음에는 isActive 를 비표시 한다
		for ( int i = 0; i < _slotObjList.Count; i++ ) {
			if ( i > MAX_VIEW_SLOT ) {
				_slotObjList[i].SetActive(false);
			}
		}
	}

	void Update () {
		if ( _slotObjList == null || _slotObjList.Count == 0 )
			return;
		
		// Each direction moves at most one step per frame, so a large jump is caught up over
		// several frames.
		if ( isHorizontal ) {
			// 오른쪽으로 움직일라면
			if ( _slotObjList.Count > _lastSlotNum + MAX_VIEW_SLOT ) {
				// With spacing 100, multiple 1 and start 0, reaching x ≥ 100 moves the boundary to
				// 100 and snaps x to 100.
				if ( _cameraTrans.localPosition.x >= _cameraLastPos + slot_Grab * multiple ) {
					_cameraLastPos			= _cameraLastPos + slot_Grab * multiple;
					
					_camPos.x				= _cameraLastPos;
					_camPos.y				= _cameraTrans.localPosition.y;
					_cameraTrans.localPosition	= _camPos;
					
					if ( _lastSlotNum > 1 ) {
						// Going forward hides the slot two behind the window index and shows the
						// slot at the window's far edge.
						_slotObjList[(_lastSlotNum) - 2].gameObject.SetActive(false);
					}
					if ( _slotObjList.Count >= _lastSlotNum + MAX_VIEW_SLOT ) {
						_slotObjList[(_lastSlotNum) + MAX_VIEW_SLOT].gameObject.SetActive(true);
					}
					
					_lastSlotNum++;
				}
			}
			
			if ( _lastSlotNum > 0 ) {
				if ( _cameraTrans.localPosition.x < _cameraLastPos ) {
					// The boundary moves back one step while x is set one step ahead of it. With
					// boundary 100 and x at 95, the boundary becomes 0 and x becomes 100.
					_cameraLastPos			= _cameraLastPos - slot_Grab * multiple;
					
					_camPos.x				= _cameraLastPos + slot_Grab * multiple;
					_camPos.y				= _cameraTrans.localPosition.y;
					_cameraTrans.localPosition	= _camPos;
					
					if ( _lastSlotNum > 1 ) {
						_slotObjList[(_lastSlotNum) - 2].gameObject.SetActive(true);
					}
					if ( _slotObjList.Count >= _lastSlotNum + MAX_VIEW_SLOT ) {
						_slotObjList[(_lastSlotNum) + MAX_VIEW_SLOT - 1].gameObject.SetActive(false);
					}
					
					_lastSlotNum--;
				}
			}
		}
		else {
			// 아래쪽으로 움직일라면
			if ( _slotObjList.Count > _lastSlotNum + MAX_VIEW_SLOT ) {
				// Vertical scrolling goes forward as y decreases, so the boundary moves down.
				if ( _cameraTrans.localPosition.y <= _cameraLastPos - slot_Grab * multiple ) {
					_cameraLastPos			= _cameraLastPos - slot_Grab * multiple;
					
					_camPos.x				= _cameraTrans.localPosition.x;
					_camPos.y				= _cameraLastPos;
					_cameraTrans.localPosition	= _camPos;
					
					if ( _lastSlotNum > 1 ) {
						_slotObjList[(_lastSlotNum) - 2].gameObject.SetActive(false);
					}
					if ( _slotObjList.Count >= _lastSlotNum + MAX_VIEW_SLOT ) {
						_slotObjList[(_lastSlotNum) + MAX_VIEW_SLOT].gameObject.SetActive(true);
					}
					
					_lastSlotNum++;
				}
			}
			
			if ( _lastSlotNum > 0 ) {
				// Moving up past the boundary steps back, setting y one step below the new
				// boundary.
				if ( _cameraTrans.localPosition.y > _cameraLastPos ) {
					_cameraLastPos			= _cameraLastPos + slot_Grab * multiple;
					
					_camPos.x				= _cameraTrans.localPosition.x;
					_camPos.y				= _cameraLastPos - slot_Grab * multiple;
					_cameraTrans.localPosition	= _camPos;
					
					if ( _lastSlotNum > 1 ) {
						_slotObjList[(_lastSlotNum) - 2].gameObject.SetActive(true);
					}
					if ( _slotObjList.Count >= _lastSlotNum + MAX_VIEW_SLOT ) {
						_slotObjList[(_lastSlotNum) + MAX_VIEW_SLOT - 1].gameObject.SetActive(false);
					}
					
					_lastSlotNum--;
				}
			}
		}
	}
}
