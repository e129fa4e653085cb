/*
 * Boot screen. It keeps the app running in the background, loads a language-specific loading
 * picture once into a static cache, and on each GUI pass draws it centered and starts loading the
 * selected map scene.
 */
using UnityEngine;
using System;

public class preload : MonoBehaviour
{
	[NonSerialized]
	public static int languagetype = 0;
	
	[NonSerialized]
	public static Texture2D[] preloadpic = new Texture2D[1];
	
	[NonSerialized]
	public static float loadtime = 0;
	
	// Use this for initialization
	public void Awake()
	{
		Application.runInBackground = true;
	}
	public void Start()
	{
		if (preloadpic[0] == null)
			preloadpic[0] = (Texture2D)Resources.Load("language" + languagetype + "/preloadpic/loading", typeof(Texture2D));
	}
	
	// Update is called once per frame
	public void Update()
	{
	
	}
	
	public void OnGUI()
	{
		gamedata.SetRenderScale();
		if (gamedata.mapid == 0)
			gamedata.mapid = 1;
		string levelmap = "map" + gamedata.mapid;
		if (preloadpic[0] != null)
			GUI.DrawTexture(new Rect((gamedata.standardResolutionX - 217) / 2, (gamedata.standardResolutionY - 88) / 2, 217, 88), preloadpic[0]);
		else
			GUI.Label(new Rect((gamedata.standardResolutionX - 160) / 2, (gamedata.standardResolutionY - 36) / 2, 160, 36), "Loading...");
		// The scene name is "map" plus mapid, with 0 moved to 1, so map1 is the fallback. loadtime
		// keeps the game-clock value at the moment loading starts.
		if (Application.CanStreamedLevelBeLoaded(levelmap))
		{
			loadtime = gametime.nowgametime;
			Debug.Log("preloadmapname:" + levelmap + "," + gametime.nowgametime);
			Application.LoadLevel(levelmap);
		}
		else
			GUI.Label(new Rect(0, 0, 300, 32), "Can't Load:" + levelmap);
	}
}
