/*
 * Holds one combat object decoded from a network buffer. recvdata reads eleven consecutive 4-byte
 * fields through test.clientsocket's readers, starting at recvoffset and in the order the fields
 * are declared. It returns the byte count it consumed, so the caller can step to the next record.
 */
using System;

[Serializable]
public class FightObj : System.Object
{
	public int id;

	public int type;

	public int accountid;

	public uint starttime;

	public uint costtime;

	public float sx;

	public float sy;

	public float dx;

	public float dy;

	public float movelenpersec = 3f;

	public int hp;

	public UnityEngine.GameObject showobj;

	public int renew;

	/// <summary>
	/// Returns 44 (eleven fields of 4 bytes). op2080 advances its read position by this value, so
	/// adding or reordering a field changes the record layout that both sides must agree on.
	/// </summary>
	public virtual int recvdata(byte[] recvbyte, int recvoffset)
	{
		int offset = 0;
		id = test.clientsocket.ReadInt(recvbyte, recvoffset + offset);
		offset = offset + 4;
		type = test.clientsocket.ReadInt(recvbyte, recvoffset + offset);
		offset = offset + 4;
		accountid = test.clientsocket.ReadInt(recvbyte, recvoffset + offset);
		offset = offset + 4;
		starttime = (uint)test.clientsocket.ReadInt(recvbyte, recvoffset + offset);
		offset = offset + 4;
		costtime = (uint)test.clientsocket.ReadInt(recvbyte, recvoffset + offset);
		offset = offset + 4;
		sx = test.clientsocket.ReadFloat(recvbyte, recvoffset + offset);
		offset = offset + 4;
		sy = test.clientsocket.ReadFloat(recvbyte, recvoffset + offset);
		offset = offset + 4;
		dx = test.clientsocket.ReadFloat(recvbyte, recvoffset + offset);
		offset = offset + 4;
		dy = test.clientsocket.ReadFloat(recvbyte, recvoffset + offset);
		offset = offset + 4;
		movelenpersec = test.clientsocket.ReadFloat(recvbyte, recvoffset + offset);
		offset = offset + 4;
		hp = test.clientsocket.ReadInt(recvbyte, recvoffset + offset);
		offset = offset + 4;
		UnityEngine.Debug.Log("hp:" + hp);
		return offset;
	}
}
