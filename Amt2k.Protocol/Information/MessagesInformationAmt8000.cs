using System;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;

namespace Amt2k.Protocol
{
    public class MessagesInformationAmt8000 : InformationBase, IInformation<MessagesWrapper>
    {
        // Names answered per request: 16 records of [index][14 chars] fit one answer
        private const int NamesPerPacket = 16;

        public MessagesInformationAmt8000(ICentralInformation central)
            : base(central)
        {
        }

        public async Task<MessagesWrapper> Request()
        {
            var downloadTries = 0;
            var success = false;

            while (!success && downloadTries < 3)
            {
                try
                {
                    _anErrorOccurred = false;

                    if (!Central.IsConnected)
                    {
                        if (Central.IsRemoteConnection)
                            await Central.ConnectAsyncRemote();
                        else
                            await Central.ConnectAsync();
                    }

                    var messages = InterpreterAmt8000.ReadPanelNameAmt8000(await ReadAnswer(CommandTypesAmt8000.CMD_READ_MENSAGENS_NOME_CENTRAL_ALARME, new byte[] { 0x00 }));
                    if (messages == null)
                    {
                        _anErrorOccurred = true;
                        messages = new MessagesWrapper();
                    }

                    if (Central.Model != "ANM 24 NET")
                    {
                        InterpreterAmt8000.ReadCustomMessageAmt8000(await ReadAnswer(CommandTypesAmt8000.CMD_READ_MENSAGENS_PERSONALIZADA, new byte[] { 0xFF }), messages);
                    }

                    for (var first = 0; first < Central.NumberOfZones; first += NamesPerPacket)
                    {
                        var indexes = NameIndexes(first, Central.NumberOfZones);
                        InterpreterAmt8000.ReadZonesNamesAmt8000(await ReadAnswer(CommandTypesAmt8000.CMD_READ_MENSAGENS_ZONAS, indexes), messages, indexes.Length);
                    }

                    // Master (0) and the users 1-96 (AMT 8000) or 1-29 (ANM 24 NET)
                    var numberOfUsers = Central.Model == "ANM 24 NET" ? 30 : 97;
                    for (var first = 0; first < numberOfUsers; first += NamesPerPacket)
                    {
                        var indexes = NameIndexes(first, numberOfUsers);
                        InterpreterAmt8000.ReadUsersNamesAmt8000(await ReadAnswer(CommandTypesAmt8000.CMD_READ_MENSAGENS_USUARIOS, indexes), messages, indexes.Length);
                    }

                    if (Central.Model != "ANM 24 NET")
                    {
                        var all = new byte[] { 0xFF };
                        InterpreterAmt8000.ReadPartitionNamesAmt8000(await ReadAnswer(CommandTypesAmt8000.CMD_READ_MENSAGENS_PARTICOES, all), messages);
                        InterpreterAmt8000.ReadPgmNamesAmt8000(await ReadAnswer(CommandTypesAmt8000.CMD_READ_MENSAGENS_SAIDA_PGM, all), messages);
                        InterpreterAmt8000.ReadKeypadsNamesAmt8000(await ReadAnswer(CommandTypesAmt8000.CMD_READ_MENSAGENS_TECLADOS, all), messages);
                        InterpreterAmt8000.ReadSirenNamesAmt8000(await ReadAnswer(CommandTypesAmt8000.CMD_READ_MENSAGENS_SIRENES, all), messages);
                    }

                    if (_anErrorOccurred)
                    {
                        downloadTries++;
                        success = false;
                        Central.ProtocolErrors.ErrorList.Add("Erro ao baixar mensagens");
                    }
                    else
                    {
                        success = true;
                        return messages;
                    }
                }
                catch (Exception)
                {
                    downloadTries++;
                    success = false;
                }
            }

            return null;
        }

        public async Task Update(MessagesWrapper messagesModel)
        {
            if (!Central.IsConnected)
            {
                if (Central.IsRemoteConnection)
                    await Central.ConnectAsyncRemote();
                else
                    await Central.ConnectAsync();
            }

            _anErrorOccurred = false;

            await WriteAnswer(CommandTypesAmt8000.CMD_WRITE_MENSAGENS_NOME_CENTRAL_ALARME, WriteInformationBuilder.WriteAlarmNameAmt8000(messagesModel));

            if (Central.Model != "ANM 24 NET")
            {
                await WriteAnswer(CommandTypesAmt8000.CMD_WRITE_MENSAGENS_PERSONALIZADA, WriteInformationBuilder.WriteCustomMessageAmt8000(messagesModel));
            }

            foreach (var block in WriteInformationBuilder.WriteZonesNameAmt8000(messagesModel))
            {
                await WriteAnswer(CommandTypesAmt8000.CMD_WRITE_MENSAGENS_ZONAS, block);
            }

            foreach (var block in WriteInformationBuilder.WriteUsersNameAmt8000(messagesModel))
            {
                await WriteAnswer(CommandTypesAmt8000.CMD_WRITE_MENSAGENS_USUARIOS, block);
            }

            if (Central.Model != "ANM 24 NET")
            {
                await WriteAnswer(CommandTypesAmt8000.CMD_WRITE_MENSAGENS_PARTICOES, WriteInformationBuilder.WritePartitionsNameAmt8000(messagesModel));
                await WriteAnswer(CommandTypesAmt8000.CMD_WRITE_MENSAGENS_SAIDA_PGM, WriteInformationBuilder.WritePgmsNameAmt8000(messagesModel));
                await WriteAnswer(CommandTypesAmt8000.CMD_WRITE_MENSAGENS_TECLADOS, WriteInformationBuilder.WriteKeypadNameAmt8000(messagesModel));
                await WriteAnswer(CommandTypesAmt8000.CMD_WRITE_MENSAGENS_SIRENES, WriteInformationBuilder.WriteSirenNameAmt8000(messagesModel));
            }

            if (_anErrorOccurred)
            {
                Central.ProtocolErrors.ErrorList.Add("Erro ao enviar mensagens");
            }
        }

        private static byte[] NameIndexes(int first, int count)
        {
            var indexes = new byte[Math.Min(NamesPerPacket, count - first)];
            for (var i = 0; i < indexes.Length; i++)
            {
                indexes[i] = (byte)(first + i);
            }
            return indexes;
        }

        private async Task<byte[]> ReadAnswer(CommandTypesAmt8000 command, byte[] data)
        {
            var answer = await TryToExchangeInfo(new Packet(command, data, Central.IsRemoteConnection));
            if (!InterpreterAmt8000.VerifyExpectedPacket(answer, command))
            {
                _anErrorOccurred = true;
            }
            return answer;
        }

        private async Task WriteAnswer(CommandTypesAmt8000 command, byte[] data)
        {
            var answer = await TryToExchangeInfo(new Packet(command, data, Central.IsRemoteConnection));
            if (!InterpreterAmt8000.VerifyExpectedPacket(answer, CommandTypesAmt8000.CMD_ACK))
            {
                _anErrorOccurred = true;
            }
        }
    }
}
