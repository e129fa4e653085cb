using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// The remaining parts, each through its own rules: gamedata's op handlers, the Mahjong
// sends and record, the FPS counters, PreserveMessenger, textureplay, GameObjectAniTexture,
// FontTexture, NumberPic, EditGameMenuObj, MessageBoxObj, moveoffseobj, ShowTimeStr, FlagObj,
// talkroom, WWWObj, FunctionArray and gametime's helpers.
public class PartsTests
{
	// Runs the test's own code in the engine's Update and OnGUI passes.
	public class Probe : MonoBehaviour
	{
		public Action update, gui;
		void Update() { if (update != null) update(); }
		void OnGUI() { if (gui != null) gui(); }
	}

	static Probe NewProbe() => new GameObject("probe").AddComponent<Probe>();

	// A fresh client in a scene of its own (no log-in, so nothing connects): test.Start makes the
	// socket and gamedata.Start registers its handlers there.
	static UnitySocket Scene()
	{
		Play.Fresh();
		Play.Load("map4");
		return test.clientsocket;
	}

	static int Dispatch(int op, uint op0, uint op1, byte[] body) => test.clientsocket.recvopfun(0, (uint)op, op0, op1, (uint)body.Length, (uint)body.Length, body);

	[Fact]
	public void PlayerRecordsArriveTakeMoneyUpdatesAndLeave()
	{
		UnitySocket s = Scene();
		gamedata.LogInAccountID = 5;
		// op 1002: 664-byte records; the own one (charid 50) is remembered, a known charid keeps its slot.
		byte[] b = new byte[664 * 2];
		s.WriteInt(b, 0, 60); Encoding.UTF8.GetBytes("Bob").CopyTo(b, 24);
		s.WriteInt(b, 664, 50); Encoding.UTF8.GetBytes("Me").CopyTo(b, 664 + 24);
		Assert.Equal(0, Dispatch(1002, 0, 0, b));
		Assert.Equal(1, gamedata.SelfPlayerDataPos);
		BitConverter.GetBytes(70.5).CopyTo(b, 16);
		Dispatch(1002, 0, 0, b.Take(664).ToArray());
		Assert.Equal(70.5, gamedata.AllPlayerData[0].money);
		Assert.Null(gamedata.AllPlayerData[2]);

		// op 2018: charid, then the money as a double; taken only with op0 0 and op1 0.
		byte[] m = new byte[12];
		s.WriteInt(m, 0, 60); BitConverter.GetBytes(1234.5).CopyTo(m, 4);
		Dispatch(2018, 0, 1, m);
		Assert.Equal(70.5, gamedata.AllPlayerData[0].money);
		Dispatch(2018, 0, 0, m);
		Assert.Equal(1234.5, gamedata.AllPlayerData[0].money);
		s.WriteInt(m, 0, 99);
		Assert.Equal(0, Dispatch(2018, 0, 0, m));   // an unknown charid changes nothing

		// op 1008: the charids that left; their slot is emptied for the next player and they leave
		// the online list.
		gamedata.AllOnlinePlayerList[0].AddShowPlayerIndex(new PlayerIndex { charid = 60, playername = "Bob" });
		byte[] gone = new byte[4];
		s.WriteInt(gone, 0, 60);
		Dispatch(1008, 0, 0, gone);
		Assert.Null(gamedata.AllPlayerData[0]);
		Assert.Null(gamedata.AllOnlinePlayerList[0].GetShowPlayerIndex(60));
		Assert.Equal(50, gamedata.AllPlayerData[1].charid);
		s.WriteInt(b, 0, 70);
		Dispatch(1002, 0, 0, b.Take(664).ToArray());
		Assert.Equal(70, gamedata.AllPlayerData[0].charid);
	}

