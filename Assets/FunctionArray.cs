/*
 * Stores message handlers by id and dispatches to them. RunOpFunction uses safecode1 as the index
 * and returns -1 when that index is out of range or the slot is empty; otherwise it returns the
 * handler's int result.
 */
using UnityEngine;

[System.Serializable]
public class FunctionArray
{
	public UnityScript.Lang.Array opfunction;

	public FunctionArray()
	{
		opfunction = new UnityScript.Lang.Array();
	}


	public virtual  void  AddOpFunction ( int  addopid ,   Boo.Lang.ICallable  opfun  )
	{
		opfunction[addopid] = opfun;
	}

	public virtual  int  RunOpFunction ( uint  safecode0 ,   uint  safecode1 ,   uint  op0 ,   uint  op1 ,   uint  packsize ,   uint  datasize ,   byte[]  recvbyte  )
	{
		if( safecode1 >= (uint)(opfunction.length) )
		{
			return -1;
		}
		Boo.Lang.ICallable  tobj= (Boo.Lang.ICallable)(opfunction[(int)(safecode1)]);
		if( tobj == null )
		{
			return -1;
		}
		else
		{
			return (int)tobj.Call(new object[]{safecode0, safecode1, op0, op1, packsize, datasize, recvbyte, this});
		}
	}


	public virtual  void  Start (   )
	{
	}

	public virtual  void  Main (   )
	{
	}
	

}
