/*
 * Reads and writes a central's GPRS settings: login, password, APN, SIM PIN, DNS servers,
 * keep-alive and reconnection times, options, SMS events and SMS phone numbers. Request connects
 * if needed, sends nine read packets in a fixed order, and passes one GprsWrapper through the
 * InterpreterAmt8000 readers. It repeats the whole sequence up to three times. Update sends a
 * WriteInformationBuilder payload per setting and expects CMD_ACK. The options are handled as
 * read-then-write, so the device's current options reply feeds the write payload. Failures set the
 * inherited _anErrorOccurred flag and add one ErrorDictionary entry to
 * Central.ProtocolErrors.ErrorList.
 */
using System;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;

namespace Amt2k.Protocol
{
	/// <summary>
	/// Works like the Ethernet class in structure but has no model gate, so every setting is read
	/// and written for any central.
	/// </summary>
	public class GprsInformationAmt8000 : InformationBase, IInformation<GprsWrapper>
	{
		public GprsInformationAmt8000(ICentralInformation central) : base(central) { }

		#region "IInformation"

		/// <summary>
		/// Returns the wrapper from the first pass in which no reader returned null and nothing
		/// threw. Returns null after three failed passes.
		/// </summary>
		public async Task<GprsWrapper> Request()
		{
			var sucess = false;
			var downloadTries = 0;

			while (!sucess && downloadTries < 3)
			{
				try
				{
					// Cleared at the start of each pass, before connecting, so only this pass's
					// reads decide whether it is retried.
					_anErrorOccurred = false;

					// The else binds to the inner if. A connection is attempted only when
					// IsConnected is false.
					if (!Central.IsConnected)
						if (Central.IsRemoteConnection)
							await Central.ConnectAsyncRemote();
						else
							await Central.ConnectAsync();

					var gprsWrapper = new GprsWrapper();

					#region GPRS Login

					//GPRS read Login
					var data = new byte[] { 0xff };
					var packet = new Packet(CommandTypesAmt8000.CMD_READ_GPRS_LOGIN, data, Central.IsRemoteConnection);
					var response0 = await TryToExchangeInfo(packet);

					// Creates the wrapper from the login reply. Each later reader receives it and
					// returns it, and a null from any reader marks that step as failed without
					// stopping the pass.
					if ((gprsWrapper = InterpreterAmt8000.ReadGprsUserLoginAmt8000(response0)) == null)
						_anErrorOccurred = true;

					#endregion

					#region GPRS Senha
					// GPRS read Password
					data = new byte[] { 0xff };
					packet = new Packet(CommandTypesAmt8000.CMD_READ_GPRS_SENHA, data, Central.IsRemoteConnection);
					var response1 = await TryToExchangeInfo(packet);

					if ((gprsWrapper = InterpreterAmt8000.ReadGprsPasswordAmt8000(response1, gprsWrapper)) == null)
						_anErrorOccurred = true;

					#endregion

					#region GPRS APN

					// GPRS read APN
					data = new byte[] { 0xff };
					packet = new Packet(CommandTypesAmt8000.CMD_READ_GPRS_APN, data, Central.IsRemoteConnection);
					var response2 = await TryToExchangeInfo(packet);

					if ((gprsWrapper = InterpreterAmt8000.ReadGprsApnAmt8000(response2, gprsWrapper)) == null)
						_anErrorOccurred = true;

					#endregion

					#region GPRS PIN

					//GPRS read PIN
					data = new byte[] { 0xff };
					packet = new Packet(CommandTypesAmt8000.CMD_READ_GPRS_SIMCARD_PIN, data, Central.IsRemoteConnection);
					var response3 = await TryToExchangeInfo(packet);

					if ((gprsWrapper = InterpreterAmt8000.ReadGprsPinAmt8000(response3, gprsWrapper)) == null)
						_anErrorOccurred = true;

					#endregion

					#region GPRS Dns Servers

					// GPRS read DNS Server
					data = new byte[] { 0xff };
					packet = new Packet(CommandTypesAmt8000.CMD_READ_GPRS_SERVIDOR_DNS, data, Central.IsRemoteConnection);
					var response4 = await TryToExchangeInfo(packet);

					if ((gprsWrapper = InterpreterAmt8000.ReadGprsDnsServersAmt8000(response4, gprsWrapper)) == null)
						_anErrorOccurred = true;
					#endregion

					#region GPRS Keep Alive

					// GPRS read Keep Alive time
					data = new byte[] { 0x00 };
					// From this read on, the payload is 0x00 until the SMS phone number read,
					// which sends 0xff again like the first five reads.
					packet = new Packet(CommandTypesAmt8000.CMD_READ_GPRS_TEMPO_KEEPALIVE, data, Central.IsRemoteConnection);
					var response5 = await TryToExchangeInfo(packet);

					if ((gprsWrapper = InterpreterAmt8000.ReadGprsKeepAliveAmt8000(response5, gprsWrapper)) == null)
						_anErrorOccurred = true;
					#endregion

					#region GPRS Reconect Time

					// GPRS read Reconnection Time
					data = new byte[] { 0x00 };
					packet = new Packet(CommandTypesAmt8000.CMD_READ_GPRS_TEMPO_RECONEXAO, data, Central.IsRemoteConnection);
					var response6 = await TryToExchangeInfo(packet);

					if ((gprsWrapper = InterpreterAmt8000.ReadGprsReconnectionTimeAmt8000(response6, gprsWrapper)) == null)
						_anErrorOccurred = true;

					#endregion

					#region GPRS Options

					// Read GPRS Options
					data = new byte[] { 0x00 };
					packet = new Packet(CommandTypesAmt8000.CMD_READ_GPRS_OPCOES, data, Central.IsRemoteConnection);
					var response7 = await TryToExchangeInfo(packet);

					if ((gprsWrapper = InterpreterAmt8000.ReadGprsOptionsAmt8000(response7, gprsWrapper)) == null)
						_anErrorOccurred = true;

					#endregion

					#region GPRS Sms Events
					// GPRS read SMS Events
					data = new byte[] { 0x00 };
					packet = new Packet(CommandTypesAmt8000.CMD_READ_GPRS_EVENTOS_ENVIADOS_POR_SMS, data, Central.IsRemoteConnection);
					var response9 = await TryToExchangeInfo(packet);

					if ((gprsWrapper = InterpreterAmt8000.ReadGprsSmsEventsAmt8000(response9, gprsWrapper)) == null)
						_anErrorOccurred = true;
					#endregion

					#region GPRS Sms Phone Numbers

					// GPRS read SMS Telephone Number
					data = new byte[] { 0xff };
					packet = new Packet(CommandTypesAmt8000.CMD_READ_GPRS_TELEFONE_SMS, data, Central.IsRemoteConnection);
					var response10 = await TryToExchangeInfo(packet);

					if ((gprsWrapper = InterpreterAmt8000.ReadGprsSmsPhoneNumbersAmt8000(response10, gprsWrapper)) == null)
						_anErrorOccurred = true;

					#endregion

					// Counts one try and logs ErrorDictionary[18]. The loop then repeats all nine
					// reads.
					if (_anErrorOccurred)
					{
						downloadTries++;
						sucess = false;
						
						Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[18]);
					}
					else
					{
						sucess = true;
						return gprsWrapper;
					}
				}
				catch (Exception)
				{
					downloadTries++;
					sucess = false;		
				}
			}

