/*
 * Shows a brief popup for collected gather-event items. Show looks up the event's item icon,
 * writes the count, plays the appear animation and starts Hide, which deactivates the object one
 * second later.
 */
using UnityEngine;
using System.Collections;

public class GetCollectItemUI : MonoBehaviour {
	public static GetCollectItemUI Instance;

	public UISprite _sprite_ItemIcon;
	public UILabel _label_Count;
	public Animation _appearAnimation;

	void Awake() {
		Instance = this;

		this.gameObject.SetActive(false);
	}

	public void Show(EventGatherType eventType, int count) {
		GatherEventInfo g_info = UserInfo.Instance.GetGatherEventInfo(eventType);
		ItemTableData itemData = Table<ItemTableData>.GetProperty(g_info.gather_item_table_id);
		_sprite_ItemIcon.spriteName = itemData.IconID;
		// The count uses thousands separators, so 12345 becomes "X 12,345".
		_label_Count.text = string.Format("X {0}",count.ToString("#,##0"));
		this.gameObject.SetActive(true);
		_appearAnimation.Play("appear");
		StartCoroutine("Hide");
	}

	IEnumerator Hide() {
		yield return new WaitForSeconds(1.0f);
		this.gameObject.SetActive(false);
	}
}
