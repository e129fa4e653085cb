/*
 * Runs a fruit-reel betting screen with a 3x3 grid of reels and a double-up screen with three
 * reels, laid out in one of two variants chosen by gamedata.GameMode. Unity calls OnGUI, which
 * first runs DoUpdate to advance time, sync money, pay out settled reels and score double-up
 * rounds, then draws the two GameMenuObj screens and acts on their button presses. A spin passes
 * through a handshake: a press sends the bet with test.SendFruitBet, the reply in
 * test.recvfruitans is copied into nowfruitans, and the stake is taken as the reels start toward
 * that answer. Double-up follows the same pattern with test.SendFruitBet2, test.recvfruitans2 and
 * nowfruitans2. Most state shared between calls lives in static fields and in gamedata and test,
 * and Start must build map3gui, showfruit and showfruit2 before the first OnGUI.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class FruitMain : MonoBehaviour
{
	public GUISkin map3Skin;
	
	public ShowFruit showfruit = null;
	public ShowFruit2 showfruit2 = null;

	/// <summary>
	/// Spinning time of the main reels, added to fruitrolltime each time they settle and measured
	/// from the fruitstartrolltime stamp set at spin start. The fields ending in 2 do the same for
	/// the double-up reels.
	/// </summary>
	public static float fruitrolltime = 0;
	public static float addgoldneedfruitrolltime = 1200f;
	public static float fruitstartrolltime = 0;
	public static float startautotime = 0;
	public static float fruitrolltime2 = 0;
	public static float addgoldneedfruitrolltime2 = 1200f;
	public static float fruitstartrolltime2 = 0;
	public static float startautotime2 = 0;

	/// <summary>
	/// Balance shown on screen. It is reloaded from gamedata.LogInAccountMoney at start and on
	/// server notices, and in between it changes locally through stakes, wins and double-up
	/// results.
	/// </summary>
	private int money = 1000;
	/// <summary>
	/// Payout multipliers looked up from a line answer; Start replaces this array with a 24-entry
	/// table.
	/// </summary>
	public int[] ansmul = new int[11];
	/// <summary>
	/// Set to 1 once the settled main reels have been paid and reset to 0 while they spin, so each
	/// spin pays out once.
	/// </summary>
	public int checkans = 0;
	public static FruitAns nowfruitans = new FruitAns();
	public static FruitAns2 nowfruitans2 = new FruitAns2();
	public static int showsubmoney = 80;
	public int showsubmul = 1;
	/// <summary>
	/// Stop count seen when the reels last settled. Each spin start sets it to 0, so the settle
	/// sounds play once per spin.
	/// </summary>
	public int oldallstops = 0;
	/// <summary>
	/// Stake per unit and multiplier, frozen when a spin starts. Payouts use submoney/8 per
	/// multiplier point, so they follow the stake of that spin and not later multiplier presses.
	/// </summary>
	public static int submoney = 80;
	public static int submul = 1;
	public static int betsubmul = 1;
	public static int lastbetmoney = 0;
	public static int lastwinmoney = 0;
	/// <summary>
	/// Bet handshake state: 0 idle, 1 bet sent and waiting for test.recvfruitans, 2 answer copied
	/// into nowfruitans. getfruitans2 plays the same role for double-up.
	/// </summary>
	public static int getfruitans = 0;
	public static int getfruitans2 = 0;
	public int checkans2 = 0;
	public int oldallstops2 = 0;
	public int oldpetmoney = 0;
	
	/// <summary>
	/// Selects what is shown and scored: 0 for the main reels, 1 for the double-up screen.
	/// gamemode2 keeps gamedata.GameMode, the layout variant.
	/// </summary>
	public static int gamemode = 0;
	public static int gamemode2 = gamedata.GameMode;
	public Texture2D[] map3pic = new Texture2D[10];
	public GameMenuObj[] map3gui = new GameMenuObj[10];
	
	public static int automode = 0;
	public static float lastanstime = 0;
	
	/// <summary>
	/// doublebetwinmoney is the stake at risk in double-up and starts at twice lastwinmoney.
	/// doublebetcount counts the rounds played since double-up was entered.
	/// </summary>
	public static int doublebetcount = 0;
	public static int doublebetwinmoney = 0;
	public static float jpvaluerenewtime = 0;
	public static float game0basepicchangetime = 0;
	/// <summary>
	/// Every 10 seconds the mode-0 background flips between map3pic[0] and map3pic[2] through this
	/// 0/2 index.
	/// </summary>
	public static int game0basepicpos = 0;
	/// <summary>
	/// For each jackpot tier, the game time after which the displayed value may tick up during a
	/// 3-second window.
	/// </summary>
	public static float[] showjpvaluetime = new float[4];
	
	public Camera effectcam = null;
	public GameObject effect0 = null;
	public GameObject effectobj0 = null;
	public Texture bgimage = null;
	/// <summary>
	/// jpeffecttime is when the 8-second jackpot effect began, or 0 when none is running.
	/// jpeffecttime2 paces the half-second blink of the labels.
	/// </summary>
	public static float jpeffecttime = 0;
	public static float jpeffecttime2 = 0;
	/// <summary>
	/// Nonzero for each tier whose labels are blinking; the parity of the value picks white or
	/// yellow.
	/// </summary>
	public static int[] JPShowCount = new int[4];	
	public static int bulletid = 1;

	/// <summary>
	/// Makes the screen match automode. Button 5's picture switches between the idle and auto
	/// images for the current layout. In auto play, colour slots 3 and 4 both turn grey; when idle,
	/// slot 4 is white and slot 3 is white only if a last win exists to risk.
	/// </summary>
	private void SetAutoMode()
	{
		if (automode == 0) { 
			if (gamedata.GameMode == 0) {
				map3gui[0].btnpic[15] = gamedata.gamedatabtnpic[0];
			} else if (gamedata.GameMode == 1) {
				map3gui[0].btnpic[15] = gamedata.gamedatabtnpic[31];
			}
			if (lastwinmoney > 0) {
				map3gui[0].btncolor[3] = Color.white;	
			} else {
				map3gui[0].btncolor[3] = Color.gray;	
			}
			map3gui[0].btncolor[4] = Color.white;	
		} else {
			if (gamedata.GameMode == 0) {
				map3gui[0].btnpic[15] = gamedata.gamedatabtnpic[5];
			} else if (gamedata.GameMode == 1) {
				map3gui[0].btnpic[15] = gamedata.gamedatabtnpic[34];
			}
			map3gui[0].btncolor[3] = Color.gray;	
			map3gui[0].btncolor[4] = Color.gray;	
		}
	}
	
	/// <summary>
	/// Lowest multiplier allowed when a spin starts; showsubmul is raised to it before the stake is
	/// taken.
	/// </summary>
	private int GetMinSubMul()
	{
		return 1;
	}
	
	/// <summary>
	/// Clears the per-tier jackpot timers and blink counters. These fields are static, so they
	/// would otherwise keep their values from an earlier load of the scene.
	/// </summary>
	void Awake()
	{
		gamemode2 = gamedata.GameMode;
		int i = 0;

		for (i = 0; i < 4; i++) {
			showjpvaluetime[ i] = 0;
		}
		for (i = 0; i < 4; i++) {
			JPShowCount[ i] = 0;
		}
	}

	/// <summary>
	/// Resets the shared battle and bet state and picks the stake from the lobby. It then builds
	/// both screens and both reel sets unless they already exist, and finally applies the menu
	/// text, volumes and auto-mode look.
	/// </summary>
	void Start() 
	{
		int i = 0;
		int j = 0;

		gamedata.enemyshiplv = 0;
		
		gamedata.allshotbulletid = new List<int>();
		gamedata.allenemyshipid = new List<int>();
		gamedata.shotbulletid = 0;
		
		if (gamedata.mapid == 0) {
			gamedata.Initpic();
		}
		
		gamedata.InitAudio();

		gamedata.maxshiphp = 0;
		gamedata.shiphp = 100;
		
		showsubmul = 10;
		showsubmul = 1;
		
		gamedata.searchenemycount = 0;
		// Base stake per multiplier point by lobby: 8, 80 or 800. For example, lobbypos 1 with
		// showsubmul 1 gives 80; any other lobbypos leaves the earlier static value in place.
		if (gamedata.lobbypos == 0) {
			showsubmoney = 8 * showsubmul;	
		}
		if (gamedata.lobbypos == 1) {
			showsubmoney = 80 * showsubmul;	
		}
		if (gamedata.lobbypos == 2) {
			showsubmoney = 800 * showsubmul;	
		}
		gamedata.enemyweaponpower = 2;
		gamedata.enemyshiphp = 0;
	
		submoney = showsubmoney;
		submul = showsubmul;
		// Weapon power is 1 below multiplier 10 and 2 at 10, the same rule the multiplier buttons
		// apply later.
		if (showsubmul < 10) {
			gamedata.weaponpower = 1;
		} else {
			gamedata.weaponpower = 2;
		}
		gamedata.enemyshiplv = 0;
		
		gamemode = 0;
		
		// Every rectangle below is written against this 1024x640 design size, so each x*n/1024 and
		// y*n/640 reduces to n.
		gamedata.standardResolutionX = 1024f;
		gamedata.standardResolutionY = 640;
		
		getfruitans = 0;
		getfruitans2 = 0;
		
		// Pictures load only when none were assigned, from a folder chosen by
		// preload.languagetype.
		if (map3pic[0] == null) {
			for (i = 0; i < 10; i++) {
				map3pic[i] = (Texture2D)Resources.Load( "language" + preload.languagetype + "/map3pic/fruit" + i);
			}
		}
		money = (int)gamedata.LogInAccountMoney;

		Debug.Log( "start map3gui[0]:" + map3gui[0]);
		// Screens are built here only when screen 0 is missing or its base rectangle has zero
		// width, so an existing screen 0 layout is kept.
		if (map3gui[0] == null || map3gui[0].baserect[0].width == 0) {
			map3gui[0] = new GameMenuObj();
			map3gui[0].defcontentcolor = gamedata.GetColor( 255f, 255f, 255f, 255f);

			map3gui[0].baserect[0] = new Rect( 0, 0, gamedata.standardResolutionX, gamedata.standardResolutionY);
			map3gui[0].basepic[0] = map3pic[0];
			
			map3gui[0].labelrect[0] = new Rect( 868, 555, 165, 40);
			map3gui[0].labelstr[0] = "0";
			map3gui[0].labelcolor[0] = gamedata.GetColor( 255f, 255f, 0, 255f);
			map3gui[0].labelfontsize[0] = (int)gamedata.standardResolutionX * 26 / 1024;
	        map3gui[0].labelcenter[0] = 1;
	        
	        map3gui[0].labelrect[1] = new Rect( (int)gamedata.standardResolutionX * 12 / 1024, (int)gamedata.standardResolutionY * 40 / 640, (int)gamedata.standardResolutionX * 146 / 1024, (int)gamedata.standardResolutionY * 30 / 640);
			map3gui[0].labelstr[1] = "" + gamedata.machineid;
			map3gui[0].labelcolor[1] = gamedata.GetColor( 255f, 255f, 255f, 255f);
			map3gui[0].labelfontsize[1] = (int)gamedata.standardResolutionX * 20 / 1024;
			map3gui[0].labelcenter[1] = 1;
			
			map3gui[0].labelrect[2] = new Rect( (int)gamedata.standardResolutionX * 155 / 1024, (int)gamedata.standardResolutionY * 539 / 640, (int)gamedata.standardResolutionX * 125 / 1024, (int)gamedata.standardResolutionY * 26 / 640);
			map3gui[0].labelstr[2] = "" + showsubmoney;
			map3gui[0].labelcolor[2] = gamedata.GetColor( 255f, 255f, 255f, 255f);
			map3gui[0].labelfontsize[2] = (int)gamedata.standardResolutionX * 20 / 1024;
			
			map3gui[0].labelrect[3] = new Rect( (int)gamedata.standardResolutionX * 155 / 1024, (int)gamedata.standardResolutionY * 559 / 640, (int)gamedata.standardResolutionX * 125 / 1024, (int)gamedata.standardResolutionY * 26 / 640);
			map3gui[0].labelstr[3] = "" + lastwinmoney;
			map3gui[0].labelcolor[3] = gamedata.GetColor( 255f, 255f, 255f, 255f);
			map3gui[0].labelfontsize[3] = (int)gamedata.standardResolutionX * 20 / 1024;
			
			// Throughout this file, button slot n uses picture slot n*3, for example btnrect[2]
			// with btnpic[6] and btnrect[10] with btnpic[30].
			map3gui[0].btnrect[2] = new Rect( gamedata.standardResolutionX - gamedata.standardResolutionX * 100 / 1024, (int)gamedata.standardResolutionY * 0 / 640, (int)gamedata.standardResolutionX * 100 / 1024, (int)gamedata.standardResolutionY * 40 / 640);
			map3gui[0].btnpic[6] = gamedata.gamedatabtnpic[7];
			
			map3gui[0].btnrect[1] = new Rect( gamedata.standardResolutionX - gamedata.standardResolutionX * 200 / 1024, (int)gamedata.standardResolutionY * 0 / 640, (int)gamedata.standardResolutionX * 100 / 1024, (int)gamedata.standardResolutionY * 40 / 640);
			map3gui[0].btnpic[3] = gamedata.gamedatabtnpic[24];

			map3gui[0].btnrect[8] = new Rect( (int)gamedata.standardResolutionX * 50 / 1024, (int)gamedata.standardResolutionY * 0 / 640, (int)gamedata.standardResolutionX * 100 / 1024, (int)gamedata.standardResolutionY * 40 / 640);
			map3gui[0].btnpic[24] = gamedata.gamedatabtnpic[18];

			map3gui[0].btnrect[9] = new Rect( (int)gamedata.standardResolutionX * 180 / 1024, (int)gamedata.standardResolutionY * 0 / 640, (int)gamedata.standardResolutionX * 100 / 1024, (int)gamedata.standardResolutionY * 40 / 640);
			map3gui[0].btnpic[27] = gamedata.gamedatabtnpic[19];

			map3gui[0].btnrect[3] = new Rect( (int)gamedata.standardResolutionX * 750 / 1024, (int)gamedata.standardResolutionY * 587 / 640, (int)gamedata.standardResolutionX * 130 / 1024, (int)gamedata.standardResolutionY * 50 / 640);
			map3gui[0].btnpic[9] = gamedata.gamedatabtnpic[2];
			map3gui[0].btncolor[3] = Color.gray;
						
			map3gui[0].btnrect[4] = new Rect( (int)gamedata.standardResolutionX * 600 / 1024, (int)gamedata.standardResolutionY * 587 / 640, (int)gamedata.standardResolutionX * 130 / 1024, (int)gamedata.standardResolutionY * 50 / 640);
			map3gui[0].btnpic[12] = gamedata.gamedatabtnpic[13];

			map3gui[0].btnrect[5] = new Rect( (int)gamedata.standardResolutionX * 450 / 1024, (int)gamedata.standardResolutionY * 587 / 640, (int)gamedata.standardResolutionX * 130 / 1024, (int)gamedata.standardResolutionY * 50 / 640);
			map3gui[0].btnpic[15] = gamedata.gamedatabtnpic[0];

			map3gui[0].btnrect[6] = new Rect( (int)gamedata.standardResolutionX * 300 / 1024, (int)gamedata.standardResolutionY * 587 / 640, (int)gamedata.standardResolutionX * 130 / 1024, (int)gamedata.standardResolutionY * 50 / 640);
			map3gui[0].btnpic[18] = gamedata.gamedatabtnpic[1];

			map3gui[0].btnrect[7] = new Rect( (int)gamedata.standardResolutionX * 150 / 1024, (int)gamedata.standardResolutionY * 587 / 640, (int)gamedata.standardResolutionX * 130 / 1024, (int)gamedata.standardResolutionY * 50 / 640);
			map3gui[0].btnpic[21] = gamedata.gamedatabtnpic[6];

			map3gui[0].btnrect[11] = new Rect( (int)gamedata.standardResolutionX * 11 / 1024, (int)gamedata.standardResolutionY * 545 / 640, (int)gamedata.standardResolutionX * 74 / 1024, (int)gamedata.standardResolutionY * 85 / 640);
			map3gui[0].btnpic[33] = gamedata.gamedatabtnpic[27];
			
			// In layout 0 the four jackpot labels sit in slots 5 to 8, stacked 123 pixels apart
			// from y 123. Each shows its value zero-padded to ten digits, so 1234 reads
			// 0000001234. Layout 1 leaves them blank.
			if (gamedata.GameMode == 0) {
				for (i = 0; i < 4; i++) {
					map3gui[0].labelrect[5 + i] = new Rect( (int)gamedata.standardResolutionX * 843 / 1024, (int)gamedata.standardResolutionY * (123 + i * 123) / 640, (int)gamedata.standardResolutionX * 162 / 1024, (int)gamedata.standardResolutionY * 33 / 640);
					string pretxt = String.Format("{0:0000000000}", gamedata.showjpvalue[i]);
					map3gui[0].labelstr[5 + i] = pretxt;
					map3gui[0].labelcolor[5 + i] = gamedata.GetColor( 255f, 255f, 0, 255f);
					map3gui[0].labelfontsize[5 + i] = (int)gamedata.standardResolutionX * 26 / 1024;
    	    		map3gui[0].labelcenter[5 + i] = 1;
    	    	}
			} else {
				for (i = 0; i < 4; i++) {
					map3gui[0].labelstr[5 + i] = "";
    	    	}
			}
			
			// Layout 1 moves the money labels and buttons to new places. The machine label goes to
			// x -1000, off the screen; button 3 loses its picture and button 10 gains one.
			if (gamedata.GameMode == 1) {
				map3gui[0].labelrect[0] = new Rect( (int)gamedata.standardResolutionX * 120 / 1024, (int)gamedata.standardResolutionY * 472 / 640, (int)gamedata.standardResolutionX * 160 / 1024, (int)gamedata.standardResolutionY * 40 / 640);
				map3gui[0].labelrect[1] = new Rect( (int)gamedata.standardResolutionX * -1000 / 1024, (int)gamedata.standardResolutionY * 40 / 640, (int)gamedata.standardResolutionX * 146 / 1024, (int)gamedata.standardResolutionY * 30 / 640);
				map3gui[0].labelrect[2] = new Rect( (int)gamedata.standardResolutionX * 105 / 1024, (int)gamedata.standardResolutionY * 581 / 640, (int)gamedata.standardResolutionX * 80 / 1024, (int)gamedata.standardResolutionY * 49 / 640);
				map3gui[0].labelfontsize[2] = (int)gamedata.standardResolutionX * 26 / 1024;
    	    	map3gui[0].labelcenter[2] = 1;
				map3gui[0].labelrect[3] = new Rect( (int)gamedata.standardResolutionX * 120 / 1024, (int)gamedata.standardResolutionY * 524 / 640, (int)gamedata.standardResolutionX * 160 / 1024, (int)gamedata.standardResolutionY * 40 / 640);
				map3gui[0].labelfontsize[3] = (int)gamedata.standardResolutionX * 26 / 1024;
    	    	map3gui[0].labelcenter[3] = 1;

				map3gui[0].btnrect[4] = new Rect( (int)gamedata.standardResolutionX * 808 / 1024, (int)gamedata.standardResolutionY * 577 / 640, (int)gamedata.standardResolutionX * 120 / 1024, (int)gamedata.standardResolutionY * 60 / 640);
				map3gui[0].btnpic[12] = gamedata.gamedatabtnpic[32];

				map3gui[0].btnrect[5] = new Rect( (int)gamedata.standardResolutionX * 806 / 1024, (int)gamedata.standardResolutionY * 452 / 640, (int)gamedata.standardResolutionX * 120 / 1024, (int)gamedata.standardResolutionY * 120 / 640);
				map3gui[0].btnpic[15] = gamedata.gamedatabtnpic[31];

				map3gui[0].btnrect[11] = new Rect( (int)gamedata.standardResolutionX * 731 / 1024, (int)gamedata.standardResolutionY * 490 / 640, (int)gamedata.standardResolutionX * 74 / 1024, (int)gamedata.standardResolutionY * 74 / 640);
				map3gui[0].btnpic[33] = gamedata.gamedatabtnpic[33];

				map3gui[0].btnrect[6] = new Rect( (int)gamedata.standardResolutionX * 50 / 1024, (int)gamedata.standardResolutionY * 580 / 640, (int)gamedata.standardResolutionX * 55 / 1024, (int)gamedata.standardResolutionY * 55 / 640);
				map3gui[0].btnpic[18] = gamedata.gamedatabtnpic[29];

				map3gui[0].btnrect[7] = new Rect( (int)gamedata.standardResolutionX * 184 / 1024, (int)gamedata.standardResolutionY * 580 / 640, (int)gamedata.standardResolutionX * 55 / 1024, (int)gamedata.standardResolutionY * 55 / 640);
				map3gui[0].btnpic[21] = gamedata.gamedatabtnpic[30];
				
				map3gui[0].btnpic[9] = null;
				map3gui[0].btnrect[10] = new Rect( (int)gamedata.standardResolutionX * 235 / 1024, (int)gamedata.standardResolutionY * 564 / 640, (int)gamedata.standardResolutionX * 80 / 1024, (int)gamedata.standardResolutionY * 80 / 640);
				map3gui[0].btnpic[30] = gamedata.gamedatabtnpic[36];
			}
			
			// Auto play starts off whenever the screens are built here.
			automode = 0;
			
			// Screen 1 is the double-up screen. It stays hidden (closetype 2) until the double-up
			// button opens it.
			map3gui[1] = new GameMenuObj();
			map3gui[1].closetype = 2;
			map3gui[1].baserect[0] = new Rect( 0, 0, gamedata.standardResolutionX, gamedata.standardResolutionY);

			map3gui[1].btnrect[2] = new Rect( gamedata.standardResolutionX - gamedata.standardResolutionX * 100 / 1024, (int)gamedata.standardResolutionY * 0 / 640, (int)gamedata.standardResolutionX * 100 / 1024, (int)gamedata.standardResolutionY * 40 / 640);
			map3gui[1].btnpic[6] = gamedata.gamedatabtnpic[7];

			map3gui[1].btnrect[4] = new Rect( (int)gamedata.standardResolutionX * 850 / 1024, (int)gamedata.standardResolutionY * 587 / 640, (int)gamedata.standardResolutionX * 130 / 1024, (int)gamedata.standardResolutionY * 50 / 640);
			map3gui[1].btnpic[12] = gamedata.gamedatabtnpic[3];

			map3gui[1].labelrect[0] = new Rect( (int)gamedata.standardResolutionX * 888 / 1024, (int)gamedata.standardResolutionY * 560 / 640, (int)gamedata.standardResolutionX * 125 / 1024, (int)gamedata.standardResolutionY * 30 / 640);
			map3gui[1].labelstr[0] = "0";
			map3gui[1].labelcolor[0] = gamedata.GetColor( 255f, 255f, 0, 255f);
			map3gui[1].labelfontsize[0] = (int)gamedata.standardResolutionX * 20 / 1024;
    	    map3gui[1].labelcenter[0] = 1;

			map3gui[1].labelrect[1] = new Rect( (int)gamedata.standardResolutionX * 12 / 1024, (int)gamedata.standardResolutionY * 12 / 640, (int)gamedata.standardResolutionX * 130 / 1024, (int)gamedata.standardResolutionY * 30 / 640);
			map3gui[1].labelstr[1] = "" + gamedata.machineid;
			map3gui[1].labelcolor[1] = gamedata.GetColor( 255f, 255f, 255f, 255f);
			map3gui[1].labelfontsize[1] = (int)gamedata.standardResolutionX * 20 / 1024;
			map3gui[1].labelcenter[1] = 1;
			
			map3gui[1].labelrect[2] = new Rect( (int)gamedata.standardResolutionX * 155 / 1024, (int)gamedata.standardResolutionY * 542 / 640, (int)gamedata.standardResolutionX * 125 / 1024, (int)gamedata.standardResolutionY * 20 / 640);
			map3gui[1].labelstr[2] = "" + showsubmoney;
			map3gui[1].labelcolor[2] = gamedata.GetColor( 255f, 255f, 255f, 255f);
			map3gui[1].labelfontsize[2] = (int)gamedata.standardResolutionX * 16 / 1024;
			
			map3gui[1].labelrect[3] = new Rect( (int)gamedata.standardResolutionX * 155 / 1024, (int)gamedata.standardResolutionY * 562 / 640, (int)gamedata.standardResolutionX * 125 / 1024, (int)gamedata.standardResolutionY * 20 / 640);
			map3gui[1].labelstr[3] = "" + lastwinmoney;
			map3gui[1].labelcolor[3] = gamedata.GetColor( 255f, 255f, 255f, 255f);
			map3gui[1].labelfontsize[3] = (int)gamedata.standardResolutionX * 16 / 1024;

			
			// Labels 4 to 7 show the double-up stake, its gain above the last win, the round count
			// and the stake again, as SetMenuInfo fills them.
			map3gui[1].labelrect[4] = new Rect( (int)gamedata.standardResolutionX * 470 / 1024, (int)gamedata.standardResolutionY * 88 / 640, (int)gamedata.standardResolutionX * 410 / 1024, (int)gamedata.standardResolutionY * 20 / 640);
			map3gui[1].labelstr[4] = "" + lastwinmoney;
			map3gui[1].labelcolor[4] = gamedata.GetColor( 255f, 255f, 255f, 255f);
			map3gui[1].labelfontsize[4] = (int)gamedata.standardResolutionX * 16 / 1024;
    	    map3gui[1].labelcenter[4] = 2;
			
			map3gui[1].labelrect[5] = new Rect( (int)gamedata.standardResolutionX * 470 / 1024, (int)gamedata.standardResolutionY * 114 / 640, (int)gamedata.standardResolutionX * 410 / 1024, (int)gamedata.standardResolutionY * 20 / 640);
			map3gui[1].labelstr[5] = "" + lastwinmoney;
			map3gui[1].labelcolor[5] = gamedata.GetColor( 255f, 255f, 255f, 255f);
			map3gui[1].labelfontsize[5] = (int)gamedata.standardResolutionX * 16 / 1024;
    	    map3gui[1].labelcenter[5] = 2;
			
			map3gui[1].labelrect[6] = new Rect( (int)gamedata.standardResolutionX * 470 / 1024, (int)gamedata.standardResolutionY * 140 / 640, (int)gamedata.standardResolutionX * 410 / 1024, (int)gamedata.standardResolutionY * 20 / 640);
			map3gui[1].labelstr[6] = "" + lastwinmoney;
			map3gui[1].labelcolor[6] = gamedata.GetColor( 255f, 255f, 255f, 255f);
			map3gui[1].labelfontsize[6] = (int)gamedata.standardResolutionX * 16 / 1024;
			
			map3gui[1].labelrect[7] = new Rect( (int)gamedata.standardResolutionX * 540 / 1024, (int)gamedata.standardResolutionY * 140 / 640, (int)gamedata.standardResolutionX * 340 / 1024, (int)gamedata.standardResolutionY * 20 / 640);
			map3gui[1].labelstr[7] = "" + lastwinmoney;
			map3gui[1].labelcolor[7] = gamedata.GetColor( 255f, 255f, 0, 255f);
			map3gui[1].labelfontsize[7] = (int)gamedata.standardResolutionX * 16 / 1024;
    	    map3gui[1].labelcenter[7] = 2;
    	    
    	    // Label 8 holds the round result text, and labels 10 to 12 mark which of the three
    	    // choices was picked.
    	    map3gui[1].labelrect[8] = new Rect( (int)gamedata.standardResolutionX * 400 / 1024, (int)gamedata.standardResolutionY * 540 / 640, (int)gamedata.standardResolutionX * 230 / 1024, (int)gamedata.standardResolutionY * 40 / 640);
			map3gui[1].labelstr[8] = "";
			map3gui[1].labelcolor[8] = gamedata.GetColor( 255f, 255f, 0, 255f);
			map3gui[1].labelfontsize[8] = (int)gamedata.standardResolutionX * 36 / 1024;
    	    map3gui[1].labelcenter[8] = 1;
    	    
    	    // Buttons 10 to 12 are the three double-up choices; OnGUI receives them as pushbtnid
    	    // 11 to 13.
    	    map3gui[1].btnrect[10] = new Rect( (int)gamedata.standardResolutionX * 210 / 1024, (int)gamedata.standardResolutionY * 587 / 640, (int)gamedata.standardResolutionX * 130 / 1024, (int)gamedata.standardResolutionY * 50 / 640);
			map3gui[1].btnpic[30] = gamedata.gamedatabtnpic[15];

			map3gui[1].btnrect[11] = new Rect( (int)gamedata.standardResolutionX * 450 / 1024, (int)gamedata.standardResolutionY * 587 / 640, (int)gamedata.standardResolutionX * 130 / 1024, (int)gamedata.standardResolutionY * 50 / 640);
			map3gui[1].btnpic[33] = gamedata.gamedatabtnpic[16];

			map3gui[1].btnrect[12] = new Rect( (int)gamedata.standardResolutionX * 690 / 1024, (int)gamedata.standardResolutionY * 587 / 640, (int)gamedata.standardResolutionX * 130 / 1024, (int)gamedata.standardResolutionY * 50 / 640);
			map3gui[1].btnpic[36] = gamedata.gamedatabtnpic[17];
			
			map3gui[1].labelrect[10] = new Rect( (int)gamedata.standardResolutionX * 210 / 1024, (int)gamedata.standardResolutionY * 500 / 640, (int)gamedata.standardResolutionX * 130 / 1024, (int)gamedata.standardResolutionY * 50 / 640);
			map3gui[1].labelcolor[10] = gamedata.GetColor( 255f, 255f, 0, 255f);
			map3gui[1].labelfontsize[10] = (int)gamedata.standardResolutionX * 28 / 1024;
    	    map3gui[1].labelcenter[10] = 1;

			map3gui[1].labelrect[11] = new Rect( (int)gamedata.standardResolutionX * 450 / 1024, (int)gamedata.standardResolutionY * 500 / 640, (int)gamedata.standardResolutionX * 130 / 1024, (int)gamedata.standardResolutionY * 50 / 640);
			map3gui[1].labelcolor[11] = gamedata.GetColor( 255f, 255f, 0, 255f);
			map3gui[1].labelfontsize[11] = (int)gamedata.standardResolutionX * 28 / 1024;
    	    map3gui[1].labelcenter[11] = 1;

			map3gui[1].labelrect[12] = new Rect( (int)gamedata.standardResolutionX * 690 / 1024, (int)gamedata.standardResolutionY * 500 / 640, (int)gamedata.standardResolutionX * 130 / 1024, (int)gamedata.standardResolutionY * 50 / 640);
			map3gui[1].labelcolor[12] = gamedata.GetColor( 255f, 255f, 0, 255f);
			map3gui[1].labelfontsize[12] = (int)gamedata.standardResolutionX * 28 / 1024;
    	    map3gui[1].labelcenter[12] = 1;
			
			Debug.Log( "create map3gui[0]:" + map3gui[0] + "," + map3gui[0].baserect[0]);
		}

		// closetype 1 makes screen 0 the visible one. OnGUI draws screen 1's background only while
		// that screen's closetype is 1.
		map3gui[0].closetype = 1;
		
		// Reel sets are built once here; a non-null showfruit skips all of this.
		if (showfruit == null) {
			// Clips sound0 to sound99 are loaded only when the first sound slot is empty.
			if (gamedata.AllGameSound[0] == null) {
				Debug.Log("初始聲音資料1:" + gamedata.AllGameSound[0]);
				for (i = 0; i < 100; i++) {
					gamedata.AllGameSound[i] = (AudioClip)Resources.Load( "sound/sound" + i);
				}
			}
			
			// DoUpdate reads entries 0 to 2 for symbol position 0 by its count (1 to 3), and entry
			// position+2 for any other position. For example, position 4 reads entry 6, which is
			// 30.
			ansmul = new int[24];
			ansmul[0] = 2;
			ansmul[1] = 5;
			ansmul[2] = 10;
			ansmul[3] = 14;
			ansmul[4] = 16;
			ansmul[5] = 20;
			ansmul[6] = 30;
			ansmul[7] = 50;
			ansmul[8] = 100;
			ansmul[9] = 300;
			ansmul[10] = 1000;
			ansmul[11] = 200;
			ansmul[12] = 100;
			ansmul[13] = 100;
			ansmul[14] = 200;
			ansmul[15] = 300;
			ansmul[16] = 400;
			ansmul[17] = 600;
			ansmul[18] = 1200;
			ansmul[19] = 1400;
			ansmul[20] = 1600;
			ansmul[21] = 2000;
			ansmul[22] = 1000;
			ansmul[23] = 100;
			
			showfruit = new ShowFruit();
			// Both reel sets draw from the nine icons fruiticon/f0 to f8.
			showfruit.drawtexture = new Texture2D[9];
			for (i = 0; i < 9; i++) {
				showfruit.drawtexture[ i] = (Texture2D)Resources.Load( "fruiticon/f" + i);
			}
			
			if (showfruit.drawtexture != null) {
				Vector2 getsize = new Vector2( 160, 118);
				int xadjust = 37;
				int yadjust = 16;
				
				showfruit.startpos = new Vector2( 235, 122);
								
				showfruit.showfruitobj = new ShowFruitObj[9];
				for (i = 0; i < showfruit.showfruitobj.Length; i++) {
					showfruit.showfruitobj[i] = new ShowFruitObj();
					showfruit.showfruitobj[i].drawtexture = showfruit.drawtexture;
					// Each reel's showposlist gets one slot per icon, all set to that reel's own
					// index.
					showfruit.showfruitobj[i].showposlist = new int[showfruit.showfruitobj[i].drawtexture.Length];
					
					for (j = 0; j < showfruit.showfruitobj[i].showposlist.Length; j++) {
						showfruit.showfruitobj[i].showposlist[j] = i;
					}
					
					// The cells form a 3x3 grid, with column i%3 and row i/3, stepping 197 across
					// (160+37) and 134 down (118+16). Reel 4, for example, starts at (432, 256).
					showfruit.showfruitobj[i].startpos = new Vector2( showfruit.startpos.x + (i % 3) * (getsize.x + xadjust), showfruit.startpos.y + (i / 3) * (getsize.y + yadjust));
					showfruit.showfruitobj[i].showsize = new Vector2( getsize.x, getsize.y);
					showfruit.showfruitobj[i].DoStart();
				}

				// Layout 1 packs the grid tighter: 112x110 cells with no gaps, starting at (345,
				// 272), so reel 4 sits at (457, 382).
				if (gamemode2 == 1) {
					showfruit.startpos = new Vector2( 235 + 110, 122 + 150);
					getsize = new Vector2( 112, 110);
					xadjust = 0;
					yadjust = 0;
					
					for (i = 0; i < showfruit.showfruitobj.Length; i++) {
						showfruit.showfruitobj[i].startpos = new Vector2( showfruit.startpos.x + (i % 3) * (getsize.x + xadjust), showfruit.startpos.y + (i / 3) * (getsize.y + yadjust));
						showfruit.showfruitobj[i].showsize = new Vector2( getsize.x, getsize.y);
					}
				}
			}
			
			showfruit.DoStart();
			
			for (i = 0; i < showfruit.showfruitobj.Length; i++) {
				if (showfruit.showfruitobj[i] != null) {
					// Each reel opens on a random symbol from 0 to 7, because the integer
					// Random.Range excludes its upper bound. offsety scrolls to that symbol times
					// the cell height, for example 3*118 = 354.
					showfruit.showfruitobj[i].anspos = UnityEngine.Random.Range(0, 8);
					showfruit.showfruitobj[i].offsety = showfruit.showfruitobj[i].anspos * (int)showfruit.showfruitobj[i].showsize.y;
				}
			}
			
			// A positive allstoptime marks the reels as settled, and with checkans already 1 the
			// opening faces are never paid.
			showfruit.allstoptime = 1;
			checkans = 1;
			
			showfruit2 = new ShowFruit2();
			showfruit2.drawtexture = new Texture2D[9];
			for (i = 0; i < 9; i++) {
				showfruit2.drawtexture[ i] = (Texture2D)Resources.Load( "fruiticon/f" + i);
			}
			
			if (showfruit2.drawtexture != null) {
				Vector2 getsize = new Vector2( 160, 118);
				int xadjust = 80;
				int yadjust = 16;
				
				showfruit2.startpos = new Vector2( 434, 205);
				
				// The opposing pick starts at a random value from 0 to 7.
				showfruit2.aianspos = UnityEngine.Random.Range(0, showfruit2.drawtexture.Length - 1);
				
				Vector2 getspecstartpos = new Vector2( 194, 360);

				showfruit2.showfruitobj = new ShowFruitObj[3];
				for (i = 0; i < showfruit2.showfruitobj.Length; i++) {
					showfruit2.showfruitobj[i] = new ShowFruitObj();
					// The double-up reels share the main reels' icon array.
					showfruit2.showfruitobj[i].drawtexture = showfruit.drawtexture;
					showfruit2.showfruitobj[i].showposlist = new int[showfruit.showfruitobj[i].drawtexture.Length];
					
					for (j = 0; j < showfruit2.showfruitobj[i].showposlist.Length; j++) {
						showfruit2.showfruitobj[i].showposlist[j] = i;
					}

					// The three double-up reels lie in one row at x 194, 434 and 674 (a step of
					// 160+80), all at y 360.
					showfruit2.showfruitobj[i].startpos = new Vector2( getspecstartpos.x + (i % 3) * (getsize.x + xadjust), getspecstartpos.y + (i / 3) * (getsize.y + yadjust));
					showfruit2.showfruitobj[i].showsize = new Vector2( getsize.x, getsize.y);
					showfruit2.showfruitobj[i].DoStart();
				}
			}
			
			showfruit2.DoStart();
			
			for (i = 0; i < showfruit2.showfruitobj.Length; i++) {
				if (showfruit2.showfruitobj[i] != null) {
					showfruit2.showfruitobj[i].anspos = UnityEngine.Random.Range(0, 8);
					showfruit2.showfruitobj[i].offsety = showfruit2.showfruitobj[i].anspos * (int)showfruit2.showfruitobj[i].showsize.y;
				}
			}
			
			showfruit2.allstoptime = 1;
		}

		// The menu text needs the screens, so it is written after they are built.
		SetMenuInfo();
		
		// Both volumes are set to full on entering this screen.
		gamedata.musicvol = 1;
		gamedata.soundvol = 1;
		gamedata.SetSoundVol(gamedata.GameDataAudio, gamedata.soundvol);
		gamedata.SetSoundVol(gamedata.GameDataMusicAudio, gamedata.musicvol);
		
		SetAutoMode();
		
	}
	
	/// <summary>
	/// Rewrites the text of both screens from the current state: money, lobby and table name, total
	/// stake and last win. On screen 1 it also writes the double-up stake, the gain, the round
	/// count and the stake again.
	/// </summary>
	private void SetMenuInfo()
	{
		int i = 0;
		for (i = 0; i < 2; i++) {
			map3gui[i].labelstr[0] = "" + money;
			if (i == 0) {
				// tableid is 1-based and splits into a lobby index and a table number. With 10
				// tables per lobby, tableid 23 gives lobby entry 2 and No.3.
				map3gui[i].labelstr[1] = "" + test.lobbyname[(gamedata.tableid - 1)/gamedata.Super8OneLobbyTables] + " No." + (1 + (gamedata.tableid - 1)%gamedata.Super8OneLobbyTables);
			} else {
				map3gui[i].labelstr[1] = "" + test.lobbyname[(gamedata.tableid - 1)/gamedata.Super8OneLobbyTables] + " No." + (1 + (gamedata.tableid - 1)%gamedata.Super8OneLobbyTables);
			}
			// Shows the stake the next spin would take, for example 80 * 3 = 240.
			map3gui[i].labelstr[2] = "" + showsubmoney * showsubmul;
			map3gui[i].labelstr[3] = "" + lastwinmoney;
		}

		map3gui[1].labelstr[4] = "" + doublebetwinmoney;
		// The gain above the last win is shown as 0 whenever the stake is not above it.
		map3gui[1].labelstr[5] = "" + (doublebetwinmoney - lastwinmoney);
		if (doublebetwinmoney - lastwinmoney <= 0) {
			map3gui[1].labelstr[5] = "0";
		}
		map3gui[1].labelstr[6] = "" + doublebetcount;
		map3gui[1].labelstr[7] = "" + doublebetwinmoney;
	}
	
	/// <summary>
	/// Per-call game logic run from OnGUI. It advances gametime, syncs money on server notices and
	/// leaves the scene if the table is lost. In mode 0 it ticks the jackpots, detects settled
	/// reels, pays them and releases queued shots; in mode 1 it scores the settled double-up round.
	/// </summary>
	private void DoUpdate()
	{
		int i = 0;
		int j = 0;

		gametime.DoUpdate();
		
		// A server money change replaces the local balance with the account balance.
		if (test.moneychange > 0) {
			test.moneychange = 0;
			money = (int)gamedata.LogInAccountMoney;
			SetMenuInfo();
		}
		
		// With no table in the main mode, for example after the ownership check below clears
		// tableid, the scene returns to preload with mapid 2 and the rest of the call is skipped.
		if (gamemode == 0 && gamedata.tableid == 0 && gamedata.mapid != 0) {
			gamedata.machineid = 0;	
			gamedata.mapid = 2;
			Application.LoadLevel( "preload");
			return;
		}
		
		if (Input.GetKey(KeyCode.Escape) || Input.GetKey(KeyCode.Menu)) {
			if (gamemode == 0) {
				Application.Quit();
			} else if (gamemode == 1) {
				Application.Quit();
			}
		}
		
		// A double-up money notice also reloads the balance from the account.
		if (test.doublebetwaitmoney > 0) {
			money = (int)gamedata.LogInAccountMoney;
			test.doublebetwaitmoney = 0;
			SetMenuInfo();
		}
		
		// Background swap every 10 seconds: the index alternates 0, 2, 0, and only layout 0 shows
		// it.
		if (gamemode == 0) {
			if (map3gui[0].closetype == 1 && gametime.nowgametime - game0basepicchangetime > 10) {
				game0basepicchangetime = gametime.nowgametime;
				game0basepicpos = 2 - game0basepicpos;
				if (gamemode2 == 0) {
					map3gui[0].basepic[0] = map3pic[game0basepicpos];
				}
			}
			
			Super8Data nowsuper8data = null;
			if (gamedata.tableid > 0) {
				// Displayed jackpots climb toward gamedata.NowFruitGame.jpvalue, with tier i
				// stepping by jpaddmul to the power i. With jpaddmul 10 the steps are 1, 10, 100
				// and 1000. A tier ticks once per call during the 3 seconds after its
				// showjpvaluetime and stops before it would pass the target.
				if (gamedata.GameMode == 0 && gamedata.showjpvaluetime != 0) {
					int jpmulvalue = 1;
					for (i = 0; i < 4; i++) {
						if (gamedata.showjpvalue[i] + jpmulvalue <= gamedata.NowFruitGame.jpvalue[i]) {
							if (gametime.nowgametime - showjpvaluetime[i] > 0 && gametime.nowgametime - showjpvaluetime[i] < 3) {
								gamedata.showjpvalue[i] += jpmulvalue;
								string pretxt = String.Format("{0:0000000000}", gamedata.showjpvalue[i]);
								// Labels are left alone while the jackpot effect is blinking them.
								if (jpeffecttime == 0) {
									map3gui[0].labelstr[ 5 + i] = "" + pretxt;
								}
							} else if (showjpvaluetime[i] < gametime.nowgametime) {
								if (showjpvaluetime[i] == 0) {
									showjpvaluetime[i] = gametime.nowgametime + UnityEngine.Random.Range(0, 3);
								} else {
									showjpvaluetime[i] = gametime.nowgametime + UnityEngine.Random.Range(2, 5);
								}
							}
						}
						jpmulvalue *= gamedata.NowFruitGame.jpaddmul;
					}
				}
				
				// The table must still belong to this account, meaning charid equals the account
				// id times ACCOUNTCHARIDS. Otherwise auto play stops and tableid is cleared, which
				// sends the next call to preload.
				nowsuper8data = gamedata.AllSuper8Data[ gamedata.tableid - 1];
				if (nowsuper8data.charid != gamedata.LogInAccountID * gamedata.ACCOUNTCHARIDS) {
					automode = 0;
					if (automode == 0) {
						map3gui[0].btnpic[15] = gamedata.gamedatabtnpic[0];
						map3gui[0].btncolor[3] = Color.gray;	
						map3gui[0].btncolor[4] = Color.white;	
					}
					gamedata.tableid = 0;
				}
			}
			
			if (showfruit != null) {
				int getstops = showfruit.GetStops();

				// Runs on the first call with all reels stopped, when the stop count equals the
				// reel count and differs from oldallstops, which each spin start resets to 0.
				if (gametime.nowgametime - showfruit.allstoptime > 0 && getstops == showfruit.showfruitobj.Length && oldallstops != getstops) {
					if (showfruit.allstoptime > 0) {
						gamedata.StopSound(gamedata.GameDataAudio);
					}
					int getansvalue = -1;
					// The first paying line of the lineboxpos.Length/3 lines sets oldallstops and
					// plays the win sound. Because of that, the lose sound below, sound 2 or sound
					// 14 by layout, plays only when no line paid.
					for (i = 0; i < showfruit.lineboxpos.Length / 3; i++) {
						getansvalue = this.showfruit.CheckLineAns( i);
						if (getansvalue >= 0 && oldallstops != getstops) {
							oldallstops = getstops;
							gamedata.PlaySound(gamedata.GameDataAudio, 1, 0);
						}
					}
					if (getansvalue < 0 && oldallstops != getstops) {
						if (gamedata.GameMode == 0) {
							gamedata.PlaySound(gamedata.GameDataAudio, 2, 0);
						} else {
							gamedata.PlaySound(gamedata.GameDataAudio, 14, 0);
						}
					}
					oldallstops = getstops;
					
					// The spin's duration is added to fruitrolltime once per settle.
					if (fruitstartrolltime != 0) {
						float addrolltime = gametime.nowgametime - fruitstartrolltime;
						Debug.Log( "addfruitrolltime:" + addrolltime);
						fruitrolltime += addrolltime;
					}
				}
				
				showfruit.DoUpdate();
				
				// Payout is counted once per settle: checkans is 0 while the reels spin (the else
				// branch) and becomes 1 after counting.
				if (showfruit.allstoptime > 0) {
					if (checkans == 0) {
						int addbulletcount = 0;
						int getansvalue = -1;
						int getaddvalue = 0;
						int oldmoney = money;
						
						if (checkans == 0) {
							// The special answer is tried first; when it pays, the line answers
							// are skipped.
							getansvalue = showfruit.CheckSpecAns();
							if (getansvalue >= 0) {
								// An answer value holds the symbol position in its last two digits
								// and a count in the hundreds. 205 is position 5 with count 2 and
								// pays ansmul[7] = 50; 300 is position 0 with count 3 and pays
								// ansmul[2] = 10.
								int getanspos = getansvalue % 100;
								int getcontinues = getansvalue / 100;
								Debug.Log( "ansvalue:" + getansvalue + ",continues:" + getcontinues);
								int nowansmul = ansmul[ 3 + getanspos - 1];
								if (getanspos == 0 && getcontinues > 0) {
									nowansmul = ansmul[getcontinues - 1];
								}
								
								Debug.Log( "anspos:" + getanspos + ",continues:" + getcontinues);
								getaddvalue += nowansmul;
								Debug.Log( "2submoney:" + submoney + ",submul:" + submul + ",nowansmul:" + nowansmul);
								// The win is submoney/8 per multiplier point. A stake of 80 with
								// submul 2 and multiplier 30 adds 10*2*30 = 600.
								money += (submoney/8) * submul * nowansmul;
								checkans = 1;
							}
						}
						if (checkans == 0) {
							Debug.Log( "allstop checkans:" + checkans + ",showfruit.lineboxpos.Length:" + showfruit.lineboxpos.Length);
							for (i = 0; i < showfruit.lineboxpos.Length / 3; i++) {
								getansvalue = this.showfruit.CheckLineAns( i);
								if (getansvalue >= 0) {
									int getanspos = getansvalue % 100;
									int getcontinues = getansvalue / 100;
									Debug.Log( "ansvalue:" + getansvalue + ",continues:" + getcontinues);
									int nowansmul = ansmul[ 3 + getanspos - 1];
									if (getanspos == 0 && getcontinues > 0) {
										nowansmul = ansmul[getcontinues - 1];
									}
									
									Debug.Log( "anspos:" + getanspos + ",continues:" + getcontinues);
									Debug.Log( "allshotbulletid:" + (getanspos + 1));
									// Layout 1 queues shots for each paying line: lobbypos+1
									// copies of id position+1. For example, lobbypos 2 with
									// position 4 queues three shots of id 5.
									if (gamedata.GameMode == 1) {
										for (j = 0; j < gamedata.lobbypos + 1; j++) {
											gamedata.allshotbulletid.Add( getanspos + 1);
											addbulletcount++;
										}
									}
									
									getaddvalue += nowansmul;
									Debug.Log( "1submoney:" + submoney + ",submul:" + submul + ",nowansmul:" + nowansmul);
									money += (submoney/8) * submul * nowansmul;
									checkans = 1;
									Debug.Log( "i:" + i + ",ansvalue:" + getansvalue + "," + showfruit.lineboxpos.Length);
								}
							}
						}
						
						// When no line queued a shot, including when the special answer paid,
						// lobbypos+1 shots of id lobbypos+17 are queued instead.
						if (gamedata.GameMode == 1 && addbulletcount == 0) {
							for (j = 0; j < gamedata.lobbypos + 1; j++) {
								gamedata.allshotbulletid.Add( gamedata.lobbypos + 16 + 1);
								addbulletcount++;
							}
							Debug.Log( "bulletid:" + bulletid + ",gamedata.lobbypos:" + gamedata.lobbypos);
						}
						
						lastbetmoney = 0;
						lastwinmoney = 0;
						// When the summed multipliers match the server's winmul, the local result
						// is discarded and recounted with betsubmul from the spin start. On a
						// mismatch the locally counted money stays and the difference is logged.
						if (getaddvalue == nowfruitans.winmul) {
							money = oldmoney;
							int nowwinvalue = (submoney/8) * betsubmul * getaddvalue;
							if (getaddvalue > 0) {
								lastwinmoney = nowwinvalue;
								money += nowwinvalue;
							}
						} else {
							Debug.Log( "ans error winmul:" + getaddvalue + ",nowfruitans.winmul:" + nowfruitans.winmul);
						}
						
						// lastwinmoney becomes the net change of this settle, and it decides
						// whether the double-up colour slot turns white.
						lastwinmoney = money - oldmoney;
						Debug.Log( "2數值變更 money:" + money);
						if (lastwinmoney > 0 && automode == 0) {
							map3gui[0].btncolor[3] = Color.white;	
						} else {
							map3gui[0].btncolor[3] = Color.gray;	
						}
						
						Debug.Log( "money:" + money + ",oldmoney:" + oldmoney + ",lastwinmoney:" + lastwinmoney + ",gamedata.LogInAccountMoney:" + gamedata.LogInAccountMoney);
						SetMenuInfo();
						
						lastanstime = gametime.nowgametime;
						checkans = 1;
						// A jackpot held by this account starts the 8-second effect once. The
						// jpcharid slot is cleared and its index sent with op 4213, so the effect
						// will not start again for the same hit; JPShowCount marks the tier whose
						// labels flash.
						if (jpeffecttime == 0) {
							for (i = 0; i < 4; i++) {
								if (gamedata.NowFruitGame.jpcharid[i] == (int)gamedata.LogInAccountID * gamedata.ACCOUNTCHARIDS) {
									jpeffecttime = gametime.nowgametime;
									gamedata.PlaySound(gamedata.GameDataAudio, 5, 0);
									Destroy( effectobj0);
									effectobj0 = null;
									effectobj0 = (GameObject)Instantiate( effect0);
									gamedata.NowFruitGame.jpcharid[i] = 0;
									JPShowCount[i] = 1;
									test.clientsocket.SendOpData( 0, 4213, (uint)i, 0, 0, 0, null, 0);
									break;
								}
							}
						}
					}
				} else {
					checkans = 0;
				}
			}
			
			// A negative enemyshiplv reports a downed enemy. The effect starts, the positive level
			// is sent with op 4213, then the level is cleared and enemyshiptime stamped.
			if (gamedata.GameMode == 1 && gamedata.enemyshiplv < 0) {
				Debug.Log( "敵人被擊落 gamedata.enemyshiplv:" + gamedata.enemyshiplv);
				jpeffecttime = gametime.nowgametime;
				gamedata.PlaySound(gamedata.GameDataAudio, 5, 0);
				Destroy( effectobj0);
				effectobj0 = null;
				effectobj0 = (GameObject)Instantiate( effect0);

				gamedata.enemyshiplv = -gamedata.enemyshiplv;
				test.clientsocket.SendOpData( 0, 4213, (uint)gamedata.enemyshiplv, 0, 0, 0, null, 0);
				gamedata.enemyshiplv = 0;
				gamedata.enemyshiptime = gametime.nowgametime;
			}
			
			// Queued shots are released first in, first out, one at a time, only when no shot is
			// pending and at least a second after the last release.
			if (gamedata.allshotbulletid.Count > 0 && gamedata.shotbulletid == 0 && gametime.nowgametime - gamedata.shotbullettime > 1) {
				gamedata.shotbullettime = gametime.nowgametime;
				int pushbulletid = gamedata.allshotbulletid[ 0];
				gamedata.allshotbulletid.RemoveAt( 0);
				gamedata.shotbulletid = pushbulletid;
				Debug.Log( "shotbulletid:" + pushbulletid);
			}
		} else if (gamemode == 1 && showfruit2 != null) {
			// The double-up reels use the same settle detection as the main reels, but play sound
			// 2 in every case.
			int getstops = showfruit2.GetStops();
			
			if (gametime.nowgametime - showfruit2.allstoptime > 0 && getstops == showfruit2.showfruitobj.Length && oldallstops2 != getstops) {
				if (showfruit2.allstoptime > 0) {
					gamedata.StopSound(gamedata.GameDataAudio);
				}
				gamedata.PlaySound(gamedata.GameDataAudio, 2, 0);
				oldallstops2 = getstops;
				
				if (fruitstartrolltime2 != 0) {
					float addrolltime = gametime.nowgametime - fruitstartrolltime2;
					Debug.Log( "addfruitrolltime:" + addrolltime);
					fruitrolltime2 += addrolltime;
				}
			}
			
			showfruit2.DoUpdate();
			
			// Each settled double-up round is scored once, guarded by checkans2 the same way
			// checkans guards the main reels.
			if (showfruit2.allstoptime > 0) {
				if (checkans2 == 0) {
					// A special-line value multiplies the stake. Otherwise the player's value from
					// CheckLineAns is compared with aianspos: with lastwinmoney 100 and stake 200,
					// higher gives 400, equal gives 100 + (200-100)/2 = 150, and lower gives 0. In
					// each case the comparison with the server's winmul only logs a mismatch.
					int getansvalue = showfruit2.CheckSpecLineAns();
					int getansvalue2 = showfruit2.CheckLineAns();

					int showanserror = 0;

					if (getansvalue >= 0) {
						map3gui[1].labelstr[8] = "你贏了";
						for (i = 0; i < 3; i++) {
							map3gui[1].btnpic[(10 + i) * 3] = gamedata.gamedatabtnpic[15 + i];
						}

						doublebetcount++;
						doublebetwinmoney *= getansvalue;
						if (nowfruitans2.winmul != doublebetwinmoney) {
							showanserror = 1;
							Debug.Log( "比倍答案不同 特殊大獎 winmul:" + nowfruitans2.winmul + "," + doublebetwinmoney);
						}
					} else if (getansvalue2 > showfruit2.aianspos) {
						map3gui[1].labelstr[8] = "你贏了";
						for (i = 0; i < 3; i++) {
							map3gui[1].btnpic[(10 + i) * 3] = gamedata.gamedatabtnpic[15 + i];
						}
						
						doublebetcount++;
						doublebetwinmoney *= 2;
						if (nowfruitans2.winmul != doublebetwinmoney) {
							showanserror = 1;
							Debug.Log( "比倍答案不同 玩家贏了 winmul:" + nowfruitans2.winmul + "," + doublebetwinmoney);
						}
					} else if (getansvalue2 == showfruit2.aianspos) {
						// In a tie, the server value is compared before the stake is halved.
						if (nowfruitans2.winmul != doublebetwinmoney) {
							showanserror = 1;
							Debug.Log( "比倍平手錯誤 winmul:" + nowfruitans2.winmul + ",doublebetwinmoney:" + doublebetwinmoney);
						}
						map3gui[1].labelstr[8] = "平手";
						for (i = 0; i < 3; i++) {
							map3gui[1].btnpic[(10 + i) * 3] = gamedata.gamedatabtnpic[15 + i];
						}
						
						doublebetcount++;
						doublebetwinmoney = lastwinmoney + (doublebetwinmoney - lastwinmoney) / 2;
					} else {
						map3gui[1].labelstr[8] = "你輸了";
						doublebetwinmoney = 0;
						doublebetcount++;
						if (nowfruitans2.winmul != doublebetwinmoney) {
							showanserror = 1;
							Debug.Log( "比倍答案不同 玩家輸了 winmul:" + nowfruitans2.winmul + "," + doublebetwinmoney);
						}
					}
					
					if (showanserror == 0) {
						Debug.Log( "比倍答案ok winmul:" + nowfruitans2.winmul + "," + doublebetwinmoney + ",anspos:" + getansvalue2 + ",aianspos:" + showfruit2.aianspos);
					}
					
					// When the stake falls to or below the original win, the choice pictures are
					// hidden, the original win is taken back from money, and slot 4 on screen 1
					// and slot 3 on screen 0 turn grey. A drop below the win also switches label 8
					// to the loss text.
					if (doublebetwinmoney - lastwinmoney <= 0) {
						if (doublebetwinmoney - lastwinmoney < 0) {
							map3gui[1].labelstr[8] = "你輸了";
						}
						
						for (i = 0; i < 3; i++) {
							map3gui[1].btnpic[(10 + i) * 3] = null;
						}
						map3gui[1].labelstr[5] = "0";
						money -= lastwinmoney;
						
						map3gui[1].btncolor[4] = Color.gray;	
						map3gui[0].btncolor[3] = Color.gray;	
					} else {
						// Slot 4 on screen 1 turns white once the stake stands above the original
						// win.
						map3gui[1].btncolor[4] = Color.white;	
					}

					Debug.Log( "比倍anspos:" + getansvalue2 + ",doublebetcount:" + doublebetcount + ",showfruit2.aianspos:" + showfruit2.aianspos + ",map3gui[1].labelstr[8]:" + map3gui[1].labelstr[8]);
					SetMenuInfo();
					checkans2 = 1;
				}
			} else {
				checkans2 = 0;
			}
		}
		// Menu text is rewritten every call, so any change above shows on the next draw.
		SetMenuInfo();
	}
	
	/// <summary>
	/// Unity calls this for every GUI event, and all game logic runs from here, so DoUpdate may run
	/// several times per frame. Drawing happens between SetRenderScale and SetRenderScaleEnd.
	/// </summary>
	void OnGUI()
	{
		gamedata.SetRenderScale();
		DoUpdate();
		
		int i = 0;
		int j = 0;
		int getstops = 0;
		// gotostop is local: a start press or an auto trigger in this call asks the bet block
		// further down to act within the same call.
		int gotostop = 0;
		if (showfruit != null) {
			getstops = showfruit.GetStops();
		}
		int getstops2 = 0;
		if (showfruit2 != null) {
			getstops2 = showfruit2.GetStops();
		}
		
		for (i = 0; i < map3gui.Length; i++) {
			if (map3gui[i] != null) {
				// Buttons stop reacting while the money tool, a system message or menu 4 is open.
				if (gamedata.moneytoolstatus == 1 || test.systeminfomode != 0 || (test.gamemenuobj[4] != null && test.gamemenuobj[4].closetype == 1)) {
					map3gui[i].alldontcheckbtn = 1;
				} else {
					map3gui[i].alldontcheckbtn = 0;
				}

				if (i == 1 && map3gui[i].closetype == 1) {
					GUI.contentColor = Color.white;
					GUI.color = Color.white;
					GUI.DrawTexture(new Rect(0, 0, gamedata.standardResolutionX, gamedata.standardResolutionY), map3pic[1]);
					if (gamemode == 1 && showfruit2 != null) {
						showfruit2.DoOnGUI();
					}
				}
				
				map3gui[i].Show( 0);
				
				if (i == 0) {
					if (test.findnoshowtalk == 1) {
						map3gui[i].btncolor[1] = gamedata.GetColor( 255f, 255f, 0, 255f);
					} else {
						map3gui[i].btncolor[1] = gamedata.GetColor( 255f, 255f, 255f, 255f);
					}
					// When the ship is destroyed, Game Over is shown and button 3 is treated as
					// pressed, which leaves the table.
					if (gamedata.shiphp <= 0 && test.systeminfomode == 0) {
						test.systeminfomode = 1000;
						test.systeminfostr = "Game Over";
						map3gui[i].pushbtnid = 3;
					}
				}
				
				if (map3gui[i].pushbtnid != 0) {
					gamedata.PlaySound(gamedata.GameDataAudio, 27, 0);
				}
				
				if (i == 0) {
					if (map3gui[i].pushbtnid == 12) {
						test.gamemenuobj[4].closetype = 1;
					}

					if (map3gui[i].pushbtnid == 9) {
						MoneyTool.SetMoneyToolStyle(1);
						MoneyTool.gamemenuobj[0].closetype = 1;
						Debug.Log("moneytool open 1");
						gamedata.moneytoolstatus = 1;
					}
				
					if (map3gui[i].pushbtnid == 10) {
						MoneyTool.SetMoneyToolStyle(0);
						MoneyTool.gamemenuobj[0].closetype = 1;
						Debug.Log("moneytool open 0");
						gamedata.moneytoolstatus = 1;
					}
				
					// Multiplier changes are refused during auto play, a start request or a
					// pending answer, and within a second of the last answer. In layout 0 button 7
					// cycles 1 to 10 and wraps; in layout 1 it lowers the multiplier to a minimum
					// of 1 and updates the weapon power.
					if (map3gui[i].pushbtnid == 7 && gamemode == 0 && automode == 0 && gotostop == 0 && getfruitans == 0 && gametime.nowgametime - lastanstime > 1) {
						if (gamedata.GameMode == 0) {
							showsubmul ++;
							if (showsubmul > 10) {
								showsubmul = 1;
							}
						} else if (gamedata.GameMode == 1) {
							showsubmul--;
							if (showsubmul <= 0) {
								showsubmul = 1;
							}
							if (showsubmul < 10) {
								gamedata.weaponpower = 1;
							} else {
								gamedata.weaponpower = 2;
							}
						}
						
						SetMenuInfo();
					}
					
					// In layout 1, button 11 jumps straight to multiplier 10 and weapon power 2.
					if (map3gui[i].pushbtnid == 11) {
						if (gamedata.GameMode == 1) {
							showsubmul = 10;
							if (showsubmul < 10) {
								gamedata.weaponpower = 1;
							} else {
								gamedata.weaponpower = 2;
							}
						}
						
						SetMenuInfo();
					}
					
					// Button 8 sets multiplier 10 in layout 0, and in layout 1 raises it by one up
					// to 10.
					if (map3gui[i].pushbtnid == 8 && gamemode == 0 && automode == 0 && gotostop == 0 && getfruitans == 0 && gametime.nowgametime - lastanstime > 1) {
						if (gamedata.GameMode == 0) {
							showsubmul = 10;
						} else if (gamedata.GameMode == 1) {
							showsubmul++;
							if (showsubmul > 10) {
								showsubmul = 10;
							}
							if (showsubmul < 10) {
								gamedata.weaponpower = 1;
							} else {
								gamedata.weaponpower = 2;
							}
						}
						
						SetMenuInfo();
					}
					
					// Auto play can be toggled only while the main reels are shown.
					if (map3gui[i].pushbtnid == 6 && gamemode == 0) {
						automode = 1 - automode;
						SetAutoMode();
					}
					
					// Start button: while the reels spin at the starting speed 8 it raises every
					// reel to 16. When reel 0 is idle it requests a bet through gotostop and greys
					// slot 3.
					if (map3gui[i].pushbtnid == 5 && gamemode == 0 && automode == 0 && gotostop == 0 && gamedata.shiphp > 0) {
						if (showfruit.showfruitobj[0].startmovetime != 0) {
							if (showfruit.showfruitobj[0].movespeed == 8) {
								for (j = 0; j < showfruit.showfruitobj.Length; j++) {
									showfruit.showfruitobj[j].movespeed = 16f;
								}
							}
						} else {
							gotostop = 1;
							map3gui[0].btncolor[ 3] = Color.gray;	
						}
					}
		
					if (map3gui[i].pushbtnid == 2) {
						test.gamemenuobj[0].closetype = 1;
					}

					// Button 3 leaves the table from the main reels; in double-up mode it returns
					// to the main reels with the first background.
					if (map3gui[i].pushbtnid == 3) {
						if (gamemode == 0) {
							test.exitgametime = gametime.nowgametime;
							test.ExitLobbyTable();
						} else if (gamemode == 1) {
							gamemode = 0;
							map3gui[0].basepic[0] = map3pic[0];
						}
					}
				
            		// Double-up opens only with a positive last win, outside auto play, while slot
            		// 3 is white and no bet is pending. checkans2 is set to 1 so nothing is scored
            		// until a round has spun.
            		if (map3gui[i].pushbtnid == 4 && automode == 0) {
		                Debug.Log("lastwinmoney:" + lastwinmoney);
		                if (lastwinmoney > 0) {
		                    if (gamemode == 0) {
								if (this.map3gui[0].btncolor[3] != Color.gray && getfruitans == 0) {
									gamemode = 1;
									map3gui[i].pushbtnid = 0;
									map3gui[i].closetype = 2;
									this.map3gui[1].closetype = 1;
									map3gui[1].labelstr[10] = "";
									map3gui[1].labelstr[11] = "";
									map3gui[1].labelstr[12] = "";
									map3gui[1].btncolor[4] = Color.gray;	
									for (j = 0; j < 3; j++) {
										map3gui[1].btnpic[(10 + j) * 3] = gamedata.gamedatabtnpic[15 + j];
									}
									map3gui[1].labelstr[8] = "";
									doublebetcount = 0;
									checkans2 = 1;
									// Entering double-up puts twice the last win at stake straight
									// away. The new stake is the win shown on screen 1, and the
									// extra above lastwinmoney is what collecting adds once a
									// round has been played.
									doublebetwinmoney = lastwinmoney * 2;
									SetMenuInfo();
								}
		                    }
	                    }
                	}
        		}

				if (i == 1) {
					// Collect (5) and leave (3) end double-up only once the double-up reels are
					// idle and no choice awaits its answer. Collect also needs at least one round
					// played and a stake above the original win. The gain of played rounds is added
					// to money and the round closed with a SendFruitBet2 of stake 0 and choice -1.
					if (map3gui[i].pushbtnid == 3 || map3gui[i].pushbtnid == 5) {
						int isgetresult = 0;
						int nowstops = showfruit2.GetStops();
						// A result counts as ready when the reels have settled, the last round was
						// scored and no answer is pending. It also counts as ready when every reel
						// reports stopped while allstoptime and checkans2 are both still 0.
						if (gametime.nowgametime - showfruit2.allstoptime > 0 && nowstops == showfruit2.showfruitobj.Length && checkans2 == 1 && getfruitans2 == 0) {
							isgetresult = 1;
						}
						
						if (showfruit2.allstoptime == 0 && checkans2 == 0 && nowstops == showfruit2.showfruitobj.Length) {
							isgetresult = 1;
						}
						if (map3gui[i].pushbtnid == 5 && isgetresult == 1) {
							if (doublebetwinmoney - lastwinmoney <= 0) {
								isgetresult = 0;
							}
							if (doublebetcount == 0) {
								isgetresult = 0;
							}
						}
						if (isgetresult == 1) {
							if (doublebetcount > 0 && doublebetwinmoney - lastwinmoney > 0) {
								money += doublebetwinmoney - lastwinmoney;
							}
							gamemode = 0;
							map3gui[i].closetype = 2;
							this.map3gui[0].closetype = 1;
							map3gui[0].btncolor[3] = Color.gray;
							doublebetcount = 0;
							doublebetwinmoney = 0;
							SetMenuInfo();
							
							test.SendFruitBet2( 0, -1);
						}
						
						// The press is consumed even when refused, so it has to be repeated once
						// the reels allow it.
						map3gui[i].pushbtnid = 0;
					}
					
					// A choice is accepted only while the double-up reels are settled and no
					// answer is pending. pushbtnid 11 to 13 become positions 0 to 2, which also
					// index labels 10 to 12.
					if (map3gui[i].pushbtnid >= 11 && map3gui[i].pushbtnid <= 13 && showfruit2 != null) {
						if (gametime.nowgametime - showfruit2.allstoptime > 0 && getstops2 == showfruit2.showfruitobj.Length && getfruitans2 == 0) {
							showfruit2.playerchoosepos = map3gui[i].pushbtnid - 11;

							map3gui[1].labelstr[10] = "";
							map3gui[1].labelstr[11] = "";
							map3gui[1].labelstr[12] = "";
							
							for (j = 0; j < 3; j++) {
								map3gui[1].btnpic[(10 + j) * 3] = null;
							}
							
							map3gui[1].labelstr[10 + showfruit2.playerchoosepos] = "玩家";
							map3gui[1].labelstr[8] = "";
							
							getfruitans2 = 1;
							// The stake at risk is sent along with the choice; the reply arrives
							// in test.recvfruitans2 and is handled below.
							test.SendFruitBet2( doublebetwinmoney, showfruit2.playerchoosepos);
							
							map3gui[i].pushbtnid = 0;
						}
					}
				}
				
				// In the main mode any press left unhandled is cleared here, so each press acts
				// once.
				if (map3gui[i].pushbtnid != 0 && gamemode == 0) {
					map3gui[i].pushbtnid = 0;
				}
			}
		}
		
		if (gamemode == 0) {
			if (showfruit != null) {
				showfruit.DoOnGUI();	
			}
			
			// Auto play places the next bet 0.5 s after the last answer, or 1.5 s after a win,
			// once the reels have settled and nothing is pending. It turns itself off when money
			// cannot cover the stake.
			if (automode == 1 && gamedata.shiphp > 0) {
				float nextwaittime = 0.5f;
				if (lastwinmoney > 0) {
					nextwaittime = 1.5f;
				}
				if (gametime.nowgametime - lastanstime > nextwaittime && gametime.nowgametime - showfruit.allstoptime > 0 && getstops == showfruit.showfruitobj.Length && gotostop == 0 && getfruitans == 0) {
					Debug.Log("自動押注判斷 pushstart:" + gotostop + ",checkans:" + checkans + ",getfruitans:" + getfruitans + ",money:" + money + ",(submoney * submul):" + (submoney * submul));
					Debug.Log("自動押注判斷 stops:" + showfruit.GetStops() + ",nowgametime:" + gametime.nowgametime + ",allstoptime:" + showfruit.allstoptime + ",oldallstops:" + oldallstops + ",gamemode:" + gamemode);
					if (money < (submoney * submul)) {
						automode = 0;
						SetAutoMode();
					} else {
						gotostop = 1;
						Debug.Log("pushstart = 1");
					}
				}
			}
		}

		// From here on, i indexes screen 1 for the double-up answer.
		i = 1;
		// A double-up reply is accepted once test.recvfruitans2.aianspos is not negative and the
		// reels have settled. Its opposing pick, three targets and winmul are copied into
		// nowfruitans2.
		if (getfruitans2 == 1 && test.recvfruitans2.aianspos >= 0 && gametime.nowgametime - showfruit2.allstoptime > 0) {
			Debug.Log("收到比倍結果:" + (gametime.nowgametime - showfruit2.allstoptime) + "," + (getstops2 == showfruit.showfruitobj.Length));
			nowfruitans2.aianspos = test.recvfruitans2.aianspos;
			for (j = 0; j < 3; j++) {
				nowfruitans2.anspos[j] = test.recvfruitans2.anspos[j];
			}
			nowfruitans2.winmul = test.recvfruitans2.winmul;
			getfruitans2 = 2;
		}
		
		// Starts the double-up round toward the copied answer, which requires a logged-in account.
		// Each idle reel gets its target, allstoptime and oldallstops are zeroed so settling and
		// scoring run again, and getfruitans2 returns to 0.
		if (gamedata.LogInAccountID != 0 && getfruitans2 == 2 && gamemode == 1 && gametime.nowgametime - showfruit2.allstoptime > 0 && getstops2 == showfruit2.showfruitobj.Length) {
			map3gui[i].pushbtnid = 0;
			Debug.Log("set 2 ans");
			showfruit2.aianspos = nowfruitans2.aianspos;
			for (j = 0; j < showfruit2.showfruitobj.Length; j++) {
				if (showfruit2.showfruitobj[j] != null && showfruit2.showfruitobj[j].startmovetime == 0) {
					showfruit2.showfruitobj[j].startmovetime = gametime.nowgametime;
					showfruit2.showfruitobj[ j].movestep = 0;
					showfruit2.showfruitobj[ j].anspos = nowfruitans2.anspos[j];
				}
			}

			oldallstops2 = 0;
			showfruit2.allstoptime = 0;
			gamedata.PlaySound(gamedata.GameDataAudio, 0, 1);
			
			fruitstartrolltime2 = gametime.nowgametime;

			getfruitans2 = 0;
		}
		
		// A main reply with ansid above 0 is copied into nowfruitans (nine symbols and winmul),
		// and gotostop is forced so the reels can start in this same call.
		if (getfruitans == 1 && test.recvfruitans.ansid > 0 && gametime.nowgametime - showfruit.allstoptime > 0) {
			Debug.Log("收到結果:" + (gametime.nowgametime - showfruit.allstoptime) + "," + (getstops == showfruit.showfruitobj.Length));
			nowfruitans.ansid = test.recvfruitans.ansid;
			for (j = 0; j < 9; j++) {
				nowfruitans.ans[j] = test.recvfruitans.ans[j];
			}
			nowfruitans.winmul = test.recvfruitans.winmul;
			getfruitans = 2;
			gotostop = 1;
		}
		
		// With the reels settled, an idle state sends a bet of showsubmoney*showsubmul and moves
		// to 1. Once the reply is in (state 2), the stake is frozen, taken from money and the
		// reels started toward nowfruitans.ans.
		if (gotostop == 1) {
			Debug.Log("nowgametime:" + gametime.nowgametime + ",allstoptime:" + showfruit.allstoptime);
			if (gametime.nowgametime - showfruit.allstoptime > 0 && getstops == showfruit.showfruitobj.Length) {
				if (getfruitans == 0) {
					getfruitans = 1;
					test.SendFruitBet( showsubmoney * showsubmul);
				}
				
				// Without a logged-in account a local answer of random symbols 1 to 6 with winmul
				// 2 is made; the reel start below still requires a logged-in account.
				if (gamedata.LogInAccountID == 0 && getfruitans == 1) {
					getfruitans = 2;
					nowfruitans = new FruitAns();
					for (j = 0; j < 9; j++) {
						nowfruitans.ans[ j] = UnityEngine.Random.Range( 1, 7);
					}
					nowfruitans.winmul = 2;
				}
				
				Debug.Log("getfruitans:" + getfruitans);
				if (gamedata.LogInAccountID != 0 && getfruitans == 2) {
					if (startautotime != 0) {
						startautotime = gametime.nowgametime;
					}
					if (showsubmul < GetMinSubMul()) {
						showsubmul = GetMinSubMul();
					}
					
					submoney = showsubmoney;
					submul = showsubmul;
					
					Debug.Log( "開始轉判斷 money:" + money + "," + (submoney * submul));
					// Reels start only if money covers the stake. For example, money 500 with
					// stake 240 leaves 260; with less money the answer waits in state 2.
					if (money >= submoney * submul) {
						lastbetmoney = submoney * submul;
						betsubmul = submul;
						money -= lastbetmoney;
						Debug.Log( "數值變更 money:" + money);
						SetMenuInfo();
						for (j = 0; j < showfruit.showfruitobj.Length; j++) {
							if (showfruit.showfruitobj[j] != null && showfruit.showfruitobj[j].startmovetime == 0) {
								showfruit.showfruitobj[j].startmovetime = gametime.nowgametime;
								showfruit.showfruitobj[ j].movestep = 0;
								showfruit.showfruitobj[ j].anspos = nowfruitans.ans[j];
							}
						}
						
						oldallstops = 0;
						showfruit.allstoptime = 0;
						gamedata.PlaySound(gamedata.GameDataAudio, 0, 1);
						fruitstartrolltime = gametime.nowgametime;

						getfruitans = 0;
						
						for (j = 0; j < showfruit.showfruitobj.Length; j++) {
							// Speed 8 is the value the start button checks before raising the
							// reels to 16.
							showfruit.showfruitobj[j].movespeed = 8;
						}
					}
				}
			}
		}
		
		test.ShowInfoWindow();
		
		// The jackpot effect runs for 8 seconds. Every half second each blinking tier's counter
		// steps so its labels alternate white and yellow, and the effect camera renders beneath
		// the map3pic[3] overlay. Afterwards the tiers, colours and effect object are reset, and
		// money is reloaded if a jackpot notice arrived.
		if (effectcam != null && jpeffecttime != 0) {
			if (gametime.nowgametime - jpeffecttime < 8) {
				if (gametime.nowgametime - jpeffecttime2 > 0.5) {
					jpeffecttime2 = gametime.nowgametime;
					for (i = 0; i < 4; i++) {
						if (JPShowCount[ i] > 0) {
							JPShowCount[ i] ++;
							if (JPShowCount[ i] % 2 == 1) {
								map3gui[0].labelcolor[5 + i] = gamedata.GetColor( 255f, 255f, 255f, 255f);
							} else {
								map3gui[0].labelcolor[5 + i] = gamedata.GetColor( 255f, 255f, 0, 255f);
							}
						}
					}
				}
				SetMenuInfo();
				GUI.contentColor = Color.white;
				GUI.color = Color.white;
				
				if (effectcam != null) {
					effectcam.Render();
				}
				GUI.DrawTexture( new Rect( 0, 0, gamedata.standardResolutionX, gamedata.standardResolutionY), map3pic[3]);
			} else {
				for (i = 0; i < 4; i++) {
					gamedata.NowFruitGame.jpcharid[ i] = 0;
					map3gui[0].labelcolor[5 + i] = gamedata.GetColor( 255f, 255f, 0, 255f);
					JPShowCount[ i] = 0;
				}
				jpeffecttime = 0;
				Destroy( effectobj0);
				effectobj0 = null;
				if (test.recvjptime != 0) {
					test.recvjptime = 0;
					money = (int)gamedata.LogInAccountMoney;
					SetMenuInfo();
				}
			}
		}
		
		// Layout 1 draws the ship's life bar, 177 pixels tall and shrinking from the top. hp 50 of
		// 100 gives 50*177/100 = 88 pixels, drawn from y 463+89 = 552.
		if (gamedata.GameMode == 1) {
			if (gamedata.gamedatabtnpic[35] == null) {
				gamedata.gamedatabtnpic[35] = (Texture2D)Resources.Load("language0/pic/btn35");
			}
			int shiplifepos = (gamedata.shiphp * 177 / gamedata.maxshiphp);
			if (shiplifepos >= 177) {
				shiplifepos = 177;
			}
			shiplifepos = 177 - shiplifepos;
			GUI.DrawTexture( new Rect( 936, 463+shiplifepos, 28, 177 - shiplifepos), gamedata.gamedatabtnpic[35]);
			
			// The enemy's bar sits inside its frame, 300 wide and shrinking from the left. hp 30
			// of 120 gives 75 pixels starting at x 362+225 = 587.
			if (gamedata.enemyshiphp > 0) {
				GUI.DrawTexture( new Rect( 352, 25, 320, 30), gamedata.gamedatabtnpic[37]);
				shiplifepos = (gamedata.enemyshiphp * 300 / gamedata.maxenemyshiphp);
				if (shiplifepos >= 300) {
					shiplifepos = 300;
				}
				shiplifepos = 300 - shiplifepos;
				GUI.DrawTexture( new Rect( 362 + shiplifepos, 30, 300 - shiplifepos, 20), gamedata.gamedatabtnpic[38]);
			}
		}
		
		gamedata.SetRenderScaleEnd();
	}
}
