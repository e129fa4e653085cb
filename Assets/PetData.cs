/*
 * Holds one pet's stats, decoded by recvdata from a network buffer through test.clientsocket's
 * readers: nine 4-byte ints followed by a 128-byte nickname field.
 */
using System;

[Serializable]
public class PetData : System.Object
{
	public int id;

	public int money;

	public int power;

	public int speed;

	public int recovery;

	public int hp;

	public int maxhp;

	public int exp;

	public int lv;

	public string nickname;

	public PetData()
	{
		nickname = string.Empty;
	}

	/// <summary>
	/// These wrappers forward to test.clientsocket, so recvdata reads values the same way as
	/// FightObj.recvdata.
	/// </summary>
	public virtual short ReadShort(byte[] recvbyte, int offset)
	{
		return test.clientsocket.ReadShort(recvbyte, offset);
	}

	public virtual float ReadFloat(byte[] recvbyte, int offset)
	{
		return test.clientsocket.ReadFloat(recvbyte, offset);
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
	/// Reads 164 bytes starting at recvoffset but returns 0, so a caller walking several records
	/// has to advance by 164 itself.
	/// </summary>
	public virtual int recvdata(byte[] recvbyte, int recvoffset)
	{
		int offset = 0;
		id = ReadInt(recvbyte, recvoffset + offset);
		offset += 4;
		money = ReadInt(recvbyte, recvoffset + offset);
		offset += 4;
		power = ReadInt(recvbyte, recvoffset + offset);
		offset += 4;
		speed = ReadInt(recvbyte, recvoffset + offset);
		offset += 4;
		recovery = ReadInt(recvbyte, recvoffset + offset);
		offset += 4;
		hp = ReadInt(recvbyte, recvoffset + offset);
		offset += 4;
		maxhp = ReadInt(recvbyte, recvoffset + offset);
		offset += 4;
		exp = ReadInt(recvbyte, recvoffset + offset);
		offset += 4;
		lv = ReadInt(recvbyte, recvoffset + offset);
		offset += 4;
		// The nickname is decoded as UTF-16 from the fixed 128 bytes (64 characters), so any NUL
		// padding in the field stays in the string.
		nickname = System.Text.Encoding.Unicode.GetString(recvbyte, recvoffset + offset, 128);
		offset += 128;
		return 0;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
