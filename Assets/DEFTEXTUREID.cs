/// <summary>
/// Slots of gamedata.gamedatapic, in the order gamedata.Initpic loads them.
/// </summary>
public enum DEFTEXTUREID
{
	NULLTEXTURE = 0,
	MSGBG,
	BOXBASE,
	FOCUSBOX,
	WIN,
	LOSE,
	MENU4,
	JOBLIST,
	BLACKBG,
	FRUITBONUS,
	BLACK,
	ROLESKILL,
	SKILLHELP,
	MONEY,
	STARFISH,
	LIFELINE0,
	LIFELINE1,
	LIFELINE2,
	LIFELINE3,
	LOCK,
	NOW,
	FINISH,
	WHITE,
	WAITBTN,
	WAIT10BTN,
	OKBTN,
	SIDEBG,
	SIDE,
	EFFECT0
}
