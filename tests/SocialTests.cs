using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

// test.ShowInfoWindow's overlays after log in: the online player list, chat, gifts, the marquee
// and the jackpots, fed by the server stand-in.
public class SocialTests
{
	// A second player keeping what the server sends it.
	class Other : OtherPlayer
	{
		public readonly List<string> Chat = new List<string>(), Texts = new List<string>(), Marquee = new List<string>();

		public Other(string account, string nickname) : base(account, nickname)
		{
			Sock.AddOpFunction(1003, (uint s0, uint s1, uint op0, uint op1, uint ps, uint ds, byte[] b, UnitySocket u) =>
			{
				lock (Chat) Chat.Add(op0 + ">" + op1 + " " + Encoding.UTF8.GetString(b, 0, (int)ds));
				return 0;
			});
			Sock.AddOpFunction(4212, (uint s0, uint s1, uint op0, uint op1, uint ps, uint ds, byte[] b, UnitySocket u) =>
			{
				lock (Texts) Texts.Add(Encoding.Unicode.GetString(b, 0, (int)ds));
				return 0;
			});
			Sock.AddOpFunction(2056, (uint s0, uint s1, uint op0, uint op1, uint ps, uint ds, byte[] b, UnitySocket u) =>
			{
				lock (Marquee) Marquee.Add(Encoding.UTF8.GetString(b, 0, (int)ds));
				return 0;
			});
		}

		public void Say(int target, string text)
		{
			byte[] b = Encoding.UTF8.GetBytes(text);
			Sock.SendOpData(0, 1003, (uint)CharId, (uint)target, (uint)b.Length, (uint)b.Length, b, 0);
		}

		// The lists fill on the socket's own thread.
		public static bool Has(List<string> list, string item) { lock (list) return list.Contains(item); }
	}


	// The lobby's online-players button, then row 0 (own: full-channel chat) or row 1's talk and
	// gift buttons; the chat window's field, send and close; the gift dialog's field, OK and close.
	static void OpenOnlineList()
	{
		Play.Click(175, 580);
		Assert.True(Play.Until(() => Play.Find("Button", "pic/btn26") != null, 3), Play.Screen());
	}
	static void OwnRow() => Play.Click(914, 145);
	static void TalkRow1() => Play.Click(874, 195);
	static void GiftRow1() => Play.Click(954, 195);
	static void Say(string text) { Play.Field(300, 519, text); Play.Click(610, 515); }
	static void CloseChat() => Play.Click(620, 105);
	static void GiftOk() => Play.Click(484, 360);

	static bool ListShows(string name) => Engine.Draws.Any(d => d.Kind == "Label" && d.Rect.x == 714 && d.Text == name);
	static Draw MarqueeLine() => Engine.Draws.FirstOrDefault(d => d.Kind == "Label" && d.Rect.width == 1590);
	// The marquee's next line, started as its own timer does when showhorsetexttime is 0. A line
	// starts right of the bar and scrolls in, so this reads the text the bar's label holds.
	static string NextMarquee()
	{
		test.showhorsetexttime = 0;
		Play.Frames(3);
		return test.gamemenuobj[2].labelstr[10];
	}

	static void LogIn(string account, string nickname, int balance = 100000)
	{
		Play.StartServer(balance);
		Assert.True(Play.Login(account, "secret1", nickname), Play.Screen());
		Assert.True(Play.Until(() => test.gamemenuobj[2] != null && test.gamemenuobj[2].labelstr[10] != "", 5), Play.Screen());
	}