		    return null;
		}

		/// <summary>
		/// Makes a single pass with no retry or catch. Each write is sent even if an earlier one
		/// was not acknowledged, and failure shows only as one ErrorList entry.
		/// </summary>
		public async Task Update(GprsWrapper gprsWrapper)
		{
			if (!Central.IsConnected)
				if (!Central.IsRemoteConnection)
					await Central.ConnectAsync();
				else
					await Central.ConnectAsyncRemote();

			#region

			// The login write comes first, followed by password, APN and PIN, each checked for
			// CMD_ACK.
			var dataBuilded = WriteInformationBuilder.WriteGprsUserLoginAmt8000(gprsWrapper);
			var packet = new Packet(CommandTypesAmt8000.CMD_WRITE_GPRS_LOGIN, dataBuilded, Central.IsRemoteConnection);
			var response0 = await TryToExchangeInfo(packet);

			if (!InterpreterAmt8000.VerifyExpectedPacket(response0, CommandTypesAmt8000.CMD_ACK))
				_anErrorOccurred = true;

			#endregion

			#region

			dataBuilded = WriteInformationBuilder.WriteGprsPasswordAmt8000(gprsWrapper);
			packet = new Packet(CommandTypesAmt8000.CMD_WRITE_GPRS_SENHA, dataBuilded, Central.IsRemoteConnection);
			var response1 = await TryToExchangeInfo(packet);

			if (!InterpreterAmt8000.VerifyExpectedPacket(response1, CommandTypesAmt8000.CMD_ACK))
				_anErrorOccurred = true;


			#endregion

			#region

			dataBuilded = WriteInformationBuilder.WriteGprsApnAmt8000(gprsWrapper);
			packet = new Packet(CommandTypesAmt8000.CMD_WRITE_GPRS_APN, dataBuilded, Central.IsRemoteConnection);
			var response2 = await TryToExchangeInfo(packet);

			if (!InterpreterAmt8000.VerifyExpectedPacket(response2, CommandTypesAmt8000.CMD_ACK))
				_anErrorOccurred = true;


			#endregion

			#region

			dataBuilded = WriteInformationBuilder.WriteGprsPinAmt8000(gprsWrapper);
			packet = new Packet(CommandTypesAmt8000.CMD_WRITE_GPRS_SIMCARD_PIN, dataBuilded, Central.IsRemoteConnection);
			var response3 = await TryToExchangeInfo(packet);

			if (!InterpreterAmt8000.VerifyExpectedPacket(response3, CommandTypesAmt8000.CMD_ACK))
				_anErrorOccurred = true;

			#endregion

			#region Write Gprs Dns Servers

			dataBuilded = WriteInformationBuilder.WriteGprsDnsServersAmt8000(gprsWrapper);
			packet = new Packet(CommandTypesAmt8000.CMD_WRITE_GPRS_SERVIDOR_DNS, dataBuilded, Central.IsRemoteConnection);
			var response4 = await TryToExchangeInfo(packet);

			if (!InterpreterAmt8000.VerifyExpectedPacket(response4, CommandTypesAmt8000.CMD_ACK))
				_anErrorOccurred = true;

			#endregion

			#region Gprs Keep Alive
			// Write GPRS Keep Alive Time
			dataBuilded = WriteInformationBuilder.WriteGprsKeepAliveAmt8000(gprsWrapper);
			packet = new Packet(CommandTypesAmt8000.CMD_WRITE_GPRS_TEMPO_KEEPALIVE, dataBuilded, Central.IsRemoteConnection);
			var response5 = await TryToExchangeInfo(packet);

			if (!InterpreterAmt8000.VerifyExpectedPacket(response5, CommandTypesAmt8000.CMD_ACK))
				_anErrorOccurred = true;

			#endregion

			#region Gprs Reconnection Time
			// Write GPRS Reconnection Time
			dataBuilded = WriteInformationBuilder.WriteGprsReconnectionTimeAmt8000(gprsWrapper);
			packet = new Packet(CommandTypesAmt8000.CMD_WRITE_GPRS_TEMPO_RECONEXAO, dataBuilded, Central.IsRemoteConnection);
			var response6 = await TryToExchangeInfo(packet);

			if (!InterpreterAmt8000.VerifyExpectedPacket(response6, CommandTypesAmt8000.CMD_ACK))
				_anErrorOccurred = true;

			#endregion

			#region Write Gprs Options

			// Get GPRS Options
			dataBuilded = new byte[] { 0x00 };
			// Reads the current options first, because WriteGprsOptionsAmt8000 builds its payload
			// from both the wrapper and this raw reply.
			packet = new Packet(CommandTypesAmt8000.CMD_READ_GPRS_OPCOES, dataBuilded, Central.IsRemoteConnection);
			var response7 = await TryToExchangeInfo(packet);

			// The write is sent only when the reply is recognised as a CMD_READ_GPRS_OPCOES
			// packet. Otherwise the options are left untouched and the step counts as failed.
			if (InterpreterAmt8000.VerifyExpectedPacket(response7, CommandTypesAmt8000.CMD_READ_GPRS_OPCOES))
			{
				// Write GPRS Options
				dataBuilded = WriteInformationBuilder.WriteGprsOptionsAmt8000(gprsWrapper, response7);
				packet = new Packet(CommandTypesAmt8000.CMD_WRITE_GPRS_OPCOES, dataBuilded, Central.IsRemoteConnection);
				var response8 = await TryToExchangeInfo(packet);

				if (!InterpreterAmt8000.VerifyExpectedPacket(response8, CommandTypesAmt8000.CMD_ACK))
					_anErrorOccurred = true;
			}
			else
				_anErrorOccurred = true;
			#endregion

			#region Write Gprs Sms Events

			// Write GPRS Sms Events
			dataBuilded = WriteInformationBuilder.WriteGprsSmsEventsAmt8000(gprsWrapper);
			// The SMS events and phone number writes still run after an options failure.
			packet = new Packet(CommandTypesAmt8000.CMD_WRITE_GPRS_EVENTOS_ENVIADOS_POR_SMS, dataBuilded, Central.IsRemoteConnection);
			var response9 = await TryToExchangeInfo(packet);

			if (!InterpreterAmt8000.VerifyExpectedPacket(response9, CommandTypesAmt8000.CMD_ACK))
				_anErrorOccurred = true;

			#endregion

			#region Write Gprs Sms Phone Number

			// Write GPRS SMS Phone Number
			dataBuilded = WriteInformationBuilder.WriteGprsSmsPhoneNumbersAmt8000(gprsWrapper);
			packet = new Packet(CommandTypesAmt8000.CMD_WRITE_GPRS_TELEFONE_SMS, dataBuilded, Central.IsRemoteConnection);
			var response10 = await TryToExchangeInfo(packet);

			if (!InterpreterAmt8000.VerifyExpectedPacket(response10, CommandTypesAmt8000.CMD_ACK))
				_anErrorOccurred = true;

			#endregion

			// Adds one ErrorDictionary[31] entry whatever the number of failed steps, including a
			// failed options read.
			if (_anErrorOccurred)
				Central.ProtocolErrors.ErrorList.Add(Central.ProtocolErrors.ErrorDictionary[31]);
		}

		#endregion
	}
}
