using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Amt2k.Protocol;
using Amt2k.Protocol.Models;
using Sockets.Plugin.Abstractions;
using Xunit;

namespace Amt2k.Tests
{
    // Exchanges go through InformationBase's static busy flag: keep these tests out of parallel runs.
    [Collection("PanelExchange")]
    public class MessagesEventsAmt8000Tests
    {
        // In-memory AMT 8000 / ANM 24 NET answering frame B (or C when remote) as the panel does.
        class Panel : ICentralInformation
        {
            public readonly Dictionary<int, string[]> Names = new Dictionary<int, string[]>();
            public int Events;
            public byte[] Photo = new byte[0];
            public readonly List<int> Commands = new List<int>();
            byte[] _reply;
            public Panel(string model, bool remote, int zones) { Model = model; IsRemoteConnection = remote; NumberOfZones = zones; }
            public bool IsConnected => true;
            public bool IsAmt8000 => true;
            public bool IsModeBootloader { get; set; }
            public bool IsRemoteConnection { get; }
            public bool IsFakeConnection => false;
            public string Model { get; set; }
            public string Version { get; set; }
            public int NumberOfZones { get; }
            public Errors ProtocolErrors { get; } = new Errors();
            public ITcpSocketClient Client => null;
            public Task<byte[]> ReceiveAsync() => Task.FromResult(_reply);

            public Task<bool> SendAsync(Packet packet)
            {
                var f = packet.FullPacket.Skip(IsRemoteConnection ? 2 : 0).ToArray();
                int cmd = f[6] << 8 | f[7];
                var p = f.Skip(8).Take((f[4] << 8 | f[5]) - 2).ToArray();
                Commands.Add(cmd);
                var a = new List<byte>();
                if ((cmd & 0xF0FF) == 0x30E0)
                {
                    var n = Names[cmd];
                    if (cmd == 0x33E0 || cmd == 0x32E0)
                        foreach (var i in p) { a.Add(i); a.AddRange(Text(n[i])); }
                    else { a.Add(p[0]); foreach (var s in n) a.AddRange(Text(s)); }
                }
                else if ((cmd & 0xF0FF) == 0x20E0)
                {
                    var n = Names[cmd + 0x1000];
                    if (cmd == 0x23E0 || cmd == 0x22E0)
                        for (var i = 0; i < p.Length; i += 15) n[p[i]] = Encoding.Latin1.GetString(p, i + 1, 14);
                    else for (var i = 0; i < n.Length; i++) n[i] = Encoding.Latin1.GetString(p, 1 + 14 * i, 14);
                    cmd = 0xF0FE;
                }
                else if (cmd == 0x3003) a.AddRange(new byte[] { 0, (byte)(Events >> 8), (byte)Events });
                else if (cmd == 0x3900)
                    for (var i = 0; i < p.Length; i += 2)
                        a.AddRange(new byte[] { p[i], p[i + 1], 0x24, 0x05, 0x17, 0x10, 0x30, p[i + 1], 0x13, 0xA1, 0, 0, 0, 0x01, 2 });
                else if (cmd == 0x0BB0 && p[2] == 1) { cmd = 0xF0FD; a.Add(0x24); }
                else if (cmd == 0x0BB0)
                {
                    int count = (Photo.Length + 239) / 240, frag = p[3] << 8 | p[4];
                    a.AddRange(new[] { (byte)(count >> 8), (byte)count });
                    a.AddRange(Photo.Skip(frag * 240).Take(240));
                }
                var b = new byte[] { 0, 0, 0, 0xF1, (byte)((a.Count + 2) >> 8), (byte)(a.Count + 2), (byte)(cmd >> 8), (byte)cmd }.Concat(a).ToList();
                if (IsRemoteConnection) b.InsertRange(0, new byte[] { (byte)(b.Count + 1), 0xE7 });
                b.Add(b.Aggregate((byte)0, (x, y) => (byte)(x ^ y)));
                _reply = b.Concat(new byte[255]).Take(255).ToArray(); // one read of 255 bytes at most
                return Task.FromResult(true);
            }

            static byte[] Text(string s) => Encoding.Latin1.GetBytes(s.PadRight(14, '\0'));
            public Task ConnectAsync() => Task.CompletedTask;
            public Task ConnectAsyncLocal() => Task.CompletedTask;
            public Task ConnectAsyncRemote() => Task.CompletedTask;
            public Task ConnectAsyncCloud(int tryCount) => Task.CompletedTask;
            public Task ConnectAsyncAmt8000() => Task.CompletedTask;
            public Task ConnectAsyncCloudAmt8000() => Task.CompletedTask;
            public Task DisconnectAsync() => Task.CompletedTask;
            public Task DisconnectAsyncAmt8000() => Task.CompletedTask;
            public Task ConnectAsyncBootloader() => Task.CompletedTask;
            public Task<bool> SendRefresh() => Task.FromResult(true);
            public void SetConnectionData(string newIp, int newPort, string newPassword, string newMac, string newAccount, bool newConnectionMode) { }
            public Task DisconnectUpdateAnm24Net(bool keepConnectedFlag) => Task.CompletedTask;
            public Task ConnectUpdateAnm24Net() => Task.CompletedTask;
            public bool ConnectFake() => false;
        }

        [Theory]
        [InlineData("AMT 8000", false, 40)]
        [InlineData("ANM 24 NET", true, 5)]
        [InlineData("AMT 8000", true, 0)]
        public async Task EventBufferIsReadUpToTheWritePointer(string model, bool remote, int count)
        {
            var panel = new Panel(model, remote, 64) { Events = count };
            var events = await new EventsInformationAmt8000(panel).Request();
            Assert.Equal(Enumerable.Range(0, count).Select(i => i.ToString()), events.Events.Select(e => e.Name.Id));
            Assert.All(events.Events, e => Assert.Equal("17/05/24 10:30", $"{e.Date.Value} {e.Time.Value.Substring(0, 5)}"));
            Assert.Equal(1 + (count + 15) / 16, panel.Commands.Count);
        }

        [Theory]
        [InlineData(false, 1000)]
        [InlineData(true, 240)]
        public async Task PhotoFragmentsJoinToTheImage(bool remote, int size)
        {
            var panel = new Panel("AMT 8000", remote, 64) { Photo = Enumerable.Range(0, size).Select(i => (byte)(i * 7)).ToArray() };
            var info = new EventsInformationAmt8000(panel);
            var pieces = await info.DownloadImage(300, 0);
            Assert.Equal(panel.Photo, pieces.SelectMany(p => p));
            Assert.Null(await info.DownloadImage(300, 1));
            Assert.Equal("Índice de foto inválido", panel.ProtocolErrors.ErrorList.Last());
        }
    }
}
