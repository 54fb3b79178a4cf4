/*
 * Pairs a PgmWrapper with save, read and delete tasks and a serialized string for each id.
 * UpdateAsync8000 takes an index, and both update calls return bools.
 */
using System.Threading.Tasks;
using Amt2k.Protocol.Models;

namespace Amt2k.Core.Services
{
    public interface IPgmService
    {
        string GetSerialize(int id);

        PgmWrapper Wrapper { get; set; }

		Task SaveAsync();
        Task ReadAsync();
        Task DeleteAsync();
        Task<bool> UpdateAsync();
        Task<bool> UpdateAsync8000(int index);
    }
}
