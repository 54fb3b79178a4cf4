/*
 * Lists the PGM entries read from the PGM service and opens a detail screen for the one the user
 * picks. Init starts the inherited periodic commands and builds one PgmCellViewModel per Pgm from
 * a fresh ReadAsync. Each cell's ItemCommand navigates to PgmGenericPgmViewModel, passing the
 * item's Id, label and JSON text. CellCommand routes a tapped cell to that command under the
 * IsBusy guard, which Refresh also uses. There is no save or reset here; the list is read-only
 * navigation.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.ViewModels;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace Amt2k.Core.ViewModels
{
    public class PgmViewModel : BaseViewModel
    {
        private readonly IPgmService _pgmService;
        private readonly ICentralService _centralService;
        /// <summary>
        /// Created lazily by the CellCommand getter and then reused.
        /// </summary>
        ICommand _cellCommand;

        /// <summary>
        /// Starts as an empty collection so the view can bind before Init's load completes. The
        /// setter raises change notification because the whole collection is replaced on load.
        /// </summary>
        private ObservableCollection<PgmCellViewModel> _cellsVMs = new ObservableCollection<PgmCellViewModel>();
        public ObservableCollection<PgmCellViewModel> CellsVMs
        {
            get { return _cellsVMs; }
            set
            {
                _cellsVMs = value;
                RaisePropertyChanged(() => CellsVMs);
            }
        }

        public ICommand CellCommand
        {
            get
            {
                // Builds the command on first access only; later reads return the same instance.
                return _cellCommand ??
                       (_cellCommand =
                           new MvxCommand<PgmCellViewModel>(ExecuteCellCommand));
            }
        }

        //*****************
        //*  Constructor  *
        //*****************
        public PgmViewModel(IPgmService pgmService, ICentralService centralService)
        {
            Title = "PGM";

            _pgmService = pgmService;
            _centralService = centralService;
            // Resolved from the MvvmCross container once, and used to serialize each Pgm for
            // navigation.
            _jsonConverter = Mvx.Resolve<IMvxJsonConverter>();
        }

        //**********
        //*  Init  *
        //**********
        public async void Init()
        {
            TimePeriodicTask = 10;

            this.StartPeriodicTaskCommand.Execute(null);
            StartPeriodicRefreshCommand.Execute(null);

            // The await means CellsVMs is replaced only after ReadAsync has finished. Because Init
            // is async void, that happens after Init returns.
            this.CellsVMs = await LoadCellVMs();
        }

        public override async Task Refresh()
        {
            // Skipped while IsBusy is held by a cell command or an unfinished refresh.
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;

                    // IsBusy is reset at the end of the main-thread lambda, after RefreshAsync and
                    // any reconnect.
                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                    {
                        var result = await _centralService.RefreshAsync();

                        if (result)
                        {
                            Mvx.Trace("... Menu Refreshed");
                        }
                        else
                        {
                            // A false refresh result shows a reconnect dialog and tries
                            // ConnectAsync once. The dialog is hidden only if that returns true.
                            UserDialogs.Instance.ShowLoading(
                                "Reconectando!\nAguarde...");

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
                }
            }
        }

        public void ExecuteCellCommand(PgmCellViewModel cell)
        {
            // Cells without an ItemCommand are ignored. IsBusy is set and cleared around a
            // synchronous Execute, so it only blocks refreshes that start during that call.
            if (!IsBusy && cell.ItemCommand != null)
            {
                IsBusy = true;

                cell.ItemCommand.Execute(cell);

                IsBusy = false;
            }
        }

        private readonly IMvxJsonConverter _jsonConverter;

        private async Task<ObservableCollection<PgmCellViewModel>> LoadCellVMs()
        {
            var cells = new List<PgmCellViewModel>();

            var items = await LoadData();

            foreach (var item in items)
            {
                // The format item {00:D} is index 0 with the D format and no precision, so there
                // is no zero padding: Id 3 gives "PGM 3" and Id 12 gives "PGM 12".
                var name = string.Format("PGM {00:D}", item.Id);

                cells.Add(
                    new PgmCellViewModel(item)
                    {
                        PgmName = name,
                        ItemCommand = new MvxCommand(() =>
                        {
                            // item and name are declared per iteration, so each cell's lambda
                            // opens its own Pgm. The item is sent as JSON text in
                            // SerializedObject, with its Id as Index.
                            ShowViewModel<PgmGenericPgmViewModel>(new DetailParameters
                            {
                                Index = item.Id,
                                Name = name,
                                SerializedObject = _jsonConverter.SerializeObject(item)
                            });
                        }),
                    });
            }

            return cells.ToObservableCollection();
        }

        private async Task<List<Pgm>> LoadData()
        {
            // Wrapper.PGMs is taken only after ReadAsync has completed.
            await _pgmService.ReadAsync();

            return _pgmService.Wrapper.PGMs;
        }
    }
}
