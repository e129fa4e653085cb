/*
 * Holds one game-state record decoded from a received byte buffer. The constructor sizes every
 * array to the exact length that recvdata later fills. recvdata then walks a single cursor through
 * the buffer in a fixed field order, copying single bytes, byte runs and multi-byte numbers into
 * the fields. Multi-byte values go through the virtual ReadShort, ReadInt and ReadDouble wrappers,
 * which forward to test.clientsocket. The layout covers 840 bytes from the start offset, and every
 * field is overwritten on each call.
 */
using System;
using UnityEngine;

/// <summary>
/// Serializable lets Unity and .NET serializers persist the public fields; the array lengths set in
/// the constructor must still match the wire layout that recvdata walks.
/// </summary>
[Serializable]
public class MjGameData
{
	public int id;

	public int thinksec;

	public int turncount;

	public int step;

	public int gamedir;

	public byte[] sbdpoint;

	public int nowmaindirpos;

	public byte[] sitdirplayerdatapos;

	public byte[] dirplayerdatapos;

	public byte[] playerdataposdir;

	public byte[] playerstep;

	public byte[] playercandoflag;

	public byte[] playerspecflag;

	public byte[] serverstep;

	public double[] playerwinmoney;

	public byte[] mjobj0;

	public byte[] mjobj1;

	public byte[] mjobj2;

	public byte[] mjobj5;

	public byte[] mjobj6;

	public int nowfocusdirpos;

	public int siteastpos;

	public int gameeastpos;

	public int masterwins;

	public int setbeginmjobj1pos;

	public int nowbeginmjobj1pos;

	public int nowendmjobj1pos;

	public int nowmjobj0s;

	public byte[] showmjobj1pos;

	public int lastoutmjobj2dirpos;

	public int lastoutmjobj2mjpos;

	public int hutype;

	public int runcount;

	public int lastaddgonmjobjid;

	public int canaddgonhudirpos;

	public int lasteatpondirpos;

	public int nowfocusbumjobjs;

	public int[] extexp;

	public int lasthutais;

	public int lasthudirpos;

	public int opendoordirpos;

	public int sysbonusmjtype;

	public int[] extdata;

	public int[] extdata2;

	public byte[] waterobj;

	public int[] op;

	public byte[] specmission;

	public short[] specjama;

	public uint[] flag;

	public byte[] spechutais;

	public int[] extdata3;

	public byte[] listenmjobj;

	public byte[] listenmjobjpos;

	/// <summary>
	/// The array lengths here must equal the counts that recvdata copies, because recvdata writes
	/// into these arrays in place and never reallocates them. A shorter array throws
	/// IndexOutOfRangeException partway through a parse, and a longer one keeps its trailing
	/// elements untouched.
	/// </summary>
	public MjGameData()
	{
		sbdpoint = new byte[3];
		sitdirplayerdatapos = new byte[4];
		dirplayerdatapos = new byte[4];
		playerdataposdir = new byte[4];
		playerstep = new byte[4];
		playercandoflag = new byte[4];
		playerspecflag = new byte[4];
		serverstep = new byte[4];
		playerwinmoney = new double[4];
		mjobj0 = new byte[104];
		mjobj1 = new byte[144];
		mjobj2 = new byte[68];
		mjobj5 = new byte[32];
		mjobj6 = new byte[80];
		showmjobj1pos = new byte[4];
		extexp = new int[4];
		extdata = new int[4];
		extdata2 = new int[8];
		waterobj = new byte[80];
		op = new int[5];
		specmission = new byte[24];
		specjama = new short[2];
		flag = new uint[1];
		spechutais = new byte[8];
		extdata3 = new int[8];
		listenmjobj = new byte[40];
		listenmjobjpos = new byte[40];
	}

	/// <summary>
	/// These wrappers are virtual, so a subclass can change how 2-, 4- and 8-byte values are read;
	/// the byte order is whatever test.clientsocket's readers apply.
	/// </summary>
	public virtual short ReadShort(byte[] recvbyte, int offset)
	{
		return test.clientsocket.ReadShort(recvbyte, offset);
	}

	public virtual int ReadInt(byte[] recvbyte, int offset)
	{
		return test.clientsocket.ReadInt(recvbyte, offset);
	}

