/*
 * Declares a settable WirelessDevicesWrapper, asynchronous persistence where only update returns
 * bool, and per-device add, delete and signal-level calls.
 */
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using Amt2k.Protocol;
namespace Amt2k.Core.Services
{
	public interface IWirelessDevicesService
	{
		WirelessDevicesWrapper Wrapper { get; set; }

		Task SaveAsync ();

		Task<bool> UpdateAsync ();

		Task ReadAsync ();

		Task DeleteAsync ();

		/// <summary>
		/// Devices are addressed by both id and index, and the result is a CommandTypes value.
		/// </summary>
		Task<CommandTypes> AddDevice (int deviceId,int deviceIndex);

		Task<CommandTypes> DeleteDevice (int deviceId,int deviceIndex);

		Task<int> DeviceSignalLevel (int deviceId, int deviceIndex);
	}
}
