/*
 * Shows the panel's controls as a tappable list and opens a detail screen for the chosen one. Init
 * starts the periodic work inherited from BaseCellViewModel, then awaits the control service's
 * read. It turns each control with an Id below 99 into a ControlCellViewModel whose command
 * navigates to ControlsGenericViewModel. Taps arrive through CellCommand, which runs the cell's
 * own command only while IsBusy is false. Refresh shares that IsBusy flag: it asks the central
 * service to refresh on the main thread and, on failure, shows a loading dialog and tries to
 * reconnect.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Collections.ObjectModel;

using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Platform;

using Cirrious.MvvmCross.ViewModels;

using Amt2k.Protocol.Models;

using Amt2k.Core.Services;

using Acr.UserDialogs;

namespace Amt2k.Core.ViewModels
{
	public class ControlsListViewModel : BaseCellViewModel
	{
        #region Properties
        private ObservableCollection<ControlCellViewModel> _cellsVMs = new ObservableCollection<ControlCellViewModel>();
        public ObservableCollection<ControlCellViewModel> CellsVMs
        {
            get
            {
                return _cellsVMs;
            }
            set
            {
                _cellsVMs = value;
                RaisePropertyChanged(() => CellsVMs);
            }
        }

        private ICommand _cellCommand;
        public ICommand CellCommand
        {
            get
            {
                // Created on first read and cached, so every binding gets the same command
                // instance.
                return _cellCommand ?? (_cellCommand = new MvxCommand<ControlCellViewModel>(ExecuteCellCommand));
            }
        }

        private readonly IControlService _controlService;
        private readonly ICentralService _centralService;
		private IMvxJsonConverter _jsonConverter;
        #endregion

		public ControlsListViewModel(IControlService controlService, ICentralService centralService)
        {
            Title = WordsAndPhrases.ControlsViewTitle;
            ShowBottomBar = false;

            _controlService = controlService;
            _centralService = centralService;
			_jsonConverter = Mvx.Resolve<IMvxJsonConverter>();
			
        }

        public async override  Task Refresh()
        {
            // A refresh requested while another one or a cell command is running is skipped rather
            // than queued.
            if (!IsBusy)
            {
                // The try covers only the dispatch request; the async lambda runs later on the
                // main thread, so anything it throws does not reach this catch.
                try
                {
                    IsBusy = true;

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

                            // IsBusy is cleared inside the lambda, after the refresh or reconnect
                            // attempt finishes, not when Refresh returns.
                            IsBusy = false;
                        });
                }
                catch (Exception ex)
                {
                    Mvx.Error(ex.Message);
                }
            }
        }
        public async void Init()
        {
            TimePeriodicTask = 10;

			StartPeriodicTaskCommand.Execute(null);
			StartPeriodicRefreshCommand.Execute(null);

            // Cells are assigned only after the control service's read completes; until then
            // CellsVMs keeps its initial empty collection.
            CellsVMs = await LoadCellVMs();
        }

        public void ExecuteCellCommand(ControlCellViewModel cell)
        {
            if(!IsBusy)
            {
                if(cell.ItemCommand !=null )
                {
                    // The flag is set and cleared around a synchronous Execute, so it blocks
                    // Refresh only while the command itself runs.
                    IsBusy = true;
                    cell.ItemCommand.Execute(cell);
                    IsBusy = false;
                }
            }
        }
        async Task<ObservableCollection<ControlCellViewModel>> LoadCellVMs()
        {
            var cells = new List<ControlCellViewModel>();

            var controls = await LoadData();

            foreach (var control in controls)
            {
                // Controls with an Id of 99 or above get no cell.
                if(control.Id <99)
                {
                    cells.Add(new ControlCellViewModel(control)
                    {
                        CellDisplayText = control.Name,
                        CellIsDescription = true,
                        ItemCommand = new MvxCommand(() => 
                        {
                            // The control is serialized when the cell is tapped, not when the list
                            // is built; each foreach iteration's closure captures its own control.
                            ShowViewModel<ControlsGenericViewModel>(new DetailParameters{Index = control.Id, SerializedObject = _jsonConverter.SerializeObject(control)});
                        })
                    });
                }
            }

			return cells.ToObservableCollection();
        }

        async Task<List<Controls>> LoadData()
        {
            await _controlService.ReadAsync();

			// Returns the list held by the service's Wrapper once ReadAsync has filled it.
			return _controlService.Wrapper.Controls;
        }
	}
}
