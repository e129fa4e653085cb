using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// map1: server status, register and log in against the server stand-in, and the connection's
// upkeep.
public class LoginTests
{
	const string LoginFailed = "登入失敗,請確認帳密是否正確或稍後再登入";

	// Makes the connection 12 s old (CheckOffline counts only from a begintime above 0, and the
	// clock starts with the run).
	static void Age(UnitySocket socket)
	{
		Play.Until(() => gametime.nowgametime > 13, 14);
		socket.begintime = gametime.nowgametime - 12;
	}

	[Fact]
	public void RegisterThenLogInReachesTheLobby()
	{
		Play.StartServer(balance: 54321);
		Assert.True(Play.Login("pilot01", "secret1", "Pilot"), Play.Screen());
		Play.Frames(10);
		Assert.Equal("Pilot", gamedata.LogInNickName);
		Assert.Equal(54321, gamedata.LogInAccountMoney);
		// The lobby's head shows the nickname and the balance the server gave.
		Assert.Contains(Engine.Draws, d => d.Kind == "Label" && d.Text == "Pilot");
		Assert.Contains(Engine.Draws, d => d.Kind == "Label" && d.Text == "54321");
		Assert.Equal(1, Play.Count("login pilot01 -> ok"));
		// The greeting went out once the handshake was done, and the client answered it.
		Assert.Equal(1, Play.Count("op49 talk answer"));
	}

	[Fact]
	public void RegisterFormRefusesBadFields()
	{
		Play.StartServer();
		Play.OpenRegister();
		var refusals = new[] {
			new[] { "", "secret1", "Pilot", "pilot@mail.test", "Please fill account" },
			new[] { "pilot01", "12345", "Pilot", "pilot@mail.test", "Please enter at least a 6-digit password" },
			new[] { "pilot01", "secret1", "", "pilot@mail.test", "Please fill nickname" },
			new[] { "pilot01", "secret1", "TopGMan", "pilot@mail.test", "Nickname can not have blank or GM words" },
			new[] { "pilot01", "secret1", "mygm", "pilot@mail.test", "Nickname can not have blank or GM words" },
			new[] { "pilot01", "secret1", "Top Gun", "pilot@mail.test", "Nickname can not have blank or GM words" },
			new[] { "pilot01", "secret1", "Pilot", "pilot.mail.test", "Please fill email" },
			new[] { "pilot01", "secret1", "Pilot", "pilot@mailtest", "Please fill email" },
		};
		foreach (string[] r in refusals)
		{
			Play.FillRegister(r[0], r[1], r[2], r[3]);
			Assert.True(Play.Until(() => Play.Shows(r[4]), 3), string.Join(",", r) + "\n" + Play.Screen());
			Play.CloseMessage();
		}
		Assert.Equal(0, Play.Count("addaccount"));
		Assert.Empty(Play.Server.Accounts);
		// Six characters are enough for a password.
		Play.FillRegister("pilot01", "secre1", "Pilot", "pilot@mail.test");
		Assert.True(Play.Until(() => Play.Shows("create ok!"), 5), Play.Screen());
		Assert.Equal("secre1", Play.Server.Accounts["pilot01"].password);
		Assert.Equal("pilot@mail.test", Play.Server.Accounts["pilot01"].email);
	}

	[Fact]
	public void TakenAccountOrNicknameAndWrongPasswordAreRefused()
	{
		Play.StartServer(balance: 777);
		Play.Register("pilot01", "secret1", "Pilot", "pilot@mail.test");
		Assert.True(Play.Until(() => Play.Shows("create ok!")), Play.Screen());
		Play.CloseMessage();
		Play.FillRegister("pilot01", "secret2", "Other", "other@mail.test");
		Assert.True(Play.Until(() => Play.Shows("Account number duplication")), Play.Screen());
		Play.CloseMessage();
		Play.FillRegister("pilot02", "secret2", "Pilot", "other@mail.test");
		Assert.True(Play.Until(() => Play.Shows("Nickname duplication")), Play.Screen());
		Play.CloseMessage();
		Assert.Single(Play.Server.Accounts);
		Assert.Equal("secret1", Play.Server.Accounts["pilot01"].password);

		Play.Click(575, 470);   // back to the log-in form
		Play.FillLogin("pilot01", "secret9");
		Assert.True(Play.Until(() => Play.Shows(LoginFailed)), Play.Screen());
		Assert.Equal(0, gamedata.LogInAccountID);
		Play.CloseMessage();
		Play.FillLogin("nobody", "secret1");
		Assert.True(Play.Until(() => Play.Shows(LoginFailed)), Play.Screen());
		Play.CloseMessage();
		Assert.Equal("map1", Engine.LoadedLevelName);
		// The right password then logs in over the same connection.
		Play.FillLogin("pilot01", "secret1");
		Assert.True(Play.Until(() => Engine.LoadedLevelName == "map2"), Play.Screen());
		Assert.Equal(777, gamedata.LogInAccountMoney);
		Assert.Equal(1, Play.Count("handshake ok"));
	}

