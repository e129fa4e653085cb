using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

// The lobby (map2gui), its tables and the fruit machine with the warship battle on map3.
public class LobbyTests
{
	// map2: the three lobby buttons; in a lobby's grid the back button; the same spot is quick
	// enter on the lobby list and auto-pick in a grid. map3 (game mode 1): Start, auto, -, +, Exit.
	static readonly Vector2 Soldier = new Vector2(175, 310), Back = new Vector2(950, 580), QuickPick = new Vector2(290, 580);
	static readonly Vector2 StartBtn = new Vector2(868, 607), Auto = new Vector2(866, 512), Minus = new Vector2(77, 607), Plus = new Vector2(211, 607), Exit = new Vector2(974, 20);

	static void Click(Vector2 p) => Play.Click(p.x, p.y);

	// Tables 1..10 of the grid as first shown: two rows, 200 wide, 230 high, from (10,75).
	static Vector2 Table(int n) => new Vector2(10 + (n - 1) / 2 * 200 + 100, 75 + (n - 1) % 2 * 230 + 115);
	static string TablePic(int n)
	{
		Draw d = Engine.Draws.FirstOrDefault(x => x.Kind == "Button" && x.Rect.Contains(Table(n)) && ((x.Texture ?? "").EndsWith("map2pic/lobby1") || (x.Texture ?? "").EndsWith("map2pic/lobby2")));
		return d == null ? null : d.Texture.Substring(d.Texture.Length - 6);
	}
	static FruitMain Fruit => UnityEngine.Object.FindObjectOfType<FruitMain>();
	static int Spins => Play.Server.Lines.Count(l => l.Contains(" op4210 bet "));

	// A second player, seated at the table.
	static OtherPlayer SeatOther(string account, int table)
	{
		OtherPlayer other = new OtherPlayer(account);
		other.Sock.SendOpData(0, 4200, (uint)table, 0, 0, 0, null, 0);
		Assert.True(Play.Until(() => Play.Server.TableCharId[table - 1] == other.CharId, 5));
		return other;
	}

	static void LogIn(string account, int balance = 100000)
	{
		Play.StartServer(balance);
		Assert.True(Play.Login(account, "secret1", "Nick" + account), Play.Screen());
		Play.Frames(5);
	}

	// From the lobby list: the Soldier lobby's grid once the server's seat list has been drawn.
	static void OpenSoldier()
	{
		Click(Soldier);
		Assert.True(Play.Until(() => TablePic(1) != null && gamedata.AllSuper8Data[0] != null && gamedata.recvsuper8data == 0, 5), Play.Screen());
		Assert.Equal(0, gamedata.lobbypos);
	}

	static void SitAt(int table)
	{
		Vector2 t = Table(table);
		Play.Click(t.x, t.y);
		Assert.True(Play.Until(() => Engine.LoadedLevelName == "map3" && Fruit != null && Fruit.showfruit != null, 8), Engine.LoadedLevelName + "\n" + Play.Screen());
		Play.Frames(3);
	}

	// Presses Start with the server's next grid fixed, and runs until the reels have stopped and
	// the result is counted.
	static void Spin(int[] grid)
	{
		int before = Spins;
		Play.Server.NextGrid = grid;
		Click(StartBtn);
		Assert.True(Play.Until(() => Spins > before, 5), "no bet reached the server");
		Assert.True(Play.Until(() => FruitMain.nowfruitans.ansid == test.recvfruitans.ansid && FruitMain.getfruitans == 0, 5), "no spin started");
		Assert.True(Play.Until(() => Fruit.showfruit.allstoptime > 0 && Fruit.checkans == 1, 10), "reels did not stop");
		Play.Frames(2);
	}

	static string StakeLabel => Engine.Draws.First(d => d.Kind == "Label" && d.Rect.x == 105 && d.Rect.y == 581).Text;

	// 5 5 5 on the top row only: one line of symbol 5. 3 3 3 on the bottom row too: two lines.
	static readonly int[] OneLine = { 5, 5, 5, 0, 1, 2, 3, 4, 6 }, TwoLines = { 5, 5, 5, 0, 1, 2, 3, 3, 3 };
	// No line, a repeated symbol and symbols from 4 up: no whole-grid pattern either.
	static readonly int[] Losing = { 0, 1, 2, 3, 4, 5, 6, 0, 1 };

