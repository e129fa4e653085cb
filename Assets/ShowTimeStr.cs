/*
 * Reveals a string gradually. Start records the text and start time, and each DoUpdate shows a
 * prefix that grows with elapsed time until the full string appears and alltime resets to 0.
 */
using UnityEngine;

[System.Serializable]
public class ShowTimeStr
{
	public float alltime;
	public float inittime;
	public int nowstrpos;
	public string timestr;
	public string showstr;
	public ShowTimeStr()
	{
		timestr = string.Empty;
		showstr = string.Empty;
	}

	public virtual  void  Start ( string  str ,   float  all  )
	{
		alltime = all;
		inittime = gametime.nowgametime;
		timestr = str;
		showstr = string.Empty;
		nowstrpos = 0;
	}

	public virtual  void  DoUpdate (  )
	{
		float  elapsed = 0;
		if( alltime != 0 )
		{
			elapsed = gametime.nowgametime - inittime;
			if (elapsed >= alltime)
			{
				alltime = 0;
				showstr = string.Empty + timestr;
			}
			else
			{
				// For "Hello" over 2 seconds, 1 second in gives (int)(1*4/2) = 2, showing "He".
				nowstrpos = (int)( elapsed * (timestr.Length - 1) / alltime)  ;
				if (nowstrpos >= timestr.Length)
					nowstrpos = timestr.Length - 1;
				showstr = timestr.Substring(0, nowstrpos);
			}
		}
	}
	

}
