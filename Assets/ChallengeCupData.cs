/*
 * Holds one challenge cup's state and fills it from a received byte buffer. The constructor sizes
 * the arrays from the two static counts and zeroes every field. recvdata then overwrites the
 * fields in wire order, hands the decoding of each number to the client socket's readers, and
 * returns the number of bytes it consumed.
 */
using UnityEngine;

[System.Serializable]
public class ChallengeCupData
{
	[System.NonSerialized]
	public static int MaxChallengeGroups = 8;
	[System.NonSerialized]
	public static int ChallengeGroupPlayers = 4;

	public int id;
	public double begintime;
	public int[] groupcharid;
	public int[] wincharid;
	public int racegroups;
	public int joinmoney;
	public int[] winbonus;
	public double racebegintime;
	public int nowracestep;
	public int step;
	
	public ChallengeCupData()
	{
		int  k = 0;
		id = 0;
		begintime = 0;
		// The arrays are sized once, from the static counts at construction. recvdata reads using
		// the counts current at call time, so the statics must not grow after construction.
		groupcharid = new int[MaxChallengeGroups * ChallengeGroupPlayers];
		k = 0;
		while (k < MaxChallengeGroups * ChallengeGroupPlayers)
		{
			groupcharid[k] = 0;
			k++;
		}
		// Holds twice as many entries as groupcharid: 64 with the default counts of 8 and 4.
		wincharid = new int[2 * (MaxChallengeGroups * ChallengeGroupPlayers)];
		k = 0;
		while ( k < 2 * (MaxChallengeGroups * ChallengeGroupPlayers) )
		{
			wincharid[k] = 0;
			k++;
		}
		racegroups = 0;
		joinmoney = 0;
		winbonus = new int[2];
		k = 0;
		while ( k < 2)
		{
			winbonus[k] = 0;
			k++;
		}
		racebegintime = 0;
		nowracestep = 0;
		step = 0;
	}

	
	public virtual  short ReadShort ( byte[]  recvbyte ,   int  offset  )
	{
		return test.clientsocket.ReadShort(recvbyte, offset);
	}

	public virtual  float ReadFloat ( byte[]  recvbyte ,   int  offset  )
	{
		return test.clientsocket.ReadFloat(recvbyte, offset);
	}

	public virtual  int ReadInt ( byte[]  recvbyte ,   int  offset  )
	{
		return test.clientsocket.ReadInt(recvbyte, offset);
	}
	
	public virtual  double ReadDouble ( byte[]  recvbyte ,   int  offset  )
	{
		return test.clientsocket.ReadDouble(recvbyte, offset);
	}

	/// <summary>
	/// Fields arrive in a fixed order that differs from the declaration order, with step read
	/// second. With the default counts a record is 428 bytes: 4+4+8, then 32 and 64 ints, then
	/// 4+4+8+8+4. The result is relative to recvoffset, so a caller adds it to step past this
	/// record.
	/// </summary>
	public virtual  int recvdata ( byte[]  recvbyte ,   int  recvoffset  )
	{
		int  k = 0;
		int  offset = 0;
		id = ReadInt(recvbyte,recvoffset + offset)  ;
		offset = offset + 4;
		step = ReadInt(recvbyte,recvoffset + offset);
		offset = offset + 4;
		begintime = ReadDouble(recvbyte,recvoffset + offset);
		offset = offset + 8;
		k = 0;
		while (k < MaxChallengeGroups * ChallengeGroupPlayers)
		{
			groupcharid[k] = ReadInt(recvbyte,recvoffset + offset);
			offset = offset + 4;
			k++;
		}
		
		k = 0;
		while ( k < 2 * (MaxChallengeGroups * ChallengeGroupPlayers) )
		{
			wincharid[k] = ReadInt(recvbyte,recvoffset + offset);
			offset = offset + 4;
			k++;
		}
		racegroups = ReadInt(recvbyte,recvoffset + offset);
		offset = offset + 4;
		joinmoney = ReadInt(recvbyte,recvoffset + offset);
		offset = offset + 4;
		k = 0;
		while ( k < 2)
		{
			winbonus[k] = ReadInt(recvbyte,recvoffset + offset);
			offset = offset + 4;
			k++;
		}
		racebegintime = ReadDouble(recvbyte,recvoffset + offset);
		offset = offset + 8;
		nowracestep = ReadInt(recvbyte,recvoffset + offset);
		offset = offset + 4;
		return offset;
	}
	

	public virtual  void  Start (   )
	{
	}

	public virtual  void  Update (   )
	{
	}

	public virtual  void  Main (   )
	{
	}
	

}
