/*
 * Edits one zone as a list of cells. It reads the firmware name, gets the zone's JSON from the
 * zone service and turns its items into toggle cells and radio-option groups. On save it rebuilds
 * a Zone by reading the cells at fixed positions. firmware[0].Value decides which items appear,
 * where header cells go and which positions the save reads, so LoadCellVMs, LoadItems and
 * UpdateData must change together. Validate checks type conflicts for one firmware only. A save
 * replaces the zone in the service wrapper, calls UpdateAsync and rebuilds the cells.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.ViewModels;

namespace Amt2k.Core.ViewModels
{
    public class ModeTestZonesGenericZoneViewModel : BaseCellViewModel
    {
        /// <summary>
        /// Init sets this from the parameters, but LoadItems overwrites it with a fresh
        /// serialization from the zone service on every load.
        /// </summary>
        private string _zoneDetailsJson = string.Empty;
        /// <summary>
        /// Resolved in Init. LoadItems deserializes with it, so cells cannot load before Init has
        /// set it.
        /// </summary>
        private IMvxJsonConverter _jsonConverter;
        private readonly IZoneService _zoneService;
        private readonly ICentralService _centralService;
        private readonly IOnlineService _onlineService;
        private IDataService _dataService = DataService.Instance;
        /// <summary>
        /// Firmware entries read in Init. Only the first entry's Value is compared, and every
        /// branch indexes [0], so the list needs at least one entry before cells are built,
        /// validated or saved.
        /// </summary>
        private List<Item> firmware;
        /// <summary>
        /// Counts from 1, taken from the parameters. UpdateData stores the zone at Zones[zoneNumber
        /// - 1].
        /// </summary>
        private int zoneNumber;

        private string _zonePartitionIdSelected;

        private string _zoneTypeIdSelected;

        public ModeTestZonesGenericZoneViewModel(IZoneService zoneService, ICentralService centralService,
            IOnlineService onlineService)
        {
            _zoneService = zoneService;
            _centralService = centralService;
            _onlineService = onlineService;
            ShowBottomBar = true;
        }


        /// <summary>
        /// Init is async void, so callers cannot await it. The title and zone number are set at
        /// once, while firmware and cells arrive only after ReadFirmware completes. Cells are built
        /// after firmware is set because LoadCellVMs and LoadItems branch on it.
        /// </summary>
        public async void Init(DetailParameters parameters)
        {
            Title = "Zona " + parameters.Index;
            zoneNumber = parameters.Index;

            _zoneDetailsJson = parameters.SerializedObject;
            _jsonConverter = Mvx.Resolve<IMvxJsonConverter>();

            var firmwareResult = await _onlineService.ReadFirmware();
            firmware = firmwareResult.FirmwareList;

            CellsVMs = await LoadCellVMs();
        }

        /// <summary>
        /// Zone type flags are checked only for the firmware named below, and every other firmware
        /// passes. Each forbidden pair of true flags adds one message line. The lines are shown
        /// together for 5000 ms and the method returns false. For example, Temporized and 24 Hours
        /// both true gives one line and blocks the save. Pairs not listed, such as Temporized with
        /// Silent, are allowed.
        /// </summary>
        private bool Validate()
        {
            bool retorno = false;

            if (firmware[0].Value == "ANM 24 NET")
            {
                var sb = new StringBuilder();

                // Null models are removed so the Find lambdas below never read from a null item.
                var items = CellsVMs.Select(i => i.CurrentItemModel).ToList();
                while (items.Contains(null))
                    items.Remove(null);

                // Convert.ToBoolean parses the Value strings, which the cell commands set to
                // "true" or "false".
                var ttem = Convert.ToBoolean(items.Find(x => x.Key == ItemKeys.ZoneAnmTemporized).Value);
                var tsil = Convert.ToBoolean(items.Find(x => x.Key == ItemKeys.ZoneAnmSilent).Value);
                var t24h = Convert.ToBoolean(items.Find(x => x.Key == ItemKeys.ZoneAnm24Hours).Value);
                var tpar = Convert.ToBoolean(items.Find(x => x.Key == ItemKeys.ZoneAnmPartial).Value);
                var tpor = Convert.ToBoolean(items.Find(x => x.Key == ItemKeys.ZoneAnmDoorman).Value);
                var tlig = Convert.ToBoolean(items.Find(x => x.Key == ItemKeys.ZoneAnmEntranceOn).Value);
                var tdis = Convert.ToBoolean(items.Find(x => x.Key == ItemKeys.ZoneAnmFenceFiring).Value);
                // The Intelligent flag may be missing. In that case it counts as false and cannot
                // cause a conflict.
                var tint =
                    items.Find(x => x.Key == ItemKeys.ZoneAnmIntelligent) != null
                        ? Convert.ToBoolean(items.Find(x => x.Key == ItemKeys.ZoneAnmIntelligent).Value)
                        : false;

                // Each pair is tested once, from whichever flag comes first in this order, so no
                // message is repeated.
                if (ttem)
                {
                    if (t24h)
                        sb.AppendLine("A zona não pode ser Temporizada e 24 horas ao mesmo tempo!");
                    if (tpor)
                        sb.AppendLine("A zona não pode ser Temporizada e Porteiro ao mesmo tempo!");
                    if (tlig)
                        sb.AppendLine("A zona não pode ser Temporizada e Entrada liga ao mesmo tempo!");
                    if (tdis)
                        sb.AppendLine("A zona não pode ser Temporizada e Disparo de cerca ao mesmo tempo!");
                }
                if (tsil)
                {
                    if (tpor)
                        sb.AppendLine("A zona não pode ser Silenciosa e Porteiro ao mesmo tempo!");
                    if (tlig)
                        sb.AppendLine("A zona não pode ser Silenciosa e Entrada liga ao mesmo tempo!");
                }
                if (t24h)
                {
                    if (tpar)
                        sb.AppendLine("A zona não pode ser 24 horas e Parcial ao mesmo tempo!");
                    if (tpor)
                        sb.AppendLine("A zona não pode ser 24 horas e Porteiro ao mesmo tempo!");
                    if (tlig)
                        sb.AppendLine("A zona não pode ser 24 horas e Entrada liga ao mesmo tempo!");
                    if (tdis)
                        sb.AppendLine("A zona não pode ser 24 horas e Disparo de cerca ao mesmo tempo!");
                }
                if (tpar)
                {
                    if (tpor)
                        sb.AppendLine("A zona não pode ser Parcial e Porteiro ao mesmo tempo!");
                    if (tlig)
                        sb.AppendLine("A zona não pode ser Parcial e Entrada liga ao mesmo tempo!");
                    if (tdis)
                        sb.AppendLine("A zona não pode ser Parcial e Disparo de cerca ao mesmo tempo!");
                }
                if (tpor)
                {
                    if (tlig)
                        sb.AppendLine("A zona não pode ser Porteiro e Entrada liga ao mesmo tempo!");
                    if (tdis)
                        sb.AppendLine("A zona não pode ser Porteiro e Disparo de cerca ao mesmo tempo!");
                    if (tint)
                        sb.AppendLine("A zona não pode ser Porteiro e Inteligente ao mesmo tempo!");
                }
                if (tlig)
                {
                    if (tdis)
                        sb.AppendLine("A zona não pode ser Entrada liga e Disparo de cerca ao mesmo tempo!");
                    if (tint)
                        sb.AppendLine("A zona não pode ser Entrada liga e Inteligente ao mesmo tempo!");
                }
                if (tdis)
                {
                    if (tint)
                        sb.AppendLine("A zona não pode ser Disparo de cerca e Inteligente ao mesmo tempo!");
                }

                if (sb.Length > 0)
                    UserDialogs.Instance.ShowError(sb + "", 5000);
                else
                    retorno = true;
            }
            else
            {
                retorno = true;
            }

            return retorno;
        }

        /// <summary>
        /// Turns the items from LoadItems into cells. Each partition or type radio item becomes a
        /// header cell followed by one cell per option, other items become single toggle cells, and
        /// gap headers are inserted at fixed points. UpdateData reads these positions back. For the
        /// default firmware with no fast, smart or NA items, the layout is status 0, partition
        /// header 1, options 2–4, type header 5, options 6–12, gap 13, silent 14, chime 15, giving
        /// 16 cells.
        /// </summary>
        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            var cells = new List<CellViewModel>();
            var list = await LoadItems();
            // The zone count decides which partition options are shown below.
            var numberOfZones = _zoneService.Wrapper.Zones.Count;

            // Each radio group is rendered at most once, even if its key appears again in the item
            // list.
            var done1 = false;
            var done2 = false;

            var options = RadioOption.ZoneGenericPartition;
            var options2 = RadioOption.ZoneGenericType;

            // alpha is the item index that gets a plain gap cell before it. With 50, a gap appears
            // only if LoadItems returns more than 50 items.
            var alpha = 3;

            if (firmware[0].Value == "AMT 8000")
            {
                options = RadioOption.ZonePartitionAmt8000;
                options2 = RadioOption.ZoneTypeAmt8000;
                alpha = 2;
            }
            else if (firmware[0].Value == "ANM 24 NET")
            {
                alpha = 50;
            }
            else if (firmware[0].Value == "AMT 4010 Smart")
            {
                options2 = RadioOption.ZoneType4010;
            }

            foreach (var item in list)
            {
                if (list.IndexOf(item) == alpha)
                    cells.Add(new CellViewModel { CellIsGap = true });

                if (item.TargetType == ItemType.RadioOption)
                {
                    //ZonePartition
                    if (!done1 && item.Key == ItemKeys.ZonePartition)
                    {
                        cells.Add(new CellViewModel {CellIsGap = true, CellDisplayText = item.Name});
                        foreach (var opt in options)
                        {
                            // && binds tighter than ||. With 48 zones, only options whose numeric
                            // Id is below 3 appear, and Id is parsed only in that case. With 64
                            // zones every option appears. With any other count the partition group
                            // gets only its header.
                            if (numberOfZones == 48 && Convert.ToInt32(opt.Id) < 3 || numberOfZones == 64)
                            {
                                // An option starts checked when its Id equals the stored item's
                                // Value, which holds the selected option's Id.
                                var tempItem = new Item
                                {
                                    Id = opt.Id,
                                    Key = item.Key,
                                    Value = opt.Id == item.Value ? "true" : "false",
                                    TargetType = ItemType.RadioOption
                                };
                                // Each tap first passes the group key to CheckRadioButton, then
                                // flips this cell between "true" and "false".
                                cells.Add(new CellViewModel(tempItem)
                                {
                                    CellDisplayText = opt.Name,
                                    ItemCommand = new MvxCommand<CellViewModel>(cell =>
                                    {
                                        cells = CheckRadioButton(cells, cell.CurrentItemModel.Key);
                                        cell.ItemValue = cell.ItemValue == "true"
                                            ? "false"
                                            : "true";
                                    })
                                });
                            }
                        }
                        done1 = true;
                    }

                    //ZoneType
                    if (!done2 && item.Key == ItemKeys.ZoneType)
                    {
                        // Type options are not filtered by zone count, so every option in options2
                        // gets a cell.
                        cells.Add(new CellViewModel {CellIsGap = true, CellDisplayText = item.Name});

                        foreach (var opt in options2)
                        {
                            var tempItem = new Item
                            {
                                Id = opt.Id,
                                Key = item.Key,
                                Value = opt.Id == item.Value ? "true" : "false",
                                TargetType = ItemType.RadioOption
                            };

                            cells.Add(new CellViewModel(tempItem)
                            {
                                CellDisplayText = opt.Name,
                                ItemCommand = new MvxCommand<CellViewModel>(cell =>
                                {
                                    cells = CheckRadioButton(cells, cell.CurrentItemModel.Key);
                                    cell.ItemValue = cell.ItemValue == "true"
                                        ? "false"
                                        : "true";
                                })
                            });
                        }
                        done2 = true;
                    }
                }
                else
                {
                    // A ZoneSiren item opens a "Bloco PGM" header before its own cell.
                    if (item.Key == ItemKeys.ZoneSiren)
                    {
                        cells.Add(new CellViewModel { CellIsGap = true, CellDisplayText = "Bloco PGM" });
                    }
                    cells.Add(new CellViewModel(item)
                    {
                        CellDisplayText = item.Name,
                        ItemCommand =
                            new MvxCommand<CellViewModel>(
                                cell =>
                                {
                                    // Plain items toggle on "true". Any other value, including an
                                    // empty one, becomes "true" on the first tap.
                                    cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";

                                })
                    });
                    // For this firmware, a "Tipo" header follows the status cell and separates it
                    // from the type flags.
                    if (firmware[0].Value == "ANM 24 NET" && item.Key == ItemKeys.ZoneStatus)
                    {
                        cells.Add(new CellViewModel { CellIsGap = true, CellDisplayText = "Tipo" });
                    }
                }
            }

            return cells.ToObservableCollection();
        }

        /// <summary>
        /// Runs inside a task started by TaskFactory.StartNew. It gets the zone's JSON from the
        /// zone service by number, deserializes it into a Zone, then picks items by firmware. One
        /// firmware gets status plus its flag list. Another gets type then partition. All others
        /// get status, partition and type. This order fixes the cell order that UpdateData reads
        /// back.
        /// </summary>
        private async Task<List<Item>> LoadItems()
        {
            return await new TaskFactory().StartNew(() =>
            {
                var items = new List<Item>();
                _zoneDetailsJson = _zoneService.GetSerialize(zoneNumber);
                var deserializedZone = _jsonConverter.DeserializeObject<Zone>(_zoneDetailsJson);

                if (firmware[0].Value == "ANM 24 NET")
                {
                    items.Add(deserializedZone.ZoneStatus);
                    items.AddRange(deserializedZone.ZoneTypesAnm24Net);
                }
                else if (firmware[0].Value != "AMT 8000")
                {
                    items.Add(deserializedZone.ZoneStatus);
                    items.Add(deserializedZone.Partition);
                    items.Add(deserializedZone.ZoneType);
                }
                else
                {
                    items.Add(deserializedZone.ZoneType);
                    items.Add(deserializedZone.Partition);
                }

                // Optional items are added only when present. SilentZone is always added.
                if (firmware[0].Value != "ANM 24 NET")
                {
                    if (deserializedZone.FastZone != null)
                        items.Add(deserializedZone.FastZone);
                    if (deserializedZone.SmartZone != null)
                        items.Add(deserializedZone.SmartZone);

                    items.Add(deserializedZone.SilentZone);

                    if (deserializedZone.NAZone != null)
                        items.Add(deserializedZone.NAZone);

                    if (deserializedZone.ChimeZone != null)
                        items.Add(deserializedZone.ChimeZone);
                }

                // UpdateData reads these back as eight cells starting at position 24.
                if (firmware[0].Value == "AMT 4010 Smart")
                    items.AddRange(deserializedZone.PgmBlocks);

                return items;
            });
        }

        /// <summary>
        /// Rebuilds every cell from the service's current zone state and discards unsaved edits.
        /// </summary>
        private async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        /// <summary>
        /// Rebuilds the cells before running the base reset logic.
        /// </summary>
        public override async Task ExecuteResetChangesCommand()
        {
            await ReloadData();

            await base.ExecuteResetChangesCommand();
        }

        /// <summary>
        /// A save runs only when Validate passes and no save is in progress. IsBusy blocks a second
        /// concurrent save. UpdateData catches its own exceptions, so the loading dialog is always
        /// hidden and IsBusy always cleared.
        /// </summary>
        public override async Task ExecuteSaveChangesCommand()
        {
            if (Validate() && !IsBusy)
            {
                IsBusy = true;
                UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingMessage);

                await UpdateData();

                UserDialogs.Instance.HideLoading();
                IsBusy = false;
            }
        }

        /// <summary>
        /// Builds a new Zone for zoneNumber from the cells at fixed positions, since the cell list
        /// mixes headers, options and toggles. Any exception, including an index outside the list,
        /// is traced and shown as a save error instead of propagating.
        /// </summary>
        private async Task UpdateData()
        {
            try
            {
                var list = CellsVMs.Select(i => i.CurrentItemModel).ToList();
                // Items not assigned below are not carried over from the zone previously held in
                // the wrapper.
                var deserialized = new Zone(zoneNumber);

                if ((firmware[0].Value != "AMT 8000") &&
                    (firmware[0].Value != "ANM 24 NET"))
                {
                    deserialized.ZoneStatus = list[0];

                    // Positions for the 16-cell default layout. The blocks below shift them for
                    // 17–19 cells (fast, smart and NA present) and for 20 or more cells (five
                    // partition options and nine type options).
                    var partitionStartIndex = 4;
                    var fastZone = 0;
                    var smartZone = 0;
                    var silentZone = 14;
                    var naZone = 0;
                    var chimeZone = 15;
                    var zoneTypeRange = 6;

                    if (list.Count > 16 && list.Count < 20)
                    {
                        fastZone = 14;
                        smartZone = 15;
                        silentZone = 16;
                        naZone = 17;
                        chimeZone = 18;
                    }
                    else if (list.Count >= 20)
                    {
                        partitionStartIndex = 6;
                        zoneTypeRange = 8;
                        fastZone = 18;
                        smartZone = 19;
                        silentZone = 20;
                        naZone = 21;
                        chimeZone = 22;
                    }

                    // Takes the first checked partition option between position 2 and
                    // partitionStartIndex inclusive, then replaces its Value with its Id, which is
                    // how the zone stores the selection. If none is checked, Partition is left
                    // unset.
                    for (int i = 2; i <= partitionStartIndex; i++)
                    {
                        if (list[i].Value == "true")
                        {
                            deserialized.Partition = list[i];
                            deserialized.Partition.Value = list[i].Id;
                            break;
                        }
                    }

                    //zone type: inicio da partição + 2 = primeiro item e + numero de outros items c/ value bool
                    for (int j = partitionStartIndex + 2; j <= (partitionStartIndex + 2) + zoneTypeRange; j++)
                    {
                        if (list[j].Value == "true")
                        {
                            deserialized.ZoneType = list[j];
                            deserialized.ZoneType.Value = list[j].Id;
                            break;
                        }
                    }

                    // In the 16-cell layout these positions stay 0 and are not read.
                    if (list.Count > 16)
                    {
                        deserialized.FastZone = list[fastZone];
                        deserialized.SmartZone = list[smartZone];
                        deserialized.NAZone = list[naZone];
                    }
                    deserialized.SilentZone = list[silentZone];
                    deserialized.ChimeZone = list[chimeZone];

                    // Eight PGM block cells are read from position 24 onward, after the header
                    // cell at 23.
                    if (list.Count > 22)
                    {
                        deserialized.PgmBlocks = list.GetRange(24, 8);
                    }
                }
                else
                {
                    if (firmware[0].Value != "ANM 24 NET")
                    {
                        // For this firmware the type options sit at 1–8, the partition options at
                        // 10–26, then fast at 28, silent at 29 and NA at 30. Header cells are
                        // expected at 0, 9 and 27.
                        for (int i = 1; i < 9; i++)
                        {
                            if (list[i].Value == "true")
                            {
                                deserialized.ZoneType = list[i];
                                deserialized.ZoneType.Value = list[i].Id;
                                break;
                            }
                        }

                        for (int j = 10; j < 27; j++)
                        {
                            if (list[j].Value == "true")
                            {
                                deserialized.Partition = list[j];
                                deserialized.Partition.Value = list[j].Id;
                                break;
                            }
                        }

                        deserialized.FastZone = list[28];
                        deserialized.SilentZone = list[29];
                        deserialized.NAZone = list[30];
                    }
                    else
                    {
                        // After nulls are removed, the status item is looked up by key. Every item
                        // from index 1 onward goes into ZoneTypesAnm24Net in cell order, which
                        // assumes the status item is first.
                        while (list.Contains(null))
                            list.Remove(null);

                        deserialized.ZoneStatus = list.Find(x => x.Key == ItemKeys.ZoneStatus);

                        for (int i = 1; i < list.Count; i++)
                        {
                            deserialized.ZoneTypesAnm24Net.Add(list[i]);
                        }
                    }
                }

                // Zones is 0-based while zoneNumber starts at 1, so zone 5 goes to index 4. The
                // entry is replaced, not merged.
                _zoneService.Wrapper.Zones[zoneNumber - 1] = deserialized;

                // Pushes the wrapper through the zone service, then rebuilds the cells from the
                // stored state.
                await _zoneService.UpdateAsync();

                await ReloadData();
            }
            catch (Exception ex)
            {
                // Only the message is traced. If UpdateAsync or ReloadData failed, the wrapper
                // entry has already been replaced.
                Mvx.Trace(ex.Message);
                UserDialogs.Instance.ShowError("Não foi possível salvar as alterações da zona!", 5000);
            }
        }
    }
}
