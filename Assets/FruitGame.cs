using UnityEngine;
using System;

/// <summary>
/// The fruit machine's shared state from op 2059: jpvalue[4] ints at 0, jpaddvalue at 16,
/// jpaddmul at 20, jpcharid[4] at 24, then exdata ints from 40 to the end of the body (at most
/// exdata.Length of them; the warship battle reads exdata[15..34]).
/// </summary>
[Serializable]
public class FruitGame
{
	public int[] jpvalue;
	public int jpaddvalue;
	public int jpaddmul;
	public int[] jpcharid;
	public int[] exdata;
	
	public FruitGame()
	{
		jpvalue = new int[4];
		jpcharid = new int[4];
		exdata = new int[40];
	}
	
	public virtual int recvdata(byte[] recvbyte, int recvoffset, int datasize)
	{
		int i = 0;
		int anscount = 0;
		if (recvoffset + 40 > datasize)
			return 0;
		for (i = 0; i < 4; i++)
		{
			jpvalue[i] = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
			anscount += 4;
		}
		jpaddvalue = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
		anscount += 4;
		jpaddmul = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
		anscount += 4;
		
		for (i = 0; i < 4; i++)
		{
			jpcharid[i] = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
			anscount += 4;
		}
		
		for (i = 0; i < exdata.Length && recvoffset + anscount + 4 <= datasize; i++)
		{
			exdata[i] = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
			anscount += 4;
		}
		Debug.Log("FruitGame jpvalue0:" + jpvalue[0] + ",jpaddvalue:" + jpaddvalue + ",jpaddmul:" + jpaddmul + ",exdatas:" + i);
		return anscount;
	}
}
