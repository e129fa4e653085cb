using UnityEngine;
using System;

/// <summary>
/// One online player as op 1017 sends it (76 bytes): charid int at 0, guildid int at 4, nicepoint
/// int at 8, and the name as 64 UTF-8 bytes at 12, cut at the first zero byte so an unnamed player
/// reads as an empty string. recvtalkmsg is set on the client when this player's chat is unread.
/// </summary>
[Serializable]
public class PlayerIndex
{
	public int charid;
	public int guildid;
	public int nicepoint;
	public string playername;
	public int recvtalkmsg;
	
	public PlayerIndex()
	{
		playername = string.Empty;
	}
	
	public virtual int recvdata(byte[] recvbyte, int recvoffset)
	{
		int anscount = 0;
		charid = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
		anscount += 4;
		guildid = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
		anscount += 4;
		nicepoint = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
		anscount += 4;
		playername = System.Text.Encoding.UTF8.GetString(recvbyte, recvoffset + anscount, 64);
		if (playername.IndexOf('\0') >= 0)
			playername = playername.Substring(0, playername.IndexOf('\0'));
		anscount += 64;
		Debug.Log("PlayerIndex charid:" + charid + ",playername:" + playername);
		return anscount;
	}
}
