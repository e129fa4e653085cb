using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// Runs the real scenes in-process on the engine stand-in, against the game server stand-in on
// GAME_SERVER_HOST (default 127.0.0.1), port 5004 as the client has it and 8080 for the pages.
public static class Play
{
	public static GameServer Server;
	public static readonly string Host = Environment.GetEnvironmentVariable("GAME_SERVER_HOST") ?? "127.0.0.1";

	static Play()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER_HOST", Host);
		Environment.SetEnvironmentVariable("http_proxy", "http://" + Host + ":8080");
		if (Environment.GetEnvironmentVariable("UNITY_LOG") == null)
			Environment.SetEnvironmentVariable("UNITY_LOG", "tests.log");
		Scenes.RegisterAll();
	}

	// The client as a new process has it: connection closed, every object gone and every static
	// field of the game back to its first value.
	public static void Fresh()
	{
		if (test.clientsocket != null) test.clientsocket.Stop();
		Engine.Reset();
		foreach (Type t in typeof(test).Assembly.GetTypes())
		{
			if (t.ContainsGenericParameters) continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			if (t.TypeInitializer != null) t.TypeInitializer.Invoke(null, null);
		}
	}

	// A new server stand-in in place of the last one, and a fresh client.
	public static GameServer StartServer(int balance = 100000, int channel = 1)
	{
		Fresh();
		if (Server != null) Server.Stop();
		Server = new GameServer(5004, 8080, balance, channel);
		Server.Host = IPAddress.Parse(Host);
		Server.Start();
		return Server;
	}

	public static void Load(string scene)
	{
		Engine.LoadLevel(scene);
		Frames(2);
	}

	// Frames at about 60 a second, as the game's timers run on the real clock.
	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++) { Engine.Frame(); Thread.Sleep(15); }
	}

	// Runs frames until the condition holds; false when it doesn't within the seconds given.
	public static bool Until(Func<bool> cond, double seconds = 10)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (!cond())
		{
			if (DateTime.Now > end) return false;
			Frames(1);
		}
		return true;
	}

	public static void Click(float x, float y) { Engine.Click(x, y); Frames(4); }
	public static void Type(string text) { Engine.Type(text); Frames(2); }
	public static void Key(string name) { Engine.Key(name); Frames(3); }

	// Clicks a text field of the form, empties it with Backspace and types the text.
	public static void Field(float x, float y, string text)
	{
		Click(x, y);
		Draw field;
		while ((field = Engine.Draws.FirstOrDefault(d => d.Kind.EndsWith("Field") && d.Rect.Contains(new Vector2(x, y)))) != null && field.Text.Length > 0)
			Key("Backspace");
		Type(text);
	}

	// map1's register form, opened with its create button: fills it and presses OK.
	public static void FillRegister(string account, string password, string nickname, string email)
	{
		Field(540, 273, account);
		Field(540, 319, password);
		Field(540, 366, nickname);
		Field(540, 413, email);
		Click(445, 470);
	}

	// map1's log-in form: account, password, then its log-in button.
	public static void FillLogin(string account, string password)
	{
		Field(588, 283, account);
		Field(588, 329, password);
		Click(454, 389);
	}

	// Loads map1, waits for its status page and opens the register form.
	public static void OpenRegister()
	{
		Load("map1");
		Until(() => UnityEngine.Object.FindObjectOfType<map1gui>().statusrenewstr.Contains("serveron"));
		ButtonsReady();
		Click(586, 389);
	}

	public static void Register(string account, string password, string nickname, string email)
	{
		OpenRegister();
		FillRegister(account, password, nickname, email);
	}

	public static void CloseMessage() => Click(521, 431);

	// GameMenuObj's buttons ignore presses for 0.5 s after its class is loaded (after Fresh too).
	public static void ButtonsReady() => Until(() => gametime.nowgametime - GameMenuObj.specbtnpushtime > 0.6f, 2);

	// Registers the account and logs in with it through map1's own forms; true on reaching map2.
	public static bool Login(string account, string password = "secret1", string nickname = null)
	{
		Register(account, password, nickname ?? account, account + "@mail.test");
		if (!Until(() => Shows("create ok!"))) return false;
		CloseMessage();
		Click(575, 470);   // back to the log-in form
		FillLogin(account, password);
		return Until(() => Engine.LoadedLevelName == "map2", 15);
	}

	// From the lobby (map2): enters room 0..2, then sits at one of its first ten tables (1..10,
	// those on screen); true on reaching the channel's game scene (map3, map4 or map5).
	public static bool JoinTable(int room = 0, int table = 1)
	{
		Click(175 + room * 335, 310);
		Click(110 + (table - 1) / 2 * 200, 200 + (table - 1) % 2 * 230);
		return Until(() => Engine.LoadedLevelName == "map" + (gamedata.SelfChannelID <= 1 ? 3 : gamedata.SelfChannelID + 2), 10);
	}

	// How many lines the server printed that hold the text.
	public static int Count(string part) { lock (Server.Lines) return Server.Lines.Count(l => l.Contains(part)); }
	public static int Self => (int)gamedata.LogInAccountID * gamedata.ACCOUNTCHARIDS;
	// map3's money label.
	public static string Map3Money => Engine.Draws.First(d => d.Kind == "Label" && d.Rect.x == 120 && d.Rect.y == 472).Text;

	public static Draw Find(string kind, string textOrTexture) =>
		Engine.Draws.FirstOrDefault(d => d.Kind == kind && ((d.Text ?? "").Contains(textOrTexture) || (d.Texture ?? "").EndsWith(textOrTexture)));
	public static bool Shows(string text) => Engine.Draws.Any(d => (d.Text ?? "").Contains(text));
	public static void ClickOn(Draw d) => Click(d.Rect.x + d.Rect.width / 2, d.Rect.y + d.Rect.height / 2);
	public static string Screen() => string.Join("\n", Engine.Draws.Select(d => d.ToString()));
}