	[Fact]
	public void LobbyShowsMoneyNicknameAndTheServersOccupiedTables()
	{
		LogIn("lob01", 54321);
		Assert.NotNull(Play.Find("Label", "54321"));
		Assert.NotNull(Play.Find("Label", "Nicklob01"));
		Assert.NotNull(Play.Find("Label", "Soldier"));
		using (SeatOther("other01", 3))
		{
			OpenSoldier();
			Assert.Equal("lobby2", TablePic(3));
			Assert.Equal("lobby1", TablePic(1));
			Assert.Equal("lobby1", TablePic(4));
			Assert.NotNull(Play.Find("Label", "54321"));
		}
	}

	[Fact]
	public void FreeTableLeadsToMap3AndASpinStopsOnTheServersGridAndPaysByFruitMainsRules()
	{
		LogIn("spin01");
		OpenSoldier();
		SitAt(5);
		Assert.Equal(Play.Self, Play.Server.TableCharId[4]);
		Assert.Equal(5, gamedata.tableid);

		// Winning: one line of 5s pays FruitMain's ansmul[3 + 5 - 1] on a stake of 8 (unit 1).
		Spin(OneLine);
		int[] ansmul = Fruit.ansmul;
		Assert.Equal(OneLine, Fruit.showfruit.showfruitobj.Select(o => o.anspos).ToArray());
		Assert.Equal(ansmul[7], FruitMain.lastwinmoney);
		Assert.Equal(100000 - 8 + ansmul[7], Play.Server.Accounts["spin01"].balance);
		Assert.Equal("" + (100000 - 8 + ansmul[7]), Play.Map3Money);
		Assert.Equal(new[] { "f5", "f5", "f5", "f0", "f1", "f2", "f3", "f4", "f6" },
			Engine.Draws.Where(d => (d.Texture ?? "").StartsWith("fruiticon/")).Select(d => d.Texture.Substring(10)).ToArray());

		// Losing: the stake goes and nothing comes back.
		Spin(Losing);
		Assert.Equal(0, FruitMain.lastwinmoney);
		Assert.Equal(100000 - 16 + ansmul[7], Play.Server.Accounts["spin01"].balance);
		Assert.Equal("" + (100000 - 16 + ansmul[7]), Play.Map3Money);
	}

	// Double-up (map3gui[1]): leave sits where Exit does; its first reel choice.
	static readonly Vector2 DoubleUp = new Vector2(770, 612), FirstReel = new Vector2(275, 612);

	// The battle layout gives the double-up button no picture, so it is not drawn: it is lent one
	// for the press (its rect overlaps Start's).
	static void EnterDoubleUp()
	{
		Fruit.map3gui[0].btnpic[9] = Fruit.map3gui[0].btnpic[12];
		Click(DoubleUp);
		Fruit.map3gui[0].btnpic[9] = null;
		Assert.Equal(1, FruitMain.gamemode);
	}

	// Presses leave, again if a press lands on the frame the reels' blink timer resets.
	static void Leave()
	{
		for (int n = 0; n < 3 && FruitMain.gamemode == 1; n++) { Engine.Click(Exit.x, Exit.y); Play.Frames(2); }
	}

	[Fact]
	public void DoubleUpLeftUnplayedPaysNothingAndLeaveWaitsForTheRoundsResult()
	{
		LogIn("dbl01");
		OpenSoldier();
		SitAt(9);
		Spin(OneLine);
		int balance = 100000 - 8 + Fruit.ansmul[7];
		EnterDoubleUp();
		// Left before any round: the money shown is the balance the server keeps.
		Leave();
		Assert.Equal(0, FruitMain.gamemode);
		Assert.Equal("" + balance, Play.Map3Money);
		Assert.True(Play.Until(() => Play.Count("collect -> +0") == 1, 3));
		Assert.Equal(balance, Play.Server.Accounts["dbl01"].balance);

		// Leave pressed while the round's reels roll is not taken; once judged it is, and the money
		// shown at once is the server's balance after the collect.
		Spin(OneLine);
		EnterDoubleUp();
		Click(FirstReel);
		Assert.True(Play.Until(() => Fruit.showfruit2.allstoptime == 0, 3), "double-up reels did not roll");
		Engine.Click(Exit.x, Exit.y);
		Play.Frames(2);
		Assert.Equal(1, FruitMain.gamemode);
		Assert.True(Play.Until(() => Fruit.showfruit2.allstoptime > 0 && Fruit.checkans2 == 1, 10), "double-up reels did not stop");
		Leave();
		string shown = Play.Map3Money;
		Assert.True(Play.Until(() => Play.Count("collect -> ") == 2, 3));
		Assert.Equal("" + Play.Server.Accounts["dbl01"].balance, shown);
	}

