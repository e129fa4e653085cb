/// <summary>
/// Stores the main texture of this object's renderer material in a static field for other code.
/// </summary>
[System.Serializable]
public class textureplay : UnityEngine.MonoBehaviour {
    [System.NonSerialized]
    public static UnityEngine.Texture map0_anitexture;

    public virtual void Start() {
        map0_anitexture = ((UnityEngine.Renderer)this.GetComponent(typeof(UnityEngine.Renderer))).material.mainTexture;
    }

}
