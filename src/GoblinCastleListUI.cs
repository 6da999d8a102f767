/*
 * Scrollable list of goblin castle targets, built from CastleLobbyUI's goblin_info. Show requests
 * fresh goblin info when the panel opens, destroys the old rows and adds one GoblinCastleListSlot
 * per non-null entry, stacked downward. The first Show schedules one more Show 0.1 seconds later,
 * which rebuilds the rows again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GoblinCastleListUI : MonoBehaviour {

	public static GoblinCastleListUI Instance = null;
	public GameObject _uiObj;

	public UILabel txt_title;
	public UILabel txt_info;
	public GameObject slot_prefab;
	public GameObject slot_root;
	public UIDraggableCamera draggable_camera;

	private bool _isFirst = true;

	public float slot_Ysize = 100f;

	List<GoblinCastleListSlot> _slotList = new List<GoblinCastleListSlot>();

	void Awake() {
		// A second copy destroys itself; the first copy stays registered.
		if (Instance != null) {
			Destroy(gameObject);
			return;
		}
		Instance = this;
		
		gameObject.SetActive(false);
	}

	void Start() 
	{
		_uiObj.SetActive(true);

		// Points the scroll viewport at the camera named "UI Camera1" and stops at the first
		// match.
		Camera[] _cams = Camera.allCameras;
		if (_cams != null) {
			for (int i = 0; i < _cams.Length; i++) {
				if (_cams[i].name.Equals("UI Camera1")) {
					var viewPort = draggable_camera.GetComponent<UIViewport>();
					if (viewPort != null) {
						viewPort.sourceCamera = _cams[i];
					}
					break;
				}
			}
		}
	}

	private void Localization()
	{
		txt_title.text = InGameMessageTable.GetPropertyFromLanguage("GoblinCastleListUI_Title");
		txt_info.text = InGameMessageTable.GetPropertyFromLanguage("GoblinCastleListUI_Info");
	}

	/// <summary>
	/// Localization runs only while _isFirst is true.
	/// </summary>
	public void Show() 
	{
		if(_isFirst) {
			Localization();
		}

		// Fresh goblin info is requested only when the panel goes from hidden to shown.
		if (gameObject.activeSelf == false) {
			gameObject.SetActive(true);
			CastleLobbyUI.Instance.Send_C2S_Goblin_Info();
		}

		
		// Children are collected first because detaching each one lowers childCount immediately,
		// which would skip rows if done during the same loop.
		List<Transform> listDelete = new List<Transform>();

		for (int i = 0; i < slot_root.transform.childCount; i++) {
			Transform trans = slot_root.transform.GetChild(i);
			listDelete.Add(trans);
		}

		for (int i = 0; i < listDelete.Count; i++) {
			listDelete[i].parent = null;
			Destroy(listDelete[i].gameObject);
		}

		// count is separate from i so null entries leave no gap, e.g. with slot_Ysize 100 the rows
		// sit at y 0, -100, -200. Each slot still receives its real index i.
		int count = 0;
		GoblinInfo[] _goblinInfos = CastleLobbyUI.Instance.GoblinInfoPacketData.goblin_info;
		for (int i = 0; i < _goblinInfos.Length; i++) {
			if (_goblinInfos[i] != null) {

				GameObject _go = NGUITools.AddChild(slot_root, slot_prefab);
				
				GoblinCastleListSlot _slot = _go.GetComponent<GoblinCastleListSlot>();
				_slot.SettingSlot(i, draggable_camera);
				_slot.transform.localPosition = new Vector3(0f, -(slot_Ysize * count), 0f);
				_slotList.Add(_slot);
				count++;
			}
		}
		// Resets the scroll camera to a fixed starting position.
		draggable_camera.transform.localPosition = new Vector3(0f, -20000f, 0f);
		
		// _isFirst is already false when WaitActive calls Show again, so the delayed rebuild
		// happens only once.
		if (_isFirst) {
			_isFirst=false;
			StopCoroutine("WaitActive");
			StartCoroutine("WaitActive");
		}
	}

	IEnumerator WaitActive() 
	{
		yield return new WaitForSeconds(0.1f);
		Show();
	}



	public void Hide() 
	{
		gameObject.SetActive(false);
	}
}
