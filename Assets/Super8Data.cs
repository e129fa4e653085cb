using UnityEngine;
using System;

/// <summary>
/// One fruit machine (super 8) table. In op 4200's full form each record is 8 bytes: id int at 0
/// (1-based over all lobbies) and the seated charid int at 4 (0 = free).
/// </summary>
[Serializable]
public class Super8Data
{
	public int id;
	public int charid;
	
	public virtual int recvdata(byte[] recvbyte, int recvoffset)
	{
		int anscount = 0;
		id = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
		anscount += 4;
		charid = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
		anscount += 4;
		return anscount;
	}
}

/// <summary>
/// One marquee entry. Both forms start with id int at 0, datapos int at 4 (marquee slot 0..9) and
/// the text's byte count int at 8, followed by the text: UTF-8 in op 2057 (recvdata), UTF-16LE in
/// op 2058 (recvdata2). Each returns 12 plus the text's byte count.
/// </summary>
[Serializable]
public class Super8GameData
{
	public int id;
	public string datastr;
	public int datapos;
	
	public Super8GameData()
	{
		datastr = string.Empty;
	}
	
	public virtual int recvdata(byte[] recvbyte, int recvoffset)
	{
		return recvdata(recvbyte, recvoffset, System.Text.Encoding.UTF8);
	}
	
	public virtual int recvdata2(byte[] recvbyte, int recvoffset)
	{
		return recvdata(recvbyte, recvoffset, System.Text.Encoding.Unicode);
	}
	
	int recvdata(byte[] recvbyte, int recvoffset, System.Text.Encoding encoding)
	{
		int anscount = 0;
		int strlen = 0;
		id = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
		anscount += 4;
		datapos = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
		anscount += 4;
		strlen = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
		anscount += 4;
		if (strlen < 0 || recvoffset + anscount + strlen > recvbyte.Length)
			strlen = 0;
		datastr = encoding.GetString(recvbyte, recvoffset + anscount, strlen);
		anscount += strlen;
		Debug.Log("Super8GameData id:" + id + ",datapos:" + datapos + ",datastr:" + datastr);
		return anscount;
	}
}
