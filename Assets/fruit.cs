/*
 * Two plain holders of fruit-game results: one keeps an id, a win multiplier and nine answer
 * slots, the other three positions, and each can zero its array again.
 */
using UnityEngine;
using System.Net.Sockets;

public class FruitAns
{
	public int ansid;
	public int[] ans;
	public int winmul;
	
	public FruitAns()
	{
		ans = new int[9];
	}
	
	public virtual void initdata()
	{
		int i = 0;
		for (i = 0; i < 9; i++)
			ans[i] = 0;
	}
}

//显示水果的一个辅助结构
public class FruitAns2
{
	public int aianspos;
	public int[] anspos;
	public int winmul;
	public FruitAns2()
	{
		anspos = new int[3];
	}
	
	public virtual void initdata()
	{
		int i = 0;
		for (i = 0; i < 3; i++)
			anspos[i] = 0;
	}
}