	[Fact]
	public void WholeGridPatternPaysAloneAndTheTwentyFourMultipliersAgree()
	{
		LogIn("spec01");
		OpenSoldier();
		SitAt(2);
		// A mixed line of 7s and 8s (2,5,8) reports symbol 9 and pays ansmul[11].
		Spin(new[] { 2, 3, 8, 1, 3, 7, 2, 6, 8 });
		Assert.Equal(Fruit.ansmul[11], FruitMain.lastwinmoney);
		Assert.Equal(Fruit.ansmul[11], FruitMain.nowfruitans.winmul);
		Assert.Equal(100000 - 8 + Fruit.ansmul[11], Play.Server.Accounts["spec01"].balance);
		// All 3s: nine winning lines, but the whole-grid pattern 14 (one symbol everywhere) pays
		// alone: ansmul[3 + 14 - 1], the multiplier the server sent too.
		Spin(Enumerable.Repeat(3, 9).ToArray());
		Assert.Equal(Fruit.ansmul[16], FruitMain.lastwinmoney);
		Assert.Equal(Fruit.ansmul[16], FruitMain.nowfruitans.winmul);
	}

	[Fact]
	public void MultiplierButtonsSetTheStakeSentAndAutoSpinsUntilSwitchedOff()
	{
		LogIn("mul01");
		OpenSoldier();
		SitAt(1);
		Click(Plus);
		Click(Plus);
		Assert.Equal("24", StakeLabel);
		Click(Minus);
		Assert.Equal("16", StakeLabel);

		// The bet the server takes is the stake shown, and the win is paid on it (unit 2).
		Spin(OneLine);
		Assert.Contains(Play.Server.Lines, l => l.Contains("mul01 op4210 bet 16 "));
		Assert.Equal(2 * Fruit.ansmul[7], FruitMain.lastwinmoney);
		Assert.Equal("" + (100000 - 16 + 2 * Fruit.ansmul[7]), Play.Map3Money);
		Assert.Equal(100000 - 16 + 2 * Fruit.ansmul[7], Play.Server.Accounts["mul01"].balance);

		// Auto on: spins follow without Start; auto off: they stop.
		Click(Auto);
		Assert.Equal(1, FruitMain.automode);
		Assert.NotNull(Play.Find("Button", "btn34"));
		int before = Spins;
		Assert.True(Play.Until(() => Spins >= before + 2, 15), "auto made " + (Spins - before) + " spins");
		Click(Auto);
		Assert.Equal(0, FruitMain.automode);
		Assert.NotNull(Play.Find("Button", "btn31"));
		Play.Until(() => Fruit.showfruit.allstoptime > 0 && FruitMain.getfruitans == 0, 10);
		int stopped = Spins;
		Play.Frames(90);
		Assert.Equal(stopped, Spins);
	}

	[Fact]
	public void AutoStopsItselfWhenMoneyNoLongerCoversTheStake()
	{
		LogIn("auto01", 16);
		OpenSoldier();
		SitAt(6);
		Play.Server.NextGrid = Losing;
		Click(Auto);
		Assert.True(Play.Until(() => Spins == 1 && Play.Server.NextGrid == null, 5));
		Play.Server.NextGrid = Losing;
		Assert.True(Play.Until(() => FruitMain.automode == 0, 15), "auto still on after " + Spins + " spins");
		Assert.Equal(2, Spins);
		Assert.Equal(0, Play.Server.Accounts["auto01"].balance);
		Play.Frames(2);
		Assert.True(Play.Find("Button", "btn31") != null, Play.Screen());
	}

