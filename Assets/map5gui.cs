/// <summary>
/// Same behaviour as the other map scene: runs in the background, sets saved sound and music
/// volumes on start, quits on Escape or Menu, and draws the info window.
/// </summary>
[System.Serializable]
public class map5gui : UnityEngine.MonoBehaviour {
    public virtual void Awake() {
        UnityEngine.Application.runInBackground = true;
    }

    public virtual void Start() {
        gamedata.SetSoundVol(gamedata.GameDataAudio, gamedata.soundvol);
        gamedata.SetSoundVol(gamedata.GameDataMusicAudio, gamedata.musicvol);
    }

    public virtual void Update() {
        // Holding either key triggers Quit on each frame it stays down.
        if ((UnityEngine.Input.GetKey(UnityEngine.KeyCode.Escape) || UnityEngine.Input.GetKey(UnityEngine.KeyCode.Menu))) {
            UnityEngine.Application.Quit();
        }
    }

    public virtual void OnGUI() {
        gamedata.SetRenderScale();
        test.ShowInfoWindow();
    }

}
