/*
 * Lets the user download one event image from the central and hand it back to the view, either as
 * a Base64 string or as raw bytes. Init must run first: it takes the event index from IndexAux and
 * the image index from Index in the navigation parameters. Each download pauses the periodic
 * refresh while IEventsService.DownloadImage fetches the image as a list of chunks, then restarts
 * it and joins the chunks into one buffer. When the service returns null, the error dialog quotes
 * the latest entry of the shared DataService protocol error list and then clears that list.
 * Refresh keeps the connection alive and reconnects when a refresh fails.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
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
    public class EventsImageDownloadViewModel : BaseCellViewModel
    {
        private IMvxJsonConverter _jsonConverter;
        private readonly ICentralService _centralService;
        private readonly IEventsService _eventsService;
        /// <summary>
        /// Holds the chunks from the latest download call; each call overwrites it, and it is null
        /// after a failed call.
        /// </summary>
        private List<byte[]> imageList;
        /// <summary>
        /// eventIndex comes from IndexAux and imageIndex from Index; both go unchanged to
        /// IEventsService.DownloadImage.
        /// </summary>
        private int eventIndex;
        private int imageIndex;
        private string _eventDetailsJson = string.Empty;

        public EventsImageDownloadViewModel(ICentralService centralService, IEventsService eventsService)
        {
            _centralService = centralService;
            _eventsService = eventsService;
        }

        /// <summary>
        /// Starts the periodic task, stores the title and the serialized JSON, resolves the
        /// converter and assigns the cell list. The two indices are set only after that awaited
        /// load. Because the method is async void, the caller does not wait for any of it.
        /// </summary>
        public async void Init(DetailParameters parameters)
        {

            StartPeriodicTaskCommand.Execute();

            Title = parameters.Name;
            _eventDetailsJson = parameters.SerializedObject;
            _jsonConverter = Mvx.Resolve<IMvxJsonConverter>();
            CellsVMs = await LoadCellVMs();

            eventIndex = parameters.IndexAux;
            imageIndex = parameters.Index;
        }

        public async Task<string> DownloadImage()
        {
            // Periodic refresh is cancelled for the transfer and restarted as soon as the chunks
            // arrive, before they are joined.
            CancelPeriodicRefreshCommand.Execute();
            UserDialogs.Instance.ShowLoading("Baixando imagem");

            imageList = await _eventsService.DownloadImage(eventIndex, imageIndex);
            StartPeriodicRefreshCommand.Execute();

            // Two passes: the first sums the chunk lengths to size the buffer, the second copies
            // each chunk at the running offset. For chunks of 3 and 5 bytes, allBytesCount is 8,
            // the first copy lands at offset 0, bufferIndex becomes 3, and the second copy fills
            // offsets 3 to 7.
            var allBytesCount = 0;
            if (imageList != null)
            {
                foreach (var item in imageList)
                {
                    allBytesCount += item.Length;
                }

                var allBytes = new byte[allBytesCount];
                var bufferIndex = 0;
                for (var i = 0; i < imageList.Count; i++)
                {
                    Array.Copy(imageList[i], 0, allBytes, bufferIndex, imageList[i].Length);
                    bufferIndex += imageList[i].Length;
                }

                // Every 3 input bytes become 4 characters, so the 8-byte example above encodes to
                // 12 characters.
                var base64 = Convert.ToBase64String(allBytes);

                UserDialogs.Instance.HideLoading();

                UserDialogs.Instance.ShowSuccess("Download realizado com sucesso", 2000);

                return base64;
            }
            else
            {
                // On a null result the message gains the newest entry of the shared error list,
                // and the list is cleared so the same reason is not shown again. An empty list
                // leaves only the generic text.
                var protocolErrors = DataService.Instance.OnlineInformation.Central.ProtocolErrors.ErrorList;
                var menssageError = "Ocorreu um erro ao tentar baixar a imagem.";
                if (protocolErrors.Count > 0)
                {
                    menssageError += " \nMotivo: " + Enumerable.Last(protocolErrors);
                    DataService.Instance.OnlineInformation.Central.ProtocolErrors.ErrorList.Clear();
                }
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.ShowError(menssageError, 2000);
            }

            // Reached only through the failure branch.
            return null;
        }

        /// <summary>
        /// Same download and joining as DownloadImage, but returns the joined bytes without Base64
        /// encoding; null on failure.
        /// </summary>
        public async Task<byte[]> DownloadImageIos()
        {
            CancelPeriodicRefreshCommand.Execute();
            UserDialogs.Instance.ShowLoading("Baixando imagem");

            imageList = await _eventsService.DownloadImage(eventIndex, imageIndex);
            StartPeriodicRefreshCommand.Execute();

            var allBytesCount = 0;
            if (imageList != null)
            {
                foreach (var item in imageList)
                {
                    allBytesCount += item.Length;
                }

                var allBytes = new byte[allBytesCount];
                var bufferIndex = 0;
                for (var i = 0; i < imageList.Count; i++)
                {
                    Array.Copy(imageList[i], 0, allBytes, bufferIndex, imageList[i].Length);
                    bufferIndex += imageList[i].Length;
                }

                UserDialogs.Instance.HideLoading();

                UserDialogs.Instance.ShowSuccess("Download realizado com sucesso", 2000);

                return allBytes;
            }
            else
            {
                var protocolErrors = DataService.Instance.OnlineInformation.Central.ProtocolErrors.ErrorList;
                var menssageError = "Ocorreu um erro ao tentar baixar a imagem.";
                if (protocolErrors.Count > 0)
                {
                    menssageError += " \nMotivo: " + Enumerable.Last(protocolErrors);
                    DataService.Instance.OnlineInformation.Central.ProtocolErrors.ErrorList.Clear();
                }
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.ShowError(menssageError, 2000);
            }

            return null;
        }
        public override async Task Refresh()
        {
            // IsBusy blocks overlapping refreshes. It is reset inside the dispatched lambda, so it
            // stays true until RefreshAsync or the reconnect attempt has finished on the main
            // thread.
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;

                    // The try/catch wraps only the dispatch request; exceptions thrown inside the
                    // async lambda once it runs do not reach this catch.
                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                    {
                        //será feito a conecção aqui se ouver perda de conecção
                        if (await _centralService.RefreshAsync())
                        {
                            Mvx.Trace("... Image Event Refreshed");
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

        /// <summary>
        /// Returns an empty collection, so this page shows no cells.
        /// </summary>
        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            return new List<CellViewModel>().ToObservableCollection();
        }

        private async Task<List<Item>> LoadItems()
        {
            // Deserializes the serialized parameters into an item list on a thread-pool task.
            return await new TaskFactory().StartNew(() =>
            {
                return _jsonConverter.DeserializeObject<List<Item>>(_eventDetailsJson);
            });
        }
    }
}
