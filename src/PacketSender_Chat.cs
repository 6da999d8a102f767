/*
 * Chat messages for joining a channel, sending and receiving lines, in-game and chat notices, and
 * the matching guild channel, notice, send and receive variants. Requests carry a type and message
 * text, and receive packets add the sender's id, name and a table id.
 */
using UnityEngine;

public class C2S_Chat_Channel
{
	public string 		channel;
}

public class S2C_Chat_Channel
{
	/// <summary>
	/// The result is read straight into ChattingUI.ResultType, so its values must match that enum's
	/// members.
	/// </summary>
	public ChattingUI.ResultType		result;
	public string 	channel;
}

public class C2S_Chat_Send
{
	public int 		type;
	public string 	sendMsg;
}

public class S2C_Chat_Recv
{
	public int 		type;
	public string 	userID;
	public string 	userName;
	public string 	recvChatMsg;
	public int 		tableID;
}


public class S2C_InGameNotice
{
	public int		sequence;
	public int 		interval;
	public string 	msg;
}


public class C2S_Chat_Notice
{
	
}
public class S2C_Chat_Notice
{
	public string notice;
}

public class C2S_Chat_Guild_Notice
{
    public string guild_id;
}

public class S2C_Chat_Guild_Notice
{
    public string notice;
}

public class C2S_Chat_Guild_Send
{
	public int 		type;
	public string 	sendMsg;
}

/// <summary>
/// Guild receive adds assist user fields and a long time value that the plain channel receive does
/// not carry.
/// </summary>
public class S2C_Chat_Guild_Recv
{
	public int 		type;
	public string 	user_id;
	public string 	user_name;
	public string 	assist_user_id;
	public string 	assist_user_name;
	public string 	recv_chat_msg;
	public int 		table_id;
	public long 	time;
}

public class C2S_Chat_Guild_Channel
{
	public string 		guild_id;
}

public class S2C_Chat_Guild_Channel
{
	public ChattingUI.ResultType		result;
	public string 	guild_name;
}
