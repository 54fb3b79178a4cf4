/*
 * Edits the central's auto-activation inactivity time as one text value, with no editable cells.
 * Init reads the firmware list and loads the general configuration through
 * IGeneralService.ReadAsync. It copies the Autoactten item into InativityValue and then starts the
 * periodic tasks. Saving validates that value, replaces AutoActivation.Items with a list built
 * around it, writes it with UpdateAsync and reloads. Reset just rereads. On each timer tick,
 * Refresh pings the central through ICentralService and reconnects when that fails.
 */
using System.Threading.Tasks;
using Acr.UserDialogs;
using Amt2k.Core.Helpers;
using Amt2k.Core.Models;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System;
using System.Text;

namespace Amt2k.Core.ViewModels
{
    public class GeneralAutoActivate24NetViewModel : BaseCellViewModel
    {
        private readonly IGeneralService _generalService;
        private readonly ICentralService _centralService;
        private readonly IOnlineService _onlineService;
        private List<Item> firmware;
        public GeneralAutoActivate24NetViewModel(IGeneralService generalService, ICentralService centralService, IOnlineService onlineService)
        {
            _generalService = generalService;
            _centralService = centralService;
            _onlineService = onlineService;

            Title = "Auto-ativação";
            ShowBottomBar = true;
        }

        private string _inativityText = "Tempo de inatividade";
        public string InativityText { get { return _inativityText; } set { _inativityText = value; RaisePropertyChanged(() => InativityText); } }

        private string _inativityValue;
        public string InativityValue { get { return _inativityValue; } set { _inativityValue = value; RaisePropertyChanged(() => InativityValue); } }

        private string _timeValue;
        public string TimeValue { get { return _timeValue; } set { _timeValue = value; RaisePropertyChanged(() => TimeValue); } }

        /// <summary>
        /// All messages are collected in a StringBuilder and shown in one error dialog for 5000 ms.
        /// The method returns true only when nothing was appended. Only the Autoactten value is
        /// checked, through the IsValid0at99 extension.
        /// </summary>
        public bool Validate()
        {
            bool isValid = false;
            StringBuilder sb = new StringBuilder();



            if (!InativityValue.IsValid0at99())
            {
                sb.AppendLine("O tempo de inatividade deve ser menor ou igual a 99!");
            }

            if (sb.Length > 0)
            {
                UserDialogs.Instance.ShowError(sb.ToString(), 5000);
            }
            else
            {
                isValid = true;
            }
            return isValid;
        }

        /// <summary>
        /// Because this is async void, exceptions after the first await don't reach the caller. The
        /// order is firmware, cells, timers, then ReloadData, which reads the configuration a
        /// second time.
        /// </summary>
        public async void Init()
        {
            firmware = (await _onlineService.ReadFirmware()).FirmwareList;
            CellsVMs = await LoadCellVMs();
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute();
            StartPeriodicRefreshCommand.Execute();
            await ReloadData();
        }

        public override async Task Refresh()
        {
            // IsBusy is set here and cleared only inside the dispatched lambda once the refresh or
            // reconnect completes, so timer ticks in between are skipped. The try/catch wraps only
            // the queuing of the action; the lambda itself runs later on the main thread.
            if (!IsBusy)
            {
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
                            // The loading dialog is hidden only when ConnectAsync succeeds. After
                            // a failed reconnect it stays shown.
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

        /// <summary>
        /// Returns an empty collection; its only lasting effect is setting InativityValue from the
        /// freshly read Autoactten item. Find returns null when no item has that key, and the
        /// .Value read then throws.
        /// </summary>
        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            List<CellViewModel> cells = new List<CellViewModel>();



            List<Item> items = await LoadData();
            InativityValue = items.Find(x => x.Key == ItemKeys.Autoactten).Value;
            
            return cells.ToObservableCollection();
        }

        private async Task<List<Item>> LoadData()
        {
            await _generalService.ReadAsync();
            return _generalService.GeneralWrapper.AutoActivation.Items;
        }

        private async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        public override async Task ExecuteResetChangesCommand()
        {
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }

        public override async Task ExecuteSaveChangesCommand()
        {
            // Validate runs before the IsBusy check, so its error dialog can appear even while a
            // refresh holds IsBusy.
            if (Validate() && !IsBusy)
            {
                IsBusy = true;
                UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingMessage);
                await UpdateData();
                UserDialogs.Instance.HideLoading();
                IsBusy = false;
            }
        }

        private async Task UpdateData()
        {
            try
            {
               


                   // CellsVMs is empty after LoadCellVMs, so the list becomes just the Autoactten
                   // item. For example, InativityValue "15" gives Items = [{Key = Autoactten,
                   // Value = "15"}], which replaces everything AutoActivation held.
                   List<Item> currentItemModels = CellsVMs.Select(i => i.CurrentItemModel).ToList();
                   currentItemModels.Add(new Item { Key = ItemKeys.Autoactten, Value = InativityValue });
                    _generalService.GeneralWrapper.AutoActivation.Items = currentItemModels;


                    // Writes the configuration, then rereads it so InativityValue shows what the
                    // central stored.
                    await _generalService.UpdateAsync();
                    await ReloadData();
                   
            }
            catch (Exception ex)
            {
                // The failure is traced and shown for 5000 ms. Because it doesn't escape,
                // ExecuteSaveChangesCommand still hides the loading dialog and clears IsBusy.
                Mvx.Trace(ex.Message);
                UserDialogs.Instance.ShowError(ex.Message, 5000);
            }
        }
    }
}
