/*
 * Declares operations around an OnlineWrapper. For persistence it has save, a separate bootloader
 * save, read and delete. It has one-off reads of firmware, time, battery, PGMs, partitions and
 * zones. Its actions return success flags: a live-feed read, disabling the alarm, clearing
 * triggered zones, toggling one PGM and nullifying a list of zones. VerifyPartitioning answers
 * synchronously, while ReadPartitioning must be awaited.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;

namespace Amt2k.Core.Services
{
    /// <summary>
    /// Responsável por ler os dados mais atualizados das sentenças "get" dos protocolos.
    /// </summary>
    public interface IOnlineService
    {
        OnlineWrapper OnlineWrapper { get; set; }

        Task SaveAsync();
        Task SaveAsyncBootloader();
        Task ReadAsync();
        Task<bool> ReadLiveFeedAsync();
        Task<bool> DisableAlarm();
        Task DeleteAsync();

        Task<Firmware> ReadFirmware();
        Task<Time> ReadTime();
        Task<List<Item>> ReadBattery();
        Task<List<Pgm>> ReadPgms();
        Task<List<Item>> ReadPartitions();
        Task<List<Zone>> ReadZones();

        Task<bool> CleanTriggeredZones();
        Task<bool> TogglePgmStatus(int pgmId);

        Task CleanNullifiedZones(List<Zone> zonesList);
        Task<bool> NullifyZones(List<Zone> zonesToNullify);

        bool VerifyPartitioning();
        Task ReadPartitioning();
    }
}
