/*
 * Shows a sensor menu with two description cells that both navigate to SensorsListViewModel, and
 * only the DetailParameters Index tells them apart. Init resets the static isConfiguration flag,
 * starts the periodic task and refresh commands with TimePeriodicTask set to 10, and builds the
 * cells. Refresh checks the central connection on the main thread and tries to reconnect when that
 * check fails.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using Cirrious.MvvmCross.ViewModels;
using Amt2k.Core.Services;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Acr.UserDialogs;

namespace Amt2k.Core.ViewModels
{
    public class SensorViewModel : BaseCellViewModel
    {
        /// <summary>
        /// This flag is public and static, so it is shared by every instance, and this class only
        /// ever sets it to false, in Init.
        /// </summary>
        public static bool isConfiguration;

        private readonly ICentralService _centralService;

        public SensorViewModel(ICentralService centralService)
        {
            Title = "Sensores";
            _centralService = centralService;
        }

        public override async Task Refresh()
        {
            if (!IsBusy)
            {
                try
                {
                    // IsBusy is cleared only inside the dispatched action, so further refresh
                    // calls are ignored until it finishes.
                    IsBusy = true;
                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                    {
                        if (await _centralService.RefreshAsync())
                        {
                            Mvx.Trace("... Menu Refreshed");
                        }
                        else
                        {
                            // The loading dialog stays up unless ConnectAsync returns true.
                            UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
                            Mvx.Trace("... Connection Lost");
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
                    return;
                }
            }
        }

        public async void Init()
        {
            isConfiguration = false;
            TimePeriodicTask = 10;
            this.StartPeriodicTaskCommand.Execute();
            this.StartPeriodicRefreshCommand.Execute();

            CellsVMs = await LoadCellVMs();
        }

        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            var cells = new List<CellViewModel>();

            // The information entry passes Index 1.
            cells.Add(new CellViewModel
            {
                CellDisplayText = "Informações",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<SensorsListViewModel>(new DetailParameters { Index = 1 }))
            });

            // The configuration entry passes Index 0, and that value is all that separates it from
            // the information entry.
            cells.Add(new CellViewModel
            {
                CellDisplayText = "Configurações",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => ShowViewModel<SensorsListViewModel>(new DetailParameters { Index = 0 }))
            });

            return cells.ToObservableCollection(); ;
        }
    }
}
