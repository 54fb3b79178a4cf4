/*
 * Declares a settable RemoteUpdateWrapper plus asynchronous operations, where update, bootloader,
 * fragment-send and Amt8000 start calls report success as bool, and fragment and verify calls
 * return raw bytes.
 */
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using Amt2k.Core.Models;
namespace Amt2k.Core.Services
{
	public interface IRemoteUpdateService
	{
		RemoteUpdateWrapper Wrapper { get; set; }

		 Task SaveAsync ();

		 Task<bool> UpdateAsync ();

		 Task ReadAsync ();

		 Task DeleteAsync ();

		 Task<bool> StartBootloaderAnm24Net();

		Task<bool> StartBootloaderAnm24NetAlternativo();

		/// <summary>
		/// The wrapper is passed explicitly here instead of coming from the Wrapper property.
		/// </summary>
		Task<bool> SendFragmentAnm24Net(int fragmentIndex,RemoteUpdateWrapper remoteUpdateInfo);

		Task<byte[]> GetFragmentAnm24Net();

		Task<byte[]> VerifyFirmwareUpdate();

		Task<bool> StartDownloadFirmwareAmt8000();

		Task<int> StatusDownloadFirmwareAmt8000();

		Task<bool> StartUpdateFirmwareAmt8000();

	}
}
