/*
 * Describes a service built around a current CentralModel. It offers several connect variants that
 * return success flags, two of which take an updated model, plus disconnect, save, read, refresh
 * and an error list. A fake connection is reported by its own flag, and a bootloader mode is set
 * and read through the setModoBootloader/getModoBootloader pair.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Amt2k.Core.Models;

namespace Amt2k.Core.Services
{
    public interface ICentralService
    {
        CentralModel CentralModel { get; set; }

        bool Connected { get; }

        Task<bool> ConnectAsync();
        Task<bool> ConnectAsyncLocal();
        Task<bool> ConnectAsyncRemote();
        Task<bool> ConnectAsyncCloud();
        Task<bool> ConnectAsyncCloudAmt8000();

        Task<bool> ConnectAsyncLocalUpdateFirmware(CentralModel centralModelUpdated);
        Task<bool> ConnectAsyncCloudAmt8000updated(CentralModel centralModelUpdated);

        Task<bool> DisconnectAsync();

        Task SaveAsync(CentralModel centralModel);
        Task ReadAsync();
        
        Task<bool> RefreshAsync();

        List<string> Errors();

        Task DisconnectUpdateAnm24Net(bool keepConnectedFlag);
        Task ConnectUpdateAnm24Net();


        bool ConnectFake();
        bool IsFakeConnection { get; }


        void setModoBootloader(bool status);
        bool getModoBootloader();
    }
}
