/*
 * Defines the connection contract for a central reached through a TCP socket client. It covers
 * local, remote, cloud, Amt8000, bootloader and fake modes, exposes model, version and protocol
 * errors, and lets callers send packets and receive raw bytes.
 */
using System;
using Sockets.Plugin.Abstractions;
using System.Threading.Tasks;

namespace Amt2k.Protocol
{
	public interface ICentralInformation
	{
		bool IsConnected { get; }
		bool IsAmt8000 { get; }
		bool IsModeBootloader { get; set; }
		bool IsRemoteConnection { get; }
		bool IsFakeConnection { get; }

		string Model { get; set; }
		string Version { get; set; }

		int NumberOfZones { get; }

		Errors ProtocolErrors { get; }

		ITcpSocketClient Client { get; }

		Task ConnectAsync();
		Task ConnectAsyncLocal();
		Task ConnectAsyncRemote();
		Task ConnectAsyncCloud(int tryCount);
		Task ConnectAsyncAmt8000();
		Task ConnectAsyncCloudAmt8000();
		Task DisconnectAsync();
		Task DisconnectAsyncAmt8000();

		Task ConnectAsyncBootloader();

		/// <summary>
		/// Sending yields a bool result, while receiving returns the raw bytes read.
		/// </summary>
		Task<bool> SendAsync(Packet packet);
		Task<byte[]> ReceiveAsync();
		Task<bool> SendRefresh();

		/// <summary>
		/// Sets all connection parameters in one call; the last argument is the connection mode
		/// flag.
		/// </summary>
		void SetConnectionData(string newIp, int newPort, string newPassword, string newMac, string newAccount, bool newConnectionMode);

		Task DisconnectUpdateAnm24Net(bool keepConnectedFlag);
		Task ConnectUpdateAnm24Net();

		bool ConnectFake();
	}
}
