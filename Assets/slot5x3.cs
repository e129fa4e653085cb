/*
 * Client side of a 5-reel slot game. Each data class reads a fixed run of 4-byte integers from a
 * received buffer and returns how many bytes it consumed, so callers can step through packed
 * records. The slot5x3 class sends a bet, keeps the last spin result in a static field, and
 * handles table-list and spin-result packets by writing into the shared gamedata tables.
 */
using UnityEngine;
using System;
using System.Net.Sockets;

public class Slot5x3Game
{
	public int gamemode;
	public int[] jpvalue;
	public int jpaddvalue;
	public int jpaddmul;
	public int[] jpcharid;
	public int ansmuls;
	public int lineboxposs;
	public int[] ansmul;
	public int[] lineboxpos;
	public int totalSymbols;
	public int scatterIndex;
	public int wildIndex;
	public int totalFreeSpins;
	public int[] exgamedata;
	
	public Slot5x3Game()
	{
		jpvalue = new int[4];
		jpcharid = new int[4];
		ansmuls = 50;
		lineboxposs = 125;
		ansmul = new int[100];
		lineboxpos = new int[200];
		totalSymbols = 10;
		scatterIndex = 9;
		wildIndex = 8;
		totalFreeSpins = 8;
		exgamedata = new int[200];
	}
	/// <summary>
	/// Reads 517 integers, which is 2068 bytes: mode, four jackpot values, two jackpot adders, four
	/// jackpot character ids, two counts, 100 multipliers, 200 line positions, four symbol settings
	/// and 200 extra values. The arrays keep their fixed sizes whatever counts arrive.
	/// </summary>
	public virtual int recvdata(byte[] recvbyte, int recvoffset)
	{
		int i = 0;
		int anscount = 0;
		gamemode = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
		anscount += 4;
		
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
		
		ansmuls = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
		anscount += 4;
		lineboxposs = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
		anscount += 4;
		
		for (i = 0; i < 100; i++)
		{
			ansmul[i] = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
			anscount += 4;
		}
		for (i = 0; i < 200; i++)
		{
			lineboxpos[i] = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
			anscount += 4;
		}
		
		totalSymbols = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
		anscount += 4;
		scatterIndex = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
		anscount += 4;
		wildIndex = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
		anscount += 4;
		totalFreeSpins = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
		anscount += 4;
		for (i = 0; i < 200; i++)
		{
			exgamedata[i] = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
			anscount += 4;
		}
		
		return anscount;
	}
}

public class Slot5x3Ans
{
	public int ansid;
	public int[] ans;
	public int winmul;
	
	public Slot5x3Ans()
	{
		ans = new int[100];
	}
	
	/// <summary>
	/// Reads the id, the win multiplier and 100 result values: 102 integers, or 408 bytes.
	/// </summary>
	public virtual int recvdata(byte[] recvbyte, int recvoffset)
	{
		int i = 0;
		int anscount = 0;
		ansid = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
		anscount += 4;
		winmul = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
		anscount += 4;
		for (i = 0; i < 100; i++)
		{
			ans[i] = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
			anscount += 4;
		}
		return anscount;
	}
}

public class Slot5x3Data
{
	public int id;
	public int charid;
	public int status;
	public uint statustime;
	public int betmoney;
	public int outmoney;
	public int freespins;
	public int[] exdata;
	
	public Slot5x3Data()
	{
		exdata = new int[10];
	}
	/// <summary>
	/// One table record is 17 integers, which is 68 bytes. statustime is cast to uint, so a
	/// negative read becomes a large unsigned value.
	/// </summary>
	public virtual int recvdata(byte[] recvbyte, int recvoffset)
	{
		int i = 0;
		int anscount = 0;
		id = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
		anscount += 4;
		charid = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
		anscount += 4;
		status = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
		anscount += 4;
		statustime = (uint)test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
		anscount += 4;
		betmoney = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
		anscount += 4;
		outmoney = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
		anscount += 4;
		freespins = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
		anscount += 4;
		for (i = 0; i < 10; i++)
		{
			exdata[i] = test.clientsocket.ReadInt(recvbyte, recvoffset + anscount);
			anscount += 4;
		}
		return anscount;
	}
}


public class slot5x3 : MonoBehaviour
{
	[NonSerialized]
	public static Slot5x3Ans recvslot5x3ans = new Slot5x3Ans();
	
	/// <summary>
	/// ansid is reset to 0 before sending, so it stays 0 until op4220 parses a result packet for
	/// this bet.
	/// </summary>
	public static void SendSlot5x3Bet(int betvalue)
	{
		recvslot5x3ans.ansid = 0;
		if (test.clientsocket != null)
		{
			Debug.Log("SendSlot5x3Bet");
			test.clientsocket.SendOpData(0, 4220, (uint)gamedata.machineid, (uint)betvalue, 0, 0, null, 0);
		}
	}
	