	[Fact]
	public void EachWinLineQueuesOneShotThatTheShipFires()
	{
		LogIn("ship01");
		OpenSoldier();
		SitAt(7);
		List<string> fired = new List<string>();
		HashSet<SFE_BulletController> seen = new HashSet<SFE_BulletController>();
		Func<bool> watch = () =>
		{
			foreach (SFE_BulletController b in UnityEngine.Object.FindObjectsOfType(typeof(SFE_BulletController)))
				if (seen.Add(b) && b.addforcetype == 1) fired.Add(b.name);
			return false;
		};
		// Two lines (3s on the bottom row, 5s on the top) in the Soldier lobby: one shot each,
		// bullet id symbol + 1, fired one at a time from the ship.
		Spin(TwoLines);
		Play.Until(() => watch() || fired.Count >= 2, 5);
		Play.Until(watch, 1.5);
		Assert.Equal(new List<string> { "bullet3(Clone)", "bullet5(Clone)" }, fired);
		Assert.Empty(gamedata.allshotbulletid);

		// A spin with no win line still fires the lobby's shot: id lobbypos + 17.
		fired.Clear();
		Spin(Losing);
		Play.Until(() => watch() || fired.Count >= 1, 5);
		Play.Until(watch, 1.5);
		Assert.Equal(new List<string> { "bullet16(Clone)" }, fired);
	}

	[Fact]
	public void ShotsLowerHpAnEnemyShotDownIsClaimedAndTheOwnShipAtZeroEndsTheGame()
	{
		LogIn("war01");
		Play.Server.ExData[30] = 20;	// enemy 1's hp, as the server sets it: two own shots
		OpenSoldier();
		SitAt(8);
		Assert.True(Play.Until(() => gamedata.NowFruitGame.exdata[30] == 20, 8));
		SFE_spaceshipScript own = GameObject.Find("SPACESHIP1").GetComponent<SFE_spaceshipScript>(), enemy = null;
		Func<SFE_spaceshipScript> findEnemy = () => { GameObject e = GameObject.Find("SPACESHIP2_1(Clone)"); return e == null ? null : e.GetComponent<SFE_spaceshipScript>(); };

		// A line of 1s fires weapon 1, which calls enemy 1; that shot hits it, its volleys hit back,
		// spread as the own ship's (x - 2, x, x + 2) on frames the own ship does not fire.
		HashSet<float> volley = new HashSet<float>();
		Func<bool> watch = () => { foreach (SFE_BulletController b in UnityEngine.Object.FindObjectsOfType(typeof(SFE_BulletController))) if (b.addforcetype == -1) volley.Add(b.transform.position.x); return true; };
		Spin(new[] { 1, 1, 1, 0, 2, 3, 4, 5, 6 });
		Assert.True(Play.Until(() => watch() && (enemy = findEnemy()) != null && enemy.hp == 10 && gamedata.shiphp < 100, 6), "enemy " + enemy + ", own hp " + gamedata.shiphp);
		Assert.Equal(10, gamedata.enemyshiphp);
		Assert.Equal(new[] { -2f, 0f, 2f }, volley.OrderBy(x => x));

		// The next shot downs it: destroyed, op 4213 with its level, and the server's answer shows.
		Spin(Losing);
		Assert.True(Play.Until(() => Play.Shows("Warship level 1 shot down: +1000"), 6), Play.Screen());
		Assert.Null(findEnemy());
		Assert.True(own.hp > 0);

		// A new enemy left alone fires until the own ship is at 0: Game Over, and the table is left.
		Play.CloseMessage();
		Spin(new[] { 1, 1, 1, 0, 2, 3, 4, 5, 6 });
		Assert.True(Play.Until(() => Play.Shows("Game Over"), 15), "own hp " + gamedata.shiphp + "\n" + Play.Screen());
		Assert.True(Play.Until(() => Engine.LoadedLevelName == "map2", 8), Engine.LoadedLevelName);
		Assert.Equal(0, Play.Server.TableCharId[7]);
	}

