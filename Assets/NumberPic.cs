/*
 * Draws a number string as a row of digit textures with immediate-mode GUI, giving each character
 * one picw-wide cell.
 */
using System;

[Serializable]
public class NumberPic : System.Object
{
	public UnityEngine.Texture2D[] numberpic;

	public int pich = 16;

	public int picw = 16;

	public NumberPic()
	{
		numberpic = new UnityEngine.Texture2D[20];
	}

	/// <summary>
	/// Digits use numberpic[0..9] and '-' uses numberpic[10]; any other character leaves a blank
	/// cell. Returns the index of the last drawn character, or -1 if none was drawn.
	/// </summary>
	public virtual int show(UnityEngine.Vector2 startpos, string numberstr)
	{
		int result = -1;
		if (numberstr != null)
		{
			int digit = 0;
			int pos = 0;
			for (pos = 0; pos < numberstr.Length; pos++)
			{
				string ch = string.Empty + numberstr[pos];
				if (ch == "-")
				{
					result = pos;
					UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(startpos.x + pos * picw, startpos.y, picw, pich), numberpic[10]);
				}
				else if (int.TryParse(ch, out digit))
				{
					result = pos;
					UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(startpos.x + pos * picw, startpos.y, picw, pich), numberpic[digit]);
				}
			}
		}
		return result;
	}
}
