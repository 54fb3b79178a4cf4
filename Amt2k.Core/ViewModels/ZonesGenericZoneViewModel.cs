/*
 * Shows one zone's settings as a list of toggle cells and writes edits back to the zone service.
 * Init reads the firmware list, and firmware[0].Value then decides three things: which zone items
 * LoadItems pulls from the service's serialized zone, which option sets LoadCellVMs expands radio
 * items into, and which header gap cells it inserts. Saving runs Validate, then UpdateData reads
 * the cells back by fixed positions into a new Zone, stores it in the service's wrapper, persists
 * it and rebuilds the cells. Those positions count the gap cells, so any change to the cell order
 * built by LoadItems and LoadCellVMs must be matched in UpdateData.
 */
using System;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using Amt2k.Core.Services;
using System.Collections.Generic;
using Cirrious.MvvmCross.ViewModels;
using System.Linq;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using System.Collections.ObjectModel;
using System.Text;
using Cirrious.CrossCore.Platform;
using Acr.UserDialogs;
using Keys = Amt2k.Protocol.Models.ItemKeys;

namespace Amt2k.Core.ViewModels
{
    public class ZonesGenericZoneViewModel : BaseCellViewModel
    {
        /// <summary>
        /// Resolved in Init rather than in the constructor, so LoadItems can only run after Init
        /// has set it.
        /// </summary>
        private IMvxJsonConverter _jsonConverter;
        private readonly IZoneService _zoneService;
        private readonly ICentralService _centralService;
        private readonly IOnlineService _onlineService;
        /// <summary>
        /// Filled by Init from the central; its first entry's Value is the model name that every
        /// layout decision compares against, so every method reading firmware[0] depends on Init's
        /// ReadFirmware having completed.
        /// </summary>
        private List<Item> firmware;
        /// <summary>
        /// One-based zone index from the navigation parameters: it selects the serialized zone, is
        /// compared with 25 for the "Modo" header, and is reduced by one to index the wrapper's
        /// zone list.
        /// </summary>
        private int zoneNumber;
        private string _zonePartitionIdSelected;
        private string _zoneTypeIdSelected;

        /// <summary>
        /// Starts as the serialized object passed to Init but is overwritten on each LoadItems call
        /// with the service's current serialization.
        /// </summary>
        private string _zoneDetailsJson = string.Empty;
        private IDataService _dataService = Core.Services.DataService.Instance;

        public ZonesGenericZoneViewModel(IZoneService zoneService, ICentralService centralService, IOnlineService onlineService)
        {
            this._zoneService = zoneService;
            this._centralService = centralService;
            this._onlineService = onlineService;

            ShowBottomBar = true;
        }

        /// <summary>
        /// Order matters here: the firmware list must be in place before LoadCellVMs, which indexes
        /// firmware[0] both itself and through LoadItems. Being async void, it cannot be awaited,
        /// so the cells appear only once both awaits finish.
        /// </summary>
        public async void Init(DetailParameters parameters)
        {
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute(null);
            StartPeriodicRefreshCommand.Execute(null);
            // For example, parameters.Index 7 gives the title "Zona 7" and zoneNumber 7.
            Title = "Zona " + parameters.Index;
            zoneNumber = parameters.Index;
            _zoneDetailsJson = parameters.SerializedObject;
            _jsonConverter = Mvx.Resolve<IMvxJsonConverter>();

            var firmwareResult = await _onlineService.ReadFirmware();
            firmware = firmwareResult.FirmwareList;

            CellsVMs = await LoadCellVMs();
        }

