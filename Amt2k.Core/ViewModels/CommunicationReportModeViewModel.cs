/*
 * Shows the panel's report modes as a group of radio cells and writes the chosen mode back to the
 * panel. Init reads the firmware list first, then loads the communication settings, and builds one
 * cell per report-mode option. The option list depends on the first firmware entry, and the stored
 * mode marks which cell starts checked. Saving turns the checked cell back into the stored form
 * and calls the communication service's update. Refresh asks the central service to refresh and
 * reconnects when that fails.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Amt2k.Core.Helpers;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;

namespace Amt2k.Core.ViewModels
{
    public class CommunicationReportModeViewModel : BaseCellViewModel
    {
        #region Services
        private readonly ICommunicationService _communicationService;
        private readonly ICentralService _centralService;
		private readonly IOnlineService _onlineService;
        #endregion

		#region Firmware
		/// <summary>
		/// Filled in Init before any cells are built. LoadCellVMs reads only the Value of its first
		/// element, to choose which set of report-mode options to offer.
		/// </summary>
		List<Item> firmware;
		#endregion

        #region Constructors
        public CommunicationReportModeViewModel(ICommunicationService communicationService, ICentralService centralService, IOnlineService onlineService)
        {
            _centralService = centralService;
            _communicationService = communicationService;
			_onlineService = onlineService;

            Title = "Modo de reportagem";
            ShowBottomBar = true;
        }
        #endregion

        #region Public Methods
        public async void Init()
        {
            TimePeriodicTask = 10;
			StartPeriodicTaskCommand.Execute (null);
			StartPeriodicRefreshCommand.Execute (null);

			// This has to finish before ReloadData, because LoadCellVMs indexes firmware[0].
			firmware = (await _onlineService.ReadFirmware ()).FirmwareList;
            await ReloadData();
        }

        public override async Task Refresh()
        {
            // IsBusy blocks a new refresh, or a save, until the posted action below clears it.
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;
                    // The try/catch covers only resolving the dispatcher and posting the action.
                    // Anything thrown inside the async lambda runs outside it.
                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                    {

                        if (await _centralService.RefreshAsync())
                        {
                            Mvx.Trace("... Menu Refreshed");
                        }
                        else
                        {
                            UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
                            Mvx.Trace("... Connection Lost");
                            if (await _centralService.ConnectAsync())
                            {
                                UserDialogs.Instance.HideLoading();
                            }
                        }

                        // IsBusy is cleared here, inside the posted action, so it stays set until
                        // the refresh or reconnect attempt has finished.
                        IsBusy = false;
                    });
                }
                catch (Exception ex)
                {
                    Mvx.Error(ex.Message);
                }
            }
        }
        #endregion

        #region Private Methods
        async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            var cells = new List<CellViewModel>();

            Item resultItem = await LoadData();
			List<RadioOption> list = new List<RadioOption> ();

			// Picks the option table by exact match on the first firmware name. For example, "AMT
			// 2118 EG" selects the 2018 set, "AMT 2016 E3G" the 1016 set, and any unlisted name
			// falls back to the generic list.
			if (firmware [0].Value == "AMT 2018 E/EG" || 
				firmware [0].Value == "AMT 2118 EG" || 
				firmware [0].Value == "AMT 2018 E3G")
			{
				list = RadioOption.CommunicationReportModeAMT2018;
			}
			else if (firmware [0].Value == "AMT 1016 NET" || 
					 firmware [0].Value == "AMT 2016 E3G")
			{
				list = RadioOption.CommunicationReportModeAMT1016;
			}
			else if (firmware [0].Value == "AMT 8000")
			{
				list = RadioOption.CommunicationReportModeAmt8000;
			}
			else
			{
				list = RadioOption.CommunicationReportMode;
			}

            foreach (var item in list)
            {
                // Each option becomes a radio Item that shares the stored item's Key. Its Value is
                // "true" only when the option's Id equals the stored mode's Value, so with a
                // stored Value of "2", only the option whose Id is "2" starts checked.
                var theItem = new Item
                {
                    Id = item.Id,
                    Key = resultItem.Key,
                    Value = item.Id == resultItem.Value ? "true" : "false",
                    TargetType = ItemType.Radio
                };

                cells.Add(new CellViewModel(theItem)
                {
                    CellDisplayText = item.Name,
                    ItemCommand = new MvxCommand<CellViewModel>((CellViewModel cell) =>
                    {
                        // CheckRadioButton runs on the whole list first, and only then is the
                        // tapped cell's value flipped, so the flip acts on whatever state that
                        // call leaves.
                        cells = CheckRadioButton(cells);
                        cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
                    })
                });
            }

            return ObservableCollection.ToObservableCollection(cells);
        }

        async Task<Item> LoadData()
        {
            await _communicationService.ReadAsync();
            // ReadAsync has to come first so that CommunicationWrapper holds the panel's current
            // values before ReportageMode is taken from it.
            return _communicationService.CommunicationWrapper.ReportageMode;
        }

        async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        public override async Task ExecuteResetChangesCommand()
        {
            // Cells are rebuilt from a fresh read before the base reset runs.
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }

        public override async Task ExecuteSaveChangesCommand()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingMessage);
                await UpdateData();
                UserDialogs.Instance.HideLoading();
                IsBusy = false;
            }
        }

        async Task UpdateData()
        {
            try
            {
                var cellItems = CellsVMs.Select(i => i.CurrentItemModel).ToList();

                // The first cell whose Value is "true" becomes the stored report mode. Its Value
                // is then replaced by its Id, which undoes the mapping done in LoadCellVMs. A
                // checked option with Id "2" is stored with Value "2".
                _communicationService.CommunicationWrapper.ReportageMode = cellItems.Find(x => x.Value == "true");
                _communicationService.CommunicationWrapper.ReportageMode.Value =
                    _communicationService.CommunicationWrapper.ReportageMode.Id;

                await _communicationService.UpdateAsync();
                // Reloading after the update rebuilds the cells from what the panel reports after
                // saving.
                await ReloadData();
            }
            catch (Exception ex)
            {
                Mvx.Trace(ex.Message);
                // Read and update failures are logged and shown to the user in an error dialog,
                // with 5000 passed as its timeout.
                UserDialogs.Instance.ShowError(ex.Message, 5000);
            }
        }
        #endregion
    }
}
