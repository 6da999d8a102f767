/*
 * Fills one row of the adventure-ready friend list from an AdvFriendInfo and handles its two
 * actions. SetInfo copies hero table data, level, enchant, stars, last-use time and nickname into
 * the widgets. The toggle selects or clears this friend's uid on AdvReadyUI.Instance, and the
 * request button sends a friend request packet for the same uid. Localized captions are written
 * once, in Start.
 */
using UnityEngine;

public class AdvFriendSlotUI : MonoBehaviour {
	public UISprite _heroIcon;

	public UILabel _lable_HeroLevel;
	public UILabel _lable_FriendNickname;
	
	public UIToggle _withButton;
	public UILabel _lable_HeroName;
	public UILabel _label_HeroTitle;
	public UILabel _label_last_login_time;
	public UISprite[] _gradeStars;

	public UISprite _sprite_attributeGrade;
	public UISprite _sprite_attribute;
	
	public UIButton _requestFriendButton;
	
	public AdvFriendInfo _info;

	public UILabel _staticLabel_request_friends;
	public UILabel _txt_withBtn;
	
	public UILabel _label_Enchant;

	public UIDragCamera _dragCamera;
	
	public void Start() {
		Localization();
	}
	
	public void Localization() {
		_staticLabel_request_friends.text = InGameMessageTable.GetPropertyFromLanguage("AdvFriendListSlot_RequstFriend");
		_txt_withBtn.text = InGameMessageTable.GetPropertyFromLanguage("AdvFriendListSlot_PlayWith_Friend");
	}
	
	public void SetInfo(AdvFriendInfo info, UIDraggableCamera draggableCamera) {
		_info = info;
		_dragCamera.draggableCamera=draggableCamera;
		// If the hero id is not in HeroTableData, the method stops here, after _info and the drag
		// camera are set but before any label, the nickname or the request button is touched.
		HeroTableData property = Table<HeroTableData>.GetProperty(_info.hero_table_id);
		if (property == null) {
			return;
		}
		_heroIcon.spriteName = property.IconID;
		_lable_HeroLevel.text = string.Format("Lv{0}",info.hero_level);
		_lable_HeroName.text = property.Name;
		_label_HeroTitle.text = property.Title;
		_label_last_login_time.text = string.Format(
			InGameMessageTable.GetPropertyFromLanguage("_lastConnectTime"), GameUtil.GetTimeString(_info.last_use_seconds));
		if (info.hero_enchant <= 0) {
			_label_Enchant.text = string.Empty;
		}
		else {
			_label_Enchant.text = string.Format("+{0}",info.hero_enchant);
		}
		// Shows the first Grade stars: with Grade 3 and five stars, stars 0 to 2 are active and
		// stars 3 and 4 are hidden.
		for (int i = 0; i < _gradeStars.Length; i++) {
			_gradeStars[i].gameObject.SetActive(property.Grade > i);
		}
	
		_lable_FriendNickname.text = _info.nickname;
		
		_requestFriendButton.gameObject.SetActive(_info.is_recommand);


		// Attribute sprites change only for a positive id that is found in EquipItemTableData;
		// otherwise they keep what they showed before.
		if(info.hero_attribute_id > 0) {
			EquipItemTableData equipData = Table<EquipItemTableData>.GetProperty(info.hero_attribute_id);
			if(equipData != null) {
				_sprite_attribute.spriteName = equipData.Icon_Name;
				_sprite_attributeGrade.spriteName = EquipItemTableData.AttrIconBackName(equipData.Star);
			}
		}
	}

	public void OnToggleClick() {
		if (_withButton.value) {
			AdvReadyUI.Instance.SetWithFriend(_info.uid);
		}
		else {
			// Unchecking clears the selection only when AdvReadyUI's current friend hero has this
			// slot's uid, so it does not drop a friend chosen in another slot.
			if (AdvReadyUI.Instance._friendHeroInfo != null && AdvReadyUI.Instance._friendHeroInfo.uid.Equals(_info.uid)) {
				AdvReadyUI.Instance.SetWithFriend(string.Empty);
			}
		}
	}
	
	public void SetToggle(bool flag) {
		_withButton.value = false;
	}
	
	public void OnRequestFriendButtonClick() {
		CPacket send = new CPacket();
		C2S_FriendRequest output = new C2S_FriendRequest();
		output.friend_request_user_uid = _info.uid;
		send.AddBsonPacket (output, PacketType.Friend_Request_Other);
		ClientSocket.Instance.SendPacketWaitRequest (send);
		
		_requestFriendButton.isEnabled = false;
	}
}