	[Fact]
	public void LoginWithTheServerDownIsHandledAndRetried()
	{
		// Server stopped: the status page can't be read, and the log-in button says so.
		Play.StartServer().Stop();
		Play.Load("map1");
		map1gui map1 = UnityEngine.Object.FindObjectOfType<map1gui>();
		Assert.True(Play.Until(() => map1.statuswww != null && map1.statuswww.isDone, 5));
		Play.ButtonsReady();
		Play.FillLogin("pilot01", "secret1");
		Assert.True(Play.Until(() => Play.Shows("Server maintenance"), 3), Play.Screen());
		Assert.Equal(0, test.canconnect);
		Play.CloseMessage();

		// The status page says "serveron" but the game port accepts and never answers: the login
		// waits; with no greeting for 10 s CheckOffline reports 3 and map1 reconnects (Stop, Start).
		GameServer server = Play.StartServer(balance: 4321);
		server.Register("pilot01", "secret1", "Pilot", "pilot@mail.test");
		Play.Load("map1");
		map1 = UnityEngine.Object.FindObjectOfType<map1gui>();
		Assert.True(Play.Until(() => map1.statusrenewstr.Contains("serveron")));
		Play.ButtonsReady();
		server.Stop();
		TcpListener silent = new TcpListener(IPAddress.Parse(Play.Host), 5004);
		silent.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
		silent.Start();
		var accepted = silent.AcceptTcpClientAsync();
		try
		{
			Play.FillLogin("pilot01", "secret1");
			Assert.True(Play.Until(() => accepted.IsCompleted && test.clientsocket.runstep >= 20, 5), "runstep " + test.clientsocket.runstep);
			Play.Frames(10);
			Assert.Equal(0, test.initstep);
			Assert.Equal(0, test.CheckOffline());
			Assert.Equal("map1", Engine.LoadedLevelName);
			silent.Stop();

			// The server is back; 10 s on, the next try gets through.
			server = new GameServer(5004, 8080, 4321, 1) { Host = IPAddress.Parse(Play.Host) };
			Play.Server = server;
			server.Register("pilot01", "secret1", "Pilot", "pilot@mail.test");
			server.Start();
			Age(test.clientsocket);
			test.relogintime = gametime.nowgametime - 11;
			Assert.True(Play.Until(() => Engine.LoadedLevelName == "map2", 8), "runstep " + test.clientsocket.runstep + "\n" + Play.Screen());
			Assert.Equal(4321, gamedata.LogInAccountMoney);
			// Stop closed the silent connection.
			NetworkStream old = accepted.Result.GetStream();
			old.ReadTimeout = 2000;
			byte[] buf = new byte[256];
			while (old.Read(buf, 0, buf.Length) > 0) { }
		}
		finally
		{
			silent.Stop();
			if (accepted.Status == System.Threading.Tasks.TaskStatus.RanToCompletion) accepted.Result.Close();
		}
	}

	[Fact]
	public void ConnectionKeepsAliveAndNoticesTheServerGone()
	{
		Play.StartServer();
		Assert.True(Play.Login("pilot01"), Play.Screen());
		Play.Frames(5);
		UnitySocket socket = test.clientsocket;
		Assert.Equal(0, test.CheckOffline());

		// A keep-alive (op 2) goes out 5 s after the last one, not sooner.
		int sent = Play.Count("keep-alive");
		socket.sendkeepconnecttime = gametime.nowgametime - 3.5f;
		Play.Frames(20);
		Assert.Equal(sent, Play.Count("keep-alive"));
		socket.sendkeepconnecttime = gametime.nowgametime - 5;
		Assert.True(Play.Until(() => Play.Count("keep-alive") == sent + 1, 2));
		Play.Frames(20);
		Assert.Equal(sent + 1, Play.Count("keep-alive"));

		// 30 s without a byte from the server is reported once (4), then the wait starts over.
		Age(socket);
		socket.renewtime = gametime.nowgametime - 32;
		Assert.Equal(4, test.CheckOffline());
		Assert.Equal(0, test.CheckOffline());
		Play.Frames(10);
		Assert.False(Play.Shows("網路不穩定,請重新登入"), Play.Screen());

		// The server goes away: the socket sees it closed and the lobby asks to log in again.
		Play.Server.Stop();
		Assert.True(Play.Until(() => socket.closed, 3), "runstep " + socket.runstep);
		Assert.InRange(test.CheckOffline(), 5, 6);
		Assert.True(Play.Until(() => Play.Shows("網路不穩定,請重新登入"), 3), Play.Screen());
	}
}
