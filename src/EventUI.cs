/*
 * Drives the event list window. Show localizes once, opens the window, hides the top info bar and
 * asks UserInfo for the event list. UpdateUI rebuilds every slot from
 * UserInfo.Instance._eventList, and Hide closes the window and shows the top bar again.
 */
using UnityEngine;

using System.Collections.Generic;

public class EventUI : MonoBehaviour {
	public static EventUI Instance;

	public GameObject _uiObj;
	public UILabel _staticLabel_Title;
	public UILabel _staticLabel_Close;
	public GameObject _eventSlotRes;
	public UITable _listTable;
	public UIDraggableCamera draggable_camera;

	bool _isFirstShow = true;

	List<EventSlotUI> _list = new List<EventSlotUI>();

	void Awake() {
		Instance = this;

		// The viewport draws through the camera named "UI Camera2"; the object then hides itself
		// until Show.
		draggable_camera.GetComponent<UIViewport>().sourceCamera = System.Array.Find(Camera.allCameras, cam => cam.name == "UI Camera2");
		this.gameObject.SetActive(false);
	}

	void Localization() {
		_staticLabel_Title.text = InGameMessageTable.GetPropertyFromLanguage("EventTitle");
		_staticLabel_Close.text = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionMsgBtnClose");
	}

	void Start() {
		_uiObj.SetActive(true);
	}

	public void Show() {
		if (_isFirstShow) {
			Localization();
			_isFirstShow = false;
		}

		this.gameObject.SetActive(true);
		TopInfoUI.Instance.Hide();
		UserInfo.Instance.Send_C2S_Event_List();
	}

	public void Hide() {
		this.gameObject.SetActive(false);
		TopInfoUI.Instance.Show();
	}

	public void UpdateUI() {
		// Old slots are destroyed rather than reused, so every call starts from an empty list.
		for (int i = 0; i < _list.Count; ++i) {
			Destroy(_list[i].gameObject);
		}
		_list.Clear();

		if (UserInfo.Instance._eventList.event_list != null) {
			for (int i = 0; i < UserInfo.Instance._eventList.event_list.Length; ++i) {
				GameObject newChild = NGUITools.AddChild(_listTable.gameObject, _eventSlotRes);
				if (newChild) {
					EventSlotUI slot = newChild.GetComponent<EventSlotUI>();
					if (slot) {
						slot.SetInfo(UserInfo.Instance._eventList.event_list[i]);
						slot.drag_camera.draggableCamera = draggable_camera;
						// Rows step 91 units down: the third event (i = 2) sits at y -182.
						slot.transform.localPosition = new Vector3(0f, -91f * i, 0f);
						_list.Add(slot);
					}
				}
			}
		}

		// The spring is turned off so it does not pull the camera away from the reset position at
		// y 42.
		draggable_camera.GetComponent<SpringPosition>().enabled = false;
		draggable_camera.transform.localPosition = new Vector3(0f, 42f, 0f);
	}
}
