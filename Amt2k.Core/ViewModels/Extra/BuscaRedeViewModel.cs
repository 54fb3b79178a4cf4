/*
 * Finds devices on the local network and lists them so the user can pick one to log into.
 * BuscarCentrais probes each address of the phone's /24 subnet over TCP, while
 * TranslateDiscoveryAmt8000 decodes a discovery reply passed to it by its caller. Both append [IP,
 * MAC] pairs to the shared centraisLocalizadas list and call LoadCentrais, which rebuilds CellsVMs
 * from that list. The isSearching flag is also shared: while it is true the list shows a
 * placeholder row, and PararBusca clears it to end the scan loop. Tapping a row opens
 * LoginViewModel with that row's IP and MAC and closes this screen.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Platform.UI;
using System.Threading.Tasks;
using System.Threading;
using Amt2k.Core.ViewModels;
using Acr.UserDialogs;
using Amt2k.Protocol.Models;
using Sockets.Plugin;
using Sockets.Plugin.Abstractions;
using Amt2k.Core.Services;
using Amt2k.Protocol;


namespace Amt2k.Core
{
    /// <summary>
    /// Busca Rede View Model
    /// </summary>
    public class BuscaRedeViewModel : BaseCellViewModel
    {
        #region Constantes
        private const int RESP_MAGIC_NUMBER = 0x5533;   //21.811

        private const int MAX_ENC_LENGTH = 0x40;    //64
        private const int ENCDATA_OFFSET = 8;
        private const int ENCLEN_OFFSET = 4;
        private const int MAGICNUM_OFFSET = 2;

        private const int CRC_LENGTH = 4;
        private const int XOR_BLOCK_SIZE = 4;
        private const uint XOR_SECRET_KEY = 3684452745;

        /// <summary>
        /// The constructor sets the defaults for this property and the next three.
        /// </summary>
        public int REQUEST_PORT { get; set; }

        public int ANSWER_PORT { get; set; }

        public string MULTICAST_GROUP { get; set; }

        public double TEMPO_BUSCA_AMT8000 { get; set; }

        #endregion

        #region Atributos e Propriedades
        private bool isSearching = false;
        /// <summary>
        /// Each entry is a two-element array: index 0 holds the IP address and index 1 the MAC
        /// text. Both discovery paths append to this list, and nothing in this class clears it.
        /// </summary>
        private List<string[]> centraisLocalizadas = new List<string[]>();
        #endregion

        #region Constructor
        public BuscaRedeViewModel()
        {
            Title = "Busca na Rede";
            MULTICAST_GROUP = "239.255.82.87";
            REQUEST_PORT = 17764;
            ANSWER_PORT = 17765;
            TEMPO_BUSCA_AMT8000 = 10;
        }
        #endregion

        #region Init
        public async void Init()
        {

        }
        #endregion

        /// <summary>
        /// Searches this instance.
        /// </summary>
        public async void BuscarCentrais(string MyIp)
        {
            // Set before the first LoadCentrais so that the "Buscando centrais..." placeholder row
            // shows while the scan runs.
            isSearching = true;
            LoadCentrais(centraisLocalizadas);

            string[] adress = MyIp.Split('.');
            string ip = adress[0] + "." + adress[1] + "." + adress[2] + ".";
            byte[] command = { 0x01, 0xc4, 0x3a };

            for (int i = 1; i <= 252; i++)
            {
                // Checked before each host, so PararBusca takes effect once the host in progress
                // finishes.
                if (!isSearching)
                {
                    break;
                }
                // Any failure for one host lands in the empty catch below, and the loop moves on
                // to the next address. This includes a refused connection, a cancelled connect or
                // a reply that is too short.
                try
                {
                    
                    ITcpSocketClient _client = new TcpSocketClient();
                    CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
                    // The connect step gets 200 ms before its token cancels, so the connect
                    // attempts of a scan that finds nothing total about 252 × 200 ms, roughly 50
                    // seconds.
                    _cancellationTokenSource.CancelAfter(200);
                    await _client.ConnectAsync(ip + i.ToString(), 9009, false, _cancellationTokenSource.Token);
                    IProtocolCommand _command = new Command(_client);
                    // Only a host that accepted the connection and the send is read. Its reply
                    // needs at least eight bytes, because bytes 2 through 7 become the MAC as
                    // twelve lowercase hex digits.
                    if (await _command.Send(command))
                    {
                        byte[] _dataResp = await _command.Receive();

                        String MAC = "";
                        for (int y = 2; y < 8; y++)
                        {
                            MAC += _dataResp[y].ToString("x2");
                        }
                        string[] aux = new string[2];

                        aux[0] = ip + i.ToString();
                        aux[1] = MAC;
                        // The list is re-rendered after every hit, so each device appears as soon
                        // as it answers.
                        centraisLocalizadas.Add(aux);
                        LoadCentrais(centraisLocalizadas);
                    }
                    await _client.DisconnectAsync();
                }
                catch (Exception _e)
                {
                }
                
            }
            // Cleared after the loop so the final rebuild drops the placeholder row.
            isSearching = false;
            LoadCentrais(centraisLocalizadas);
        }

        /// <summary>
        /// Pararbuscas this instance.
        /// </summary>
        public void PararBusca()
        {
            // Only flips the flag. BuscarCentrais sees it before the next host, and the next
            // LoadCellVMs call leaves out the placeholder row.
            isSearching = false;
        }

        /// <summary>
        /// Takes the sender's IP and the raw reply bytes. On a matching reply it appends [ip,
        /// decoded text] to the shared list and rebuilds the cells.
        /// </summary>
        public async Task TranslateDiscoveryAmt8000(string ip, byte[] data)
        {
            string ipAlter = ip;
            // Bytes 2 and 3 must be 0x33 and 0x55, which is RESP_MAGIC_NUMBER stored low byte
            // first at MAGICNUM_OFFSET. data needs at least four bytes, or this check throws.
            if (data[2] == 0x33 && data[3] == 0x55)
            {
                // Reads the reply as little-endian 32-bit words, and any trailing bytes past a
                // multiple of four are dropped. Reversing the four bytes and parsing their hex
                // string turns bytes 01 02 03 04 into 0x04030201.
                uint[] encMessage = new uint[data.Length / 4];
                int key = 0;
                for (int i = 0; i < encMessage.Length; i++)
                {
                    byte[] b = new byte[4];
                    Array.Copy(data, key, b, 0, 4);
                    Array.Reverse(b);
                    string hexaString = BitConverter.ToString(b).Replace("-", "");                    
                    encMessage[i] = Convert.ToUInt32(hexaString, 16);
                    key += 4;
                }
                // In the second pass, each word is XORed with XOR_SECRET_KEY and with the next raw
                // word, which is read again from data. The last word has no next word and is XORed
                // with the key alone.
                key = 4;
                for (int i = 0; i < encMessage.Length; i++)
                {
                    if (key < (encMessage.Length) * 4)
                    {
                        byte[] b = new byte[4];
                        Array.Copy(data, key, b, 0, 4);
                        Array.Reverse(b);
                        uint val = Convert.ToUInt32(BitConverter.ToString(b).Replace("-", ""), 16);
                        encMessage[i] = (encMessage[i] ^ XOR_SECRET_KEY) ^ val;
                    }
                    else
                    {
                        encMessage[i] = (encMessage[i] ^ XOR_SECRET_KEY);
                    }
                    key += 4;
                }

                String MAC = "";

                // Words 2 through 6 become text, four characters per word, lowest byte first, for
                // 20 characters in total; with fewer than seven words the text is shorter. For
                // example, 0x64636261 formats as "64636261" and yields "abcd".
                for (var i = 0; i < encMessage.Length; i++)
                {
                    string valorString = encMessage[i].ToString("x8");
                    string[] hexaSplit = Enumerable.Range(0, valorString.Length / 2).Select(j => valorString.Substring(j * 2, 2)).ToArray();
                    if ((i > 1) && (i < 7))
                    {
                        MAC += ((char)Convert.ToInt32(hexaSplit[3], 16));
                        MAC += ((char)Convert.ToInt32(hexaSplit[2], 16));
                        MAC += ((char)Convert.ToInt32(hexaSplit[1], 16));
                        MAC += ((char)Convert.ToInt32(hexaSplit[0], 16));
                    }
                }

                // Stored in the same [IP, text] form that BuscarCentrais uses, so LoadCellVMs
                // renders both kinds of entry alike.
                string[] aux = new string[2];

                aux[0] = ipAlter;
                aux[1] = MAC;
                centraisLocalizadas.Add(aux);
                LoadCentrais(centraisLocalizadas);
            }
        }

        #region EventHandles

        /// <summary>
        /// Declared async void, so callers carry on before CellsVMs is replaced.
        /// </summary>
        public async void LoadCentrais(List<string[]> centraisLocalizadas)
        {
            CellsVMs = await LoadCellVMs(centraisLocalizadas);
        }
        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs(List<string[]> centraisLocalizadas)
        {
            List<CellViewModel> cells = new List<CellViewModel>();
            if (isSearching)
            {
                // The placeholder is a gap cell with no command, so tapping it does nothing.
                cells.Add(new CellViewModel(null, null) { CellDisplayText = "Buscando centrais...", CellIsGap = true });
            }
            foreach (string[] central in centraisLocalizadas)
            {
                string info = "IP: " + central[0] + "\nMAC: " + central[1].ToUpper();
                // Each row's lambda captures its own central array, so the command passes that
                // row's IP and MAC.
                cells.Add(
                    new CellViewModel(null, null)
                    {
                        CellDisplayText = info,
                        CellIsDescription = true,
                        ItemCommand = new MvxCommand(()=>actionClick(central))
                    }
                );
            }
            // Hides the loading dialog on every rebuild, including the intermediate rebuilds
            // during a scan.
            UserDialogs.Instance.HideLoading();
            return cells.ToObservableCollection();
        }
        #endregion

        public void actionClick(string[] central)
        {
            // Passes the MAC text as stored, not the uppercased form shown in the row, and then
            // closes the search screen.
            ShowViewModel<LoginViewModel>(new { Ip = central[0], Mac = central[1] });
            Close(this);
        }

    }
}
