using UnityEngine;
using System;

/// <summary>
/// One chat line: op 1003 carries the whole line as UTF-8 text in its body, and op0 is the sender.
/// </summary>
[Serializable]
public class TalkMsg
{
	public int charid;
	public string talkmsg;
	
	public TalkMsg()
	{
		talkmsg = string.Empty;
	}
	
	public virtual int recvdata(byte[] recvbyte, int datasize)
	{
		if (datasize > recvbyte.Length)
			datasize = recvbyte.Length;
		talkmsg = System.Text.Encoding.UTF8.GetString(recvbyte, 0, datasize);
		Debug.Log("TalkMsg:" + talkmsg);
		return datasize;
	}
}

/// <summary>
/// The chat with one player (charid 0 is the full channel), keeping the newest
/// gamedata.MaxTalkMsgs lines in talkmsgarray.
/// </summary>
[Serializable]
public class TalkMsgRoom
{
	public int charid;
	public string name;
	public System.Collections.ArrayList talkmsgarray;
	
	public TalkMsgRoom()
	{
		name = string.Empty;
		talkmsgarray = new System.Collections.ArrayList();
	}
	
	public virtual void AddMsg(TalkMsg talkmsg)
	{
		talkmsgarray.Add(talkmsg);
		while (talkmsgarray.Count > gamedata.MaxTalkMsgs)
			talkmsgarray.RemoveAt(0);
	}
}
