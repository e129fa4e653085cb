/*
 * Keeps a fixed table of up to 100 combat objects in static fields shared by the whole client and
 * fills it from server packets. op2080 decodes FightObj records and calls GetFightObjPos to find
 * the slot holding the same id, and as a side effect the first free slot. It then stores the
 * record while keeping that slot's existing display object. GetTouchFightObj searches the table
 * for the nearest enemy within reach of a given object. The server time of the last packet and the
 * client time at its arrival are stored as well.
 */
using System;

[Serializable]
public class MapFightData : UnityEngine.MonoBehaviour
{
	[NonSerialized]
	public static int MaxAccountFightObjs = 10;

	[NonSerialized]
	public static int MaxFightObjs = 100;

	[NonSerialized]
	public static FightObj[] AllFightObj = new FightObj[MaxFightObjs];

	[NonSerialized]
	public static uint nowservertime;

	[NonSerialized]
	public static float nowclienttime;

	[NonSerialized]
	public static int emptyfightobjpos;

	[NonSerialized]
	public static int MapFightDuringTime;

	/// <summary>
	/// Returns the slot of the nearest type 0 object, of another account, within 2 units (num +
	/// num2) of the type 1 object in srcpos. It returns -1 when no object qualifies, or when srcpos
	/// does not hold a live type 1 object with a display object.
	/// </summary>
	public static int GetTouchFightObj(int srcpos)
	{
		int result = -1;
		float num = 1f;
		float num2 = 1f;
		int num3 = 0;
		float num4 = 999999f;
		if (srcpos < MaxFightObjs && AllFightObj[srcpos] != null && AllFightObj[srcpos].type == 1 && AllFightObj[srcpos].id > 0 && AllFightObj[srcpos].showobj != null)
		{
			num3 = 0;
			for (; num3 < MaxFightObjs; num3++)
			{
				if (AllFightObj[num3] != null && AllFightObj[num3].id != 0 && AllFightObj[num3].id != AllFightObj[srcpos].id && AllFightObj[num3].accountid != AllFightObj[srcpos].accountid && AllFightObj[num3].type == 0)
				{
					if (AllFightObj[num3].showobj != null)
					{
						float num7 = UnityEngine.Vector3.Distance(AllFightObj[srcpos].showobj.transform.position, AllFightObj[num3].showobj.transform.position);
						if (num7 < num + num2)
						{
							if (num7 < num4)
							{
								num4 = num7;
								result = num3;
							}
						}
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// The scan stops at the matching id, so emptyfightobjpos only reflects slots before the match.
	/// When there is no match it is the first null or id-0 slot in the table, or -1 if the table is
	/// full.
	/// </summary>
	public static int GetFightObjPos(int id)
	{
		int result = -1;
		int num = 0;
		emptyfightobjpos = -1;
		for (num = 0; num < MaxFightObjs; num++)
		{
			if (AllFightObj[num] != null)
			{
				if (AllFightObj[num].id == 0 && emptyfightobjpos < 0)
				{
					emptyfightobjpos = num;
				}
				if (AllFightObj[num].id == id)
				{
					result = num;
					break;
				}
			}
			else
			{
				if (emptyfightobjpos < 0)
				{
					emptyfightobjpos = num;
				}
			}
		}
		return result;
	}

	public static int op2080(uint safecode0, uint safecode1, uint op0, uint op1, uint packsize, uint datasize, byte[] recvbyte, UnitySocket unitysocket)
	{
		UnityEngine.Debug.Log("op2080:" + datasize);
		nowservertime = op0;
		int num = 0;
		num = 0;
		while (num < unchecked((int)datasize))
		{
			FightObj fightObj = new FightObj();
			int readsize = fightObj.recvdata(recvbyte, num);
			int fightObjPos = GetFightObjPos(fightObj.id);
			MapFightDuringTime = unchecked((int)op1);
			if (fightObjPos < 0 && emptyfightobjpos >= 0)
			{
				fightObjPos = emptyfightobjpos;
			}
			if (fightObjPos >= 0)
			{
				UnityEngine.GameObject gameObject = null;
				if (AllFightObj[fightObjPos] != null)
				{
					gameObject = AllFightObj[fightObjPos].showobj;
				}
				fightObj.showobj = gameObject;
				int isnewobj = 0;
				if (AllFightObj[fightObjPos] == null)
				{
					isnewobj = 1;
				}
				// A record replaces the stored one only when the slot is new, the destination
				// changed, or the record is type 1. Repeated identical destinations therefore
				// leave starttime and renew untouched.
				if (isnewobj == 1 || AllFightObj[fightObjPos].dx != fightObj.dx || AllFightObj[fightObjPos].dy != fightObj.dy || fightObj.type == 1)
				{
					AllFightObj[fightObjPos] = fightObj;
					// The delay is taken as half of op1 in milliseconds, expressed in seconds. For
					// example, op1 = 200 gives 0.1 s, and a nonzero starttime is then rebased to
					// the client clock in ms as (nowgametime - 0.1) * 1000.
					float netdelaytime = MapFightDuringTime;
					netdelaytime /= 2000f;
					if (AllFightObj[fightObjPos].starttime != 0)
					{
						AllFightObj[fightObjPos].starttime = (uint)((gametime.nowgametime - netdelaytime) * 1000f);
					}
					AllFightObj[fightObjPos].renew = 1;
					// renew 2 marks an update to an existing object that arrived with zero delay.
					// Every other replacement gets renew 1.
					if (netdelaytime == 0f)
					{
						if (isnewobj == 0)
						{
							AllFightObj[fightObjPos].renew = 2;
						}
					}
					UnityEngine.Debug.Log("readfightobj id:" + fightObj.id + ",renew:" + AllFightObj[fightObjPos].renew + ",isnewobj:" + isnewobj + ",netdelaytime:" + netdelaytime);
				}
				UnityEngine.Debug.Log("op2080 retpos:" + fightObjPos + ",id:" + AllFightObj[fightObjPos].id + ",dx:" + AllFightObj[fightObjPos].dx + ",dy:" + AllFightObj[fightObjPos].dy);
			}
			// Advances by the record size. A record that found no slot is still skipped over.
			num = num + (readsize - 1);
			num++;
		}
		nowclienttime = gametime.nowgametime;
		UnityEngine.Debug.Log("op2080 end:" + datasize + ",nowclienttime:" + nowclienttime);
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
