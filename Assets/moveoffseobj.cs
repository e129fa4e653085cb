/*
 * Animates an integer offset from initoffset to initoffset + endoffset over alltime, with Update
 * run each frame. Mode 1 is linear. Any other mode reaches the end at 60% of the time, overshoots
 * by a tenth of endoffset until 85%, then settles back by 100%.
 */
using UnityEngine;

[System.Serializable]
public class moveoffseobj
{
	public float alltime;
	public float inittime;
	public int initoffset;
	public int nowoffset;
	public int endoffset;
	public int mode;

	public virtual  void  Start ( int  init ,   int  end ,   float  all  )
	{
		// A zero duration jumps straight to init + end and leaves inittime 0, so Update does
		// nothing.
		if( all == 0 )
		{
			alltime = 0;
			inittime = 0;
			initoffset = 0;
			nowoffset = init + end;
			endoffset = end;
		}
		else
		{
			alltime = all;
			inittime = gametime.nowgametime;
			initoffset = init;
			nowoffset = init;
			endoffset = end;
		}
	}

	public virtual  void  Update (  )
	{
		float  temp = 0;
		float  temp1 = 0;
		float  temp2 = 0;
		float  temp3 = 0;
		float  temp4 = 0;
		if ( inittime != 0 && alltime != 0 )
		{
			temp = gametime.nowgametime - inittime;
			temp1 = alltime * 6 / 10;
			temp2 = alltime * 8.5f / 10;
			temp3 = alltime * 10 / 10;
			// Integer division happens before the float conversion, so an endoffset of 25 gives
			// 250/100 = 2.
			temp4 = endoffset * 10 / 100;
			if (mode == 1)
			{
				if (temp >= alltime)
				{
					alltime = 0;
					inittime = 0;
					nowoffset = initoffset + endoffset;
				}
				else
					nowoffset = (int)( initoffset + temp / alltime * endoffset);
			}
			else
			{
				if (temp < temp1)
					nowoffset = (int)( initoffset + temp / temp1 * endoffset);
				else
				if (temp < temp2)
					nowoffset = (int)( initoffset + endoffset + (temp - temp1) / (temp2 - temp1) * temp4)  ;
				else
				if (temp < temp3)
					nowoffset = (int)( initoffset + endoffset + temp4 - (temp - temp2) / (temp3 - temp2) * temp4);
				else
				{
					alltime = 0;
					inittime = 0;
					nowoffset = initoffset + endoffset;
				}
			}
		}
	}
	

}
