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

	public virtual int show(UnityEngine.Vector2 startpos, string numberstr)
	{
		int result = -1;
		if (numberstr != null)
		{
			int num2 = 0;
			int num3 = 0;
			for (num3 = 0; num3 < numberstr.Length; num3++)
			{
				string b = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, numberstr[num3]);
				if (b == "-")
				{
					result = num3;
					UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(startpos.x + num3 * picw, startpos.y, picw, pich), numberpic[10]);
				}
				else if (int.TryParse(b, out num2))
				{
					result = num3;
					UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(startpos.x + num3 * picw, startpos.y, picw, pich), numberpic[num2]);
				}
			}
		}
		return result;
	}
}
