/*
 * Shows two logo images in turn as a startup splash, moving to the next one every two seconds of
 * game time, then sets map 1 and loads the preload scene. The images are static and loaded only
 * once, from a folder chosen by the language type. The timer and position are static too and are
 * reset in Start.
 */
using System;
using UnityEngine;

[System.Serializable]
public class map0gui : MonoBehaviour
{
	[System.NonSerialized]
	public static float map0picshowtime;
	[System.NonSerialized]
	public static int map0picshowpos;
	
	public map0gui()
	{
	}
	
	[System.NonSerialized]
	public static Texture2D[] map0pic = new Texture2D[2];
	
	public virtual void Awake()
	{
	}
	
	public virtual void Start()
	{
		gamedata.musicvol = 0.6f;
		int c = 0;
		if (map0pic[0] == null)
		{
			while (c < 2)
			{
				map0pic[c] = (Texture2D)Resources.Load("language" + preload.languagetype + "/map0pic/logo" + c, typeof(Texture2D));
				c++;
			}
		}
		map0picshowtime = 0;
		map0picshowpos = 0;
	}
	
	public virtual void Update()
	{
		// Zero marks a timer that has not started, so the first frame only records the start time.
		if (map0picshowtime == 0)
		{
			map0picshowtime = gametime.nowgametime;
		}
		else
		{
			if (gametime.nowgametime - map0picshowtime > 2)
			{
				map0picshowtime = gametime.nowgametime;
				map0picshowpos++;
				Debug.Log("map0picshowpos:" + map0picshowpos);
			}
		}
		if (map0picshowpos >= 2)
		{
			gamedata.mapid = 1;
			map0picshowpos = 1;
			Application.LoadLevel("preload");
		}
	}
	
	public virtual void OnGUI()
	{
		gamedata.SetRenderScale();
		if (map0picshowpos < map0pic.Length && map0pic[map0picshowpos] != null)
		{
			GUI.DrawTexture(new Rect(0, 0, gamedata.standardResolutionX, gamedata.standardResolutionY), map0pic[map0picshowpos]);
		}
		test.ShowInfoWindow();
	}
}
