/*
 * Draws a one- or two-button immediate-mode GUI window and records the pressed button in
 * pushbtnid. Show has to be called on every GUI pass while the box is wanted. It stops drawing
 * once a button is pushed or closetime has passed.
 */
using System;

[Serializable]
public class MessageBoxObj : System.Object
{
	public int pushbtnid;

	public int btnh = 32;

	public int showw = 200;

	public int showh;

	public string showmsgstr = "Message";

	public string btn1str = string.Empty;

	public string btn2str = string.Empty;

	public float closetime;

	public MessageBoxObj()
	{
		// The window height covers the message and button rows: 32 * 3 + 8 = 104.
		showh = btnh * 3 + 8;
		pushbtnid = 0;
		UnityEngine.Debug.Log("pushbtnid = 0");
	}

	public virtual void Show(int x, int y, string headstr, string showmsgstrin, string btn1strin, string btn2strin, float closetimein)
	{
		gamedata.SetRenderScale();
		showmsgstr = showmsgstrin;
		btn1str = btn1strin;
		btn2str = btn2strin;
		// A zero closetimein keeps the previous deadline, so a timeout, once set, stays in force.
		if (closetimein != 0f)
		{
			closetime = closetimein;
		}
		if (pushbtnid == 0)
		{
			if (closetime == 0f || !(gametime.nowgametime >= closetime))
			{
				UnityEngine.GUI.Window(0, new UnityEngine.Rect(x, y, showw, showh), DoLogInWindow, headstr);
			}
		}
	}

	public virtual void DoLogInWindow(int windowID)
	{
		UnityEngine.GUI.Label(new UnityEngine.Rect(btnh, btnh, showw - btnh, btnh), showmsgstr);
		if (btn1str != "")
		{
			if (btn2str != "")
			{
				if (UnityEngine.GUI.Button(new UnityEngine.Rect(32, btnh * 2, 64, btnh), btn1str))
				{
					pushbtnid = 1;
					UnityEngine.Debug.Log("push1");
				}
				if (UnityEngine.GUI.Button(new UnityEngine.Rect(104, btnh * 2, 64, btnh), btn2str))
				{
					pushbtnid = 2;
					UnityEngine.Debug.Log("push2");
				}
			}
			else
			{
				// A lone button is centred: 68 + 64 + 68 equals the 200-pixel width.
				if (UnityEngine.GUI.Button(new UnityEngine.Rect(68, btnh * 2, 64, btnh), btn1str))
				{
					pushbtnid = 1;
					UnityEngine.Debug.Log("push1_2");
				}
			}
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
