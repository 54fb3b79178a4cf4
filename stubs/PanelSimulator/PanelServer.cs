// Stand-in for the alarm panel (see Program.cs): the TCP side. One listener on 127.0.0.1 plays the panel and, in front
// of it, the IP receiver and the cloud server. Frames: A [L][E7][n][cmd args…][CRC][XOR] (AMT 2018
// family), B [00 00 00 F1][len][cmd][payload][XOR] (AMT 8000 / ANM 24 NET), C [L][E7][B][XOR] (B through the receiver or
// the cloud), D [L][cmd][data][XOR] (receiver E0, cloud E5, LAN discovery C4). Each reply goes back in the framing of its
// request, in one write.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Amt2k.Protocol;
using Amt2k.Protocol.Models;

namespace PanelSimulator
{
	public class PanelSession
	{
		public bool Authenticated;
		public bool HangUp;
	}

	public class PanelServer
	{
		private TcpListener _listener;
		private readonly List<TcpClient> _clients = new List<TcpClient>();

		public PanelState State { get; private set; }
		public int Port { get; private set; }

		public PanelServer(PanelState state)
		{
			State = state;
		}

		// Port 0: a free port, then in Port. Address: a loopback address (127.x.x.x), e.g. one the LAN search scans.
		public void Start(int port, string address = "127.0.0.1")
		{
			var ip = IPAddress.Parse(address);
			if (!IPAddress.IsLoopback(ip))
				throw new ArgumentException("--address: a loopback address (127.x.x.x) only");
			_listener = new TcpListener(ip, port);
			_listener.Start();
			Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
			_ = AcceptAsync();
		}

		public void Stop()
		{
			_listener.Stop();
			lock (_clients) _clients.ForEach(c => c.Close());
		}

		private async Task AcceptAsync()
		{
			while (true)
			{
				TcpClient client;
				try { client = await _listener.AcceptTcpClientAsync(); }
				catch (Exception) { return; }
				lock (_clients) _clients.Add(client);
				_ = ServeAsync(client);
			}
		}

		private async Task ServeAsync(TcpClient client)
		{
			var session = new PanelSession();
			var stream = client.GetStream();
			try
			{
				while (!session.HangUp)
				{
					var frame = await ReadFrameAsync(stream);
					Console.WriteLine("<- " + PanelState.Hex(frame));
					byte[] reply;
					lock (State) reply = Answer(session, frame);
					if (reply == null)
					{
						Console.WriteLine("   not for this panel: connection closed");
						break;
					}
					Console.WriteLine("-> " + PanelState.Hex(reply));
					await stream.WriteAsync(reply, 0, reply.Length);
				}
			}
			catch (Exception e) when (e is IOException || e is ObjectDisposedException) { }
			catch (Exception e) { Console.WriteLine("   error: " + e.Message); }
			lock (_clients) _clients.Remove(client);
			client.Close();
		}

		private static async Task<byte[]> ReadFrameAsync(NetworkStream stream)
		{
			var head = new byte[6];
			await stream.ReadExactlyAsync(head, 0, 1);
			int have = 1, total = head[0] + 2;
			if (head[0] == 0x00)
			{
				await stream.ReadExactlyAsync(head, 1, 5);
				have = 6;
				total = 6 + (head[4] << 8 | head[5]) + 1;
			}
			var frame = new byte[total];
			Array.Copy(head, frame, have);
			await stream.ReadExactlyAsync(frame, have, total - have);
			return frame;
		}

		// The reply, or null to close the connection.
		private byte[] Answer(PanelSession session, byte[] frame)
		{
			if (new Checksum().Calculate(frame.Take(frame.Length - 1).ToArray()) != frame[frame.Length - 1])
			{
				Console.WriteLine("   wrong checksum");
				return null;
			}
			if (frame[0] == 0x00)
				return Amt8000(session, frame, false);

			switch (frame[1])
			{
				case 0xC4:
					// LAN discovery (01 C4 3A): [07][C4][MAC][XOR]
					return new CloudPacket((CommandTypes)0xC4, State.MacBytes).FullPacket;

				case (byte)CommandTypes.CMD_REMOTE_ACCOUNT_INFORM:
					// IP receiver: [account, 2 bytes] → [00] the panel of this account is here, [01] unknown account
					bool known = PanelState.Hex(frame.Skip(2).Take(2)).Replace(" ", "") == State.Account.ToUpperInvariant();
					return new IpReceptorPacket(CommandTypes.CMD_REMOTE_ACCOUNT_INFORM, new byte[] { (byte)(known ? 0x00 : 0x01) }).FullPacket;

				case (byte)CommandTypes.CMD_CLOUD_CONNECT:
					// cloud server: [MAC] → [00] the panel of this MAC is online, [01] unknown
					bool online = frame.Skip(2).Take(6).SequenceEqual(State.MacBytes);
					return new CloudPacket(CommandTypes.CMD_CLOUD_CONNECT, new byte[] { (byte)(online ? 0x00 : 0x01) }).FullPacket;

				case (byte)CommandTypes.CMD_IP_COMMUNICATION:
					if (frame[2] == 0x00)
						return Amt8000(session, frame.Skip(2).Take(frame.Length - 3).ToArray(), true);
					return Amt2018(session, frame);
			}
			return null;
		}

		private byte[] Amt8000(PanelSession session, byte[] frame, bool remote)
		{
			int command = frame[6] << 8 | frame[7];
			var payload = frame.Skip(8).Take((frame[4] << 8 | frame[5]) - 2).ToArray();
			(int Command, byte[] Payload) answer;
			if (!remote && command == (int)CommandTypesAmt8000.CMD_CONECTA_SERVIDOR_RELAY)
				answer = Amt8000Panel.Ack();   // cloud server: relay session open
			else if (!remote && command == (int)CommandTypesAmt8000.CMD_BIND_CENTRAL_SERVIDOR_RELAY)
				answer = State.IsAmt8000 && payload.SequenceEqual(State.MacBytes)   // cloud server: bound to the panel of this MAC
					? Amt8000Panel.Ack() : ((int)CommandTypesAmt8000.CMD_NACK, new byte[] { (byte)ErrorsTypeAmt8000.ERRO_PARAMETRO_INEXISTENTE });
			else if (!State.IsAmt8000)
				return null;
			else
				answer = Amt8000Panel.Answer(State, session, command, payload);
			return new Packet((CommandTypesAmt8000)answer.Command, answer.Payload, remote).FullPacket;
		}

		private byte[] Amt2018(PanelSession session, byte[] frame)
		{
			if (State.IsAmt8000)
				return null;
			int n = frame[2];
			var crc = new Crc().ComputeChecksumBytes(frame.Skip(2).Take(n + 1).ToArray());
			if (crc[0] != frame[3 + n] || crc[1] != frame[4 + n])
			{
				Console.WriteLine("   wrong CRC");
				return null;
			}
			return new Packet(CommandTypes.CMD_IP_COMMUNICATION, Amt2018Panel.Answer(State, session, frame.Skip(3).Take(n).ToArray())).FullPacket;
		}
	}
}
