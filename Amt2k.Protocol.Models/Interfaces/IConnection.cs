/*
 * Connection settings contract: endpoint, credentials, device MAC, access-mode flags and two byte
 * encodings of the password.
 */
namespace Amt2k.Protocol.Models
{
    public interface IConnection
    {
        string IP { get; set; }
        int Port { get; set; }
        string Password { get; set; }
        string Account { get; set; }
        string Mac { get; set; }
        /// <summary>
        /// Get-only here, unlike IsCloudAccess, so callers cannot set it through this interface.
        /// </summary>
        bool IsRemoteAccess { get; }
        bool IsCloudAccess { get; set; }
        byte[] GetPasswordInBytes();
        byte[] GetPasswordInBytesAmt8000();
    }
}
