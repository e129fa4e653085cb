using UnityEngine;
using System;

/// <summary>
/// A player's data record as op 1002 sends it; records are 664 bytes apart. charid int at 0,
/// guildid at 4, nicepoint at 8, 4 reserved bytes at 12, money double at 16, the name as 64 UTF-8
/// bytes at 24 (cut at the first zero byte); the rest of the record is not read.
/// op 1008 empties the slot of a player who left, for the next player to take.
/// </summary>
[Serializable]
public class PlayerData
{
	public int charid;
	public uint guildid;
	public uint nicepoint;
	public double money;
	public string playername;
	
	public PlayerData()
	{
		playername = string.Empty;
	}
	
	public virtual int recvdata(byte[] recvbyte, int recvoffset)
	{
		int anscount = 0;
		charid = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
		anscount += 4;
		guildid = (uint)test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
		anscount += 4;
		nicepoint = (uint)test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
		anscount += 4;
		anscount += 4; // reserved
		money = test.clientsocket.ReadDouble(recvbyte, recvoffset + anscount);
		anscount += 8;
		playername = System.Text.Encoding.UTF8.GetString(recvbyte, recvoffset + anscount, 64);
		if (playername.IndexOf('\0') >= 0)
			playername = playername.Substring(0, playername.IndexOf('\0'));
		Debug.Log("PlayerData charid:" + charid + ",playername:" + playername + ",money:" + money);
		return 664;
	}
}
