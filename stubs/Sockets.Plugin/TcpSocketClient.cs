// Stand-in for rda.SocketsForPCL (Sockets.Plugin.TcpSocketClient), which no NuGet registry here serves:
// a TCP client over System.Net.Sockets with only the members this program calls.
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Sockets.Plugin.Abstractions;

namespace Sockets.Plugin
{
    public class TcpSocketClient : ITcpSocketClient
    {
        private TcpClient _client = new TcpClient();

        public async Task ConnectAsync(string address, int port, bool secure, CancellationToken cancellationToken)
        {
            await _client.ConnectAsync(address, port, cancellationToken);
        }

        public Stream GetStream()
        {
            return _client.GetStream();
        }

        public Task DisconnectAsync()
        {
            _client.Close();
            _client = new TcpClient();
            return Task.CompletedTask;
        }
    }
}
