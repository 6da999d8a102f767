/*
 * Lists event links from the EventLinkTableData table as a grid of EventLinkItem children under
 * _TableObj, inside a draggable camera view. Awake keeps a single instance and hides it. Start
 * binds the stretch and viewport to the camera named "UI Camera2". Each Show localizes the title
 * once, destroys the old children and rebuilds the grid from rows whose Event_OnOFF is 1.
 */
using UnityEngine;

public class EventLinkUI : MonoBehaviour {
	public static EventLinkUI Instance;
	public GameObject _uiObj;
	public UILabel _Txt_titleLabel;
	public GameObject _itemSlotObj;
	public EventLinkTableData[] _eventList;
	public UIDraggableCamera _draggableCamera;
	public GameObject _TableObj;
	
	private bool _isFirstShow = true;
	
	private float itemWidth = 220;
	private float itemHight = 180;
	
	void Awake()
	{
		// A second copy destroys itself, so Instance stays the first one.
		if (Instance)
		{
			UnityEngine.Object.Destroy(gameObject);
			return;
		}
		Instance = this;
		_uiObj.SetActive(true);
		
		gameObject.SetActive(false);
	}
	
	// Use this for initialization
	void Start () {
		_isFirstShow = true;
		// Only the first camera with that exact name is used. If none matches, the stretch and
		// viewport keep their settings.
		Camera[] cam = Camera.allCameras;
		if (cam != null){
			for(int i=0;i<cam.Length;i++){
				if(cam[i].name.Equals("UI Camera2")){
					UIStretch stretch = GetComponent<UIStretch>();
					if(stretch != null){
						stretch.uiCamera = cam[i];
					}
					
					UIViewport view = _draggableCamera.GetComponent<UIViewport>();
					if(view != null){
						view.sourceCamera = cam[i];
					}
					
					break;
				}
			}
		}
	}
	private void Localization(){
		this._Txt_titleLabel.text = InGameMessageTable.GetPropertyFromLanguage("label_Envent_Link_Title");
	}
	
	public void Show(){
		if(_isFirstShow){
			this.Localization();
			_isFirstShow = false;
		}
		gameObject.SetActive(true);
		ItemDestroy();
		if(Table<EventLinkTableData>.DataList != null && Table<EventLinkTableData>.DataList.Length > 0)
		{
			// Items advance by itemWidth 220 along a row, and the row drops by itemHight 180. The
			// first four shown items sit at x 0, 220, 440 and 660, and the fifth lands at (0,
			// -180).
			Vector3 itemPos = Vector3.zero;			
			_eventList = Table<EventLinkTableData>.DataList;
			int shownCount = 0;
			for(int i= 0;i<_eventList.Length;i++)
			{
				if(_eventList[i].Event_OnOFF.Equals(1)){
					EventLinkItem prefab =  NGUITools.AddChild(_TableObj, _itemSlotObj).GetComponent<EventLinkItem>();
					prefab.transform.localPosition = itemPos;
					prefab.Set(_eventList[i]);
					
					UIDragCamera drag = prefab._iconSprite.GetComponent<UIDragCamera>();
					if(drag != null){
						drag.draggableCamera = _draggableCamera;
					}
					
					// Wrapping uses the count of shown items, so the row breaks after every
					// fourth shown entry.
					shownCount++;
					if(shownCount%4 == 0){		
						itemPos.x = 0f;
						itemPos += Vector3.down * itemHight;
						
					}else{
						itemPos += Vector3.right * itemWidth;
					}
				}
			}			
			// The check counts every table row, including rows switched off. Eight or fewer rows
			// turn off vertical dragging.
			if(_eventList.Length <= 8){
				_draggableCamera.scale.y = 0f;
			}else{
				_draggableCamera.scale.y = 1f;
			}
		}
		_draggableCamera.transform.localPosition = Vector3.right * 3000f;
	}
	
	/// <summary>
	/// Destroy only takes effect at the end of the frame, so the children are still present while
	/// this loop reads them by index.
	/// </summary>
	private void ItemDestroy(){
		int childNumber = _TableObj.transform.childCount;
		for(int i= 0;i<childNumber;i++)
		{
			Transform child = _TableObj.transform.GetChild(i);
			if(child != null){
				Destroy(child.gameObject);
			}
		}
	}
	
	public void Hide(){
		gameObject.SetActive(false);
	}
	public void OnClickClose(){
		Hide();
	}
}
