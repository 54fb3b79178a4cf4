/*
 * Pairs an EventCodesWrapper with save, read and delete tasks. Here UpdateAsync returns a success
 * flag.
 */
using System.Threading.Tasks;
using Amt2k.Protocol.Models;

namespace Amt2k.Core.Services
{
    public interface IEventCodesService
    {
        EventCodesWrapper Wrapper { get; set; }

		Task SaveAsync();
        Task ReadAsync();
        Task DeleteAsync();
        Task<bool> UpdateAsync();
    }
}
