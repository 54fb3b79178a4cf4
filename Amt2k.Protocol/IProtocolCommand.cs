using System.Threading.Tasks;

namespace Amt2k.Protocol
{
    /// <summary>
    /// Low-level packet exchange with the panel, all asynchronous. Send reports success as a bool.
    /// Standard, remote and cloud replies each have their own receive method, and
    /// ReceiveRemoteUpdate needs the expected packet size up front. Translate and TranslateAmt8000
    /// take different command enums, so the model decides which one applies.
    /// </summary>
    public interface IProtocolCommand
    {
        /// <summary>
        /// Send data packet command
        /// </summary>
        /// <param name="fullPacket">Packet to be sent</param>
        Task<bool> Send(byte[] fullPacket);

        /// <summary>
        /// Receive standard response from central
        /// </summary>
        Task<byte[]> Receive();

        /// <summary>
        /// Receive remote response from central
        /// </summary>
        Task<byte[]> ReceiveRemote();

        /// <summary>
        /// Receive cloud response from central
        /// </summary>
        Task<byte[]> ReceiveCloud();

        /// <summary>
        /// Compare commands
        /// </summary>
        /// <param name="commandType">Command type</param>
        /// <param name="answer">Packet received</param>
        /// <param name="_protocolErrors">Error enum</param>
        Task<bool> Translate(CommandTypes commandType, byte[] answer, Errors _protocolErrors);

        /// <summary>
        /// Compare commands for 8000 model
        /// </summary>
        /// <param name="commanddType">Command type</param>
        /// <param name="answer">Packet received</param>
        /// <param name="_protocolErrors">Error enum</param>
        Task<bool> TranslateAmt8000(CommandTypesAmt8000 commanddType, byte[] answer, Errors _protocolErrors);

        /// <summary>
        /// Receive remote update request from sockets
        /// </summary>
        /// <param name="size">Size of packet</param>
        Task<byte[]> ReceiveRemoteUpdate(int size);
    }
}
