using System;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

// The slot channels (2 and 3: op 4201, Slot5x3Data, map4/map5) and the fight map (MapFight,
// touchmove, MapFightData, FightObj; op 2080) against the server stand-in.
public class ChannelFightTests
{
	[Theory]
	[InlineData(2, "map4")]
	[InlineData(3, "map5")]
	public void SlotChannelTableLoadsItsMapAndEscapeQuits(int channel, string map)
	{
		Play.StartServer(channel: channel);
		Assert.True(Play.Login("slot" + channel), Play.Screen());
		Assert.Equal(channel, gamedata.SelfChannelID);
		Assert.True(Play.JoinTable(0, 3), Engine.LoadedLevelName + "\n" + Play.Screen());
		Assert.Equal(map, Engine.LoadedLevelName);
		// The seat came back as op 4201's Slot5x3Data (not 4200's Super8Data).
		Assert.Contains(Play.Server.Lines, l => l.Contains("op4201 sit at table 3 -> seated"));
		Assert.DoesNotContain(Play.Server.Lines, l => l.Contains("op4200"));
		Assert.Equal(gamedata.LogInAccountID * 10, gamedata.AllSlot5x3Data[2].charid);
		Assert.Equal(3, gamedata.tableid);
		// The slot game's rules (op 2060) came with the log-in; a bet at the seat (op 4220) is
		// answered with the 3x5 symbols and the balance.
		Assert.Equal(125, gamedata.NowSlot5x3Game.lineboxposs);
		Assert.Equal(8, gamedata.NowSlot5x3Game.wildIndex);
		int[] grid = Enumerable.Range(0, 15).Select(i => i % 10).ToArray();
		Play.Server.NextSlotGrid = grid;
		slot5x3.SendSlot5x3Bet(250);
		Assert.True(Play.Until(() => slot5x3.recvslot5x3ans.ansid > 0, 3));
		Assert.Equal(grid, slot5x3.recvslot5x3ans.ans.Take(15));
		Assert.Equal(Play.Server.Accounts["slot" + channel].balance, gamedata.LogInAccountMoney);
		Engine.Quit = false;
		Play.Key("Escape");
		Assert.True(Engine.Quit);
	}

	// A second player that can send fight records as touchmove does.
	class Other : OtherPlayer
	{
		public Other(string account) : base(account) { }

		// A 44-byte FightObj record: id, type, accountid, starttime, costtime, sx, sy, dx, dy, speed, hp.
		public void Send(int id, int type, uint costtime, float sx, float sy, float dx, float dy, float speed, int hp)
		{
			byte[] r = new byte[44];
			Sock.WriteInt(r, 0, id); Sock.WriteInt(r, 4, type); Sock.WriteInt(r, 8, Id);
			Sock.WriteInt(r, 16, (int)costtime);
			Sock.WriteFloat(r, 20, sx); Sock.WriteFloat(r, 24, sy); Sock.WriteFloat(r, 28, dx); Sock.WriteFloat(r, 32, dy);
			Sock.WriteFloat(r, 36, speed); Sock.WriteInt(r, 40, hp);
			Sock.SendOpData(0, 2080, 0, 0, 44, 44, r, 0);
		}
	}

	static FightObj Obj(Func<FightObj, bool> f) => MapFightData.AllFightObj.FirstOrDefault(o => o != null && o.id > 0 && f(o));
	static FightObj Own => MapFight.selffightobj;
	static int Shots(string account) => Play.Server.Lines.Count(l => l.Contains(account + " op2080 fight") && l.Contains("type 1"));

	// Logs in, then loads the fight map by name, as the player's "load mapfight" does.
	static void EnterFight(string account)
	{
		Play.StartServer();
		Assert.True(Play.Login(account), Play.Screen());
		Play.Load("mapfight");
		Assert.True(Play.Until(() => Own != null && Own.showobj != null, 5), "own fight object not shown");
	}