	[Fact]
	public void TableHeadsCupsPetsAndCountsLandWhereTheirIdsSay()
	{
		UnitySocket s = Scene();
		// op 2000: TableGameHeadData records 696 bytes apart, stored at id-1; id 0 is refused.
		byte[] t = new byte[696 * 2];
		s.WriteInt(t, 0, 200);
		Encoding.Unicode.GetBytes("Table two hundred").CopyTo(t, 8);
		s.WriteInt(t, 156, 12);                 // turncount
		s.WriteInt(t, 288 + 15 * 4, 770);      // charid[15]
		s.WriteInt(t, 620 + 4, 9);              // flag[1]
		s.WriteInt(t, 692, 4);                  // step
		s.WriteInt(t, 696 + 692, 8);
		Dispatch(2000, 0, 0, t);
		TableGameHeadData head = gamedata.AllTableGameHeadData[199];
		Assert.StartsWith("Table two hundred", head.name);
		Assert.Equal(12, head.turncount);
		Assert.Equal(770u, head.charid[15]);
		Assert.Equal(9u, head.flag[1]);
		Assert.Equal(4, head.step);
		Assert.Single(gamedata.AllTableGameHeadData.Where(h => h != null));

		// op 2017: ChallengeCupData for cup 3 (ints 4 bytes, doubles 8); ids outside 1..10 are dropped.
		byte[] c = new byte[428];
		s.WriteInt(c, 0, 3);
		s.WriteInt(c, 4, 2);                     // step
		BitConverter.GetBytes(1.5e9).CopyTo(c, 8);
		s.WriteInt(c, 16 + 31 * 4, 310);         // groupcharid[31]
		s.WriteInt(c, 144 + 63 * 4, 630);        // wincharid[63]
		s.WriteInt(c, 404, 5000);                // joinmoney
		BitConverter.GetBytes(1.6e9).CopyTo(c, 416);
		s.WriteInt(c, 424, 6);                   // nowracestep
		Dispatch(2017, 0, 0, c);
		ChallengeCupData cup = gamedata.AllChallengeCupData[2];
		Assert.Equal(new object[] { 3, 2, 1.5e9, 310, 630, 5000, 1.6e9, 6 },
			new object[] { cup.id, cup.step, cup.begintime, cup.groupcharid[31], cup.wincharid[63], cup.joinmoney, cup.racebegintime, cup.nowracestep });
		s.WriteInt(c, 0, 11);
		Dispatch(2017, 0, 0, c);
		Assert.Single(gamedata.AllChallengeCupData.Where(x => x != null));

		// op 202: the pet, nine ints then a UTF-16 name of 128 bytes.
		byte[] p = new byte[164];
		s.WriteInt(p, 20, 80); s.WriteInt(p, 32, 7);
		Encoding.Unicode.GetBytes("Rex").CopyTo(p, 36);
		Dispatch(202, 0, 0, p);
		Assert.Equal(new object[] { 80, 7, "Rex" }, new object[] { gamedata.AllPetData[0].hp, gamedata.AllPetData[0].lv, gamedata.AllPetData[0].nickname.TrimEnd('\0') });

		// op 102 and 2005: online and auto-table counts in op0/op1.
		Dispatch(102, 7, 3, new byte[0]);
		Assert.Equal(7, gamedata.NowOnlinePlayers);
		Assert.Equal(3, TableGameHeadData.NowJoinAutoMjPlayers);
		Dispatch(2005, 4, 0, new byte[0]);
		Assert.Equal(4, TableGameHeadData.NowJoinAutoMjPlayers);

		// op 2002: leaving a table clears nowtableid only when op1 is not negative.
		gamedata.nowtableid = 5;
		Dispatch(2002, 0, unchecked((uint)-1), new byte[0]);
		Assert.Equal(5, gamedata.nowtableid);
		Dispatch(2002, 0, 0, new byte[0]);
		Assert.Equal(0, gamedata.nowtableid);
	}