	[Fact]
	public void OnlineListShowsBothPlayersAndChatGoesBothWaysInItsRooms()
	{
		LogIn("alice01", "Alice");
		using (Other bob = new Other("bob02", "Bob"))
		{
			OpenOnlineList();
			Assert.True(Play.Until(() => ListShows("Alice") && ListShows("Bob"), 3), Play.Screen());
			Assert.Equal(new[] { "Alice", "Bob" }, Engine.Draws.Where(d => d.Kind == "Label" && d.Rect.x == 714 && d.Rect.width == 120).Select(d => d.Text));

			// Own row: full-channel chat; the line comes back into that room and reaches Bob.
			OwnRow();
			Assert.True(Play.Shows("Chat-Full channel chat"), Play.Screen());
			Say("hello all");
			Assert.True(Play.Until(() => Play.Shows("Alice:hello all"), 3), Play.Screen());
			Assert.True(Play.Until(() => Other.Has(bob.Chat, Play.Self + ">0 Alice:hello all"), 3), string.Join("|", bob.Chat));
			bob.Say(0, "Bob:hi all");
			Assert.True(Play.Until(() => Play.Shows("Bob:hi all"), 3), Play.Screen());

			// Bob's row: a private room; Bob's private line lands in it, not in the channel.
			CloseChat();
			TalkRow1();
			Assert.True(Play.Shows("Chat-Bob"), Play.Screen());
			Assert.False(Play.Shows("Alice:hello all"));
			Say("psst bob");
			Assert.True(Play.Until(() => Other.Has(bob.Chat, Play.Self + ">" + bob.CharId + " Alice:psst bob"), 3), string.Join("|", bob.Chat));
			Assert.True(Play.Until(() => Play.Shows("Alice:psst bob"), 3), Play.Screen());
			bob.Say(Play.Self, "Bob:psst alice");
			Assert.True(Play.Until(() => Play.Shows("Bob:psst alice"), 3), Play.Screen());
			Assert.Equal(2, ((TalkMsgRoom)gamedata.AllTalkMsgRoom[gamedata.GetTalkMsgRoomPos(bob.CharId)]).talkmsgarray.Count);
			Assert.Equal(2, ((TalkMsgRoom)gamedata.AllTalkMsgRoom[gamedata.GetTalkMsgRoomPos(0)]).talkmsgarray.Count);
		}

		// Bob gone (op 1008): his row and its buttons leave the list.
		Assert.True(Play.Until(() => !ListShows("Bob"), 5), Play.Screen());
		Play.Frames(40);
		Assert.False(ListShows("Bob"), Play.Screen());
		Assert.DoesNotContain(Engine.Draws, d => d.Kind == "Button" && ((d.Texture ?? "").EndsWith("pic/btn21") || (d.Texture ?? "").EndsWith("pic/btn22")));
	}

	[Fact]
	public void SlashOrBackslashInAChatLineIsRefusedAndNotSent()
	{
		LogIn("carol03", "Carol");
		OpenOnlineList();
		OwnRow();
		foreach (string line in new[] { "a/b", "c\\d" })
		{
			Say(line);
			Assert.True(Play.Shows("Do not enter the / or the \\ sign"), Play.Screen());
			Play.CloseMessage();
		}
		Say("fine");
		Assert.True(Play.Until(() => Play.Shows("Carol:fine"), 3), Play.Screen());
		Assert.False(Play.Shows("Carol:a/b") || Play.Shows("Carol:c\\d"));
		Assert.Single(Play.Server.Lines.Where(l => l.Contains(" op1003 chat ")));
	}

	[Fact]
	public void GiftIsCheckedThenConfirmedThenSentAndTheServersTextShowsTheNewBalance()
	{
		LogIn("dave04", "Dave", 20000);
		using (Other erin = new Other("erin05", "Erin"))
		{
			OpenOnlineList();
			Assert.True(Play.Until(() => ListShows("Erin"), 3), Play.Screen());
			GiftRow1();
			Assert.True(Play.Shows("Gift to Erin"), Play.Screen());
			Assert.NotNull(Engine.Draws.FirstOrDefault(d => d.Kind == "TextField" && d.Text == "5000"));

			Play.Field(500, 200, "4999");
			GiftOk();
			Assert.True(Play.Shows("Gifts must not be less than 5000"), Play.Screen());
			Play.CloseMessage();
			Play.Field(500, 200, "20001");
			GiftOk();
			Assert.True(Play.Shows("Money is not enough to give gifts"), Play.Screen());
			Play.CloseMessage();
			Play.Field(500, 200, "5000");
			GiftOk();
			Assert.True(Play.Shows("Are you sure you want to give gifts?"), Play.Screen());
			Assert.DoesNotContain(Play.Server.Lines, l => l.Contains(" op4212 gift "));

			GiftOk();
			Assert.True(Play.Until(() => Play.Shows("Gift of 5000 sent to Erin"), 5), Play.Screen());
			Assert.Equal(15000, gamedata.LogInAccountMoney);
			Assert.True(Play.Shows("15000"), Play.Screen());
			Assert.False(Play.Shows("Gift to Erin"));
			Assert.Equal(15000, Play.Server.Accounts["dave04"].balance);
			Assert.Equal(25000, Play.Server.Accounts["erin05"].balance);
			Assert.True(Play.Until(() => Other.Has(erin.Texts, "Dave sent you 5000"), 3));
			Play.CloseMessage();

			// Below the minimum the dialog does not open at all.
			Play.Server.Accounts["dave04"].balance = 4000;
			Assert.True(Play.Until(() => gamedata.LogInAccountMoney == 4000, 7));
			GiftRow1();
			Assert.True(Play.Shows("Gifts must not be less than 5000"), Play.Screen());
			Play.CloseMessage();
			Assert.False(Play.Shows("Gift to Erin"), Play.Screen());
		}
	}

