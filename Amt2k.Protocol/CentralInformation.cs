using System;
using System.Threading;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using Sockets.Plugin;
using Sockets.Plugin.Abstractions;

namespace Amt2k.Protocol
{
	// The app's connection to the panel: local (IP and port), remote through the IP receiver (account) or through the
	// cloud server (MAC); identifies with the password, finds the model, and carries the Information classes' frames.
	public class CentralInformation : ICentralInformation
	{
		// The cloud server (CMD_CLOUD_CONNECT, and the relay of the AMT 8000): AMT2K_CLOUD_HOST / AMT2K_CLOUD_PORT, else this machine.
		public static string CloudHost { get; set; } = Environment.GetEnvironmentVariable("AMT2K_CLOUD_HOST") ?? "127.0.0.1";
		/// <summary>
		/// A value in AMT2K_CLOUD_PORT that is not numeric makes Convert.ToInt32 throw while the
		/// type is being initialized.
		/// </summary>
		public static int CloudPort { get; set; } = Convert.ToInt32(Environment.GetEnvironmentVariable("AMT2K_CLOUD_PORT") ?? "9009");

		private IConnection _connection;
		private ITcpSocketClient _client = new TcpSocketClient();
		private Command _command;
		private InterpreterInformationAmt8000 _interpreterAmt8000 = new InterpreterInformationAmt8000();
		private Errors _protocolErrors = new Errors();
		private Func<Task<bool>> _open;
		private bool _isConnected;
		private bool _isFakeConnection;
		/// <summary>
		/// Taken in SendAsync and given back in ReceiveAsync, or given back at once when the send
		/// fails. Every successful SendAsync must be followed by ReceiveAsync, or the next exchange
		/// waits forever.
		/// </summary>
		private readonly SemaphoreSlim _exchange = new SemaphoreSlim(1, 1);

		public CentralInformation(IConnection connection)
		{
			_connection = connection;
			_command = new Command(_client);
		}

		public bool IsConnected { get { return _isConnected; } }
		/// <summary>
		/// Model is set only after a successful connection, so this is false before the first one.
		/// </summary>
		public bool IsAmt8000 { get { return Model == "AMT 8000" || Model == "ANM 24 NET"; } }
		public bool IsModeBootloader { get; set; }
		/// <summary>
		/// Cloud access counts as remote too, so its frames are built in the remote layout.
		/// </summary>
		public bool IsRemoteConnection { get { return _connection.IsRemoteAccess || _connection.IsCloudAccess; } }
		public bool IsFakeConnection { get { return _isFakeConnection; } }

		public string Model { get; set; }
		public string Version { get; set; }

		/// <summary>
		/// The result is 24 for ANM 24 NET and 64 for AMT 8000 or AMT 4010 Smart. Any other model,
		/// including a null Model before connecting, gives 48.
		/// </summary>
		public int NumberOfZones { get { return Model == "ANM 24 NET" ? 24 : (Model == "AMT 8000" || Model == "AMT 4010 Smart") ? 64 : 48; } }

		public Errors ProtocolErrors { get { return _protocolErrors; } }

		public ITcpSocketClient Client { get { return _client; } }

		/// <summary>
		/// newConnectionMode sets only IsCloudAccess; IsRemoteAccess is left as it was.
		/// </summary>
		public void SetConnectionData(string newIp, int newPort, string newPassword, string newMac, string newAccount, bool newConnectionMode)
		{
			_connection.IP = newIp;
			_connection.Port = newPort;
			_connection.Password = newPassword;
			_connection.Mac = newMac;
			_connection.Account = newAccount;
			_connection.IsCloudAccess = newConnectionMode;
		}

		public async Task ConnectAsync()
		{
			if (IsRemoteConnection) await ConnectAsyncRemote();
			else await ConnectAsyncLocal();
		}

		public async Task ConnectAsyncLocal()
		{
			_open = OpenLocalAsync;
			// Falls back to the AMT 2018 family only when no answer came to the AMT 8000
			// authentication.
			if (!await ConnectPanelAmt8000Async()) await ConnectPanelAmt2018Async();
		}

		public async Task ConnectAsyncAmt8000()
		{
			_open = OpenLocalAsync;
			await ConnectPanelAmt8000Async();
		}

