// Stand-in for rda.SocketsForPCL (Sockets.Plugin.Abstractions.ITcpSocketClient), which no NuGet registry here serves:
// only the members this program calls.
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Sockets.Plugin.Abstractions
{
    public interface ITcpSocketClient
    {
        Task ConnectAsync(string address, int port, bool secure, CancellationToken cancellationToken);
        Stream GetStream();
        Task DisconnectAsync();
    }
}
