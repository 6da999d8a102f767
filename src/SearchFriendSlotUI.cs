/*
 * Shows one friend-search result: the user's representative hero icon, grade stars, level,
 * enchant, attribute and transcend guard sprite. Its buttons send a friend request or open the
 * user's visit screen. SetInfo stores the FriendInfo that both buttons later read.
 */
using UnityEngine;

public class SearchFriendSlotUI : MonoBehaviour
{
    private FriendInfo _info;

    public UISprite _profileBG;
    public UISprite _heroIcon;
    public UISprite[] _sprite_grade;
    public UISprite _sprite_attributeGrade;
    public UISprite _sprite_attribute;
    public UILabel _label_heroLevel;
    public UILabel _label_heroEnchant;
    public UILabel _nickName;
    public UILabel _lastConnectTime;

    public UILabel _staticlabel_Friend_Request_Send;
    public UILabel _staticLabel_FriendVisit;

    public UISprite _spriteTransLevelGaurd;

    void Start()
    {
        _staticlabel_Friend_Request_Send.text = InGameMessageTable.GetPropertyFromLanguage("_staticlabel_Friend_Request_Send");
        _staticLabel_FriendVisit.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_FriendVisit");
    }

    public void SetInfo(FriendInfo info)
    {
        _info = info;
        _nickName.text = info.nickname; 
        _lastConnectTime.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_lastConnectTime"), GameUtil.GetTimeString(info.last_connect_time));

        HeroTableData heroData = Table<HeroTableData>.GetProperty(info.rep_chr_table_id);
        if (heroData != null)
        {
            _heroIcon.spriteName = heroData.IconID;

            if (_sprite_grade != null && _sprite_grade.Length > 0)
            {
                for (int i = 0; i < _sprite_grade.Length; i++)
                {
                    // Shows one star per grade point: grade 3 with 5 sprites activates the first
                    // three.
                    _sprite_grade[i].gameObject.SetActive(heroData.Grade > i);
                }
            }
        }
        // At level 0 the label is left as it was, unlike the enchant label, which is cleared.
        if (_info.hero_level > 0)
        {
            _label_heroLevel.text = string.Format("Lv.{0}", _info.hero_level);
        }
        if (_info.hero_enchant > 0)
        {
            _label_heroEnchant.text = string.Format("+{0}", _info.hero_enchant);
        }
        else
        {
            _label_heroEnchant.text = string.Empty;
        }
        // At attribute id 0, or when the table has no row for it, both attribute sprites keep
        // their previous names.
        if (_info.hero_attribute_id > 0)
        {
            EquipItemTableData attributeData = Table<EquipItemTableData>.GetProperty(_info.hero_attribute_id);
            if (attributeData != null)
            {
                _sprite_attribute.spriteName = attributeData.Icon_Name;
                _sprite_attributeGrade.spriteName = EquipItemTableData.AttrIconBackName(attributeData.Star);
            }
        }

        if(null != _spriteTransLevelGaurd)
        {
            if(0 < info.trans_level)
            {
                if (false == _spriteTransLevelGaurd.gameObject.activeSelf)
                {
                    _spriteTransLevelGaurd.gameObject.SetActive(true);
                }
            }
            else
            {
                if (_spriteTransLevelGaurd.gameObject.activeSelf)
                {
                    _spriteTransLevelGaurd.gameObject.SetActive(false);
                }
            }
        }
    }

    public void SendFriendRequestButtonClick()
    {
        CPacket packet = new CPacket();
        C2S_FriendRequest send = new C2S_FriendRequest();
        send.friend_request_user_uid = _info.user_uid;
        packet.AddBsonPacket(send, PacketType.Friend_Request_Other);
        ClientSocket.Instance.SendPacketWaitRequest(packet);

        // The user is removed from the recommended list right after sending, without waiting for
        // the reply.
        UserInfo.Instance.RecommandFriendListDeleteUser(_info.user_uid);
    }

    public void VisitButtonClick()
    {
        // Visiting needs SomeoneUI plus a non-empty uid and nickname; otherwise the click does
        // nothing.
        if (SomeoneUI.Instance != null
        && !string.IsNullOrEmpty(_info.user_uid)
        && !string.IsNullOrEmpty(_info.nickname))
        {
            SomeoneUI.Instance.Send_C2S_Someone_Hero(_info.user_uid, _info.nickname);
        }
    }
}
