/*
 * Lists the sirens read from the sirens service and opens a detail screen for the one the user
 * taps. Init starts the periodic tasks and builds one SirenCellViewModel per siren. Each cell's
 * command navigates to SirensGenericSirenViewModel with the siren Id as the index and the siren
 * serialized to JSON. Taps arrive through CellCommand and are handled by ExecuteCellCommand, which
 * runs the cell's own command. Refresh keeps the central connected from the main thread.
 */
using Acr.UserDialogs;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.CrossCore.Platform;

namespace Amt2k.Core.ViewModels
{
    public class SirensListViewModel : BaseCellViewModel
    {
        #region Properties
        /// <summary>
        /// Hides the inherited CellsVMs with a collection typed to SirenCellViewModel, which is the
        /// one the rows here bind to.
        /// </summary>
        private ObservableCollection<SirenCellViewModel> _cellsVMs = new ObservableCollection<SirenCellViewModel>();
        public ObservableCollection<SirenCellViewModel> CellsVMs
        {
            get { return _cellsVMs; }
            set
            {
                _cellsVMs = value;
                RaisePropertyChanged(() => CellsVMs);
            }
        }

        private ICommand _cellCommand;
        public ICommand CellCommand
        {
            // Created on first read and reused afterwards.
            get { return _cellCommand ?? (_cellCommand = new MvxCommand<SirenCellViewModel>(ExecuteCellCommand)); }
        }
        #endregion

        #region Variables
        private readonly ISirensService _sirensService;
        private readonly ICentralService _centralService;

        private IMvxJsonConverter _jsonConverter;
        #endregion

        public SirensListViewModel(ISirensService sirensService, ICentralService centralService)
        {
            Title = "Sirenes";
            ShowBottomBar = false;

            _sirensService = sirensService;
            _centralService = centralService;

            // Resolved in the constructor because every cell command serializes its siren with it.
            _jsonConverter = Mvx.Resolve<IMvxJsonConverter>();
        }

        /// <summary>
        /// Skipped while IsBusy is set. IsBusy is cleared inside the main-thread lambda after the
        /// refresh or reconnect attempt.
        /// </summary>
        public async override Task Refresh()
        {
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;

                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction
                    (
                        async () =>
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

        #region Async
        /// <summary>
        /// async void, so callers can't await it. The list is assigned after the service read
        /// completes.
        /// </summary>
        public async void Init()
        {
            TimePeriodicTask = 10;

            StartPeriodicTaskCommand.Execute();
            StartPeriodicRefreshCommand.Execute();

            CellsVMs = await LoadCellVMs();
        }

        /// <summary>
        /// Ignores taps while busy or when the cell has no command. IsBusy covers only the
        /// synchronous Execute call, so it clears as soon as navigation is requested.
        /// </summary>
        public void ExecuteCellCommand(SirenCellViewModel cell)
        {
            if (!IsBusy)
            {
                if (cell.ItemCommand != null)
                {
                    IsBusy = true;
                    cell.ItemCommand.Execute(cell);
                    IsBusy = false;
                }
            }
        }

        private async Task<ObservableCollection<SirenCellViewModel>> LoadCellVMs()
        {
            List<SirenCellViewModel> cells = new List<SirenCellViewModel>();

            foreach (var siren in await LoadData())
            {
                cells.Add(new SirenCellViewModel(siren)
                {
                    CellDisplayText = siren.Name,
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<SirensGenericSirenViewModel>(new DetailParameters() { Index = siren.Id, SerializedObject = _jsonConverter.SerializeObject(siren) }))
                });
            }

            return cells.ToObservableCollection();
        }

        private async Task<List<Sirens>> LoadData()
        {
            // The awaited read refreshes Wrapper.Sirens before it is returned.
            await _sirensService.ReadAsync();
            
            return _sirensService.Wrapper.Sirens;
        }
        #endregion
    }
}
