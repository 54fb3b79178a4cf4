/*
 * Lists the holidays of the programmed activation as navigation cells. Init starts the periodic
 * refresh and builds one description cell per holiday from a new service read. Tapping a cell
 * opens ProgramActivHolidaysGenericViewModel with the holiday's name and its position in the list.
 * That screen reads the same Holidays list and indexes it with that position. This screen edits
 * nothing itself; it only reads and navigates.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.CrossCore;

using Amt2k.Core.Services;
using Amt2k.Core.Helpers;

using Amt2k.Protocol.Models;
using Acr.UserDialogs;

namespace Amt2k.Core.ViewModels
{
    public class ProgramActivHolidaysViewModel : BaseCellViewModel
    {
        #region Fields

        private readonly IProgrammedActivationService _progActivationService;
        private readonly ICentralService _centralService;
        
        #endregion

        public ProgramActivHolidaysViewModel(
            IProgrammedActivationService progActivationService,
            ICentralService centralService)
        {
            _progActivationService = progActivationService;
            _centralService = centralService;
            Title = "Feriados";
        }

        #region MvxViewModel Life Cycle

        public async void Init()
        {
            // The interval is set before the periodic commands start, so they use it.
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute();
            StartPeriodicRefreshCommand.Execute();

            await ReloadData();
        }

        public async override Task Refresh()
        {
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;

                    // Refresh work runs on the main thread. IsBusy is cleared only after it ends,
                    // so refreshes do not overlap.
                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                    {
                        if (await _centralService.RefreshAsync())
                            Mvx.Trace("... Menu Refreshed");
                        else
                        {
                            UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
                            Mvx.Trace("... Connection Lost");

                            // After a failed refresh, a reconnect is tried, and the loading dialog
                            // is hidden only if it succeeds.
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
        
        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            List<CellViewModel> cells = new List<CellViewModel>();
            var holidays = await LoadData();

            foreach (var item in holidays)
            {
                // IndexOf returns the first matching entry, so the position passed on is that of
                // the first equal holiday. For example, the third distinct holiday gets Index 2.
                int index = holidays.IndexOf(item);

                // Navigation cells carry no Item model; they only show the name and open the
                // detail screen.
                cells.Add(new CellViewModel(null)
                {
                    CellDisplayText = item.Name,
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<ProgramActivHolidaysGenericViewModel>(
                        new DetailParameters { Name = item.Name, Index = index }))
                });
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
    }
}
