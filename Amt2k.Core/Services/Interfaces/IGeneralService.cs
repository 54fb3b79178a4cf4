/*
 * Pairs a GeneralWrapper with save, read, delete and update tasks, plus UpdateDate, which reports
 * success as a bool.
 */
using System.Threading.Tasks;
using Amt2k.Protocol.Models;

namespace Amt2k.Core.Services
{
    public interface IGeneralService
    {
        GeneralWrapper GeneralWrapper { get; set; }

        Task SaveAsync();
        Task ReadAsync();
        Task DeleteAsync();

        Task<bool> UpdateDate();
        Task UpdateAsync();
    }
}