	public virtual double ReadDouble(byte[] recvbyte, int offset)
	{
		return test.clientsocket.ReadDouble(recvbyte, offset);
	}

	/// <summary>
	/// Parses the record starting at recvoffset, where num2 is the running offset relative to
	/// recvoffset and num is the loop index. The buffer must hold at least recvoffset + 840 bytes,
	/// or an exception leaves the object half-updated. The end offset is not returned, so a caller
	/// stepping through consecutive records must add 840 itself.
	/// </summary>
	public virtual void recvdata(byte[] recvbyte, int recvoffset)
	{
		int num = default(int);
		int num2 = default(int);
		id = ReadInt(recvbyte, (recvoffset + num2));
		num2 += 4;
		// Single-byte fields are widened from byte, so they range from 0 to 255 and never come out
		// negative.
		thinksec = recvbyte[(recvoffset + num2)];
		num2++;
		turncount = recvbyte[(recvoffset + num2)];
		num2++;
		step = recvbyte[(recvoffset + num2)];
		num2++;
		gamedir = recvbyte[(recvoffset + num2)];
		num2++;
		num = 0;
		// Byte-run loops read at num2 + num and advance num2 by the run length afterwards. For
		// example, sbdpoint reads offsets 8, 9 and 10, and the cursor then moves from 8 to 11.
		while ((num < 3))
		{
			sbdpoint[num] = recvbyte[((recvoffset + num2) + num)];
			num++;
		}
		
		num2 += 3;
		nowmaindirpos = recvbyte[(recvoffset + num2)];
		num2++;
		num = 0;
		while ((num < 4))
		{
			sitdirplayerdatapos[num] = recvbyte[((recvoffset + num2) + num)];
			num++;
		}
		
		num2 += 4;
		num = 0;
		while ((num < 4))
		{
			dirplayerdatapos[num] = recvbyte[((recvoffset + num2) + num)];
			num++;
		}
		
		num2 += 4;
		num = 0;
		while ((num < 4))
		{
			playerdataposdir[num] = recvbyte[((recvoffset + num2) + num)];
			num++;
		}
		
		num2 += 4;
		num = 0;
		while ((num < 4))
		{
			playerstep[num] = recvbyte[((recvoffset + num2) + num)];
			num++;
		}
		
		num2 += 4;
		num = 0;
		while ((num < 4))
		{
			playercandoflag[num] = recvbyte[((recvoffset + num2) + num)];
			num++;
		}
		
		num2 += 4;
		num = 0;
		while ((num < 4))
		{
			playerspecflag[num] = recvbyte[((recvoffset + num2) + num)];
			num++;
		}
		
		num2 += 4;
		num = 0;
		while ((num < 4))
		{
			serverstep[num] = recvbyte[((recvoffset + num2) + num)];
			num++;
		}
		
		num2 += 4;
		// Unlike the byte runs, the doubles advance num2 inside the loop by 8 each, so the four
		// values span offsets 40 to 71.
		num = 0;
		while ((num < 4))
		{
			playerwinmoney[num] = ReadDouble(recvbyte, (recvoffset + num2));
			num2 += 8;
			num++;
		}
		
		// The five mjobj runs are contiguous: 104 + 144 + 68 + 32 + 80 = 428 bytes, covering
		// offsets 72 to 499.
		num = 0;
		while ((num < 104))
		{
			mjobj0[num] = recvbyte[((recvoffset + num2) + num)];
			num++;
		}
		
		num2 += 104;
		num = 0;
		while ((num < 144))
		{
			mjobj1[num] = recvbyte[((recvoffset + num2) + num)];
			num++;
		}
		
		num2 += 144;
		num = 0;
		while ((num < 68))
		{
			mjobj2[num] = recvbyte[((recvoffset + num2) + num)];
			num++;
		}
		
		num2 += 68;
		num = 0;
		while ((num < 32))
		{
			mjobj5[num] = recvbyte[((recvoffset + num2) + num)];
			num++;
		}
		
		num2 += 32;
		num = 0;
		while ((num < 80))
		{
			mjobj6[num] = recvbyte[((recvoffset + num2) + num)];
			num++;
		}
		
		num2 += 80;
		// These eight single bytes sit at offsets 500 to 507, just before showmjobj1pos at 508 to
		// 511.
		nowfocusdirpos = recvbyte[(recvoffset + num2)];
		num2++;
		siteastpos = recvbyte[(recvoffset + num2)];
		num2++;
		gameeastpos = recvbyte[(recvoffset + num2)];
		num2++;
		masterwins = recvbyte[(recvoffset + num2)];
		num2++;
		setbeginmjobj1pos = recvbyte[(recvoffset + num2)];
		num2++;
		nowbeginmjobj1pos = recvbyte[(recvoffset + num2)];
		num2++;
		nowendmjobj1pos = recvbyte[(recvoffset + num2)];
		num2++;
		nowmjobj0s = recvbyte[(recvoffset + num2)];
		num2++;
		num = 0;
		while ((num < 4))
		{
			showmjobj1pos[num] = recvbyte[((recvoffset + num2) + num)];
			num++;
		}
		
		num2 += 4;
		lastoutmjobj2dirpos = recvbyte[(recvoffset + num2)];
		num2++;
		lastoutmjobj2mjpos = recvbyte[(recvoffset + num2)];
		num2++;
		hutype = recvbyte[(recvoffset + num2)];
		num2++;
		runcount = recvbyte[(recvoffset + num2)];
		num2++;
		lastaddgonmjobjid = recvbyte[(recvoffset + num2)];
		num2++;
		canaddgonhudirpos = recvbyte[(recvoffset + num2)];
		num2++;
		lasteatpondirpos = recvbyte[(recvoffset + num2)];
		num2++;
		nowfocusbumjobjs = recvbyte[(recvoffset + num2)];
		num2++;
		num = 0;
		// Four 4-byte ints start at offset 520 and move the cursor to 536.
		while ((num < 4))
		{
			extexp[num] = ReadInt(recvbyte, (recvoffset + num2));
			num2 += 4;
			num++;
		}
		
		lasthutais = recvbyte[(recvoffset + num2)];
		num2++;
		lasthudirpos = recvbyte[(recvoffset + num2)];
		num2++;
		opendoordirpos = recvbyte[(recvoffset + num2)];
		num2++;
		sysbonusmjtype = recvbyte[(recvoffset + num2)];
		num2++;
		num = 0;
		// The int arrays extdata and extdata2 follow back to back, covering offsets 540 to 587.
		while ((num < 4))
		{
			extdata[num] = ReadInt(recvbyte, (recvoffset + num2));
			num2 += 4;
			num++;
		}
		
		num = 0;
		while ((num < 8))
		{
			extdata2[num] = ReadInt(recvbyte, (recvoffset + num2));
			num2 += 4;
			num++;
		}
		
		num = 0;
		while ((num < 80))
		{
			waterobj[num] = recvbyte[((recvoffset + num2) + num)];
			num++;
		}
		
		num2 += 80;
		num = 0;
		while ((num < 5))
		{
			op[num] = ReadInt(recvbyte, (recvoffset + num2));
			num2 += 4;
			num++;
		}
		
		num = 0;
		while ((num < 24))
		{
			specmission[num] = recvbyte[((recvoffset + num2) + num)];
			num++;
		}
		
		num2 += 24;
		num = 0;
		while ((num < 2))
		{
			specjama[num] = ReadShort(recvbyte, (recvoffset + num2));
			num2 += 2;
			num++;
		}
		
		// The value is read as a signed int and cast to uint, so a negative read keeps its bit
		// pattern in an unchecked context; for example, -1 becomes 4294967295.
		flag[0] = (uint)ReadInt(recvbyte, (recvoffset + num2));
		num2 += 4;
		num = 0;
		while ((num < 8))
		{
			spechutais[num] = recvbyte[((recvoffset + num2) + num)];
			num++;
		}
		
		num2 += 8;
		num = 0;
		while ((num < 8))
		{
			extdata3[num] = ReadInt(recvbyte, (recvoffset + num2));
			num2 += 4;
			num++;
		}
		
		num = 0;
		while ((num < 40))
		{
			listenmjobj[num] = recvbyte[((recvoffset + num2) + num)];
			num++;
		}
		
		num2 += 40;
		num = 0;
		while ((num < 40))
		{
			listenmjobjpos[num] = recvbyte[((recvoffset + num2) + num)];
			num++;
		}
		
		// The cursor ends at 840 here, which is the full record length.
		num2 += 40;
	}
}
