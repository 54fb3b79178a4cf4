/*
 * Lists the panel's events. Init stops polling, downloads the events through IEventsService, then
 * restarts polling, reads the firmware list and builds one numbered cell per event. Events are
 * re-sorted by date and time unless the first firmware entry names one of two models. A tap goes
 * through CellCommand to the cell's own command. That command serializes the event's items to JSON
 * and opens EventsGenericEventViewModel, using the event name as its title.
 */
using Amt2k.Core.Helpers;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;

namespace Amt2k.Core.ViewModels
{
    public class EventsViewModel : BaseCellViewModel
    {
        private ObservableCollection<EventCellViewModel> _cellsVMs = new ObservableCollection<EventCellViewModel>();
        public ObservableCollection<EventCellViewModel> CellsVMs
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
            // The command is created on the first read and reused afterwards, so the binding
            // always receives the same instance.
            get { return _cellCommand = _cellCommand ?? new MvxCommand<EventCellViewModel>(ExecuteCellCommand); }
        }

        private readonly ICentralService _centralService;
        private readonly IEventsService _eventsService;
        private readonly IOnlineService _onlineService;
        private bool _donwloadWrapper = true;
        private List<Item> firmware;
        private IMvxJsonConverter _jsonConverter;

        public EventsViewModel(IEventsService eventsService, ICentralService centralService, IOnlineService onlineService)
        {
            Title = "Eventos";
            _eventsService = eventsService;
            _centralService = centralService;
            _onlineService = onlineService;
            _jsonConverter = Mvx.Resolve<IMvxJsonConverter>();
        }

        public async void Init()
        {
            TimePeriodicTask = 10;
            // The periodic task and refresh are cancelled before the download. They are restarted
            // only after SaveAsync returns and the success message is shown.
            CancelPeriodicTaskCommand.Execute(null);
            CancelPeriodicRefreshCommand.Execute(null);

            UserDialogs.Instance.ShowLoading("Baixando eventos");
            await _eventsService.SaveAsync();
            UserDialogs.Instance.HideLoading();
            UserDialogs.Instance.ShowSuccess("Download realizado com sucesso", 3000);

            StartPeriodicRefreshCommand.Execute(null);
            StartPeriodicTaskCommand.Execute(null);

            // This must finish before LoadCellVMs, which reads firmware[0] to decide whether to
            // sort.
            var firmwareDesc = await _onlineService.ReadFirmware();
            firmware = firmwareDesc.FirmwareList;

            CellsVMs = await LoadCellVMs();
        }

        public void ExecuteCellCommand(EventCellViewModel cell)
        {
            // Cells with no ItemCommand are ignored. A tap that arrives while a refresh holds
            // IsBusy is dropped. IsBusy is raised only for the length of the synchronous Execute
            // call.
            if (IsBusy == false && cell.ItemCommand != null)
            {
                IsBusy = true;
                cell.ItemCommand.Execute(cell);
                IsBusy = false;
            }
        }

        public override async Task Refresh()
        {
            if (IsBusy == false)
            {
                try
                {
                    IsBusy = true;
                    // This follows the same poll-then-reconnect flow as the other views. IsBusy is
                    // cleared only inside the queued lambda.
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
                        IsBusy = false;
                    });
                }
                catch (Exception ex)
                {
                    Mvx.Error(ex.Message);
                }
            }
        }

        private async Task<ObservableCollection<EventCellViewModel>> LoadCellVMs()
        {
            var cells = new List<EventCellViewModel>();
            var events = await LoadData();
            // A null list means the service's Wrapper was still null after reading. In that case
            // an error is shown for 3 seconds and the view gets an empty list.
            if (events == null)
            {
                UserDialogs.Instance.ShowError("Ocorreu um problema durante o download.", 3000);
                return cells.ToObservableCollection();
            }
            //Sorting the events, except for AMT 8000 and ANM 24 NET
            if (firmware[0].Value != "AMT 8000" && firmware[0].Value != "ANM 24 NET")
            {
                // Each OrderByDescending is stable, so the last key applied becomes the primary
                // one. Events therefore end up ordered by the year text, then month, then day,
                // then time, all descending and all compared as strings. For 05/03/2016 and
                // 20/02/2016 the years tie and "03" sorts above "02", so the March event comes
                // first.
                events = events.OrderByDescending(x => x.Time.Value).ToList();
                events = events.OrderByDescending(x => x.Date.Value.Split('/').ElementAt(0)).ToList();
                events = events.OrderByDescending(x => x.Date.Value.Split('/').ElementAt(1)).ToList();
                events = events.OrderByDescending(x => x.Date.Value.Split('/').ElementAt(2)).ToList();
            }
            // Numbering starts at 1 and follows the order after sorting, giving display texts such
            // as "1 - <event name> <user>".
            var eventCount = 1;
            foreach (var _event in events)
            {
                // The tap command captures this iteration's _event. Its Items are serialized only
                // when the cell is actually tapped.
                cells.Add(new EventCellViewModel(_event, null)
                {
                    CellDisplayText = string.Format("{0} - {1} {2}", eventCount, _event.Name.Value, _event.User.Value),
                    CellDisplaySubText = string.Format("{0:dd/MM/yyyy} {1:HH:mm:ss}", _event.Date.Value, _event.Time.Value),
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() =>
                    {
                        //This seems to be the only stable way of showing sequenced views when a geenric parameter type is passed through the ViewModel
                        ShowViewModel<EventsGenericEventViewModel>(new DetailParameters {Name = _event.Name.Value, SerializedObject = _jsonConverter.SerializeObject(_event.Items)});
                    })
                });
                eventCount++;
            }
            return cells.ToObservableCollection();
        }

        private async Task<List<Event>> LoadData()
        {
            // ReadAsync fills _eventsService.Wrapper, which is checked only after the read
            // completes.
            await _eventsService.ReadAsync();
            if (_eventsService.Wrapper == null)
            {
                return null;
            }
            return _eventsService.Wrapper.Events;
        }
    }
}
