using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The socket protocol: framing, scrambling and dispatch to the registered handlers.
public class ProtocolTests
{
	static ProtocolTests() { Play.Host.ToString(); } // the log goes to tests.log from the first line on

	[Fact]
	public void FrameSentBySendOpDataComesBackToTheRegisteredHandler()
	{
		uint gotop0 = 0, gotop1 = 0;
		string gottext = null;
		using (Peer peer = new Peer())
		{
			UnitySocket sock = peer.Sock;
			sock.AddOpFunction(77, (uint s0, uint s1, uint op0, uint op1, uint packsize, uint datasize, byte[] body, UnitySocket u) =>
			{
				gotop0 = op0; gotop1 = op1; gottext = Encoding.UTF8.GetString(body, 0, (int)datasize);
				return 5;
			});
			byte[] hello = peer.Hello;
			Assert.Equal("jsconnect2\r\n", Encoding.ASCII.GetString(hello, 0, 12));
			sock.DataDeCode(hello, 12, 12);
			Assert.Equal(6, hello[18]);
			Assert.Equal(123, sock.ReadInt(hello, 20));

			// After the handshake the client sends an empty op 2; bytes 4..23 are scrambled.
			byte[] head = peer.Read(24);
			sock.DataDeCode(head, 4, 20);
			Assert.Equal(2, sock.ReadInt(head, 4));
			Assert.Equal(0, sock.ReadInt(head, 16));

			byte[] text = Encoding.UTF8.GetBytes("hello 你好");
			sock.SendOpData(0, 77, 3, 4, (uint)text.Length, (uint)text.Length, text, 0);
			Assert.Equal("hello 你好", Encoding.UTF8.GetString(text)); // the caller's buffer is restored
			head = peer.Read(24);
			sock.DataDeCode(head, 4, 20);
			Assert.Equal(new[] { 77, 3, 4, text.Length }, new[] { sock.ReadInt(head, 4), sock.ReadInt(head, 8), sock.ReadInt(head, 12), sock.ReadInt(head, 16) });
			byte[] body = peer.Read(text.Length);
			Assert.NotEqual(text, body);

			// The server scrambles the whole header as one block, and the body.
			sock.DataDeCode(head, 0, 24);
			peer.Stream.Write(head, 0, 24);
			peer.Stream.Write(body, 0, body.Length);
			for (int i = 0; i < 300 && gottext == null; i++)
				Thread.Sleep(10);
		}
		Assert.Equal("hello 你好", gottext);
		Assert.Equal(3u, gotop0);
		Assert.Equal(4u, gotop1);
	}

	[Fact]
	public void DispatchAndScrambleRules()
	{
		UnitySocket sock = new UnitySocket();
		sock.AddOpFunction(5, (uint s0, uint s1, uint op0, uint op1, uint packsize, uint datasize, byte[] body, UnitySocket u) => (int)op0 + 1);
		Assert.Equal(8, sock.recvopfun(0, 5, 7, 0, 0, 0, new byte[0]));
		Assert.Equal(-1, sock.recvopfun(0, 4, 7, 0, 0, 0, new byte[0]));   // inside the table, no handler
		Assert.Equal(-1, sock.recvopfun(0, 900, 7, 0, 0, 0, new byte[0])); // past the table

		byte[] data = { 1, 2, 3 };
		sock.DataDeCode(data, 3);
		Assert.Equal(new byte[] { 252, 2, 254 }, data);
		sock.DataDeCode(data, 3);
		Assert.Equal(new byte[] { 1, 2, 3 }, data);

		// Eight bytes little-endian: high half 1, low half 0x80000000.
		Assert.Equal(0x180000000L, sock.ReadLong(new byte[] { 0, 0, 0, 0x80, 1, 0, 0, 0 }, 0));
	}

	[Fact]
	public void HandshakeReplyInTwoPartsKeepsTheFraming()
	{
		using (Peer peer = new Peer(1))
		{
			uint got = 0;
			peer.Sock.AddOpFunction(77, (uint s0, uint s1, uint op0, uint op1, uint packsize, uint datasize, byte[] body, UnitySocket u) => { got = op0; return 0; });
			Thread.Sleep(500); // the client reads the first reply byte alone
			byte[] rest = new byte[26]; // the other two reply bytes, then an empty op 77 frame
			peer.Sock.WriteInt(rest, 6, 77);
			peer.Sock.WriteInt(rest, 10, 9);
			peer.Sock.DataDeCode(rest, 2, 24);
			peer.Stream.Write(rest, 0, 26);
			byte[] head = peer.Read(24);
			peer.Sock.DataDeCode(head, 4, 20);
			Assert.Equal(2, peer.Sock.ReadInt(head, 4)); // the handshake's op 2
			Assert.True(SpinWait.SpinUntil(() => got == 9, 3000));
		}
	}

	// The server's connection is reset while idle, and while a frame's body is awaited: the socket
	// ends as on the server's close, and a send after it throws without blocking the next one.
	[Fact]
	public void LostConnectionEndsAsAClose()
	{
		foreach (bool midFrame in new[] { false, true })
			using (Peer peer = new Peer())
			{
				UnitySocket sock = peer.Sock;
				peer.Read(24);
				if (midFrame)
				{
					byte[] head = new byte[24];
					sock.WriteInt(head, 4, 77);
					sock.WriteInt(head, 16, 100);
					sock.DataDeCode(head, 24);
					peer.Stream.Write(head, 0, 24);
				}
				peer.Conn.Client.LingerState = new LingerOption(true, 0);
				peer.Conn.Client.Close(); // a reset, not a close
				Assert.True(SpinWait.SpinUntil(() => sock.closed, 3000), "runstep " + sock.runstep);
				for (int i = 0; i < 2; i++)
					Assert.True(Task.Run(() => Assert.ThrowsAny<Exception>(() => sock.SendOpData(0, 77, 0, 0, 0, 0, null, 0))).Wait(3000));
			}
	}
}
