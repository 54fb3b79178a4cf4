/*
 * Pairs a KeypadsWrapper with save, read, delete and update tasks, plus a serialized string for
 * each keypad id.
 */
using System.Threading.Tasks;
using Amt2k.Protocol.Models;

namespace Amt2k.Core.Services
{
    public interface IKeypadsService
    {
        KeypadsWrapper Wrapper { get; set; }

        string GetSerialize(int id);

        Task SaveAsync();
        Task ReadAsync();
        Task DeleteAsync();
        Task UpdateAsync();
    }
}
