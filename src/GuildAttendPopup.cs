/*
 * Popup that lists guild attendance reward tiers. Awake registers the static Instance, activates
 * ui_obj and then hides the popup's own object. Show fills the fixed title and info text on its
 * first call and activates the popup. The first call that gets reward rows creates one
 * GuildAttendRewardSlot per row under _listView and asks the table to reposition.
 */
using UnityEngine;

public class GuildAttendPopup : MonoBehaviour
{
	public static GuildAttendPopup Instance;
	public GameObject ui_obj;

	public UILabel txt_Title;
	public UILabel txt_info;
	
	public UIDraggableCamera _draggableCamera;
	public UITable _listView;
	public GameObject _guildAttendRewardSlot;
	
	GuildAttendRewardData[] data;

	private bool _isFirstShow = true;

	private void Awake()
	{
		Instance = this;
		ui_obj.SetActive(true);
		gameObject.SetActive(false);
	}

	private void Start()
	{
		_draggableCamera.GetComponent<UIViewport>().sourceCamera = GuildMainUI.Instance.UI_Camera;
	}
	
	private void Localization()
	{
		txt_Title.text = "길드 출석 보상";
		txt_info.text = "매일 00시, 우편으로 자동 지급됩니다.";
	}

	public void Show()
	{
		if (_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}
		gameObject.SetActive(true);
		// Slots are built only once: after data holds rows, later calls just reactivate the popup.
		// If the table returned null, data stays null and the next Show tries again.
		if (data != null)
		{
			return;
		}

		data = GuildAttendRewardTable.GetRewardType(1);
		if (data != null)
		{
			for (int i = 0; i < data.Length; i++)
			{
				NGUITools.AddChild(_listView.gameObject, _guildAttendRewardSlot)
					.GetComponent<GuildAttendRewardSlot>().init(data[i]);
			}
		}

		_listView.repositionNow = true;
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
	
	public void OnClickClose()
	{
		Hide();
	}
}