// A second player: the game's own UnitySocket, logged in with the log-in frame. Tests add the
// handlers for what they want to keep; they run on the socket's own thread.
public class OtherPlayer : IDisposable
{
	public readonly UnitySocket Sock = new UnitySocket();
	public int Id;
	public int CharId => Id * gamedata.ACCOUNTCHARIDS;

	public OtherPlayer(string account, string nickname = null)
	{
		Assert.Equal(0, Play.Server.Register(account, "pw2", nickname ?? account, ""));
		Sock.ip = Play.Host;
		Sock.port = 5004;
		Sock.AddOpFunction(200, (uint s0, uint s1, uint op0, uint op1, uint ps, uint ds, byte[] b, UnitySocket u) =>
		{
			if (op0 == 1) Id = (int)u.ReadLong(b, 0);
			return 0;
		});
		Sock.Start();
		Assert.True(Play.Until(() => Sock.runstep >= 26, 5), "second player: no handshake");
		byte[] login = new byte[36];
		Encoding.UTF8.GetBytes(account).CopyTo(login, 0);
		Encoding.UTF8.GetBytes("pw2").CopyTo(login, 16);
		Sock.SendOpData(0, 200, 0, 1, 36, 36, login, 0);
		Assert.True(Play.Until(() => Id != 0, 5), "second player: no log in");
	}

	public void Dispose() { Sock.Stop(); }
}

// A peer on loopback in the server's place: a UnitySocket connects to it, the handshake bytes
// are read into Hello and answered (the first `reply` of the three reply bytes), and the game
// clock runs while it lives.
public class Peer : IDisposable
{
	public readonly UnitySocket Sock = new UnitySocket();
	public readonly TcpClient Conn;
	public readonly NetworkStream Stream;
	public readonly byte[] Hello;
	readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
	bool pumping = true;

	public Peer(int reply = 3)
	{
		listener.Start();
		Sock.ip = "127.0.0.1";
		Sock.port = ((IPEndPoint)listener.LocalEndpoint).Port;
		new Thread(() => { while (pumping) { gametime.DoUpdate(); Thread.Sleep(10); } }).Start();
		Sock.Start();
		Conn = listener.AcceptTcpClient();
		Stream = Conn.GetStream();
		Stream.ReadTimeout = 5000;
		Hello = Read(24);
		Stream.Write(new byte[3], 0, reply);
	}

	public byte[] Read(int n)
	{
		byte[] b = new byte[n];
		for (int got = 0; got < n; ) got += Stream.Read(b, got, n - got);
		return b;
	}

	public void Dispose()
	{
		Sock.Stop();
		pumping = false;
		listener.Stop();
	}
}
