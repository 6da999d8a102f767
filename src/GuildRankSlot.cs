/*
 * Fills one guild ranking row from a GuildListSlotData, looking up the mark sprite by guild_mark;
 * clicking it opens that guild in GuildMainUI's lobby view.
 */
using UnityEngine;

public class GuildRankSlot : MonoBehaviour {
	
	public GuildListSlotData Data;

	public UISprite _guildMark;
	public UILabel _label_GuildName;
	public UILabel _label_Score;
	public UIDragCamera _dragCamera;
	
	public void Set(GuildListSlotData _data)
	{
		Data = _data;

		GuildMarkTableData data = Table<GuildMarkTableData>.GetProperty(_data.guild_mark);

		_guildMark.spriteName = data.Mark_Icon;
		_label_GuildName.text = _data.name;
		_label_Score.text = _data.score.ToString("N0");
	}

	public void OnClickInfo()
	{
		GuildMainUI.Instance._guildLobby.Show(Data);
	}
	
}