		// By account through the IP receiver; a cloud connection (by MAC) is made again through the cloud server.
		public async Task ConnectAsyncRemote()
		{
			if (_connection.IsCloudAccess)
			{
				// The choice depends on the Model from an earlier connection. On a first cloud
				// connection Model is null, so the AMT 2018 path is taken.
				_open = IsAmt8000 ? (Func<Task<bool>>)OpenRelayAsync : OpenCloudAsync;
				if (IsAmt8000) await ConnectPanelAmt8000Async();
				else await ConnectPanelAmt2018Async();
				return;
			}
			_open = OpenReceiverAsync;
			if (!await ConnectPanelAmt8000Async()) await ConnectPanelAmt2018Async();
		}

		// CentralService repeats the attempt (tryCount) while this throws.
		public async Task ConnectAsyncCloud(int tryCount)
		{
			// The wait grows with the attempt number; for example, tryCount 3 waits 3 s before
			// opening.
			await Task.Delay(tryCount * 1000);
			_open = OpenCloudAsync;
			await ConnectPanelAmt2018Async();
			if (!_isConnected) throw new Exception(_protocolErrors.ErrorDictionary[1]);
		}

		public async Task ConnectAsyncCloudAmt8000()
		{
			_open = OpenRelayAsync;
			await ConnectPanelAmt8000Async();
		}

		// The panel in bootloader takes no password: the connection is only opened.
		public async Task ConnectAsyncBootloader()
		{
			_open = OpenLocalAsync;
			// Both flags take the result of the open, since no identification follows.
			_isConnected = IsModeBootloader = await _open();
		}

		// The ANM 24 NET restarts for the update: the connection is closed without hang-up and, with keepConnectedFlag,
		// still counts as connected until ConnectUpdateAnm24Net opens it again the same way, without password.
		public async Task DisconnectUpdateAnm24Net(bool keepConnectedFlag)
		{
			await _client.DisconnectAsync();
			// Only the socket is closed; Model, _open and the fake flag stay as they are for
			// ConnectUpdateAnm24Net.
			_isConnected = keepConnectedFlag;
		}

		public async Task ConnectUpdateAnm24Net()
		{
			// Reuses the _open chosen by the last connect call and sends no password.
			_isConnected = await _open();
		}

		public async Task DisconnectAsync()
		{
			// A fake connection has no panel to hang up, but it still goes through CloseAsync,
			// which also clears the fake flag.
			if (_isConnected && !_isFakeConnection)
			{
				var answer = await ExchangeAsync(new Packet(CommandTypes.CMD_IP_COMMUNICATION, new byte[] { (byte)CommandTypes.CMD_LOCAL_HANG_UP }));
				// A failed hang-up is only recorded; the socket is closed anyway.
				if (answer == null || !await _command.Translate(CommandTypes.CMD_LOCAL_HANG_UP, answer, _protocolErrors))
					_protocolErrors.ErrorList.Add(_protocolErrors.ErrorDictionary[5]);
			}
			await CloseAsync();
		}

		public async Task DisconnectAsyncAmt8000()
		{
			if (_isConnected && !_isFakeConnection)
			{
				var answer = await ExchangeAsync(new Packet(CommandTypesAmt8000.CMD_DESCONECTAR_DISPOSITIVO_REMOTO, new byte[] { }, IsRemoteConnection));
				if (answer == null || !await _command.TranslateAmt8000(CommandTypesAmt8000.CMD_DESCONECTAR_DISPOSITIVO_REMOTO, answer, _protocolErrors))
					_protocolErrors.ErrorList.Add(_protocolErrors.ErrorDictionary[5]);
			}
			await CloseAsync();
		}

		// One exchange at a time: a frame sent holds the connection until its answer is received, so that the screens'
		// keep-alive (CentralService.RefreshAsync) and a section's frames (TryToExchangeInfo) do not take each other's answers.
		public async Task<bool> SendAsync(Packet packet)
		{
			await _exchange.WaitAsync();
			var sent = await _command.Send(packet.FullPacket);
			// No ReceiveAsync follows a failed send, so the semaphore is released here.
			if (!sent) _exchange.Release();
			return sent;
		}

		public async Task<byte[]> ReceiveAsync()
		{
			// Released in finally so that a throwing Receive does not keep the semaphore.
			try { return await _command.Receive(); }
			finally { _exchange.Release(); }
		}

