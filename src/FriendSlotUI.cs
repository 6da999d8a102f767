/*
 * Shows one entry of the friend list and handles its buttons. SetInfo copies the FriendInfo into
 * labels and icons. It then either enables the friendship-point button or disables it and shows a
 * time string. Delete asks for confirmation through MessageBoxUI, which is given the method name
 * Send_C2S_Friend_Delete. The friendship, visit and PvP actions all use this friend's user_uid,
 * and the PvP button first checks the team battle party and offers team setup through GoTeamSet.
 */
using UnityEngine;

public class FriendSlotUI : MonoBehaviour {
	FriendInfo _info;
	/// <summary>
	/// Exposes the FriendInfo last passed to SetInfo; setting it does not refresh the labels.
	/// </summary>
	public FriendInfo Info {
		get { return _info; }
		set { _info = value; }
	}

	public UISprite _profileBG;
	public UISprite _heroIcon;
	public UISprite[] _sprite_grade;
	
	public UISprite _sprite_attributeGrade;
	public UISprite _sprite_attribute;
	
	public UILabel _label_heroLevel;
	public UILabel _label_heroEnchant;

	public UILabel _nickName;
	public UILabel _lastConnectTime;

	public UIButton _button_SendFriendshipPoint;
	public UILabel _label_SendFriendship;
	
	public UILabel _staticLabel_FriendVisit;
	public UILabel _staticLabel_FriendDelete;
	
	public UISprite _spriteTransLevelGaurd;

	void Start() {
		_staticLabel_FriendVisit.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_FriendVisit");
		_staticLabel_FriendDelete.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_FriendDelete");
	}
	
	public void SetInfo(FriendInfo info) {
		_info = info;

		_nickName.text = info.nickname;
		_lastConnectTime.text = string.Format(GameUtil.GetTimeString(info.last_connect_time));
		
		HeroTableData property = Table<HeroTableData>.GetProperty(info.rep_chr_table_id);
		if(property != null) {
			_heroIcon.spriteName = property.IconID;

			if (_sprite_grade != null && _sprite_grade.Length > 0) {
				for (int i = 0; i < _sprite_grade.Length; i++) {
					_sprite_grade[i].gameObject.SetActive(property.Grade > i);
				}
			}
		}
		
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

		// A zero send time enables the button with its caption. Any other value disables the
		// button and shows the time string for 86400 minus that value, so 3600 gives
		// GetTimeString(82800).
		if (info.last_send_friendship_point_time == 0) {
			_button_SendFriendshipPoint.isEnabled = true;
			_label_SendFriendship.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_SendFriendship");
		}
		else {
			_button_SendFriendshipPoint.isEnabled = false;
			_label_SendFriendship.text = GameUtil.GetTimeString(86400 - info.last_send_friendship_point_time);
		}
		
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
	
	public void DeleteButtonClick() {
		string delete_string = string.Empty;
		string button_ok_str = string.Empty;
		
		delete_string = InGameMessageTable.GetPropertyFromLanguage("FriendSlotUI_FriendDelete");
		
		button_ok_str = InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok");

		// The box opens only when both message strings and the nickname are non-empty; the
		// nickname fills {0} of the localized text.
		if (!string.IsNullOrEmpty(delete_string) && !string.IsNullOrEmpty(button_ok_str) && _info != null && !string.IsNullOrEmpty(_info.nickname)) {
			delete_string = string.Format(delete_string, _info.nickname);
			
			// The confirm target is passed as a string, so it must be kept in step with that
			// method's name whenever either one changes.
			MessageBoxUI.Instance.PushMessageBox(delete_string, this.gameObject, "Send_C2S_Friend_Delete", button_ok_str);
		}
	}

	public void Send_C2S_Friend_Delete() {
		CPacket send = new CPacket();
		C2S_DeleteGameFriend output = new C2S_DeleteGameFriend();
		output.user_uid = _info.user_uid;
		send.AddBsonPacket (output, PacketType.Friend_Delete);
		ClientSocket.Instance.SendPacketWaitRequest (send);
	}
	
	public void SendFriendshipPointButtonClick() {
		CPacket send = new CPacket();
		C2S_SendFriendshipPoint output = new C2S_SendFriendshipPoint();
		output.user_uid = _info.user_uid;
		send.AddBsonPacket (output, PacketType.Friend_Send_Point);
		ClientSocket.Instance.SendPacketWaitRequest (send);
		// The slot that sent the point is recorded on GameFriendUI.Instance after the packet is
		// queued.
		GameFriendUI.Instance.send_user_slot = this;
	}
	
	public void VisitButtonClick() {
		if (SomeoneUI.Instance != null) {
			if (!string.IsNullOrEmpty(_info.user_uid) && !string.IsNullOrEmpty(_info.nickname)) {
				SomeoneUI.Instance.Send_C2S_Someone_Hero(_info.user_uid, _info.nickname);
			}
		}
	}
	public void OnClickPvpButton() {

		// A null party skips these checks and goes straight to team validation.
		if(HeroInven.Instance.HeroInvenData.teamBattle_party != null) {
			if(HeroInven.Instance.HeroInvenData.teamBattle_party.Length <= 0 ) {
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_valueHeroPvpTeam_CheckMember"), this.gameObject, "GoTeamSet", InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoHeroManage"));
				return;
			} else {
				bool is_set_team = false;
				// The team counts as set if any entry is above zero: {0, 0, 15} passes, while {0,
				// 0, 0} opens the team setup box.
				for(int i =0 ;i < HeroInven.Instance.HeroInvenData.teamBattle_party.Length ; ++i) {
					if(HeroInven.Instance.HeroInvenData.teamBattle_party[i] > 0) {
						is_set_team = true;
						break;
					}
				}
				if(!is_set_team) {
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_valueHeroPvpTeam_CheckMember"), this.gameObject, "GoTeamSet", InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoHeroManage"));
					return;
				}
			}
		}
		
		
		
		// When validation fails, the player can still start through SendFriendPvpStart or go to
		// team setup; when it passes, the match request is sent at once.
		if (!HeroUIValidation.Instance.CheckTeamMemeberPvp(HeroUIValidation.Type.kStartPvpTeam)) {
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_valueFriendPvp_CheckMember_NoFull"), this.gameObject, "SendFriendPvpStart",
				InGameMessageTable.GetPropertyFromLanguage("adv_ready_auto_repeat_start"), this.gameObject, "GoTeamSet", InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoHeroManage"));
		}
		else {
			SendFriendPvpStart();
		} // else
	} // OnClickPvpButton

	public void SendFriendPvpStart() {
		CPacket packet = new CPacket();
		C2S_FriendPvpStart message = new C2S_FriendPvpStart();
		message.friend_uid = _info.user_uid;
		// The friend PvP flag is set on PvpTeamManager before the start packet is queued.
		PvpTeamManager.Instance.isFriendPvp = true;
		packet.AddBsonPacket(message, PacketType.Friend_Pvp);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	} // SendFriendPvpStart

	public void GoTeamSet() {
		FriendUI.Instance.OnClickTeamManage();
	}
}
