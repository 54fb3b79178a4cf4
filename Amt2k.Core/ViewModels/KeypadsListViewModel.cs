/*
 * Shows the keypads read from the keypads service as a list of KeypadCellViewModel cells, each
 * opening KeypadsGenericKeypadViewModel with the keypad's Id and its JSON. The view binds one
 * shared CellCommand, which forwards a tapped cell to that cell's own ItemCommand while IsBusy is
 * false. Init starts the periodic tasks and loads the list once. Refresh only checks the central
 * connection and reconnects when it is lost. KeypadCellViewModel is a small bindable cell holding
 * a Keypads model, display texts, flags and a command.
 */
using Acr.UserDialogs;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Amt2k.Core.ViewModels
{
    public class KeypadsListViewModel : BaseCellViewModel
    {
        /// <summary>
        /// Created on the first read of CellCommand and reused afterwards.
        /// </summary>
        ICommand _cellCommand;

        private readonly IKeypadsService _keypadsService;
        private readonly ICentralService _centralService;

        private IMvxJsonConverter _jsonConverter;

        /// <summary>
        /// Starts empty, so bindings see an empty list until the load in Init completes.
        /// </summary>
        private ObservableCollection<KeypadCellViewModel> _cellsVMs = new ObservableCollection<KeypadCellViewModel>();

        public ObservableCollection<KeypadCellViewModel> CellsVMs
        {
            get
            {
                return _cellsVMs;
            }
            set
            {
                // Replacing the collection raises the change notice; changes inside it rely on the
                // ObservableCollection's own events.
                _cellsVMs = value; RaisePropertyChanged(() => CellsVMs);
            }
        }

        public ICommand CellCommand
        {
            get
            {
                return _cellCommand = _cellCommand ?? new MvxCommand<KeypadCellViewModel>(ExecuteCellCommand);
            }
        }

        /// <summary>
        /// The JSON converter is resolved here, so it is ready before Init builds the navigation
        /// commands that serialize each keypad.
        /// </summary>
        public KeypadsListViewModel(IKeypadsService keypadService, ICentralService centralService)
        {
            Title = "Teclados";
            ShowBottomBar = false;

            _keypadsService = keypadService;
            _centralService = centralService;

            _jsonConverter = Mvx.Resolve<IMvxJsonConverter>();
        }

        /// <summary>
        /// Guarded by IsBusy, which ExecuteCellCommand also sets. Busy is cleared only when the
        /// posted main-thread work ends, after either a successful refresh or a reconnect attempt.
        /// </summary>
        public async override Task Refresh()
        {
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;

                    Mvx.Resolve<IMvxMainThreadDispatcher>()
                        .RequestMainThreadAction(async () =>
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
                        });
                }
                catch (Exception e) { Mvx.Error(e.Message); }
            }
        }

        /// <summary>
        /// The periodic tasks start before the list is loaded. Being async void, the load finishes
        /// after Init returns.
        /// </summary>
        public async void Init()
        {
            TimePeriodicTask = 10.0;
            StartPeriodicTaskCommand.Execute();
            StartPeriodicRefreshCommand.Execute();

            CellsVMs = await LoadCellVMs();
        }

        /// <summary>
        /// Does nothing while busy or for a cell without a command. IsBusy wraps a synchronous
        /// Execute, so it blocks only taps arriving during that call; for the commands built in
        /// LoadCellVMs, the call only issues ShowViewModel.
        /// </summary>
        public void ExecuteCellCommand(KeypadCellViewModel cell)
        {
            if (!IsBusy && cell.ItemCommand != null)
            {
                IsBusy = true;
                cell.ItemCommand.Execute(cell);
                IsBusy = false;
            }
        }

        private async Task<ObservableCollection<KeypadCellViewModel>> LoadCellVMs()
        {
            List<KeypadCellViewModel> cells = new List<KeypadCellViewModel>();

            var dataList = await LoadData();

            foreach (var keypad in dataList)
            {
                // Unlike the controls list, the Index passed on is the keypad's own Id, not a list
                // position.
                cells.Add(new KeypadCellViewModel(keypad)
                {
                    CellDisplayText = keypad.Name,
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() =>
                        ShowViewModel<KeypadsGenericKeypadViewModel>(new DetailParameters() { Index = keypad.Id, SerializedObject = _jsonConverter.SerializeObject(keypad) }))
                });
            }

            return cells.ToObservableCollection();
        }

        /// <summary>
        /// Awaits a read into the service first, then returns the Keypads list held by the
        /// service's wrapper.
        /// </summary>
        private async Task<List<Keypads>> LoadData()
        {
            await _keypadsService.ReadAsync();

            return _keypadsService.Wrapper.Keypads;
        }
    }

    /// <summary>
    /// Binding wrapper around one Keypads item. The model is set once in the constructor and
    /// exposed read-only through CurrentItemModel.
    /// </summary>
    public class KeypadCellViewModel : MvxViewModel
    {
        private Keypads Model;

        private ICommand _itemCommand;
        private string _cellDisplayText;
        private string _cellDisplayDescription;
        private bool _cellIsDescription;
        private bool _cellIsDisplayItem;

        public Keypads CurrentItemModel
        {
            get
            {
                return Model;
            }
        }

        public string CellDisplayText
        {
            get
            {
                return _cellDisplayText;
            }
            set
            {
                _cellDisplayText = value;
                RaisePropertyChanged(() => CellDisplayText);
            }
        }

        public string CellDisplayDescription
        {
            get
            {
                return _cellDisplayDescription;
            }
            set
            {
                _cellDisplayDescription = value;
                RaisePropertyChanged(() => CellDisplayDescription);
            }
        }

        public bool CellIsDescription
        {
            get
            {
                return _cellIsDescription;
            }
            set
            {
                _cellIsDescription = value;
                RaisePropertyChanged(() => CellIsDescription);
            }
        }

        public bool CellIsDisplayItem
        {
            get
            {
                return _cellIsDisplayItem;
            }
            set
            {
                _cellIsDisplayItem = value;
                RaisePropertyChanged(() => CellIsDisplayItem);
            }
        }

        /// <summary>
        /// CellHasDisplayText and CellHasDisplayDescription are computed from the backing fields on
        /// each read and raise no change notice of their own.
        /// </summary>
        public bool CellHasDisplayText
        {
            get
            {
                return !String.IsNullOrEmpty(_cellDisplayText);
            }
        }

        public bool CellHasDisplayDescription
        {
            get
            {
                return !String.IsNullOrEmpty(_cellDisplayDescription);
            }
        }

        public ICommand ItemCommand
        {
            get
            {
                return _itemCommand;
            }
            set
            {
                _itemCommand = value;
                RaisePropertyChanged(() => ItemCommand);
            }
        }

        /// <summary>
        /// Both arguments are optional. The command is stored in the field directly, so no change
        /// notice is raised during construction.
        /// </summary>
        public KeypadCellViewModel(Keypads model = null, ICommand itemCommand = null)
        {
            Model = model;
            _itemCommand = itemCommand;
        }
    }
}
