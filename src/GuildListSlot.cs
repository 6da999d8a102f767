/*
 * One guild row, used by both the guild list and the invite list. Set stores the record in Data
 * and fills the labels, the mark sprite from the mark table, and the join button text. The button
 * text depends on isJoinus, and for value 2 also on _JoinType. OnClickJoin reads the same Data:
 * value 2 sends a join request unless joining is restricted, and 1 or 3 sends the confirm request
 * for the guild id. ChangeButtonStat updates Data and the label together, so a later click goes
 * down the cancel path.
 */
using System;
using UnityEngine;


public class GuildListSlot : MonoBehaviour
{
	public GuildListSlotData Data;
	
	public UISprite _guildMark;
	public UILabel _label_GuildName;
	public UILabel _label_GuildInfo;
	public UILabel _label_GuildMaster;
	public UILabel _label_GuildMemberCount;
	public UILabel _Txt_JoinButton;
	
	public void Set(GuildListSlotData _data)
	{
		Data = _data;
		_label_GuildName.text = _data.name;
		
		_label_GuildMemberCount.text = string.Format("{0}/{1}", _data.memberCount, _data.maxMemberCount);
		
		_label_GuildInfo.text = _data.introduce_msg;
		
		// If the table has no entry for guild_mark, the sprite keeps the name it already had.
		GuildMarkTableData _markData = Table<GuildMarkTableData>.GetProperty(_data.guild_mark);
		if(_markData != null)
		{
			_guildMark.spriteName = _markData.Mark_Icon;
		}

		// The master label is optional; every other label must be assigned.
		if (_label_GuildMaster != null)
		{
			_label_GuildMaster.text = _data.guild_master;
		}
		
		// Values 1 and 3 show the same cancel text. Any value other than 1, 2 or 3 leaves the
		// button text as it was.
		if (_data.isJoinus == 1)
		{
			_Txt_JoinButton.text = InGameMessageTable.GetPropertyFromLanguage("label_Guild_Join_Cancel");
		}
		else if (_data.isJoinus == 2)
		{
			if (_data._JoinType == GuildManage.JoinType.FreeJoin)
			{
				_Txt_JoinButton.text = InGameMessageTable.GetPropertyFromLanguage("Guild_Slot_freeJoin");
			}
			else if(_data._JoinType == GuildManage.JoinType.ApprovalJoin)
			{
				_Txt_JoinButton.text = InGameMessageTable.GetPropertyFromLanguage("label_Guild_Join_Request");
			}
			else if (_data._JoinType == GuildManage.JoinType.Restriction)
			{
				_Txt_JoinButton.text = InGameMessageTable.GetPropertyFromLanguage("label_Guild_Restriction");
			}
		}
		else if (Data.isJoinus == 3)
		{
			_Txt_JoinButton.text = InGameMessageTable.GetPropertyFromLanguage("label_Guild_Join_Cancel");
		}
	}
	
	///신청 버튼
	public void ChangeButtonStat(int _isJoinus)
	{
		// Only value 1 is handled; any other argument changes nothing.
		if (_isJoinus == 1)
		{
			Data.isJoinus = 1;
			_Txt_JoinButton.text = InGameMessageTable.GetPropertyFromLanguage("label_Guild_Join_Cancel");
		}
	}

	/// <summary>
	/// 가입 버튼을 누를때 
	/// Join 신청 인지 
	/// 신청 취소 인지 체크
	/// </summary>
	public void OnClickJoin()
	{
		if (Data.isJoinus.Equals(2))
		{
			// A restricted guild only shows the level message and sends nothing.
			if (Data._JoinType != GuildManage.JoinType.Restriction)
			{
				// The slot is recorded on the guild list even when this row belongs to the invite
				// list.
				GuildMainUI.Instance._guildList._selectSlot = this;
				GuildMainUI.Instance.Send_C2S_Guild_Join(Data.guild_id);
			}
			else
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_join_result.kLevelLack"));
			}
		}
		else if (Data.isJoinus.Equals(3) || Data.isJoinus.Equals(1)) //가입 취소
		{
			GuildMainUI.Instance.Send_C2S_Guild_My_Confirm(Data.guild_id);
		}
	}

	public void OnClickGuildInfo()
	{
		//선택 시 저장;
		GuildMainUI.Instance._guildList._selectSlot = this;
		//길드 리스트 슬롯 정보창
		GuildMainUI.Instance._guildLobby.Show(Data);
	}
}