	[Fact]
	public void MahjongSendsWriteTheirFramesAndMjGameDataReadsItsLayout()
	{
		using (Peer peer = new Peer())
		{
			UnitySocket sock = peer.Sock;
			peer.Read(24);   // the op 2 after the handshake
			Func<int[]> frame = () =>
			{
				byte[] head = peer.Read(24);
				sock.DataDeCode(head, 4, 20);
				int size = sock.ReadInt(head, 16);
				byte[] body = peer.Read(size);
				sock.DataDeCode(body, size);
				return new[] { sock.ReadInt(head, 4), size }.Concat(Enumerable.Range(0, size / 4).Select(i => sock.ReadInt(body, i * 4))).ToArray();
			};
			sock.JoinMjTable(1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13);
			Assert.Equal(new[] { 2001, 52 }.Concat(Enumerable.Range(1, 13)), frame());
			sock.LeaveMjTable();
			Assert.Equal(new[] { 2002, 0 }, frame());
			sock.JoinAutoMjTable(70, 4, 8, 15, 100, 20, 1, 2, 0, 3);
			Assert.Equal(new[] { 2003, 40, 70, 4, 8, 15, 100, 20, 1, 2, 0, 3 }, frame());
			sock.LeaveAutoMjTable();
			Assert.Equal(new[] { 2004, 0 }, frame());
			sock.SendMjNextStep(9);
			Assert.Equal(new[] { 4001, 4, 9 }, frame());
		}

		// MjGameData: 840 bytes of bytes, ints, shorts and doubles in a fixed order.
		test.clientsocket = new UnitySocket();
		UnitySocket s = test.clientsocket;
		byte[] r = new byte[840];
		s.WriteInt(r, 0, 31);
		r[4] = 200;                                     // thinksec, an unsigned byte
		BitConverter.GetBytes(-2.5).CopyTo(r, 40 + 24);  // playerwinmoney[3]
		r[507] = 17;                                    // nowmjobj0s
		s.WriteInt(r, 520, 1000);                       // extexp[0]
		r[714] = 0xfe; r[715] = 0xff;                   // specjama[1] = -2
		s.WriteInt(r, 716, 0x40);                       // flag[0]
		r[839] = 39;                                    // listenmjobjpos[39]
		MjGameData mj = new MjGameData();
		mj.recvdata(r, 0);
		Assert.Equal(new object[] { 31, 200, -2.5, 17, 1000, (short)-2, 0x40u, (byte)39 },
			new object[] { mj.id, mj.thinksec, mj.playerwinmoney[3], mj.nowmjobj0s, mj.extexp[0], mj.specjama[1], mj.flag[0], mj.listenmjobjpos[39] });
	}

	[Fact]
	public void FpsCountersCountFramesEachSecondAndSceneChangesKeepOrClearWhatTheySay()
	{
		Scene();
		Probe probe = NewProbe();
		FPSDisplayScript fps = probe.gameObject.AddComponent<FPSDisplayScript>();
		Messenger.eventTable["jackpot"] = (Action)(() => { });
		int frames = 0;
		DateTime start = DateTime.Now;
		while (fps.lastFPS == 0 && frames < 400) { Play.Frames(1); frames++; }
		// The first count comes once a second has passed: every frame's Update in it, plus one.
		Assert.True(DateTime.Now - start > TimeSpan.FromSeconds(1));
		Assert.InRange(fps.lastFPS, frames - 1, frames + 1);
		Assert.Equal(fps.lastFPS.ToString(), Engine.Draws.First(d => d.Kind == "Label" && d.Rect == new Rect(0, 100, 30, 30)).Text);
		Assert.InRange(fps.fps, 0, 2);
		// gamedata's ShowFPS counts the same way from gamedata.Start.
		Assert.InRange(gamedata.showfps.lastFPS, frames - 5, frames + 5);

		// FPSDisplayScript stays through a scene change; PreserveMessenger empties the messenger's
		// table when its scene unloads.
		Play.Load("map5");
		Assert.True(fps != null && fps.gameObject != null);
		Assert.Contains(Engine.Draws, d => d.Kind == "Label" && d.Rect == new Rect(0, 100, 30, 30));
		Assert.Empty(Messenger.eventTable);
	}

