/*
 * Edits which partitions one PGM is tied to and saves the choice to the central. Init reads the
 * firmware list first, because LoadCellVMs and UpdateData both branch on firmware[0]. For "AMT
 * 8000", each option in RadioOption.ZonePartitionAmt8000 gets a radio row; for other firmware,
 * each item in the PGM's Partitions list gets a toggle row. Rows hold "true"/"false" strings in
 * ItemValue, UpdateData copies them back into _pgmService.Wrapper and sends them, and ReloadData
 * re-reads the central to rebuild the rows. Refresh and the save command share IsBusy, so neither
 * runs while the other is in progress.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.ViewModels;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore.Core;
using System.Threading.Tasks;
using Acr.UserDialogs;

namespace Amt2k.Core.ViewModels
{
    public class PgmPartitionViewModel : BaseCellViewModel
    {
        #region Fields

        private string _itemDetailsJson = string.Empty;
        private int pgmId;
        IMvxJsonConverter _jsonConverter;
        private readonly IPgmService _pgmService;
        private readonly ICentralService _centralService;
        /// <summary>
        /// Must be set before LoadCellVMs or UpdateData runs, since both index firmware[0].
        /// </summary>
        private List<Item> firmware;
        private readonly IOnlineService _onlineService;

        #endregion

        public PgmPartitionViewModel(IPgmService pgmService, ICentralService centralService, IOnlineService onlineService)
        {
            _pgmService = pgmService;
            _centralService = centralService;
            _onlineService = onlineService;

            this.ShowBottomBar = true;
            
        }

        public async void Init(DetailParameters detailParameters)
        {
            this.TimePeriodicTask = 10;
            this.StartPeriodicTaskCommand.Execute();
            this.StartPeriodicRefreshCommand.Execute();
            this.Title = detailParameters.Name;
            // The index is 1-based; LoadData and UpdateData subtract one to address PGMs.
            this.pgmId = detailParameters.Index;

            // Awaited before LoadCellVMs because that method branches on firmware[0].
            firmware = (await _onlineService.ReadFirmware()).FirmwareList;

            CellsVMs = await LoadCellVMs();
        }

        #region Override

        public override async Task Refresh()
        {
            // The whole refresh is skipped while a save or an earlier refresh is still running.
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;
                    // IsBusy is reset inside the dispatched lambda, so it stays true until that
                    // work finishes. The surrounding catch only covers the call that schedules the
                    // action.
                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(
                        async () =>
                        {
                            if (await _centralService.RefreshAsync())
                            {
                                Mvx.Trace("... Menu Refreshed");
                            }
                            else
                            {
                                // After a failed refresh, the loading dialog is hidden only when
                                // ConnectAsync succeeds; otherwise it stays up.
                                UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");

                                Mvx.Trace("... Connection Lost");

                                if (await _centralService.ConnectAsync())
                                {
                                    UserDialogs.Instance.HideLoading();
                                }
                            }
                            IsBusy = false;
                        }
                        );
                }
                catch (Exception ex)
                {
                    Mvx.Error(ex.Message);
                }
            }

        }

        #endregion


        #region Methods

        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            List<CellViewModel> cells = new List<CellViewModel>();
            List<RadioOption> opts = RadioOption.ZonePartitionAmt8000;
            Pgm pgm = await LoadData();
            // AMT 8000 keeps a single partition value per PGM, so its options are shown as a
            // single-choice list. Other firmware keeps a list of partition items, and each one
            // toggles on its own.
            if (firmware[0].Value == "AMT 8000")
            {

                Item Partitions = pgm.Partition;

                foreach (RadioOption p in opts) {
                    // A row starts checked only when its option Id equals the stored
                    // Partition.Value. For example, a stored "2" checks only the option whose Id
                    // is "2".
                    Item i = new Item()
                    {
                        Id = p.Id,
                        Key = Partitions.Key,
                        Value = (p.Id == Partitions.Value) ? "true" : "false",
                        TargetType = ItemType.RadioButton
                    };
                    cells.Add(new CellViewModel(i, null)
                    {
                        CellDisplayText = p.Name,
                        ItemCommand = new MvxCommand<CellViewModel>(
                            (cell) => {
                                // CheckRadioButton runs over the whole row list before the tapped
                                // row flips its own value.
                                cells = CheckRadioButton(cells);
                                cell.ItemValue = (cell.ItemValue == "true") ? "false" : "true";
                            }
                        )
                    });
                }


            }
            else {
                // Each stored partition Item becomes a row whose value flips between "true" and
                // "false" on each tap.
                foreach (Item p in pgm.Partitions)
                {
                    cells.Add(new CellViewModel(p, null)
                    {
                        CellDisplayText = p.Name,
                        ItemCommand = new MvxCommand<CellViewModel>(
                            (cell) => {
                                cell.ItemValue = (cell.ItemValue == "true") ? "false" : "true";
                            }
                        )
                    });
                }
            }
            return cells.ToObservableCollection();
        }
        
        private async Task<Pgm> LoadData()
        {
            await _pgmService.ReadAsync();
            // ReadAsync refreshes Wrapper from the central first, and then pgmId - 1 maps the
            // 1-based index into PGMs.
            return _pgmService.Wrapper.PGMs[pgmId - 1];
        }

        private async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }
        #endregion

        public override async Task ExecuteResetChangesCommand()
        {
            // Discards local edits by re-reading the central, then runs the base reset.
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }

        public override async Task ExecuteSaveChangesCommand()
        {
            // A second save tap is ignored while a save is in progress, and periodic refreshes are
            // skipped meanwhile.
            if (!IsBusy)
            {
                this.IsBusy = true;
                UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingMessage);
                await UpdateData();
                UserDialogs.Instance.HideLoading();
                this.IsBusy = false;
            }
        }
        /// <summary>
        /// Updates the data collection to the central.
        /// </summary>
        /// <returns>The data.</returns>
        private async Task UpdateData()
        {
            try
            {
                #region Radios
                if (firmware[0].Value == "AMT 8000"){
                    // Takes the first row whose value is "true" and writes its option Id into
                    // Partition.Value. If no row is checked, radio is null, the exception is
                    // caught below, and nothing is sent.
                    Item radio = CellsVMs.Where(i => i.ItemValue == "true").Select(i => new Item() { Key = i.CurrentItemModel.Key, Value = i.CurrentItemModel.Id, TargetType=i.CurrentItemModel.TargetType}).FirstOrDefault();
                    _pgmService.Wrapper.PGMs[pgmId - 1].Partition.Value = radio.Value;
                }
                #endregion
                #region Item / Status

                else { 
                    // Replaces the whole Partitions list with the rows' models, in row order.
                    List<Item> allCells = CellsVMs.Select(i => i.CurrentItemModel).ToList();

                    _pgmService.Wrapper.PGMs[pgmId - 1].Partitions = allCells;
                }
                #endregion
                bool result = false;

                // AMT 8000 and ANM 24 NET send this PGM by index through UpdateAsync8000; other
                // firmware calls UpdateAsync without an index.
                if (firmware[0].Value == "AMT 8000" || firmware [0].Value == "ANM 24 NET") {
                    
                    result = await _pgmService.UpdateAsync8000(pgmId);
                }
                else {
                    result = await _pgmService.UpdateAsync();
                }

                UserDialogs.Instance.HideLoading();

                // A false result is shown as success. A true result re-reads the stored
                // configuration and then shows an error.
                if (!result)
                {
                    UserDialogs.Instance.ShowSuccess("Salvo com sucesso.", 3000);
                }
                else
                {
                    // Restore Configuration
                    await _pgmService.ReadAsync();

                    UserDialogs.Instance.ShowError("Erro ao salvar configurações.", 3000);

                }

                // Rebuilds the rows from the service data after either outcome.
                await ReloadData();

            }
            catch (Exception _e)
            {
                Mvx.Trace(_e.Message);
            }
        }
    }
}
