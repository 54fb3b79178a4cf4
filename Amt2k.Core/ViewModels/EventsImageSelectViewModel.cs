/*
 * Builds the list of photos for one event from the JSON item list passed in the navigation
 * parameters, one "Foto N" cell per image. Tapping a cell opens EventsImageDownloadViewModel with
 * the zero-based image index, the event id and the same JSON. The image count and the event id are
 * read by position from the deserialized list. Init starts both periodic commands before building
 * the cells, and Refresh keeps the connection alive in the same way as the other pages.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Amt2k.Core.Models;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.ViewModels;

namespace Amt2k.Core.ViewModels
{
    public class EventsImageSelectViewModel : BaseCellViewModel
    {
        private IMvxJsonConverter _jsonConverter;
        private readonly ICentralService _centralService;
        private string _eventDetailsJson = string.Empty;

        public EventsImageSelectViewModel(ICentralService centralService)
        {
            _centralService = centralService;
        }

        public async void Init(DetailParameters parameters)
        {
            //se inicia o timer
            TimePeriodicTask = 10;
            //se faz o atualização da buscas dos dados
            StartPeriodicTaskCommand.Execute();
            //se faz o atualização da buscas dos dados visual
            StartPeriodicRefreshCommand.Execute();

            // The JSON is kept so it can be forwarded unchanged to the download page.
            Title = "Selecione a foto do evento";
            _eventDetailsJson = parameters.SerializedObject;
            _jsonConverter = Mvx.Resolve<IMvxJsonConverter>();
            CellsVMs = await LoadCellVMs();
        }

        public override async Task Refresh()
        {
            // IsBusy is cleared only at the end of the dispatched lambda, so no second refresh
            // starts while one is still running on the main thread.
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;

                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                                                                                                {
                                                                                                    //será feito a conecção aqui se ouver perda de conecção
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
                catch (System.Exception exception)
                {
                    Mvx.Error(exception.Message);
                }
            }
        }

        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            var cells = new List<CellViewModel>();

            // Deserialized on a thread-pool task by LoadItems.
            var events = await LoadItems();

            //se faz a busca do index envia para outra view
            var numbOfEvents = int.Parse(events[5].Value);
            // The image count comes from events[5].Value and the event id from events[1].Id.
            // int.Parse throws FormatException on non-numeric text, and the indexer throws if the
            // list has fewer than six items. A count of "3" yields Foto 1 to Foto 3 with Index 0,
            // 1 and 2.
            for (var j = 0; j < numbOfEvents; j++)
            {
                // A new Item is created on each pass and holds the index as text. The command
                // reads pictureIndex.Id rather than j because j is one variable shared by every
                // pass, and it would equal numbOfEvents by the time any cell is tapped.
                var pictureIndex = new Item(ItemKeys.NumberOfImages, string.Empty, ItemType.Text);
                pictureIndex.Id = j.ToString();
                pictureIndex.Value = "Foto " + (j + 1);

                // The tapped cell passes Name "Foto N" (1-based), Index N−1, IndexAux set to the
                // event id, and the original JSON.
                cells.Add(new CellViewModel
                {
                    CellDisplayText = pictureIndex.Value,
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => ShowViewModel<EventsImageDownloadViewModel>(new DetailParameters() { Name = "Foto " + (int.Parse(pictureIndex.Id) + 1), Index = int.Parse(pictureIndex.Id), IndexAux = int.Parse(events[1].Id), SerializedObject = _eventDetailsJson }))
                });
            }

            return cells.ToObservableCollection();
        }

        private async Task<List<Item>> LoadItems()
        {
            // The JSON must be set by Init before this runs; the converter is resolved there too.
            return await new TaskFactory().StartNew(() =>
            {
                return _jsonConverter.DeserializeObject<List<Item>>(_eventDetailsJson);
            });
        }
    }
}