        public override async Task Refresh()
        {
            // A refresh still in progress makes later calls return at once; IsBusy is cleared
            // inside the dispatched action after the central answers, not when this method
            // returns.
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;

                // The action runs on the main thread and its exceptions do not reach the catch
                // below, which only sees failures raised while requesting the dispatch.
                Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                {
                    var isAlive = await _centralService.RefreshAsync();
                    if (isAlive)
                    {
                        Mvx.Trace("... Menu Refreshed");
                    }
                    else
                    {
                        // When the central does not answer, a loading dialog covers the screen
                        // while ConnectAsync runs, and it is hidden only when the reconnection
                        // succeeds.
                        UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
                        Mvx.Trace("... Connection Lost");
                        var success = await _centralService.ConnectAsync();

                        if (success)
                        {
                            UserDialogs.Instance.HideLoading();
                        }
                    }

                    IsBusy = false;
                });
            }
            catch (Exception ex)
            {
                Mvx.Error(ex.Message);
            }
        }

        /// <summary>
        /// Only ANM 24 NET zones are checked; every other firmware passes. The flag cells are read
        /// by key, and each mutually exclusive pair that is set adds one line. Any line makes the
        /// method show all of them in one error for 5000 ms and return false; for example,
        /// Temporized and Doorman both true yields one message and false.
        /// </summary>
        private bool Validate()
        {
            bool valid = false;
            if (firmware[0].Value == "ANM 24 NET")
            {
                var errorMessage = new StringBuilder();
                // Gap header cells carry no item, so their null entries are removed before the key
                // lookups.
                var items = CellsVMs.Select(i => i.CurrentItemModel).ToList();
                while (items.Contains(null))
                {
                    items.Remove(null);
                }
                // Find returns null for a missing key, so these seven flags are expected to be
                // present; only the Intelligent flag is looked up first and stays false when
                // absent.
                var zoneTemporizada = Convert.ToBoolean(items.Find(x => x.Key == Keys.ZoneAnmTemporized).Value);
                var zone24hours = Convert.ToBoolean(items.Find(x => x.Key == Keys.ZoneAnm24Hours).Value);
                var zoneSilenced = Convert.ToBoolean(items.Find(x => x.Key == Keys.ZoneAnmSilent).Value);
                var zonePartial = Convert.ToBoolean(items.Find(x => x.Key == Keys.ZoneAnmPartial).Value);
                var zonePorteiro = Convert.ToBoolean(items.Find(x => x.Key == Keys.ZoneAnmDoorman).Value);
                var zoneSocketEntrance = Convert.ToBoolean(items.Find(x => x.Key == Keys.ZoneAnmEntranceOn).Value);
                var zoneFenceFiring = Convert.ToBoolean(items.Find(x => x.Key == Keys.ZoneAnmFenceFiring).Value);

                bool zoneIntelligent = false;
                if (items.Find(x => x.Key == Keys.ZoneAnmIntelligent) != null)
                {
                    zoneIntelligent = Convert.ToBoolean(items.Find(x => x.Key == Keys.ZoneAnmIntelligent).Value);
                }

                if (zoneTemporizada)
                {
                    if (zone24hours)
                        errorMessage.AppendLine("A zona não pode ser Temporizada e 24 horas ao mesmo tempo!");
                    if (zonePorteiro)
                        errorMessage.AppendLine("A zona não pode ser Temporizada e Porteiro ao mesmo tempo!");
                    if (zoneSocketEntrance)
                        errorMessage.AppendLine("A zona não pode ser Temporizada e Entrada liga ao mesmo tempo!");
                    if (zoneFenceFiring)
                        errorMessage.AppendLine("A zona não pode ser Temporizada e Disparo de cerca ao mesmo tempo!");
                }
                if (zoneSilenced)
                {
                    if (zonePorteiro)
                        errorMessage.AppendLine("A zona não pode ser Silenciosa e Porteiro ao mesmo tempo!");
                    if (zoneSocketEntrance)
                        errorMessage.AppendLine("A zona não pode ser Silenciosa e Entrada liga ao mesmo tempo!");
                }
                if (zone24hours)
                {
                    if (zonePartial)
                        errorMessage.AppendLine("A zona não pode ser 24 horas e Parcial ao mesmo tempo!");
                    if (zonePorteiro)
                        errorMessage.AppendLine("A zona não pode ser 24 horas e Porteiro ao mesmo tempo!");
                    if (zoneSocketEntrance)
                        errorMessage.AppendLine("A zona não pode ser 24 horas e Entrada liga ao mesmo tempo!");
                    if (zoneFenceFiring)
                        errorMessage.AppendLine("A zona não pode ser 24 horas e Disparo de cerca ao mesmo tempo!");
                }
                if (zonePartial)
                {
                    if (zonePorteiro)
                        errorMessage.AppendLine("A zona não pode ser Parcial e Porteiro ao mesmo tempo!");
                    if (zoneSocketEntrance)
                        errorMessage.AppendLine("A zona não pode ser Parcial e Entrada liga ao mesmo tempo!");
                    if (zoneFenceFiring)
                        errorMessage.AppendLine("A zona não pode ser Parcial e Disparo de cerca ao mesmo tempo!");
                }
                if (zonePorteiro)
                {
                    if (zoneSocketEntrance)
                        errorMessage.AppendLine("A zona não pode ser Porteiro e Entrada liga ao mesmo tempo!");
                    if (zoneFenceFiring)
                        errorMessage.AppendLine("A zona não pode ser Porteiro e Disparo de cerca ao mesmo tempo!");
                    if (zoneIntelligent)
                        errorMessage.AppendLine("A zona não pode ser Porteiro e Inteligente ao mesmo tempo!");
                }
                if (zoneSocketEntrance)
                {
                    if (zoneFenceFiring)
                        errorMessage.AppendLine("A zona não pode ser Entrada liga e Disparo de cerca ao mesmo tempo!");
                    if (zoneIntelligent)
                        errorMessage.AppendLine("A zona não pode ser Entrada liga e Inteligente ao mesmo tempo!");
                }
                if (zoneFenceFiring)
                {
                    if (zoneIntelligent)
                        errorMessage.AppendLine("A zona não pode ser Disparo de cerca e Inteligente ao mesmo tempo!");
                }

                if (errorMessage.Length > 0)
                {
                    UserDialogs.Instance.ShowError(errorMessage.ToString(), 5000);
                }
                else
                {
                    valid = true;
                }
            }
            else
            {
                valid = true;
            }

            return valid;
        }

        /// <summary>
        /// Turns the items from LoadItems into cells. A radio item becomes a gap header with its
        /// name plus one cell per option of the set chosen for the firmware; other items become one
        /// toggle cell each, some preceded or followed by fixed gap headers. The two flags make
        /// each radio group expand once even if its key appears again.
        /// </summary>
        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            List<CellViewModel> cells = new List<CellViewModel>();
            var items = await LoadItems();

            // The wrapper's zone count limits the partition options: with 48 zones only options
            // whose Id parses below 3 are kept, with 64 all of them, and with any other count
            // none.
            int size = _zoneService.Wrapper.Zones.Count;
            bool temRadioGroupSet = false;
            bool temRadioGroupType = false;

            // The generic option sets are the default; AMT 8000 swaps both sets, AMT 4010 Smart
            // swaps only the type set, and ANM 24 NET and other models keep the generic ones.
            var zonePartition = RadioOption.ZoneGenericPartition;
            var zoneType = RadioOption.ZoneGenericType;

            if (firmware[0].Value == "AMT 8000")
            {
                zonePartition = RadioOption.ZonePartitionAmt8000;
                zoneType = RadioOption.ZoneTypeAmt8000;
            }
            else if (firmware[0].Value != "ANM 24 NET")
            {
                if (firmware[0].Value == "AMT 4010 Smart")
                {
                    zoneType = RadioOption.ZoneType4010;
                }
            }

            foreach (var item in items)
            {
                if (item.TargetType == ItemType.Radio)
                {
                    if (!temRadioGroupSet)
                    {
                        if (item.Key == Keys.ZonePartition)
                        {
                            cells.Add(new CellViewModel() { CellIsGap = true, CellDisplayText = item.Name });
                            foreach (var option in zonePartition)
                            {
                                if ((size == 48 && Convert.ToInt32(option.Id) < 3) || size == 64)
                                {
                                    // Each option cell gets its own Item with the option's Id and
                                    // the group's key; it starts as "true" only when that Id
                                    // equals the stored value, so a stored partition "2" checks
                                    // the option with Id "2".
                                    var currItem = new Item()
                                    {
                                        Id = option.Id,
                                        Key = item.Key,
                                        Value = option.Id == item.Value ? "true" : "false",
                                        TargetType = ItemType.Radio
                                    };

                                    cells.Add(new CellViewModel(currItem)
                                    {
                                        CellDisplayText = option.Name,
                                        ItemCommand = new MvxCommand<CellViewModel>(cell =>
                                        {
                                            // The lambda captures the local cells list, so the
                                            // group key is passed to CheckRadioButton on the list
                                            // built here before the tapped cell's value is
                                            // flipped.
                                            cells = CheckRadioButton(cells, cell.CurrentItemModel.Key);
                                            cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
                                        })
                                    });
                                }
                            }
                            temRadioGroupSet = true;
                        }
                    }
                    if (!temRadioGroupType)
                    {

                        if (item.Key == Keys.ZoneType)
                        {
                            cells.Add(new CellViewModel() { CellIsGap = true, CellDisplayText = item.Name });
                            foreach (var option in zoneType)
                            {
                                // Type options with no Id or an empty name are skipped and produce
                                // no cell.
                                if (option.Id != null && !string.IsNullOrEmpty(option.Name))
                                {
                                    var currItem = new Item()
                                    {
                                        Id = option.Id,
                                        Key = item.Key,
                                        Value = option.Id == item.Value ? "true" : "false",
                                        TargetType = ItemType.Radio
                                    };

                                    cells.Add(new CellViewModel(currItem)
                                    {
                                        CellDisplayText = option.Name,
                                        ItemCommand = new MvxCommand<CellViewModel>(cell =>
                                        {
                                            cells = CheckRadioButton(cells, cell.CurrentItemModel.Key);
                                            cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
                                        })
                                    });
                                }
                            }
                            temRadioGroupType = true;
                        }
                    }
                }
                else
                {
                    // Headers are added before the item they introduce: "Bloco PGM" before the
                    // siren item, and "Modo" before the fast item. On firmwares other than AMT
                    // 8000 and AMT 4010 Smart, zones 25 and up get "Modo" before the silent item
                    // instead.
                    if (item.Key == Keys.ZoneSiren)
                    {
                        cells.Add(new CellViewModel { CellIsGap = true, CellDisplayText = "Bloco PGM" });
                    }
                    if (firmware[0].Value == "AMT 8000")
                    {
                        if (item.Key == Keys.ZoneFastAmt8000)
                        {
                            cells.Add(new CellViewModel { CellIsGap = true, CellDisplayText = "Modo" });
                        }
                    }
                    else if (firmware[0].Value == "AMT 4010 Smart")
                    {
                        if (item.Key == Keys.ZoneFast)
                        {
                            cells.Add(new CellViewModel { CellIsGap = true, CellDisplayText = "Modo" });
                        }
                    }
                    else
                    {
                        if (item.Key == Keys.ZoneFast && zoneNumber < 25)
                        {
                            cells.Add(new CellViewModel { CellIsGap = true, CellDisplayText = "Modo" });
                        }
                        else if (item.Key == Keys.ZoneSilent && zoneNumber >= 25)
                        {
                            cells.Add(new CellViewModel { CellIsGap = true, CellDisplayText = "Modo" });
                        }
                    }

                    cells.Add(new CellViewModel(item)
                    {
                        CellDisplayText = item.Name,
                        ItemCommand = new MvxCommand<CellViewModel>(cell =>
                        {
                            // Any value other than "true", including null, becomes "true" on a
                            // tap.
                            cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";

                        })
                    });

                    if (firmware[0].Value == "ANM 24 NET")
                    {
                        // On ANM 24 NET the "Tipo" header is added after the status cell, so it
                        // sits between the status and the type flags.
                        if (item.Key == Keys.ZoneStatus)
                        {
                            cells.Add(new CellViewModel { CellIsGap = true, CellDisplayText = "Tipo" });
                        }
                    }
                }
            }

            return cells.ToObservableCollection();
        }

        private async Task<List<Item>> LoadItems()
        {
            // Builds the item list on a task started by TaskFactory, re-reading the zone from the
            // service's serialization for zoneNumber. The order of items added here fixes the
            // order of cells, and so the positions UpdateData reads back.
            var task = await new TaskFactory().StartNew(() =>
            {
                var model = new List<Item>();
                _zoneDetailsJson = _zoneService.GetSerialize(zoneNumber);
                var zone = _jsonConverter.DeserializeObject<Zone>(_zoneDetailsJson);

                if (firmware[0].Value == "ANM 24 NET")
                {
                    model.Add(zone.ZoneStatus);
                    model.AddRange(zone.ZoneTypesAnm24Net);
                }
                else if (firmware[0].Value == "AMT 8000")
                {
                    model.Add(zone.ZoneType);
                    model.Add(zone.Partition);
                }
                else
                {
                    model.Add(zone.ZoneStatus);
                    model.Add(zone.Partition);
                    model.Add(zone.ZoneType);
                }

                if (firmware[0].Value != "ANM 24 NET")
                {
                    // FastZone, SmartZone, NAZone and ChimeZone are added only when present, which
                    // shortens the list and shifts later positions, while SilentZone is added in
                    // either case.
                    if (zone.FastZone != null)
                        model.Add(zone.FastZone);
                    if (zone.SmartZone != null)
                        model.Add(zone.SmartZone);

                    model.Add(zone.SilentZone);

                    if (zone.NAZone != null)
                        model.Add(zone.NAZone);

                    if (zone.ChimeZone != null)
                        model.Add(zone.ChimeZone);
                }

                // Only AMT 4010 Smart zones get the PGM block items, appended after all the
                // others.
                if (firmware[0].Value == "AMT 4010 Smart")
                {
                    model.AddRange(zone.PgmBlocks);
                }

                return model;
            });

            return task;
        }

        private async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        /// <summary>
        /// Rebuilds the cells from the service's current data, discarding unsaved toggles, before
        /// the base reset runs.
        /// </summary>
        public override async Task ExecuteResetChangesCommand()
        {
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }


        public override async Task ExecuteSaveChangesCommand()
        {
            // Validate runs before the busy check, so its error dialog can appear even while a
            // save is in progress.
            if (Validate())
            {
                if (IsBusy)
                    return;
                IsBusy = true;

                UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingMessage);

                // UpdateData catches its own exceptions, so the loading dialog is hidden and
                // IsBusy is cleared after a failed save too.
                await UpdateData();

                UserDialogs.Instance.HideLoading();

                IsBusy = false;
            }
        }

        /// <summary>
        /// Reads the edited values back from CellsVMs by position into a new Zone; gap cells stay
        /// in the list as null items, so every index below counts them.
        /// </summary>
        private async Task UpdateData()
        {
            try
            {

                var model = this.CellsVMs.Select(i => i.CurrentItemModel).ToList();
                var zone = new Zone(zoneNumber);

                if (firmware[0].Value != "AMT 8000" && firmware[0].Value != "ANM 24 NET")
                {
                    // In the default generic layout, position 0 is the status, 1 is the partition
                    // header, 2 to 4 are partition options, 5 is the type header and 6 to 12 are
                    // type options. Silent and chime are taken from 14 and 15.
                    zone.ZoneStatus = model[0];

                    var index1 = 4; // (zonePartition) Particção 1: {2,3,4} ou Partição 1 até 4: {2,3,4,5,6}
                    var iFastZone = 0; //(fastZone) Zona Rápida
                    var iSmartZone = 0; // (smartZone) Zona Inteligente
                    var iSilentZone = 14; //(silentZone) Zona Silenciosa
                    var iNAZone = 0; //(noActivityZone) Sem monitoramento de atividade
                    var iChimeZone = 15; // (chimeZone) Campainha
                    var index2 = 6;
                    // With 17 to 19 cells the flags move to 14 to 18; for example, with 19 cells,
                    // 13 is "Modo", then fast at 14, smart at 15, silent at 16, no-activity at 17
                    // and chime at 18.
                    if (model.Count > 16 && model.Count < 20)
                    {
                        iFastZone = 14;
                        iSmartZone = 15;
                        iSilentZone = 16;
                        iNAZone = 17;
                        iChimeZone = 18;
                    }
                    else if (model.Count >= 20)
                    {
                        // With 20 or more cells the partitions span 2 to 6, the type header is at
                        // 7, the types are at 8 to 16, "Modo" is at 17 and the flags are at 18 to
                        // 22; "Bloco PGM" then sits at 23.
                        index1 = 6;
                        iFastZone = 18;
                        iSmartZone = 19;
                        iSilentZone = 20;
                        iNAZone = 21;
                        iChimeZone = 22;
                        index2 = 8;
                    }
                    // percorre to radiobutton partition? {2,3,4} ou {2,3,4,5,6}
                    for (int index = 2; index <= index1; index++)
                    {
                        // The first checked option wins and its Value is replaced by the option
                        // Id, so a checked option with Id "3" stores Partition.Value "3"; with
                        // none checked, Partition is not assigned here.
                        if (model[index].Value == "true")
                        {
                            zone.Partition = model[index];
                            zone.Partition.Value = model[index].Id;
                            break;
                        }
                    }
                    // radio button type - first type 2+index1
                    var start2 = index1 + 2;
                    // last type checked, to checkbox {FastZone,SmartZone,..ChimeZone}
                    var last2 = start2 + index2;
                    // start2 skips the type header: with index1 4 and index2 6 the scan covers 6
                    // to 12, and with index1 6 and index2 8 it covers 8 to 16.
                    for (int index = start2; index <= last2; index++)
                    {
                        if (model[index].Value == "true")
                        {
                            zone.ZoneType = model[index];
                            zone.ZoneType.Value = model[index].Id;
                            break;
                        }
                    }

                    // Fast, smart and no-activity are only assigned from lists longer than 16
                    // cells; shorter lists set only silent and chime, at 14 and 15.
                    if (model.Count > 16)
                    {
                        zone.FastZone = model[iFastZone];
                        zone.SmartZone = model[iSmartZone];
                        zone.NAZone = model[iNAZone];
                    }
                    zone.SilentZone = model[iSilentZone];
                    zone.ChimeZone = model[iChimeZone];

                    if (model.Count > 22)
                    {
                        // Eight PGM cells starting at 24, that is positions 24 to 31, after the
                        // "Bloco PGM" header at 23.
                        zone.PgmBlocks = model.GetRange(24, 8);
                    }
                }
                else
                {
                    if (firmware[0].Value != "ANM 24 NET")
                    {
                        // radio button type
                        for (int index = 1; index < 9; index++)
                        {
                            // This layout scans 1 to 8 for the type and 10 to 26 for the
                            // partition, skipping 0, 9 and 27 where the gap headers are expected.
                            // It then takes fast, silent and no-activity from 28 to 30.
                            if (model[index].Value == "true")
                            {
                                zone.ZoneType = model[index];
                                zone.ZoneType.Value = model[index].Id;
                                break;
                            }
                        }
                        // radio button partition
                        for (int index = 10; index < 27; index++)
                        {
                            if (model[index].Value == "true")
                            {
                                zone.Partition = model[index];
                                zone.Partition.Value = model[index].Id;
                                break;
                            }
                        }

                        if (firmware[0].Value == "AMT 8000")
                        {
                            zone.FastZone = model[28];
                            zone.SilentZone = model[29];
                            zone.NAZone = model[30];
                        }
                        else
                        {
                            zone.FastZone = model[28];
                            zone.SilentZone = model[29];
                            zone.NAZone = model[30];
                        }
                    }
                    else
                    {
                        // remove null radio button group header objects
                        while (model.Contains(null))
                        {
                            model.Remove(null);
                        }

                        // Once the nulls are gone the status item is first, as LoadItems adds it
                        // first, so every item from position 1 is copied into the type flag list.
                        zone.ZoneStatus = model.Find(x => x.Key == Keys.ZoneStatus);
                        for (int index = 1; index < model.Count; index++)
                        {
                            zone.ZoneTypesAnm24Net.Add(model[index]);
                        }

                    }
                }

                // Zone n is stored at slot n - 1, so zone 1 goes to slot 0; the service then
                // persists the wrapper, and the cells are rebuilt from the saved data.
                this._zoneService.Wrapper.Zones[(zoneNumber - 1)] = zone;
                await _zoneService.UpdateAsync();
                await ReloadData();
            }
            catch (Exception ex)
            {
                // Any failure while reading positions or saving is traced and shown as an error
                // for 5000 ms instead of propagating.
                Mvx.Trace(ex.Message);
                UserDialogs.Instance.ShowError(ex.Message, 5000);
            }
        }


    }
}
