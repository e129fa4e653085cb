/*
 * Treats a uint array as a bit set of 32 flags per word, and sets, clears or reads single flags.
 */
using UnityEngine;

[System.Serializable]
public class FlagObj
{
	public FlagObj()
	{
	}

	/// <summary>
	/// Flag 37 maps to word 1 (37&gt;&gt;5), bit 5 (37%32).
	/// </summary>
	public virtual  void  Flag_ON ( uint[]  temp ,   uint  number  )
	{
		temp[(int)(number>>5)] = (uint)(((int)(temp[(int)(number>>5)])) | (1 << ((int)(number) % 32)));
	}

	public virtual  void  Flag_OFF ( uint[]  temp ,   uint  number  )
	{
		temp[(int)(number>>5)] = (uint)(((int)(temp[(int)(number>>5)])) & ((0 - 1) - (1 << ((int)(number) % 32)))) ;
	}

	public virtual  int  Get_Flag ( uint[]  temp ,   uint  number  )
	{
		return  ((((int)(temp[(int)(number>>5)])) & (1 << ((int)(number) % 32)))==0)?0:1  ;
	}
	

}
