/*
 * Edits one holiday of the programmed activation, chosen by the index and name passed from the
 * holidays list. Init takes those parameters, sets the title and builds one cell per Item of that
 * holiday. Check items toggle between "true" and "false" when tapped, and other items are shown as
 * plain cells. Save first validates the cells, and then replaces that holiday's Items with the
 * current cell models, writes them through the service and reloads. The index refers to the
 * position in the service's Holidays list and is used in both LoadCellVMs and UpdateData.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.CrossCore;

using Amt2k.Core.Services;
using Amt2k.Core.Helpers;
using Amt2k.Core.Models;

using Amt2k.Protocol.Models;
using Acr.UserDialogs;

namespace Amt2k.Core.ViewModels
{
    public class ProgramActivHolidaysGenericViewModel : BaseCellViewModel
    {
        #region Fields

        private readonly IProgrammedActivationService _progActivationService;
        private readonly ICentralService _centralService;
        /// <summary>
        /// List built by the last LoadCellVMs; Validate reads it by position.
        /// </summary>
        private List<CellViewModel> cells;
        private String holidayName;
        /// <summary>
        /// Position of this holiday in the service's Holidays list, taken from DetailParameters.
        /// </summary>
        private int index;

        #endregion

        public ProgramActivHolidaysGenericViewModel(
            IProgrammedActivationService progActivationService,
            ICentralService centralService)
        {
            _progActivationService = progActivationService;
            _centralService = centralService;
            ShowBottomBar = true;
        }

        #region MvxViewModel Life Cycle

        public async void Init(DetailParameters parameters)
        {
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute();
            StartPeriodicRefreshCommand.Execute();

            // Name and index must be set before LoadCellVMs runs, because that method indexes the
            // Holidays list with index.
            holidayName = parameters.Name;
            index = parameters.Index;
            Title = holidayName;

            CellsVMs = await LoadCellVMs();
        }

        public async override Task Refresh()
        {
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;

                    // The refresh runs on the main thread. IsBusy stays set until that work ends,
                    // which also blocks a save in the meantime.
                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                    {
                        if (await _centralService.RefreshAsync())
                            Mvx.Trace("... Menu Refreshed");
                        else
                        {
                            UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
                            Mvx.Trace("... Connection Lost");

                            // The loading dialog is hidden only if the reconnect succeeds.
                            if (await _centralService.ConnectAsync())
                                UserDialogs.Instance.HideLoading();
                        }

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

        private bool Validate()
        {
            bool isValid = false;
            StringBuilder builder = new StringBuilder();

            // Validation assumes cell 1 is the holiday's on/off flag and cell 0 is its date. When
            // the flag is "false", the date is not checked at all.
            if (cells[1].ItemValue == "false")
            {
                isValid = true;
            }
            else
            {
                // The date has no year, day first, as in the message's example "17/03".
                if (!ValidationHelpers.IsValidDateWithoutYear(cells[0].ItemValue))
                    builder.AppendLine("A data informada não é inválida, deve seguir o seguinte exemplo: 17/03!");

                if (builder.Length > 0)
                {
                    UserDialogs.Instance.ShowError(builder.ToString(), 5000);
                }
                else { isValid = true; }
            }

            return isValid;
        }

        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            cells = new List<CellViewModel>();
            var collection = await LoadData();

            // Only the Items of the holiday at index are turned into cells, in their stored order,
            // and Validate depends on that order.
            foreach (Item x in collection[index].Items)
            {
                if (x.TargetType == ItemType.Check)
                {
                    cells.Add(new CellViewModel(x)
                    {
                        CellDisplayText = x.Name,
                        ItemCommand = new MvxCommand<CellViewModel>((CellViewModel cell) =>
                        {
                            // Tapping a check cell flips its value between the strings "true" and
                            // "false".
                            cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
                        })
                    });
                }
                else
                {
                    cells.Add(new CellViewModel(x)
                    {
                        CellDisplayText = x.Name
                    });
                }
            }

            return cells.ToObservableCollection();
        }

        private async Task<List<Holiday>> LoadData()
        {
            await _progActivationService.ReadAsync();
            return _progActivationService.Wrapper.Holidays;
        }

        private async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        #endregion

        // Sobrepondo o método para implementar o funcionamento do componente
        public override async Task ExecuteResetChangesCommand()
        {
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }

        public override async Task ExecuteSaveChangesCommand()
        {
            // Validation runs before the busy check, so its error can appear even while a refresh
            // is in progress.
            if (Validate())
            {
                if (!IsBusy)
                {
                    IsBusy = true;

                    // UpdateData catches its own errors, so the loading dialog is always hidden
                    // afterwards.
                    UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingMessage);
                    await UpdateData();
                    UserDialogs.Instance.HideLoading();

                    IsBusy = false;
                }
            }
        }

        private async Task UpdateData()
        {
            try
            {
                // The whole Items list of this holiday is replaced with the models from the
                // current cells. The service is then written and the cells are rebuilt from a new
                // read.
                List<Item> items = CellsVMs.Select(i => i.CurrentItemModel).ToList();
                _progActivationService.Wrapper.Holidays[index].Items = items;
                await _progActivationService.UpdateAsync();
                await ReloadData();
            }
            catch (Exception ex)
            {
                Mvx.Trace(ex.Message);
                UserDialogs.Instance.ShowError(ex.Message, 5000);
            }
        }
    }
}