	[Fact]
	public void TexturesPlayInTurnOnRenderersAndGuiColors()
	{
		Scene();
		// textureplay keeps its renderer's texture; without a renderer its Start fails (logged) and
		// changes nothing.
		Texture2D logo = new Texture2D(8, 8) { name = "anilogo" };
		GameObject quad = new GameObject("quad", typeof(MeshRenderer));
		quad.GetComponent<MeshRenderer>().material.mainTexture = logo;
		quad.AddComponent<textureplay>();
		new GameObject("bare").AddComponent<textureplay>();
		Play.Frames(2);
		Assert.Same(logo, textureplay.map0_anitexture);

		// GameObjectAniTexture on the game clock: the first call only times the next picture, each
		// later call past that time shows the next one, wrapping around.
		Texture2D[] pics = { new Texture2D(2, 2) { name = "p0" }, new Texture2D(2, 2) { name = "p1" }, new Texture2D(2, 2) { name = "p2" } };
		GameObjectAniTexture ani = new GameObjectAniTexture { gameobject = quad, anitexture = pics, anisec = 0.3f, anicolor = new[] { Color.red, Color.green, Color.blue } };
		Renderer ren = quad.GetComponent<MeshRenderer>();
		gametime.nowgametime = 10;
		ani.AniChange();
		Assert.Equal(10.1f, ani.begintime, 3);
		gametime.nowgametime = 10.05f;
		ani.AniChange();
		Assert.Equal(0, ani.nowanipos);
		List<string> shown = new List<string>();
		for (int i = 0; i < 4; i++)
		{
			gametime.nowgametime = 10.15f + 0.15f * i;
			ani.AniChange();
			shown.Add(ren.material.mainTexture.name);
		}
		Assert.Equal(new[] { "p1", "p2", "p0", "p1" }, shown);
		Assert.Equal(Color.green, ren.material.color);

		// playtextures plays only the first pictures; a GUI animation (type 1) stops after one
		// round and tints the GUI.
		GameObjectAniTexture gui = new GameObjectAniTexture { gameobjecttype = 1, anitexture = pics, playtextures = 2, anisec = 0.2f, anicolor = new[] { Color.red, Color.green, Color.blue } };
		gametime.nowgametime = 20;
		gui.AniChange();
		gametime.nowgametime = 20.2f;
		gui.AniChange();
		Assert.Equal(1, gui.nowanipos);
		Assert.Equal(Color.green, GUI.color);
		gametime.nowgametime = 20.4f;
		gui.AniChange();
		Assert.Equal(0, gui.nowanipos);
		Assert.Equal(0f, gui.begintime);
		GUI.color = Color.white;
	}

	static void SetBytes(string path, byte[] bytes) =>
		typeof(TextAsset).GetField("data", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Resources.Load(path, typeof(TextAsset)), bytes);

	[Fact]
	public void StringsDrawnAsPicturesBig5GlyphsAndDigits()
	{
		Scene();
		// FontTexture: each Big5 character's glyph bitmap (one bit a pixel, rows from the top) from
		// big5font64/<id>_64; a single byte is half width, a double byte's id is second*256+first.
		byte[] a = new byte[32 * 64 / 8];
		a[0] = 2;                                   // pixel (1, top row)
		SetBytes("big5font64/65_64", a);
		byte[] wen = Encoding.GetEncoding("Big5").GetBytes("文");
		byte[] g = new byte[64 * 64 / 8];
		g[8] = 1;                                   // pixel (0, second row)
		SetBytes("big5font64/" + (wen[1] * 256 + wen[0]) + "_64", g);
		FontTexture font = new FontTexture();
		NumberPic num = new NumberPic();
		for (int i = 0; i < 11; i++) num.numberpic[i] = new Texture2D(16, 16) { name = i < 10 ? "n" + i : "minus" };
		int last = 0, none = 0;
		Probe probe = NewProbe();
		probe.gui = () =>
		{
			font.ShowFontTexture("A文", 10, 20);
			last = num.show(new Vector2(5, 300), "-3x7");
			none = num.show(new Vector2(5, 400), "ab") + num.show(new Vector2(5, 400), null);
		};
		Play.Frames(2);
		Assert.Contains(Engine.Draws, d => d.Kind == "Label" && d.Rect == new Rect(10, 20, 32, 64));
		Assert.Contains(Engine.Draws, d => d.Kind == "Label" && d.Rect == new Rect(42, 20, 64, 64));
		Assert.Equal(Color.white, font.font32texture.GetPixel(1, 63));
		Assert.Equal(0f, font.font32texture.GetPixel(0, 63).a);
		Assert.Equal(Color.white, font.font64texture.GetPixel(0, 62));
		Assert.Equal(0f, font.font64texture.GetPixel(0, 63).a);
		Assert.Null(font.CreateFontTexture(66, null));   // no glyph for "B"

		// NumberPic: digits and "-" as pictures at their place in the string; others are skipped.
		Assert.Equal(new[] { "minus@5", "n3@21", "n7@53" },
			Engine.Draws.Where(d => d.Kind == "DrawTexture" && d.Rect.y == 300).Select(d => d.Texture + "@" + d.Rect.x));
		Assert.Equal(3, last);
		Assert.Equal(-2, none);
	}