		// Keep-alive: CMD_KEEP_ALIVE answered with ACK (AMT 8000, ANM 24 NET), CMD_LOCAL_REFRESH answered with 0x90 (AMT 2018 family).
		public async Task<bool> SendRefresh()
		{
			if (IsAmt8000)
			{
				var answer = await ExchangeAsync(new Packet(CommandTypesAmt8000.CMD_KEEP_ALIVE, new byte[] { }, IsRemoteConnection));
				return answer != null && await _command.TranslateAmt8000(CommandTypesAmt8000.CMD_KEEP_ALIVE, answer, _protocolErrors);
			}
			var refresh = await ExchangeAsync(new Packet(CommandTypes.CMD_IP_COMMUNICATION, new byte[] { (byte)CommandTypes.CMD_LOCAL_REFRESH }));
			return refresh != null && await _command.Translate(CommandTypes.CMD_LOCAL_REFRESH, refresh, _protocolErrors);
		}

		// Demo mode: no panel; the Information classes answer with their built-in samples.
		public bool ConnectFake()
		{
			// No socket is opened. DisconnectAsync then skips the hang-up and clears this flag.
			_isFakeConnection = true;
			_isConnected = true;
			return true;
		}

		// AMT 8000 / ANM 24 NET: authentication with the password (0xF0F0), then model and version (0x0060).
		// False when no AMT 8000 answered, so that the AMT 2018 family is tried.
		private async Task<bool> ConnectPanelAmt8000Async()
		{
			// An open that fails also returns true, so the AMT 2018 attempt is skipped instead of
			// failing to open a second time.
			if (!await _open()) return true;
			var answer = await ExchangeAsync(new Packet(CommandTypesAmt8000.CMD_AUTENTICA_CONEXAO_REMOTA, _connection.GetPasswordInBytesAmt8000(), IsRemoteConnection));
			if (answer == null) return false;
			// A rejected password leaves _isConnected false, because OpenAsync cleared it. The
			// socket is then closed and true is still returned, because an AMT 8000 did answer.
			if (await _command.TranslateAmt8000(CommandTypesAmt8000.CMD_AUTENTICA_CONEXAO_REMOTA, answer, _protocolErrors))
				SetModel(_interpreterAmt8000.ReadOnlineWrapper(await ExchangeAsync(new Packet(CommandTypesAmt8000.CMD_INFO_CENTRAL_ALARME, new byte[] { }, IsRemoteConnection))));
			if (!_isConnected) await _client.DisconnectAsync();
			return true;
		}

		// AMT 2018 family: identification with the password (0x11), then model and version from the status (0x17).
		private async Task ConnectPanelAmt2018Async()
		{
			// OpenAsync has already recorded error 1 when it returns false.
			if (!await _open()) return;
			var password = _connection.GetPasswordInBytes();
			// Only the first three bytes of the password are sent, so GetPasswordInBytes must
			// return at least three.
			var answer = await ExchangeAsync(new Packet(CommandTypes.CMD_IP_COMMUNICATION, new byte[] { (byte)CommandTypes.CMD_LOCAL_IDENTIFY, password[0], password[1], password[2] }));
			if (answer == null)
				_protocolErrors.ErrorList.Add(_protocolErrors.ErrorDictionary[3]);
			else if (await _command.Translate(CommandTypes.CMD_LOCAL_IDENTIFY, answer, _protocolErrors))
			{
				var status = await ExchangeAsync(new Packet(CommandTypes.CMD_IP_COMMUNICATION, new byte[] { (byte)CommandTypes.CMD_LOCAL_STATUS }));
				if (status != null) SetModel(new InterpreterInformation().ReadOnlineWrapper(status));
			}
			if (!_isConnected) await _client.DisconnectAsync();
		}

		private void SetModel(OnlineWrapper online)
		{
			// A missing Firmware means the panel is not connected. Otherwise FirmwareList[0] holds
			// the model and FirmwareList[1] the version.
			_isConnected = online.Firmware != null;
			if (!_isConnected) return;
			Model = online.Firmware.FirmwareList[0].Value;
			Version = online.Firmware.FirmwareList[1].Value;
		}

		// One frame out, one in; an answer wrapped as [L][E7][00 ...] comes back in the local layout (as TryToExchangeInfo does).
		private async Task<byte[]> ExchangeAsync(Packet packet)
		{
			if (!await SendAsync(packet)) return null;
			var answer = await ReceiveAsync();
			// For example, the five bytes [L][E7][00][x][y] become the three bytes [00][x][y]. Any
			// other answer, including null, is returned unchanged.
			if (answer == null || answer[1] != (byte)CommandTypes.CMD_IP_COMMUNICATION || answer[2] != 0x00) return answer;
			var local = new byte[answer.Length - 2];
			Array.Copy(answer, 2, local, 0, local.Length);
			return local;
		}

