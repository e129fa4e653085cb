// Stand-in for the outside line-drawing helper (DrawLine.DoDrawLine) that ShowFruit uses to mark
// winning lines. It draws the segment with GUI: one rect for a straight line, small squares along
// a slanted one, of a blank 1-pixel texture tinted with the colour.
using UnityEngine;

public class DrawLine
{
	static Texture2D linetex;

	public static void DoDrawLine(Vector2 pointA, Vector2 pointB, Color color, int width)
	{
		if (linetex == null)
			linetex = new Texture2D(1, 1, TextureFormat.RGBA32, false);
		Color oldcolor = GUI.color;
		GUI.color = color;
		float dx = pointB.x - pointA.x;
		float dy = pointB.y - pointA.y;
		int steps = 1;
		if (dx != 0 && dy != 0)
			steps = (int)(System.Math.Max(System.Math.Abs(dx), System.Math.Abs(dy)) / System.Math.Max(width, 1)) + 1;
		for (int i = 0; i < steps; i++)
		{
			float x0 = pointA.x + dx * i / steps, y0 = pointA.y + dy * i / steps;
			float x1 = pointA.x + dx * (i + 1) / steps, y1 = pointA.y + dy * (i + 1) / steps;
			GUI.DrawTexture(new Rect(System.Math.Min(x0, x1) - width / 2f, System.Math.Min(y0, y1) - width / 2f,
				System.Math.Abs(x1 - x0) + width, System.Math.Abs(y1 - y0) + width), linetex);
		}
		GUI.color = oldcolor;
	}
}