	[Fact]
	public void MenuEditorMovesAndResizesTheChosenRectByItsStep()
	{
		Scene();
		GameMenuObj menu = new GameMenuObj();
		menu.btnpic[0] = new Texture2D(4, 4) { name = "b0" };
		menu.btnrect[0] = new Rect(10, 10, 50, 20);
		EditGameMenuObj edit = new EditGameMenuObj();
		Probe probe = NewProbe();
		probe.update = edit.DoUpdate;
		probe.gui = edit.DoOnGUI;
		Play.Frames(2);
		Assert.Contains(Engine.Draws, d => d.Text == "no init");
		edit.SetEditGameMenuObj(new[] { menu, null });

		Play.Key("KeypadDivide");    // base pictures -> buttons, button 0
		Play.Key("KeypadPlus");
		Assert.Equal(1, edit.editbtnpos);
		Play.Key("KeypadMinus");
		Play.Key("KeypadMinus");     // stops at the first button
		Assert.Equal(0, edit.editbtnpos);
		Play.Key("Home");            // step 2
		Play.Key("RightArrow");
		Play.Key("d");
		Play.Key("UpArrow");
		Assert.Equal(new Rect(12, 8, 52, 20), menu.btnrect[0]);
		Assert.Contains(Engine.Draws, d => (d.Text ?? "").StartsWith("menupos(pgup,pgdn):0,btnpos(/,+,-):0,x(lr):12,y(ud):8,w(ad):52"));
		Play.Key("End");
		Play.Key("End");             // the step stays at least 1
		Assert.Equal(1, edit.movelen);

		// PageDown wraps to the last menu; an empty entry edits nothing and says so.
		Play.Key("PageDown");
		Assert.Equal(1, edit.editmenupos);
		Play.Key("LeftArrow");
		Assert.Equal(12, menu.btnrect[0].x);
		Assert.Contains(Engine.Draws, d => d.Text == "empty mmenu,menupos:1");
		Play.Key("PageUp");
		Assert.Equal(0, edit.editmenupos);
	}

	[Fact]
	public void MessageBoxShowsUntilAButtonOrItsCloseTime()
	{
		Scene();
		MessageBoxObj box = gamedata.AllMessageBoxObj[0];   // made by gamedata.Start
		float close = 0;
		Probe probe = NewProbe();
		probe.gui = () => box.Show(100, 100, "Notice", "Sit here?", "Yes", "No", close);
		Play.Frames(2);
		Assert.Contains(Engine.Draws, d => d.Kind == "Window" && d.Text == "Notice" && d.Rect == new Rect(100, 100, 200, 104));
		Assert.Contains(Engine.Draws, d => d.Kind == "Label" && d.Text == "Sit here?");
		Assert.Contains(Engine.Draws, d => d.Kind == "Button" && d.Text == "Yes");
		Play.Click(236, 180);   // "No"
		Assert.Equal(2, box.pushbtnid);
		Assert.DoesNotContain(Engine.Draws, d => d.Kind == "Window");

		// One button sits in the middle; a close time shows the box only until then.
		MessageBoxObj one = new MessageBoxObj();
		close = gametime.nowgametime + 0.3f;
		probe.gui = () => one.Show(100, 100, "Info", "Saved", "OK", "", close);
		Play.Frames(2);
		Assert.Contains(Engine.Draws, d => d.Kind == "Button" && d.Text == "OK" && d.Rect == new Rect(168, 164, 64, 32));
		Assert.True(Play.Until(() => !Engine.Draws.Any(d => d.Kind == "Window"), 2));
		Assert.Equal(0, one.pushbtnid);
	}

