/// <summary>
/// Keeps the app running in the background, applies stored sound and music volumes at start, quits
/// on Escape or Menu, and draws the info window every GUI pass.
/// </summary>
[System.Serializable]
public class map4gui : UnityEngine.MonoBehaviour {
    public virtual void Awake() {
        UnityEngine.Application.runInBackground = true;
    }

    public virtual void Start() {
        gamedata.SetSoundVol(gamedata.GameDataAudio, gamedata.soundvol);
        gamedata.SetSoundVol(gamedata.GameDataMusicAudio, gamedata.musicvol);
    }

    public virtual void Update() {
        // GetKey is true on every frame the key is held, not only on the press.
        if ((UnityEngine.Input.GetKey(UnityEngine.KeyCode.Escape) || UnityEngine.Input.GetKey(UnityEngine.KeyCode.Menu))) {
            UnityEngine.Application.Quit();
        }
    }

    public virtual void OnGUI() {
        gamedata.SetRenderScale();
        test.ShowInfoWindow();
    }

}