		private async Task<bool> OpenAsync(string ip, int port)
		{
			// Closing first resets the flags and the socket, so a fallback from the AMT 8000 path
			// to the AMT 2018 path reopens from a clean state.
			await CloseAsync();
			try
			{
				await _client.ConnectAsync(ip, port, false, CancellationToken.None);
				return true;
			}
			catch (Exception)
			{
				// The exception is swallowed; callers see only false and error 1.
				_protocolErrors.ErrorList.Add(_protocolErrors.ErrorDictionary[1]);
				return false;
			}
		}

		private Task<bool> OpenLocalAsync()
		{
			return OpenAsync(_connection.IP, _connection.Port);
		}

		// IP receiver: CMD_REMOTE_ACCOUNT_INFORM [account, 2 bytes], answered [E0][00] when the panel of that account is there.
		private async Task<bool> OpenReceiverAsync()
		{
			if (!await OpenLocalAsync()) return false;
			// Account must be at least four hex digits; for example, "1A2B" gives { 0x1A, 0x2B }.
			// A shorter string makes Substring throw, and non-hex text makes Convert.ToByte throw.
			var account = new byte[] { Convert.ToByte(_connection.Account.Substring(0, 2), 16), Convert.ToByte(_connection.Account.Substring(2, 2), 16) };
			// Sent directly on _command and not through SendAsync, so it neither takes nor
			// releases _exchange.
			await _command.Send(new IpReceptorPacket(CommandTypes.CMD_REMOTE_ACCOUNT_INFORM, account).FullPacket);
			var answer = await _command.ReceiveRemote();
			if (answer != null && answer[1] == (byte)CommandTypes.CMD_REMOTE_ACCOUNT_INFORM && answer[2] == 0x00) return true;
			_protocolErrors.ErrorList.Add(_protocolErrors.ErrorDictionary[37]);
			return false;
		}

		// Cloud server: CMD_CLOUD_CONNECT [MAC, 6 bytes], answered [E5][00] when the panel of that MAC is online.
		private async Task<bool> OpenCloudAsync()
		{
			if (!await OpenAsync(CloudHost, CloudPort)) return false;
			// The "AMT8000-" prefix is removed before the MAC is converted to bytes.
			await _command.Send(new CloudPacket(CommandTypes.CMD_CLOUD_CONNECT, CloudPacket.TranslateMacToByte(_connection.Mac.Replace("AMT8000-", ""))).FullPacket);
			var answer = await _command.ReceiveCloud();
			if (answer[1] == (byte)CommandTypes.CMD_CLOUD_CONNECT && answer[2] == 0x00) return true;
			_protocolErrors.ErrorList.Add(_protocolErrors.ErrorDictionary[1]);
			return false;
		}

		// Relay of the cloud server for the AMT 8000: CMD_CONECTA_SERVIDOR_RELAY, then CMD_BIND_CENTRAL_SERVIDOR_RELAY [MAC],
		// each answered with ACK; the frames then go to the panel wrapped as remote frames.
		private async Task<bool> OpenRelayAsync()
		{
			if (!await OpenAsync(CloudHost, CloudPort)) return false;
			// false: these two frames are for the server itself and are not wrapped as remote
			// frames.
			var relay = await ExchangeAsync(new Packet(CommandTypesAmt8000.CMD_CONECTA_SERVIDOR_RELAY, new byte[] { }, false));
			// The bind is sent only when the relay connection was acknowledged with ACK.
			if (_interpreterAmt8000.VerifyExpectedPacket(relay, CommandTypesAmt8000.CMD_ACK)
				&& _interpreterAmt8000.VerifyExpectedPacket(await ExchangeAsync(new Packet(CommandTypesAmt8000.CMD_BIND_CENTRAL_SERVIDOR_RELAY, CloudPacket.TranslateMacToByte(_connection.Mac.Replace("AMT8000-", "")), false)), CommandTypesAmt8000.CMD_ACK))
				return true;
			_protocolErrors.ErrorList.Add(_protocolErrors.ErrorDictionary[1]);
			return false;
		}

		private async Task CloseAsync()
		{
			// The flags are cleared before the socket is disconnected, so the state reads as
			// disconnected even if DisconnectAsync throws.
			_isConnected = false;
			_isFakeConnection = false;
			IsModeBootloader = false;
			await _client.DisconnectAsync();
		}
	}
}
