/*
 * Shows one pending incoming friend request from a FriendInfo and sends the player's answer.
 * SetInfo fills the nickname, last-connect time, hero icon, grade stars, level, enchant, attribute
 * icons and trans-level marker. The accept and reject buttons both go through
 * SendFriendRequestAnswer, which posts the answer for the requester's uid and passes that uid to
 * UserInfo.Instance.RequestFriendListDeleteUser. The visit button hands the requester's uid and
 * nickname to SomeoneUI.
 */
using UnityEngine;

public class AnswerWaitFriendSlotUI : MonoBehaviour {
	FriendInfo _info;

	public UISprite _profileBG;
	public UISprite _heroIcon;
	public UISprite[] _sprite_grade;
	
	public UISprite _sprite_attributeGrade;
	public UISprite _sprite_attribute;
	
	public UILabel _label_heroLevel;
	public UILabel _label_heroEnchant;

	public UILabel _nickName;
	public UILabel _lastConnectTime;

	public UILabel _staticlabel_Friend_Request_Answer_Accept_Send;
	public UILabel _staticlabel_Friend_Request_Answer_Rejected_Send;
	public UILabel _staticLabel_FriendVisit;

	public UISprite _spriteTransLevelGaurd;

	void Start() {
		_staticlabel_Friend_Request_Answer_Accept_Send.text = InGameMessageTable.GetPropertyFromLanguage("_staticlabel_Friend_Request_Answer_Accept_Send");
		_staticlabel_Friend_Request_Answer_Rejected_Send.text = InGameMessageTable.GetPropertyFromLanguage("_staticlabel_Friend_Request_Answer_Rejected_Send");
		_staticLabel_FriendVisit.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_FriendVisit");
	}
	
	public void SetInfo(FriendInfo info) {
		_info = info;
	
		_nickName.text = info.nickname;
		_lastConnectTime.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_lastConnectTime"),
		                                      GameUtil.GetTimeString(info.last_connect_time));
		
		HeroTableData property = Table<HeroTableData>.GetProperty(info.rep_chr_table_id);
		if(property != null) {
			_heroIcon.spriteName = property.IconID;

			if (_sprite_grade != null && _sprite_grade.Length > 0) {
				for (int i = 0; i < _sprite_grade.Length; i++) {
					_sprite_grade[i].gameObject.SetActive(property.Grade > i);
				}
			}
		}
		
		// With hero_level 0 or below, the level label is not written and keeps its earlier text.
		// Enchant is cleared to empty for 0 or below, and 7 gives "+7".
		if (_info.hero_level > 0) {
			_label_heroLevel.text = string.Format("Lv.{0}", _info.hero_level);
		}
		
		if (_info.hero_enchant > 0) {
			_label_heroEnchant.text = string.Format("+{0}", _info.hero_enchant);
		}
		else {
			_label_heroEnchant.text = string.Empty;
		}
		
		if (_info.hero_attribute_id > 0) {
			EquipItemTableData equipAttri = Table<EquipItemTableData>.GetProperty(_info.hero_attribute_id);
			if (equipAttri != null) {
				_sprite_attribute.spriteName = equipAttri.Icon_Name;
				_sprite_attributeGrade.spriteName = EquipItemTableData.AttrIconBackName(equipAttri.Star);
			}
		}
		
		// The marker is optional on the prefab. It is switched only when its active state differs
		// from whether trans_level is above zero.
		if(_spriteTransLevelGaurd != null) {
			if(0 < info.trans_level) {
				if(!_spriteTransLevelGaurd.gameObject.activeSelf)
					_spriteTransLevelGaurd.gameObject.SetActive(true);
			}
			else {
				if(_spriteTransLevelGaurd.gameObject.activeSelf)
					_spriteTransLevelGaurd.gameObject.SetActive(false);
			}
		}
	}
	
	public void SendFriendRequestAcceptButtonClick() {
		SendFriendRequestAnswer(true);
	}
	
	public void SendFriendRequestRejectedButtonClick() {
		SendFriendRequestAnswer(false);
	}
	
	public void VisitButtonClick() {
		if (SomeoneUI.Instance != null) {
			// Both the uid and the nickname must be non-empty; otherwise the click does nothing.
			if (!string.IsNullOrEmpty(_info.user_uid) && !string.IsNullOrEmpty(_info.nickname)) {
				SomeoneUI.Instance.Send_C2S_Someone_Hero(_info.user_uid, _info.nickname);
			}
		}
	}
	
	public void SendFriendRequestAnswer(bool answer) {
		CPacket send = new CPacket();
		C2S_FriendRequestAnswer output = new C2S_FriendRequestAnswer();
		output.request_user_uid = _info.user_uid;
		output.answer = answer;
		send.AddBsonPacket (output, PacketType.Friend_Request_Answer);
		ClientSocket.Instance.SendPacketWaitRequest (send);
		
		// The local removal happens right after the packet is queued and does not depend on the
		// server's reply.
		UserInfo.Instance.RequestFriendListDeleteUser(_info.user_uid);
	}
}
