/// <summary>
/// gamedata.gamedatapic slots by number, as test's overlay menus use them.
/// </summary>
public enum Texturepos
{
	tex_0 = 0,
	tex_1 = 1,
	tex_22 = 22,
	tex_26 = 26,
	tex_27 = 27,
	tex_28 = 28
}