	[Fact]
	public void OffsetsAndTextRevealFollowTheGameClock()
	{
		Play.Fresh();
		// moveoffseobj: arrives at 60% of the time, overshoots by a tenth of the move, settles.
		moveoffseobj door = new moveoffseobj();
		gametime.nowgametime = 10;
		door.Start(100, 50, 1);
		List<int> at = new List<int>();
		foreach (float t in new[] { 10.3f, 10.7f, 10.9f, 11.0f })
		{
			gametime.nowgametime = t;
			door.Update();
			at.Add(door.nowoffset);
		}
		Assert.Equal(new[] { 125, 152, 153, 150 }, at);
		Assert.Equal(0f, door.alltime);
		door.mode = 1;                      // linear
		gametime.nowgametime = 20;
		door.Start(0, 80, 2);
		gametime.nowgametime = 21;
		door.Update();
		Assert.Equal(40, door.nowoffset);
		door.Start(7, 3, 0);                // no time: there at once, and Update leaves it
		door.Update();
		Assert.Equal(10, door.nowoffset);

		// ShowTimeStr: the text shows a piece at a time, whole once the time is up.
		ShowTimeStr str = new ShowTimeStr();
		gametime.nowgametime = 30;
		str.Start("hello world", 2);
		gametime.nowgametime = 31;
		str.DoUpdate();
		Assert.Equal("hello", str.showstr);
		gametime.nowgametime = 32;
		str.DoUpdate();
		Assert.Equal("hello world", str.showstr);
		Assert.Equal(0f, str.alltime);
		str.Start("abcde", 0.5f);           // under a second too
		gametime.nowgametime = 32.25f;
		str.DoUpdate();
		Assert.Equal("ab", str.showstr);
	}

	[Fact]
	public void GameTimeHelpers()
	{
		Play.Fresh();
		// nowgametimevalue is the wall clock as yyyyMMddHHmmss.
		long before = long.Parse(DateTime.Now.ToString("yyyyMMddHHmmss"));
		gametime.DoUpdate();
		long after = long.Parse(DateTime.Now.ToString("yyyyMMddHHmmss"));
		Assert.InRange(gametime.nowgametimevalue, before, after);
		Assert.InRange(Time.realtimeSinceStartup - gametime.nowgametime, 0f, 0.1f);
		// GetSubTimeSec: seconds between such a value and now, either way round.
		long hourAgo = long.Parse(DateTime.Now.AddHours(-1).ToString("yyyyMMddHHmmss"));
		long dayAhead = long.Parse(DateTime.Now.AddDays(1).ToString("yyyyMMddHHmmss"));
		Assert.InRange(gametime.GetSubTimeSec(hourAgo), 3599, 3602);
		Assert.InRange(gametime.GetSubTimeSec(dayAhead), 86398, 86401);
		// nowgametime2 runs at the speed set from the moment it is set.
		gametime.getnowgametime();
		gametime.setnowgametime2speed(3);
		float t0 = gametime.nowgametime2, r0 = Time.realtimeSinceStartup;
		Thread.Sleep(200);
		gametime.getnowgametime();
		Assert.InRange(Math.Abs(3 * (Time.realtimeSinceStartup - r0) - (gametime.nowgametime2 - t0)), 0f, 0.02f);
	}

	[Fact]
	public void FlagBitsSetClearAndRead()
	{
		FlagObj f = new FlagObj();
		uint[] flags = new uint[2];
		f.Flag_ON(flags, 37);
		f.Flag_ON(flags, 31);
		Assert.Equal(new uint[] { 0x80000000u, 1u << 5 }, flags);
		Assert.Equal(new[] { 1, 0, 1 }, new[] { f.Get_Flag(flags, 37), f.Get_Flag(flags, 36), f.Get_Flag(flags, 31) });
		f.Flag_OFF(flags, 37);
		f.Flag_OFF(flags, 36);
		Assert.Equal(new uint[] { 0x80000000u, 0 }, flags);
	}

	[Fact]
	public void FunctionArrayRunsTheHandlerRegisteredForTheOp()
	{
		FunctionArray table = new FunctionArray();
		Assert.Equal(-1, table.RunOpFunction(0, 5, 0, 0, 0, 0, new byte[0]));   // past the table
		table.AddOpFunction(7, new CompilerGenerated.OpFunctionCallable((s0, s1, op0, op1, ps, ds, b, u) => (int)op0 + b.Length));
		Assert.Equal(-1, table.RunOpFunction(0, 3, 0, 0, 0, 0, new byte[0])); // inside, none there
		Assert.Equal(44, table.RunOpFunction(0, 7, 41, 0, 3, 3, new byte[3]));
		table.AddOpFunction(7, new CompilerGenerated.OpFunctionCallable((s0, s1, op0, op1, ps, ds, b, u) => (int)op1));
		Assert.Equal(9, table.RunOpFunction(0, 7, 41, 9, 0, 0, new byte[0]));
	}

