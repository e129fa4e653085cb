/*
 * Steps a texture flip-book animation over time. Each AniChange call compares the shared clock
 * gametime.nowgametime with begintime and, once that time has passed, advances nowanipos and
 * applies that frame. For gameobjecttype 0 the frame texture, plus an optional matching colour,
 * goes onto the renderer: either the main material or the material at childtexturepos. For type 1
 * only GUI.color is set, and the frame index is left for GUI drawing code to read.
 */
using System;

[Serializable]
public class GameObjectAniTexture : System.Object
{
	public int gameobjecttype;

	public UnityEngine.GameObject gameobject;

	public UnityEngine.Texture[] anitexture;

	public float anisec = 1f;

	public float begintime;

	public int nowanipos;

	public int playtextures;

	public int childtexturepos = -1;

	public UnityEngine.Rect guirect = new UnityEngine.Rect(0f, 0f, 0f, 0f);

	public UnityEngine.Color[] anicolor;

	public GameObjectAniTexture()
	{
		gameobject = null;
		anitexture = null;
		childtexturepos = -1;
		playtextures = 0;
	}

	public virtual void AniChange()
	{
		int num2 = 0;
		if (anitexture != null && playtextures == 0)
		{
			num2 = anitexture.Length;
		}
		else
		{
			num2 = playtextures;
		}
		// The first call only schedules the first frame change. With anisec 1 and four textures,
		// begintime becomes now plus 0.25 s.
		if (begintime == 0f)
		{
			begintime = gametime.nowgametime + anisec / (float)(anitexture == null ? 1 : anitexture.Length);
		}
		else
		{
			// num3 is 0 once the scheduled time has been reached. Further down it is reused as the
			// flag that allows colours to be applied.
			int num3 = (((gametime.nowgametime >= begintime) ? 1 : 0) == 0) ? 1 : 0;
			if (num3 == 0)
			{
				// A nonzero playtextures cycles only the first playtextures frames, clamped to the
				// texture count, and the delay between frames becomes anisec divided by that
				// count.
				if (playtextures != 0)
				{
					if (anitexture != null && playtextures > anitexture.Length)
					{
						playtextures = anitexture.Length;
					}
					num2 = playtextures;
				}
				if (num2 == 0)
				{
					num2 = 1;
				}
				begintime = gametime.nowgametime + anisec / (float)num2;
				if (anitexture != null)
				{
					nowanipos++;
					if (nowanipos >= num2)
					{
						nowanipos = 0;
						if (gameobjecttype == 1)
						{
							// Type 1 stops after one full cycle: resetting begintime makes the
							// next call only reschedule, as on the first call.
							begintime = 0f;
						}
					}
					if (gameobject != null && gameobjecttype == 0)
					{
						if (childtexturepos < 0)
						{
							gameobject.GetComponent<UnityEngine.Renderer>().material.mainTexture = anitexture[nowanipos];
							if (anicolor != null)
							{
								// A colour is applied only when anicolor has exactly one entry per
								// texture.
								if (anicolor.Length == anitexture.Length)
								{
									num3 = 1;
								}
								if (1 == num3)
								{
									gameobject.GetComponent<UnityEngine.Renderer>().material.color = anicolor[nowanipos];
								}
							}
						}
						else
						{
							// The materials array is edited and then assigned back to the renderer
							// so that the new texture takes effect.
							UnityEngine.Material[] materials = gameobject.GetComponent<UnityEngine.Renderer>().materials;
							materials[childtexturepos].mainTexture = anitexture[nowanipos];
							gameobject.GetComponent<UnityEngine.Renderer>().materials = materials;
							if (anicolor != null)
							{
								if (anicolor.Length == anitexture.Length)
								{
									num3 = 1;
								}
								if (1 == num3)
								{
									materials[childtexturepos].color = anicolor[nowanipos];
								}
							}
						}
					}
					if (gameobjecttype == 1)
					{
						if (anicolor != null)
						{
							if (anicolor.Length == anitexture.Length)
							{
								num3 = 1;
							}
							if (1 == num3)
							{
								UnityEngine.GUI.color = anicolor[nowanipos];
							}
						}
					}
				}
			}
		}
	}
}
