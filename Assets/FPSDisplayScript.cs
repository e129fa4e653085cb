/*
 * Counts frames in one-second windows of level time and shows the last total in a label;
 * DontDestroyOnLoad keeps it across scene loads.
 */
using UnityEngine;

public class FPSDisplayScript : MonoBehaviour {

	private float timeA;
	public int fps;
	public int lastFPS;
	
    public GUIStyle textStyle;
	
	void Start () {
		timeA = Time.timeSinceLevelLoad;
		DontDestroyOnLoad(this);
	}
	
	void Update () {
	
	
		if(Time.timeSinceLevelLoad - timeA <= 1)//one second count this
		{
			fps++;
		}
		else
		{
			// The frame that closes the window is not counted in fps, so 1 is added.
			lastFPS = fps+1;
			
			timeA = Time.timeSinceLevelLoad;
			fps = 0;
		}
	}
	
	void OnGUI(){
		GUI.Label(new Rect(0, 100, 30, 30), "" + lastFPS.ToString(),textStyle);
	}
}
