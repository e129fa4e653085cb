/*
 * Decodes a talk packet into talkid and a list of operation byte arrays held in opdata, using
 * little-endian 4-byte integers. recvoptalk clears the previous contents first, then reads the
 * header and each length-prefixed operation. It succeeds only when the number of operations parsed
 * matches the count in the header.
 */
using System;
using UnityScript.Lang;

[Serializable]
public class OpTalk : System.Object
{
	public uint talkid;

	public UnityScript.Lang.Array opdata;

	public uint opdatas;

	public uint nowoppos;

	public OpTalk()
	{
		opdata = new UnityScript.Lang.Array();
	}

	public virtual void clear()
	{
		talkid = 0u;
		int num = 0;
		int length = opdata.length;
		for (num = 0; num < length; num++)
		{
			UnityEngine.Debug.Log("clear:" + num);
			var popped = opdata.pop();
			if (popped == null)
			{
				break;
			}
		}
		opdatas = 0u;
		nowoppos = 0u;
	}

	public virtual string ByteToString(byte[] databyte, int offset, int datasize)
	{
		return System.Text.Encoding.Default.GetString(databyte, offset, datasize);
	}

	/// <summary>
	/// Little-endian: the bytes 01 00 00 00 give 1, and shifting the top byte left by 24 can set
	/// the sign bit.
	/// </summary>
	public virtual int ReadInt(byte[] databyte, int offset)
	{
		int num = 0;
		int num2 = 0;
		num2 = databyte[0 + offset];
		num += num2;
		num2 = databyte[1 + offset];
		num += num2 << 8;
		num2 = databyte[2 + offset];
		num += num2 << 16;
		num2 = databyte[3 + offset];
		return num + (num2 << 24);
	}

	public virtual void WriteInt(byte[] databyte, int offset, int datavalue)
	{
		databyte[0 + offset] = (byte)(datavalue & 255);
		databyte[1 + offset] = (byte)(datavalue >> 8 & 255);
		databyte[2 + offset] = (byte)(datavalue >> 16 & 255);
		databyte[3 + offset] = (byte)(datavalue >> 24 & 255);
	}

	public virtual void WriteByte(byte[] databyte, int offset, byte datavalue)
	{
		databyte[0 + offset] = datavalue;
	}

	public virtual bool recvoptalk(byte[] recvbyte, int datasize)
	{
		clear();
		int result;
		if (datasize < 4)
		{
			UnityEngine.Debug.Log("error");
			result = 0;
		}
		else
		{
			uint opsize = 0u;
			uint num3 = 0u;
			uint num4 = 0u;
			int num5 = 0;
			int num6 = 0;
			int opcount = 0;
			talkid = (uint)ReadInt(recvbyte, (int)num3);
			num3 += 4u;
			opcount = ReadInt(recvbyte, (int)num3);
			num3 += 4u;
			// Each operation is a 4-byte size followed by that many bytes; the first 4 of those
			// are read as an int and copied as one. For size 10, the stored array is 10 bytes. A
			// size under 4 or one reaching past the buffer end stops parsing.
			while (num3 < datasize)
			{
				if (datasize - num3 < 4)
				{
					break;
				}
				opsize = (uint)ReadInt(recvbyte, (int)num3);
				num3 += 4u;
				if (opsize < 4u || opsize > datasize - num3)
				{
					break;
				}
				opdata[(int)opdatas] = new byte[(int)opsize];
				num5 = ReadInt(recvbyte, (int)num3);
				num3 += 4u;
				WriteInt((byte[])opdata[(int)opdatas], (int)num4, num5);
				num4 += 4u;
				num6 = 0;
				for (; num6 < (int)opsize - 4; num6++)
				{
					WriteByte((byte[])opdata[(int)opdatas], (int)(num4 + num6), recvbyte[(int)(num3 + num6)]);
				}
				num4 = 0u;
				num3 += opsize - 4;
				opdatas += 1;
			}
			// Returns true only when every operation announced in the header was read. A truncated
			// or malformed packet yields false and leaves the partial list in opdata.
			if (opdatas == opcount)
			{
				return true;
			}
			result = 0;
		}
		return result != 0;
	}
}