	/// <summary>
	/// Table-list handler. op1 chooses the format. op0, when negative, asks for the current seat to
	/// be cleared if the logged-in account is no longer among the received tables.
	/// </summary>
	public static int op4201(uint safecode0, uint safecode1, uint op0, uint op1, uint packsize, uint datasize, byte[] recvbyte, UnitySocket unitysocket)
	{
		if (test.clientsocket != null)
		{
			int offset = 0;
			int lobbypos = 0;
			int i = 0;
			Slot5x3Data recvslot5x3data = null;
			int exitop0 = (int)op0;
			int findnowaccount = 0;
			Debug.Log("op4201 op0:" + op0 + ",op1:" + op1 + ",datasize:" + datasize);
			if (op1 == 2)
			{
				lobbypos = (int)op0;
				// Compact form: the payload is only character ids, one per table of lobby op0.
				// Entries are created when missing, and ids are 1-based, so with 10 tables per
				// lobby, lobby 2 and i 3 fill index 23 with id 24.
				for (i = 0; i < (int)(datasize / 4); i++)
				{
					recvslot5x3data = gamedata.AllSlot5x3Data[lobbypos * gamedata.Slot5x3OneLobbyTables + i];
					if (recvslot5x3data == null)
					{
						recvslot5x3data = new Slot5x3Data();
						gamedata.AllSlot5x3Data[lobbypos * gamedata.Slot5x3OneLobbyTables + i] = recvslot5x3data;
					}
					recvslot5x3data.id = lobbypos * gamedata.Slot5x3OneLobbyTables + i + 1;
					recvslot5x3data.charid = test.clientsocket.ReadInt(recvbyte, i * 4);
					gamedata.recvslot5x3data = lobbypos + 1;
					if (gamedata.LogInAccountID * gamedata.ACCOUNTCHARIDS == recvslot5x3data.charid)
						findnowaccount = 1;
				}
			}
			else
			{
				// Full form: whole 68-byte records are parsed back to back until the payload size
				// is reached.
				while (offset < (int)datasize)
				{
					recvslot5x3data = new Slot5x3Data();
					int recvlen = recvslot5x3data.recvdata(recvbyte, offset);
					if (recvlen <= 0)
					{
						break;
					}
					offset += recvlen;
					lobbypos = (recvslot5x3data.id - 1) / gamedata.Slot5x3OneLobbyTables;
					// The id is decoded back into lobby and table. Id 24 with 10 tables per lobby
					// gives lobby 2 and table 4, at index 23. An id of 0 gives table 0, so that
					// record is not stored.
					int tableid = (recvslot5x3data.id - 1) % gamedata.Slot5x3OneLobbyTables + 1;
					if (tableid > 0)
					{
						Debug.Log("recv full lobbypos:" + lobbypos + ",tableid:" + tableid + ",charid:" + recvslot5x3data.charid + ",exitop0:" + exitop0);
						gamedata.AllSlot5x3Data[lobbypos * gamedata.Slot5x3OneLobbyTables + (tableid - 1)] = recvslot5x3data;
						// With op1 equal to 1, the decoded lobby is flagged; otherwise the current
						// gamedata.lobbypos is flagged.
						if (op1 == 1)
							gamedata.recvslot5x3data = lobbypos + 1;
						else
							gamedata.recvslot5x3data = gamedata.lobbypos + 1;
					}
					if (gamedata.LogInAccountID * gamedata.ACCOUNTCHARIDS == recvslot5x3data.charid)
						findnowaccount = 1;
				}
				// The seat is only dropped when op0 was negative and no record carried the
				// account's character id, which is the login id times ACCOUNTCHARIDS.
				if (exitop0 < 0 && findnowaccount == 0)
				{
					gamedata.tableid = 0;
					gamedata.machineid = 0;
					Debug.Log("op4201 tableid = 0");
				}
			}
			
			System.GC.Collect();
		}
		return 0;
	}
	
	public static int op4220(uint safecode0, uint safecode1, uint op0, uint op1, uint packsize, uint datasize, byte[] recvbyte, UnitySocket unitysocket)
	{
		if (test.clientsocket != null)
		{
			int offset = 0;
			recvslot5x3ans.recvdata(recvbyte, offset);
			// The spin result fills the shared recvslot5x3ans from the start of the payload, and
			// op1 carries the account's new money total.
			gamedata.LogInAccountMoney = (int)op1;
			Debug.Log("收到5輪25線結果 ansid:" + recvslot5x3ans.ansid + ",winmul:" + recvslot5x3ans.winmul);
		}
		return 0;
	}
	
}