	[Fact]
	public void MarqueeShowsTheRecordsInTurnAndAnAnnouncementTakesTheNextTurn()
	{
		LogIn("frank06", "Frank");
		using (Other gina = new Other("gina07", "Gina"))
		{
			Assert.True(Play.Until(() => MarqueeLine() != null, 5), Play.Screen());
			Assert.StartsWith("Wellocom to the money warship", MarqueeLine().Text);
			Assert.Equal("Channel 1: 1 player(s) online", NextMarquee());
			Assert.StartsWith("Top jackpot ", NextMarquee());
			Assert.StartsWith("Wellocom to the money warship", NextMarquee());

			// "a" in the lobby sends the announcement; both players get it as op 2056, and it
			// takes the next turn without moving the rotation on.
			Play.Key("a");
			Assert.True(Play.Until(() => Other.Has(gina.Marquee, "祝各位中大獎"), 3), string.Join("|", Play.Server.Lines));
			Assert.True(Play.Until(() => gamedata.recvhorsemsg == "祝各位中大獎", 3));
			Assert.Equal("祝各位中大獎", NextMarquee());
			Assert.True(Play.Until(() => MarqueeLine() != null && MarqueeLine().Text == "祝各位中大獎", 5), Play.Screen());
			Assert.Equal("Channel 1: 1 player(s) online", NextMarquee());

			// A later op 2057 with more records than the first (two) is read whole.
			byte[] b = new byte[3 * 13];
			for (int i = 0; i < 3; i++) { test.clientsocket.WriteInt(b, i * 13, i + 1); test.clientsocket.WriteInt(b, i * 13 + 4, i + 1); test.clientsocket.WriteInt(b, i * 13 + 8, 1); b[i * 13 + 12] = (byte)('x' + i); }
			test.clientsocket.recvopfun(0, 2057, 0, 3, (uint)b.Length, (uint)b.Length, b);
			Assert.Equal("z", gamedata.AllSuper8GameData[2].datastr);
		}
	}

	[Fact]
	public void JackpotValuesComeFromTheServerAndGrowEveryFiveSeconds()
	{
		LogIn("hank08", "Hank");
		Assert.True(Play.Until(() => gamedata.showjpvaluetime != 0, 3));
		Assert.Equal(Play.Server.JpAddValue, gamedata.NowFruitGame.jpaddvalue);

		// The server's next values (every 5 s) replace them; shown less each tier's threshold
		// (1000, times jpaddmul for the next).
		float last = gamedata.showjpvaluetime;
		int before = gamedata.NowFruitGame.jpvalue[0];
		Assert.True(Play.Until(() => gamedata.showjpvaluetime != last, 7));
		Play.Frames(30);	// that tick's frame has surely arrived; the next is seconds away
		Assert.True(gamedata.NowFruitGame.jpvalue[0] > before);
		for (int i = 0, std = 1000; i < 4; i++, std *= 10)
		{
			Assert.Equal(Play.Server.JpValue[i], gamedata.NowFruitGame.jpvalue[i]);
			Assert.Equal(Play.Server.JpValue[i] - std, gamedata.showjpvalue[i]);
		}

		// With no word from the server for 5 s, ShowInfoWindow adds jpaddvalue to each itself.
		int[] now = (int[])gamedata.NowFruitGame.jpvalue.Clone();
		gamedata.showjpvaluetime = gametime.nowgametime - 5;
		Play.Frames(2);
		for (int i = 0; i < 4; i++) Assert.Equal(now[i] + gamedata.NowFruitGame.jpaddvalue, gamedata.NowFruitGame.jpvalue[i]);
	}
}
