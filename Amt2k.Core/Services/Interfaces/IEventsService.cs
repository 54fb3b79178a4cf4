/*
 * Declares save, read, delete and update around an EventsWrapper, plus DownloadImage, which
 * returns a list of byte arrays for an event id and an image id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;

namespace Amt2k.Core.Services
{
    public interface IEventsService
    {
        EventsWrapper Wrapper { get; set; }

        Task SaveAsync();
        Task ReadAsync();
        Task DeleteAsync();
        Task UpdateAsync();

        Task<List<byte[]>> DownloadImage(int eventId, int imageId);
    }
}
