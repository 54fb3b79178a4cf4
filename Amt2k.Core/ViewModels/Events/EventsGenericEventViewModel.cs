/*
 * Shows the detail items of one event. Init takes a title and a JSON item list from its
 * DetailParameters, deserializes the list on a separate task and turns each item into a display
 * cell. An item keyed as a requested event image with a positive count gets an extra action cell,
 * which opens EventsImageSelectViewModel with the same JSON. While the view is open, a periodic
 * refresh polls the central service and tries to reconnect when polling fails.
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
using System.Threading.Tasks;
using Acr.UserDialogs;

namespace Amt2k.Core.ViewModels
{
    public class EventsGenericEventViewModel : BaseCellViewModel
    {
        private IMvxJsonConverter _jsonConverter;
        private readonly ICentralService _centralService;
        /// <summary>
        /// Holds the JSON item list received in Init, kept so that the image-selection view can be
        /// handed the same payload.
        /// </summary>
        private string _eventDetailsJson = string.Empty;

        public EventsGenericEventViewModel(ICentralService centralService)
        {
            _centralService = centralService;
        }

        public async void Init(DetailParameters parameters)
        {
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute(null);
            StartPeriodicRefreshCommand.Execute(null);
            Title = parameters.Name;
            _eventDetailsJson = parameters.SerializedObject;
            // This is resolved here rather than in the constructor, and it must be set before
            // LoadCellVMs runs, because LoadItems deserializes with it.
            _jsonConverter = Mvx.Resolve<IMvxJsonConverter>();
            CellsVMs = await LoadCellVMs();
        }

        public override async Task Refresh()
        {
            if (IsBusy == false)
            {
                try
                {
                    IsBusy = true;
                    // Refresh returns as soon as the work is queued on the main thread. IsBusy
                    // stays true until the queued lambda finishes, so any refresh that arrives in
                    // the meantime is skipped.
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
                            // The reconnect loader is hidden only when ConnectAsync succeeds;
                            // otherwise it stays on screen.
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

        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            var cells = new List<CellViewModel>();
            foreach (var item in await LoadItems())
            {
                cells.Add(new CellViewModel(item, null)
                {
                    CellDisplayText = item.Name,
                });

                // The && limits int.Parse to the image key. For a Value of "3", a "Baixar Imagens"
                // cell follows the item and passes "3" as Name. A non-numeric Value makes
                // int.Parse throw out of LoadCellVMs.
                if (item.Key == ItemKeys.ImagemDeEventoRequisitada && int.Parse(item.Value) > 0)
                {
                    cells.Add(new CellViewModel(null, null)
                    {
                        CellDisplayText = "Baixar Imagens",
                        CellIsDescription = true,
                        ItemCommand = new MvxCommand(() =>
                        {
                            ShowViewModel<EventsImageSelectViewModel>(new DetailParameters {Name = item.Value, SerializedObject = _eventDetailsJson});
                        }),
                    });
                }
            }
            return cells.ToObservableCollection();
        }

        private async Task<List<Item>> LoadItems()
        {
            // Deserializing runs on a task started by a new TaskFactory, and Init awaits the
            // result.
            return await new TaskFactory().StartNew(() =>
            {
                return _jsonConverter.DeserializeObject<List<Item>>(_eventDetailsJson);
            });
        }
    }
}