	[Fact]
	public void TalkRoomKeepsTheLastEightLinesAndItsHandlerReadsOnlyWhatCame()
	{
		Play.Fresh();
		test.clientsocket = new UnitySocket();
		gamedata.mapid = 0;
		// DrawStart: eight greetings fill the room, and op 1003 goes to talkroom on this socket.
		talkroom.DrawStart();
		Assert.Equal("財神說:歡迎光臨!!", talkroom.recvtalkmsg[0]);
		Assert.Equal(1, talkroom.talkroomtype);
		byte[] hi = Encoding.UTF8.GetBytes("hi there");
		test.clientsocket.recvopfun(0, 1003, 0, 0, (uint)hi.Length, (uint)hi.Length, hi);
		// Full: the oldest goes, the new line is last and the view scrolls to it.
		Assert.Equal(8, talkroom.recvtalkmsg.Length);
		Assert.Equal("財神說:祝大家一路發發發!!", talkroom.recvtalkmsg[0]);
		Assert.Equal("hi there", talkroom.recvtalkmsg[7]);
		Assert.Equal(48f, talkroom.scrollPosition.y);
		// A stated size past the bytes received reads only those.
		talkroom.op1003(0, 1003, 0, 0, 100, 100, Encoding.UTF8.GetBytes("short"), null);
		Assert.Equal("short", talkroom.recvtalkmsg[7]);
		Assert.Equal("hi there", talkroom.recvtalkmsg[6]);
		// An empty line adds nothing.
		talkroom.RecvTalkMsg("");
		Assert.Equal("short", talkroom.recvtalkmsg[7]);

		// Before any line: slots are made and fill from the top, no scrolling yet.
		talkroom.recvtalkmsg = null;
		talkroom.scrollPosition = Vector2.zero;
		talkroom.RecvTalkMsg("first");
		Assert.Equal(new[] { "first", "", "" }, talkroom.recvtalkmsg.Take(3));
		Assert.Equal(0f, talkroom.scrollPosition.y);
	}

	[Fact]
	public void WwwObjRunsOneDownloadAtATimeQueuesTheRestAndKeepsErrors()
	{
		Play.StartServer();
		Scene();
		WWWObj w = new WWWObj();
		w.Start();
		Assert.Equal(1, w.usewww);
		Probe probe = NewProbe();
		string status = "http://www.portal.example/casino/getstatus1.php", next = "http://www.portal.example/casino/getstatus2.php";
		probe.StartCoroutine(w.runwww(status));
		Assert.Equal(1, w.nowwww);
		probe.StartCoroutine(w.runwww(next));       // busy: queued
		Assert.Equal(new[] { next }, w.wwwurllist);
		Assert.Equal(status, w.runwwwurl);
		Assert.Equal("", w.getcanrunwwwlisturl());  // not while the first runs
		string got = "";
		Assert.True(Play.Until(() => (got = w.checkwwwfinish()) != "", 5), w.errorstr);
		Assert.Equal("serveron", got);
		Assert.Equal(0, w.nowwww);
		Assert.Equal(next, w.getcanrunwwwlisturl());
		Assert.Equal("", w.getcanrunwwwlisturl());

		// A failed download keeps its error, asks for a rerun and holds the queue.
		probe.StartCoroutine(w.runwww("http://www.portal.example/casino/nothing.php"));
		probe.StartCoroutine(w.runwww(next));
		Assert.True(Play.Until(() => { w.checkwwwfinish(); return w.errorstr != ""; }, 5));
		Assert.Contains("404", w.errorstr);
		Assert.Equal(1, w.checkrerunwww());
		Assert.Equal("http://www.portal.example/casino/nothing.php", w.runwwwurl);   // the one to rerun
		Assert.Equal("", w.getcanrunwwwlisturl());
	}
}
