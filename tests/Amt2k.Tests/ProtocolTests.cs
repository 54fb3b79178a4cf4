/*
 * Frame wraps a payload in one of three packet kinds. The tests pass those bytes to
 * Command.CheckPacket and to the two interpreters, then compare what comes back with fixed
 * results.
 */
using System.Linq;
using Amt2k.Protocol;
using Amt2k.Protocol.Models;
using Xunit;

// The app keeps one connection and one IoC container (statics), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Amt2k.Tests
{
    public class ProtocolTests
    {
        /// <summary>
        /// Kind 0 builds an AMT 2018 family frame. Kinds 1 and 2 build the same AMT 8000 command
        /// and differ only in the last Packet argument; any other value also takes the last case.
        /// </summary>
        static byte[] Frame(int kind, params byte[] payload) => kind switch
        {
            0 => new Packet(CommandTypes.CMD_IP_COMMUNICATION, payload).FullPacket,
            1 => new Packet(CommandTypesAmt8000.CMD_INFO_CENTRAL_ALARME, payload, false).FullPacket,
            _ => new Packet(CommandTypesAmt8000.CMD_INFO_CENTRAL_ALARME, payload, true).FullPacket,
        };

        [Theory]
        [InlineData(0)] // AMT 2018 family: [L][E7][n][cmd..][CRC][XOR]
        [InlineData(1)] // AMT 8000 local
        [InlineData(2)] // AMT 8000 through the IP receiver
        public void FramesPassTheCheckAndCorruptedOnesAreRefused(int kind)
        {
            var command = new Command(null);
            var frame = Frame(kind, 0x12, 0x02, 0xA3, 0x09);
            Assert.True(command.CheckPacket(frame));
            // Bytes 0 and 1 are left alone. Each later byte is corrupted in its own clone by
            // flipping bit 0x10, and every such copy must fail the check.
            for (int i = 2; i < frame.Length; i++)
            {
                var bad = (byte[])frame.Clone();
                bad[i] ^= 0x10;
                Assert.False(command.CheckPacket(bad));
            }
        }

        [Fact]
        public void TheCrcOfTheAmt2018FrameIsChecked()
        {
            var frame = Frame(0, 0x17);
            frame[frame.Length - 3] ^= 0x01; // CRC byte changed, checksum mended
            // Recomputing the final byte over everything before it keeps that check passing, so
            // only the changed CRC byte can make CheckPacket refuse the frame.
            frame[frame.Length - 1] = new Checksum().Calculate(frame.Take(frame.Length - 1).ToArray());
            Assert.False(new Command(null).CheckPacket(frame));
        }

        [Fact]
        public void Amt8000InfoAnswerGivesModelAndVersionUnderTheKeysTheirReadersUse()
        {
            var answer = Frame(1, 0x01, 0x02, 0x05, 0x10);
            var firmware = new InterpreterInformationAmt8000().ReadOnlineWrapper(answer).Firmware.FirmwareList;
            Assert.Equal("AMT 8000", firmware.Find(i => i.Key == ItemKeys.Modelo_central_alarme).Value);
            // The last three payload bytes become the dotted version: 0x02, 0x05 and 0x10 read as
            // decimal give 2.5.16.
            Assert.Equal("2.5.16", firmware.Find(i => i.Key == ItemKeys.Versao_central_alarme).Value);
        }

        [Fact]
        public void Amt2018EepromAnswerGivesThePasswords()
        {
            // read answer 0x92 with two 4-digit passwords, three bytes each; nibble A stands for digit 0
            var answer = Frame(0, 0x92, 0x12, 0x34, 0x00, 0xA5, 0x67, 0x00);
            Assert.Equal(new[] { "1234", "0567" }, new InterpreterInformation().ReadPasswords(answer, 2, 4));
            // A frame starting with 0x93 rather than the 0x92 read answer gives null instead of a
            // list.
            Assert.Null(new InterpreterInformation().ReadPasswords(Frame(0, 0x93, 0x12, 0x34), 1, 4));
        }
    }
}