	[Fact]
	public void ExitFreesTheSeatBackShowsTheLobbiesAndLogOutGoesToTheLoginScreen()
	{
		LogIn("exit01");
		OpenSoldier();
		SitAt(4);
		Assert.Equal(Play.Self, Play.Server.TableCharId[3]);
		Click(Exit);
		Assert.True(Play.Until(() => Engine.LoadedLevelName == "map2" && TablePic(4) != null, 8), Engine.LoadedLevelName);
		Assert.Equal(0, Play.Server.TableCharId[3]);
		Assert.Equal(0, gamedata.tableid);
		Assert.Equal("lobby1", TablePic(4));

		Click(Back);
		Assert.NotNull(Play.Find("Label", "Soldier"));
		Assert.Null(TablePic(4));

		// Log out: back to the login screen through preload, and the game asks to quit as well.
		Click(Back);
		Assert.True(Play.Until(() => Engine.LoadedLevelName == "map1", 8), Engine.LoadedLevelName);
		Assert.True(Engine.Quit);
		Assert.Equal(0, gamedata.LogInAccountID);
	}

	[Fact]
	public void QuickEnterThenAutoPickSeatsThePlayerAtAFreeTable()
	{
		LogIn("quick01");
		// Quick enter picks one of the three lobbies; the first table of each is taken.
		using (SeatOther("other02", 1))
		using (SeatOther("other03", 101))
		using (SeatOther("other04", 201))
		{
			Click(QuickPick);
			Assert.True(Play.Until(() => TablePic(1) == "lobby2", 8), Play.Screen());
			int lobby = gamedata.lobbypos;
			Assert.InRange(lobby, 0, 2);
			Click(QuickPick);
			Assert.True(Play.Until(() => Engine.LoadedLevelName == "map3", 8), Play.Screen());
			int table = Array.IndexOf(Play.Server.TableCharId, Play.Self) + 1;
			Assert.Equal(table, gamedata.tableid);
			Assert.Equal(lobby, (table - 1) / 100);
			Assert.NotEqual(1, table % 100);
		}
	}

	[Fact]
	public void FullFormRecordsLandAtTheirOwnTableTheHundredthToo()
	{
		Play.Fresh();
		test.clientsocket = new UnitySocket();
		UnitySocket s = test.clientsocket;
		gamedata.LogInAccountID = 7;
		gamedata.tableid = gamedata.machineid = 100;

		// op 4200 (channel 1): 8-byte records id, charid for tables 99..101.
		byte[] body = new byte[24];
		for (int i = 0; i < 3; i++) { s.WriteInt(body, i * 8, 99 + i); s.WriteInt(body, i * 8 + 4, i == 1 ? 70 : 80 + i); }
		new GameObject("t").AddComponent<test>().op4200(0, 0, 100, 1, 24, 24, body, s);
		Assert.Equal(new[] { 80, 70, 82 }, new[] { 98, 99, 100 }.Select(i => gamedata.AllSuper8Data[i].charid).ToArray());
		Assert.Equal(100, gamedata.AllSuper8Data[99].id);
		// A leave whose reply still lists the player keeps the seat; one without clears it.
		new GameObject("t").AddComponent<test>().op4200(0, 0, unchecked((uint)-100), 0, 24, 24, body, s);
		Assert.Equal(100, gamedata.tableid);
		s.WriteInt(body, 12, 0);
		new GameObject("t").AddComponent<test>().op4200(0, 0, unchecked((uint)-100), 0, 24, 24, body, s);
		Assert.Equal(0, gamedata.tableid);
		Assert.Equal(0, gamedata.machineid);

		// op 4201 (slot channels): 68-byte records, ids 200 and 201 -> lobby 1's last table, lobby 2's first.
		body = new byte[136];
		s.WriteInt(body, 0, 200); s.WriteInt(body, 4, 70);
		s.WriteInt(body, 68, 201); s.WriteInt(body, 72, 90);
		slot5x3.op4201(0, 0, 200, 1, 136, 136, body, s);
		Assert.Equal(70, gamedata.AllSlot5x3Data[199].charid);
		Assert.Equal(90, gamedata.AllSlot5x3Data[200].charid);
	}
}