	[Fact]
	public void FightMapShowsTheOwnObjectMovesItOnAClickAndAShotComesBack()
	{
		EnterFight("fighter1");
		// The server made the account's player (type 0, 100 hp) at x = 4 per account id - 1.
		Assert.Equal((int)gamedata.LogInAccountID, Own.accountid);
		Assert.Equal(0, Own.type);
		Assert.Equal(100, Own.hp);
		Assert.Equal("emptytypeobj_player(Clone)", Own.showobj.name);
		Assert.Equal(Vector3.zero, Own.showobj.transform.position);

		// A click right of the screen centre is a point on the ground (+x): op 2080 carries the
		// move, the object walks there at 3 units a second and the camera follows it.
		Play.Click(560, 320);
		Assert.True(Play.Until(() => Play.Server.Lines.Any(l => l.Contains("fighter1 op2080 fight id 1 type 0 to 1.7")), 3), string.Join("\n", Play.Server.Lines));
		float dx = Own.dx;
		Assert.InRange(dx, 1.6f, 1.8f);
		Assert.Equal(0f, Own.dy, 2);
		Assert.True(Play.Until(() => Own.showobj.transform.position == new Vector3(dx, 0, 0), 3), Own.showobj.transform.position.ToString());
		Assert.True(Camera.main.transform.position.x > 0.1f);

		// "a" shoots: the server gives the bullet an id and sends it back, where it shows as a
		// bullet object flying 12 units along the last move.
		Play.Key("a");
		Assert.True(Play.Until(() => Obj(o => o.type == 1 && o.showobj != null) != null, 3), "no bullet came back");
		FightObj bullet = Obj(o => o.type == 1);
		Assert.Equal(2, bullet.id);
		Assert.Equal(Own.accountid, bullet.accountid);
		Assert.Equal(dx + 12, bullet.dx, 2);
		Assert.Equal("emptytypeobj_bullet(Clone)", bullet.showobj.name);
		// A second "a" within half a second of the shot fires nothing.
		Play.Key("a");
		Play.Frames(10);
		Assert.Equal(1, Shots("fighter1"));
	}

	[Fact]
	public void AShotHeldBeforeItsShootersPlayerShowsWithEveryObjectOnEntering()
	{
		Play.StartServer();
		Assert.True(Play.Login("fighter3"), Play.Screen());
		using (Other carl = new Other("carl3"))
		{
			// In the lobby the records only gather, one slot each as they come: Carl's shot holds a
			// slot before Bob's player, and Bob's later shot takes its id and so that slot.
			carl.Send(0, 1, 1500, 4, 0, 4, 9, 6, 0);
			using (Other bob = new Other("bob3"))
			{
				Play.Until(() => false, 1.6);
				bob.Send(0, 1, 60000, 8, 0, 8, 360, 6, 0);
				Assert.True(Play.Until(() => Obj(o => o.accountid == bob.Id && o.type == 1) != null, 3), string.Join("\n", Play.Server.Lines));
				Play.Load("mapfight");
				Assert.NotNull(Obj(o => o.accountid == bob.Id && o.type == 1).showobj);
				Assert.NotNull(Obj(o => o.accountid == bob.Id && o.type == 0).showobj);
				Assert.NotNull(Own);
			}
		}
	}

	[Fact]
	public void BulletsHitOtherPlayersAndAHitOnTheOwnPlayerShowsGameOver()
	{
		EnterFight("fighter2");
		using (Other bob = new Other("bob2"))
		{
			// Bob's player arrives at x = 4 (account 2).
			Assert.True(Play.Until(() => Obj(o => o.accountid == bob.Id && o.type == 0 && o.showobj != null) != null, 3), "Bob's player not shown");
			FightObj bobPlayer = Obj(o => o.accountid == bob.Id && o.type == 0);
			Assert.Equal(4f, bobPlayer.showobj.transform.position.x);

			// Before any move a shot heads along +x and passes Bob: his hp falls by 1000 once.
			Play.Key("a");
			Assert.True(Play.Until(() => bobPlayer.hp < 0, 3), "Bob's hp " + bobPlayer.hp);
			Assert.Equal(-900, bobPlayer.hp);
			Assert.Equal(100, Own.hp);
			Assert.False(Play.Shows("GameOver"));

			// Bob's shot from his place toward -x passes the own player: GameOver.
			bob.Send(0, 1, 2000, 4, 0, -8, 0, 6, 0);
			Assert.True(Play.Until(() => Play.Shows("GameOver"), 4), "own hp " + Own.hp + "\n" + Play.Screen());
			Assert.Equal(-900, Own.hp);

			// A dead player's "a" fires nothing.
			Play.Frames(40);
			Play.Key("a");
			Play.Frames(10);
			Assert.Equal(1, Shots("fighter2"));
		}
	}
}
