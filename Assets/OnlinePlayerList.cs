/*
 * Keeps a packed list of up to 500 PlayerIndex entries and draws their names in a scrolling GUI
 * list. Add and Del change the list and schedule a name refresh half a second later. DrawGUI
 * performs that refresh by resolving each charid through gamedata, then draws the cached names on
 * every call. CheckMouseInLabelPos maps the scaled mouse position to a row of that list.
 */
using System;

[Serializable]
public class OnlinePlayerList : System.Object
{
	[NonSerialized]
	public static int MaxShowPlayerIndexs = 500;

	/// <summary>
	/// Del keeps live entries contiguous from index 0, and DrawGUI stops reading at the first null.
	/// </summary>
	public PlayerIndex[] ShowPlayerIndex = new PlayerIndex[MaxShowPlayerIndexs];

	public string[] ShowNickName = new string[MaxShowPlayerIndexs];

	public int ShowNickNames;

	public UnityEngine.Rect labelrect;

	public float ReNewShowNickName;

	public UnityEngine.Vector2 scrollPosition = UnityEngine.Vector2.zero;

	public int viewlines = 8;

	public int maxlines = 10;

	public int view_x = 200;

	public int view_y = 100;

	public int view_w = 200;

	public int view_h;

	public int line_h = 24;

	public OnlinePlayerList()
	{
		view_h = line_h * viewlines;
		UnityEngine.Debug.Log("OnlinePlayerList Init");
	}

	/// <summary>
	/// Reuses the first slot that is null, has charid 0, or already holds this charid, whichever
	/// comes first. Returns that slot's index, or -1 when all 500 are taken.
	/// </summary>
	public virtual int AddShowPlayerIndex(PlayerIndex playerindex)
	{
		ReNewShowNickName = gametime.nowgametime + 0.5f;
		UnityEngine.Debug.Log("AddShowPlayerIndex");
		int num = 0;
		for (num = 0; num < MaxShowPlayerIndexs; num++)
		{
			if (ShowPlayerIndex[num] == null)
			{
				ShowPlayerIndex[num] = playerindex;
				return num;
			}
			if (ShowPlayerIndex[num].charid == 0)
			{
				ShowPlayerIndex[num] = playerindex;
				return num;
			}
			if (ShowPlayerIndex[num].charid == playerindex.charid)
			{
				ShowPlayerIndex[num] = playerindex;
				return num;
			}
		}
		return -1;
	}

	public virtual void DelShowPlayerIndex(int charid)
	{
		UnityEngine.Debug.Log("DelShowPlayerIndex:" + charid);
		ReNewShowNickName = gametime.nowgametime + 0.5f;
		int num = 0;
		for (num = 0; num < MaxShowPlayerIndexs; num++)
		{
			if (ShowPlayerIndex[num] != null && ShowPlayerIndex[num].charid == charid)
			{
				// The removed entry is marked by zeroing charid on the object itself. Later live
				// entries then shift down one slot, and slots past the live part become null.
				ShowPlayerIndex[num].charid = 0;
				var num3 = num;
				for (; num3 < MaxShowPlayerIndexs - 1; num3++)
				{
					if (ShowPlayerIndex[num3 + 1] != null && ShowPlayerIndex[num3 + 1].charid != 0)
					{
						ShowPlayerIndex[num3] = ShowPlayerIndex[num3 + 1];
					}
					else
					{
						ShowPlayerIndex[num3] = null;
					}
				}
				break;
			}
		}
	}

	public virtual PlayerIndex GetShowPlayerIndex(int charid)
	{
		int num = 0;
		for (num = 0; num < MaxShowPlayerIndexs; num++)
		{
			if (ShowPlayerIndex[num] != null && ShowPlayerIndex[num].charid == charid)
			{
				return ShowPlayerIndex[num];
			}
		}
		return null;
	}

	public virtual void DrawGUI()
	{
		int num = 0;
		UnityEngine.GUIContent gUIContent = new UnityEngine.GUIContent();
		UnityEngine.GUIStyle gUIStyle = new UnityEngine.GUIStyle();
		// Names are rebuilt only once the scheduled time passes. Resetting ReNewShowNickName to 0
		// stops further rebuilds until the next Add or Del.
		if (ReNewShowNickName != 0f && gametime.nowgametime >= ReNewShowNickName)
		{
			ShowNickNames = 0;
			for (num = 0; num < ShowPlayerIndex.Length; num++)
			{
				if (ShowPlayerIndex[num] == null)
				{
					break;
				}
				ShowNickNames = num;
				if (ShowNickName[ShowNickNames] == null)
				{
					ShowNickName[ShowNickNames] = string.Empty;
				}
				if (gamedata.GetPlayerDataPos((uint)ShowPlayerIndex[num].charid) < 0)
				{
					// An unknown player is shown as "???:" plus the charid, and a found but empty
					// data slot as "????:" plus the charid.
					ShowNickName[ShowNickNames] = "???:" + ShowPlayerIndex[num].charid;
				}
				else
				{
					if (gamedata.AllPlayerData[gamedata.GetPlayerDataPos((uint)ShowPlayerIndex[num].charid)] == null)
					{
						ShowNickName[ShowNickNames] = "????:" + ShowPlayerIndex[num].charid;
					}
					else
					{
						ShowNickName[ShowNickNames] = gamedata.AllPlayerData[gamedata.GetPlayerDataPos((uint)ShowPlayerIndex[num].charid)].playername;
					}
				}
				ShowNickNames++;
			}
			ReNewShowNickName = 0f;
		}
		// The content height is line_h * maxlines = 240 pixels inside a view of line_h * viewlines
		// = 192, so the list can scroll through only ten rows.
		scrollPosition = UnityEngine.GUI.BeginScrollView(new UnityEngine.Rect(view_x, view_y, view_w, view_h), scrollPosition, new UnityEngine.Rect(0f, 0f, view_w - 16, line_h * maxlines));
		if (ShowPlayerIndex != null)
		{
			for (num = 0; num < ShowNickNames; num++)
			{
				gUIContent.text = ShowNickName[num];
				UnityEngine.Vector2 vector = gUIStyle.CalcSize(new UnityEngine.GUIContent(gUIContent.text));
				UnityEngine.GUI.contentColor = UnityEngine.Color.black;
				UnityEngine.GUI.Label(new UnityEngine.Rect(vector.x, line_h * num, view_w, line_h), gUIContent);
				labelrect.Set(vector.x, line_h * num, view_w, line_h);
			}
		}
		UnityEngine.GUI.EndScrollView();
	}

	public virtual int CheckMouseInLabelPos()
	{
		float scaleMouseX = gamedata.GetScaleMouseX();
		float scaleMouseY = gamedata.GetScaleMouseY();
		if (!(scaleMouseX < view_x || scaleMouseX >= view_x + view_w || scaleMouseY < view_y || scaleMouseY >= view_y + view_h))
		{
			// Gives the row under the mouse, taking scrolling into account. With view_y 100, mouse
			// y 150 and scroll 24, (24 + 50) / 24 = 3.
			return (int)(scrollPosition.y + (scaleMouseY - view_y)) / line_h;
		}
		else
		{
			return -1;
		}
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
