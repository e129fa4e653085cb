/*
 * Counts frames over roughly one-second windows in Update and shows the last count, with the
 * screen size, in OnGUI.
 */
using System;

[Serializable]
public class ShowFPS : System.Object
{
	public float timeA;

	public int fps;

	public int lastFPS;

	public ShowFPS()
	{
	}

	public virtual void Start()
	{
		timeA = UnityEngine.Time.timeSinceLevelLoad;
	}

	public virtual void Update()
	{
		float elapsed = UnityEngine.Time.timeSinceLevelLoad - timeA;
		if (!(elapsed > 1f))
		{
			fps++;
		}
		else
		{
			// The frame that closes the window is counted here, hence fps + 1.
			lastFPS = fps + 1;
			timeA = UnityEngine.Time.timeSinceLevelLoad;
			fps = 0;
		}
	}

	public virtual void OnGUI()
	{
		UnityEngine.GUI.Label(new UnityEngine.Rect(0f, 100f, 300f, 30f), string.Empty + lastFPS + ",w:" + UnityEngine.Screen.width + ",h:" + UnityEngine.Screen.height);
	}
}
