/*
 * Static game clocks. getnowgametime refreshes a raw real-time value and a second clock whose
 * speed can be changed. DoUpdate calls it, then packs the wall-clock time into one long of decimal
 * digit fields, which GetSubTimeInfo can unpack and compare with now.
 */
using UnityEngine;
using System;
using System.Net.Sockets;

public class gametime : MonoBehaviour
{
	[NonSerialized]
	public static float nowgametime = 0;
	[NonSerialized]
	public static float nowgametime2 = 0;
	[NonSerialized]
	public static float nowgametime2speed = 1;
	[NonSerialized]
	public static float[] lastbeginnowgametime2 = new float[2];
	[NonSerialized]
	public static long nowgametimevalue = 0;

	/// <summary>
	/// The digits are read as YYYYMMDDhhmmss, and each field is split out by division and
	/// remainder. They are joined into a date string for Convert.ToDateTime. Duration makes the gap
	/// to DateTime.Now absolute, so past and future values both give a positive span.
	/// </summary>
	public static TimeSpan GetSubTimeInfo(long timevalue)
	{
		string times = string.Empty;
		times = times + string.Empty + (timevalue / 10000000000) + "-";
		times = times + string.Empty + (timevalue / 100000000 % 100) + "-";
		times = times + string.Empty + (timevalue / 1000000 % 100) + " ";
		times = times + string.Empty + (timevalue / 10000 % 100) + ":";
		times = times + string.Empty + (timevalue / 100 % 100) + ":";
		times = times + string.Empty + (timevalue % 100);
		DateTime StartTimes = Convert.ToDateTime(times);
		DateTime EndTimes = DateTime.Now;
		System.TimeSpan startTime = new System.TimeSpan(StartTimes.Ticks);
		System.TimeSpan endTime = new TimeSpan(EndTimes.Ticks);
		System.TimeSpan excTime = startTime.Subtract(endTime).Duration();
		return excTime;
	}
	public static long GetSubTimeSec(long timevalue)
	{
		long subsec = 0;
		subsec = (long)(GetSubTimeInfo(timevalue).TotalSeconds);
		return subsec;
	}
	public static float getnowgametime()
	{
		if (nowgametime2 == 0)
		{
			nowgametime2 = Time.realtimeSinceStartup;
			lastbeginnowgametime2[0] = Time.realtimeSinceStartup;
			lastbeginnowgametime2[1] = nowgametime2;
		}
		else
		{
			// Scaled time is the value at the last rebase plus the real seconds since then times
			// the speed: base 10 at real 100 with speed 2 gives 16 at real 103.
			nowgametime2 = lastbeginnowgametime2[1] + (Time.realtimeSinceStartup - lastbeginnowgametime2[0]) * nowgametime2speed;
		}
		nowgametime = Time.realtimeSinceStartup;
		return Time.realtimeSinceStartup;
	}
	public static void setnowgametime2speed(int setspeed)
	{
		// Rebasing before the speed changes keeps the scaled clock continuous, so only time after
		// this call runs at the new rate.
		lastbeginnowgametime2[0] = Time.realtimeSinceStartup;
		lastbeginnowgametime2[1] = nowgametime2;
		nowgametime2speed = setspeed;
	}
	public static void DoUpdate()
	{
		getnowgametime();
		// Built in the same digit layout that GetSubTimeInfo unpacks, so the two can be paired.
		nowgametimevalue = 0;
		long bs = 0;
		DateTime now = System.DateTime.Now;
		bs = now.Year;
		nowgametimevalue += bs * 10000000000;
		bs = now.Month;
		nowgametimevalue += bs * 100000000;
		bs = now.Day;
		nowgametimevalue += bs * 1000000;
		nowgametimevalue += now.Hour * 10000 + now.Minute * 100 + now.Second;
		
		if (nowgametime == 1)
			Debug.Log("nowgametime=1");
	}
}
