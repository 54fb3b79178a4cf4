/*
 * Presents a zone configuration screen whose rows vary with the connected panel's firmware, and
 * validates and writes those settings back. Init starts the base class's periodic tasks, fetches
 * the firmware list through the online service, and then builds the rows. Building the rows reads
 * the zone service's Wrapper into Item objects and wraps each in a CellViewModel. Saving validates
 * the current cell values, copies them back into the Wrapper by ItemKeys, pushes them with
 * UpdateAsync and rebuilds the rows. Every firmware-dependent branch reads firmware[0], so the
 * firmware list must be loaded before any rows are built.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Amt2k.Core.Helpers;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Plugins;
using Cirrious.MvvmCross.ViewModels;

namespace Amt2k.Core.ViewModels
{
    public class ZonesConfigViewModel : BaseCellViewModel
    {
        #region Attributes

        /// <summary>
        /// The rows from the latest LoadCellVMs call, in display order; Validate reads cells[7] by
        /// position, so this order matters.
        /// </summary>
        private List<CellViewModel> cells;
        private readonly IZoneService _zoneService;
        private readonly ICentralService _centralService;
        private readonly IOnlineService _onlineService;
        /// <summary>
        /// Set once in Init; only its first entry's Value is used to pick which rows are built,
        /// validated and saved.
        /// </summary>
        private List<Item> firmware;

        #endregion

        #region Constructor

        /// <summary>
        /// The services come from the MvvmCross container; Title and ShowBottomBar are base-class
        /// display properties.
        /// </summary>
        public ZonesConfigViewModel(IZoneService zoneService, ICentralService centralService, IOnlineService onlineService)
        {
            Title = "Configurações";
            ShowBottomBar = true;
            _zoneService = zoneService;
            _centralService = centralService;
            _onlineService = onlineService;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs as async void, so callers cannot await it and its exceptions do not reach them.
        /// TimePeriodicTask is set before the periodic commands start so they pick up the value.
        /// The firmware list is awaited before ReloadData because LoadData and LoadCellVMs index
        /// firmware[0].
        /// </summary>
        public async void Init()
        {
            TimePeriodicTask = 10;

            StartPeriodicTaskCommand.Execute(null);
            StartPeriodicRefreshCommand.Execute(null);
            firmware = (await _onlineService.ReadFirmware()).FirmwareList;
            await ReloadData();
        }

        public override async Task Refresh()
        {
            // The busy check stops a second refresh from starting while one is running.
            if (IsBusy) return;
            try
            {
                IsBusy = true;
                // The work runs on the main thread because it can show dialogs. IsBusy is cleared
                // only inside this callback, so it stays true until the callback finishes, not
                // when Refresh returns.
                Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                {
                    if (await _centralService.RefreshAsync())
                        Mvx.Trace(string.Format("... Menu Refreshed"));
                    else
                    {
                        // When a refresh fails, the loading dialog stays up through the reconnect
                        // attempt and is hidden only if ConnectAsync returns true.
                        UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
                        Mvx.Trace(string.Format("... Connection Lost"));
                        if (await _centralService.ConnectAsync())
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
        /// Collects every error message before showing any, so the user sees all problems in one
        /// dialog that stays up for 5000 ms. Returns true only when nothing was appended.
        /// </summary>
        private bool Validate()
        {
            var result = false;

            var stringBuilder = new System.Text.StringBuilder();
            // Nulls are removed so the Find predicates below never dereference a null item. The
            // WarningsToCancelZone lookup assumes that item is present, which LoadData ensures by
            // always adding it.
            var values = CellsVMs.Select(i => i.CurrentItemModel).ToList();
            while (values.Contains(null)) values.Remove(null);

            if (
                    !ValidationHelpers.IsValid0at9(values.Find(y => y.Key == ItemKeys.WarningsToCancelZone).Value)
                )
            {
                stringBuilder.AppendLine("O número de disparos deve ser menor ou igual a 9!");
            }

            var zone_loop_time = 0;
            if (values.Find(y => y.Key == ItemKeys.SmartZoneTime) != null)
            {
                // If parsing fails, zone_loop_time stays 0, which is outside both allowed ranges.
                // For example, 5 passes on the firmware branch that allows 1 to 30 but fails the
                // 10-to-255 check used for every other firmware.
                var converted_value = int.TryParse(values.Find(y => y.Key == ItemKeys.SmartZoneTime).Value, out zone_loop_time);
                if (zone_loop_time < 1 || zone_loop_time > 30)
                {
                    if (firmware[0].Value == "AMT 4010 Smart")
                    {
                        stringBuilder.AppendLine("O tempo de zona inteligente deve ser maior ou igual a 1 e menor ou igual a 30!");
                    }
                }
                if (zone_loop_time < 10 || zone_loop_time > 255)
                {
                    if (firmware[0].Value != "AMT 4010 Smart")
                    {
                        stringBuilder.AppendLine("O tempo de zona inteligente deve ser maior ou igual a 10 e menor ou igual a 255!");
                    }
                }
            }
            if (firmware[0].Value == "AMT 1016 NET" || firmware[0].Value == "AMT 2016 E3G")
            {
                // Depends on position: the value checked is whatever row sits at index 7 in the
                // layout LoadCellVMs produces. Changing the row order changes which setting this
                // validates. Non-digit text fails the digit check before int.Parse is reached,
                // because || short-circuits.
                if (!ValidationHelpers.IsValid0at9Digit(cells[7].ItemValue) || int.Parse(cells[7].ItemValue) < 0 || int.Parse(cells[7].ItemValue) > 24)
                {
                    stringBuilder.AppendLine("O número da zona deve ser entre 0 e 24!");
                }
            }
            if (firmware[0].Value == "AMT 1016 NET" || firmware[0].Value == "AMT 4010 Smart" || firmware[0].Value == "AMT 2016 E3G")
            {
                short zone;
                // The value must fit in a short. Only one firmware adds the upper limit of 64, so
                // on the others any value in short range passes here.
                if (!short.TryParse(values.Find(y => y.Key == ItemKeys.ZONES_ZONELEAGUEENTRY).Value, out zone))
                {
                    stringBuilder.AppendLine("O valor da entrada liga de zona é inválido!");
                }
                else if (zone > 64 && firmware[0].Value == "AMT 4010 Smart")
                {
                    stringBuilder.AppendLine("O valor da entreda liga de zona deve ser maior ou igual a 1 e menor ou igual a 64!");
                }
            }
            if (stringBuilder.Length > 0)
                UserDialogs.Instance.ShowError(stringBuilder.ToString(), 5000);
            else
                result = true;

            return result;
        }

        #endregion
        
        #region CellVM
        
        /// <summary>
        /// Rows are built in this order: header items, then a gap when there are checked items,
        /// then the checked items, then the zone league entry. The labelled "Entrada Liga" gap goes
        /// just before the second checked item.
        /// </summary>
        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            cells = new List<CellViewModel>();            
            var data = await LoadData();
            var headerSections = data.Where(i => i.TargetType == ItemType.Enumerable).ToList();
            var itemSections = data.Where(i => i.TargetType == ItemType.CheckedOrNot).ToList();

            foreach (var item in headerSections)
            {
                // Header items whose key casts to 380 are skipped in this loop.
                if ((int)item.Key != 380)
                {
                    if(firmware[0].Value == "ANM 24 NET" && item.Key == ItemKeys.WarningsToCancelZone)
                    {
                        cells.Add(new CellViewModel(item, null) { CellDisplayText = "Número de aberturas para cancelar uma zona" });
                    }
                    else
                    {
                        cells.Add(new CellViewModel(item, null) { CellDisplayText = item.Name });
                    }
                    
                }
            }
            if (itemSections.Count > 0)
                    cells.Add(new CellViewModel(null, null) { CellIsGap = true });
            var i = 0;
            foreach (var item in itemSections)
            {
                if (i == 1)
                {
                    cells.Add(new CellViewModel(null, null) { CellDisplayText = "Entrada Liga", CellIsGap = true });
                }
                // The command flips the string value: "true" becomes "false", and anything else,
                // including empty, becomes "true".
                cells.Add(new CellViewModel(item, null) { CellDisplayText = item.Name, ItemCommand = new MvxCommand<CellViewModel>(cell => cell.ItemValue = cell.ItemValue == "true" ? "false" : "true") });
                i++;
            }
            // A second pass over the headers places the ZONES_ZONELEAGUEENTRY row after the
            // checked items. Its label changes for one firmware to state the 1 to 64 range, with 0
            // meaning disabled.
            foreach (var item in headerSections)
            {
                if (item.Key == ItemKeys.ZONES_ZONELEAGUEENTRY)
                {
                    cells.Add(new CellViewModel(item, null) { CellDisplayText = firmware[0].Value == "AMT 4010 Smart" ? "Zona (zona de 1 a 64 - 0 para desabilitado)" : item.Name });
                }
            }
			return cells.ToObservableCollection();
        }

        #endregion

        #region Commands Methods

        #region Data Handling
        
        /// <summary>
        /// ReadAsync fills the service's Wrapper, which is read right after. WarningsToCancelZone
        /// is always added. SmartZoneTime and AutomaticCancellingByZoneOpening are added only when
        /// not null, and the league entries only for the three firmware names tested here.
        /// </summary>
        private async Task<List<Item>> LoadData()
        {
            await _zoneService.ReadAsync();
            var zoneWrapper = _zoneService.Wrapper;
            var toReturn = new List<Item>();

            toReturn.Add(zoneWrapper.WarningsToCancelZone);

            if(zoneWrapper.SmartZoneTime!=null)
                toReturn.Add(zoneWrapper.SmartZoneTime);

            if (zoneWrapper.AutomaticCancellingByZoneOpening != null)
                toReturn.Add(zoneWrapper.AutomaticCancellingByZoneOpening);

            if (firmware[0].Value == "AMT 1016 NET" || firmware[0].Value == "AMT 4010 Smart" || firmware[0].Value == "AMT 2016 E3G")
            {
                toReturn.Add(zoneWrapper.ZoneLeagueEntry);
                toReturn.Add(zoneWrapper.PartitionALeagueEntry);
                toReturn.Add(zoneWrapper.PartitionBLeagueEntry);
                if (firmware[0].Value == "AMT 4010 Smart")
                {
                    toReturn.Add(zoneWrapper.PartitionCLeagueEntry);
                    toReturn.Add(zoneWrapper.PartitionDLeagueEntry);
                    toReturn.Add(zoneWrapper.AtvLeagueEntry);
                    toReturn.Add(zoneWrapper.DtvLeagueEntry);
                }
            }
            return toReturn;
        }
        
        /// <summary>
        /// Replaces CellsVMs wholesale, which discards any unsaved edits in the current rows.
        /// </summary>
        private async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }
        
        #endregion

        #region Overrides
        
        public override async Task ExecuteResetChangesCommand()
        {
            // Reloads from the device first, then lets the base class finish its own reset
            // handling.
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }
        
        public override async Task ExecuteSaveChangesCommand()
        {
            // Validation runs before the busy check, so error dialogs can show even while another
            // operation is running. If IsBusy is already set, the save is silently dropped.
            var validated = Validate();
            if (!validated) return;

            if (!IsBusy)
            {
                IsBusy = true;
                UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingMessage);
                // UpdateData catches its own exceptions, so the loading dialog is hidden and
                // IsBusy cleared even when saving fails.
                await UpdateData();
                UserDialogs.Instance.HideLoading();
                IsBusy = false;
            }
        }

        private async Task UpdateData()
        {
            try
            {
                var values = CellsVMs.Select(i => i.CurrentItemModel).ToList();
                while (values.Contains(null)) values.Remove(null);

                // Each field is replaced by the matching item from the current rows. Find returns
                // null when no row has that key, so a setting that had no row is written back as
                // null.
                _zoneService.Wrapper.WarningsToCancelZone = values.Find(x => x.Key == ItemKeys.WarningsToCancelZone);
                _zoneService.Wrapper.SmartZoneTime = values.Find(x => x.Key == ItemKeys.SmartZoneTime);
                // For one firmware, AutomaticCancellingByZoneOpening is left as it is in the
                // Wrapper.
                if (firmware[0].Value != "ANM 24 NET")
                _zoneService.Wrapper.AutomaticCancellingByZoneOpening = values.Find(x => x.Key == ItemKeys.AutomaticCancellingByZoneOpening);

                if (firmware[0].Value == "AMT 1016 NET" || firmware[0].Value == "AMT 4010 Smart" || firmware[0].Value == "AMT 2016 E3G")
                {
                    _zoneService.Wrapper.PartitionALeagueEntry = values.Find(x => x.Key == ItemKeys.ZONES_PARTITIONALEAGUEENTRY);
                    _zoneService.Wrapper.PartitionBLeagueEntry = values.Find(x => x.Key == ItemKeys.ZONES_PARTITIONBLEAGUEENTRY);
                    _zoneService.Wrapper.ZoneLeagueEntry = values.Find(x => x.Key == ItemKeys.ZONES_ZONELEAGUEENTRY);
                    if (firmware[0].Value == "AMT 4010 Smart")
                    {
                        _zoneService.Wrapper.PartitionCLeagueEntry = values.Find(x => x.Key == ItemKeys.ZONES_PARTITIONCLEAGUEENTRY);
                        _zoneService.Wrapper.PartitionDLeagueEntry = values.Find(x => x.Key == ItemKeys.ZONES_PARTITIONDLEAGUEENTRY);
                        _zoneService.Wrapper.AtvLeagueEntry = values.Find(x => x.Key == ItemKeys.ZONES_ATVLEAGUEENTRY);
                        _zoneService.Wrapper.DtvLeagueEntry = values.Find(x => x.Key == ItemKeys.ZONES_DTVLEAGUEENTRY);
                    }
                }
                
                // Writes the Wrapper to the device, then rebuilds the rows from a fresh read so
                // they show what was stored.
                await _zoneService.UpdateAsync();
                await ReloadData();

            }
            catch (Exception e)
            {
                // Any failure in copying, updating or reloading ends here with a single generic
                // error shown for 5000 ms.
                Mvx.Trace(e.Message);
                UserDialogs.Instance.ShowError("Não foi possível salvar as configurações!", 5000);
            }
        } 
        
        #endregion

        #endregion
    }
}
