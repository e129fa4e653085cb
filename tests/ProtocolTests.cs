using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The socket protocol: framing, scrambling and dispatch to the registered handlers (issue 2).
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
	}
}
