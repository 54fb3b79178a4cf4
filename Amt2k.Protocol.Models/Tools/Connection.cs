/*
 * Holds panel connection details and turns the hex password text into bytes, either as three
 * two-digit bytes or as six one-digit bytes. IsRemoteAccess is true whenever Account is non-empty.
 */
namespace Amt2k.Protocol.Models
{
    public class Connection : IConnection
    {
        public string IP { get; set; }
        public int Port { get; set; }
        public string Password { get; set; }
        public string Account { get; set; }
        public string Mac { get; set; }
        public bool IsRemoteAccess { get { return !string.IsNullOrEmpty(Account); } }
        public bool IsCloudAccess { get; set; }

        public Connection(string ip, int port, string password, string mac = null, string account = null, bool isCloudAccess = false)
        {
            IP = ip;
            Port = port;
            Password = password;
            Account = account;
            Mac = mac;
            IsCloudAccess = isCloudAccess;
        }

        public byte[] GetPasswordInBytes()
        {
            byte[] passwordInBytes = new byte[3];

            try
            {
                // i takes the values 0, 2 and 4, so "1A2B3C" becomes 0x1A, 0x2B and 0x3C.
                for (int i = 0; i < 5; i += 2)
                {
                    passwordInBytes[i / 2] = System.Convert.ToByte(Password.Substring(i, 2), 16);
                }
            }
            catch (System.Exception)
            {
                // Short, null or non-hex passwords stop here and return the bytes converted so
                // far, with the rest left at zero. For example, "1A" gives 0x1A, 0, 0.
                return passwordInBytes;
            }

            return passwordInBytes;
        }

        public byte[] GetPasswordInBytesAmt8000()
        {
            byte[] passwordInBytes = new byte[6];

            try
            {
                // Each hex digit fills one byte. "12A" gives 1, 2 and 10, then the next Substring
                // call throws, leaving three zero bytes.
                for (int i = 0; i < 6; i++)
                {
                    passwordInBytes[i] = System.Convert.ToByte(Password.Substring(i, 1), 16);
                }
            }
            catch (System.Exception)
            {
                return passwordInBytes;
            }

            return passwordInBytes;
        }
    }
}
