/*
 * Edits the phone numbers stored in the central as a list of text cells. Init reads the firmware
 * list first, then starts the periodic tasks, then loads cells from the service's PhoneNumbers
 * list. On AMT 8000 the RECEPTORA_TELEFONE entry is hidden when loading and put back when saving,
 * so the written list keeps its slot. Validate checks each shown number by its position in the
 * cells field. Save writes the items through UpdateAsync and reloads.
 */
using Amt2k.Core.Services;
using Acr.UserDialogs;
using Amt2k.Core.Helpers;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.File;
using Cirrious.MvvmCross.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Amt2k.Protocol.Models;
using System.Threading.Tasks;
using System;
using System.Text;

namespace Amt2k.Core.ViewModels
{
    public class CommunicationTelephonesViewModel : BaseCellViewModel
    {
        #region Fields

        private readonly ICommunicationService _communicationService;
        private readonly ICentralService _centralService;
        private readonly IOnlineService _onlineService;

        /// <summary>
        /// Kept from LoadCellVMs for Validate. The indexes follow the filtered list, so on AMT 8000
        /// each index after the hidden entry refers to the next item of the service list.
        /// </summary>
        List<CellViewModel> cells;
        List<Item> firmware;

        #endregion

        #region Constructor

        public CommunicationTelephonesViewModel(ICommunicationService communicationService, ICentralService centralService, IOnlineService onlineService)
        {
            _centralService = centralService;

            //Dependency Injection
            _communicationService = communicationService; 
            _onlineService = onlineService;

            Title = "Telefones";

            ShowBottomBar = true;
        }

        /// <summary>
        /// The firmware is read before anything else because both LoadCellVMs and Validate depend
        /// on firmware[0].
        /// </summary>
        public async void Init()
        {
            var firmwareWrapper = await _onlineService.ReadFirmware();
            firmware = firmwareWrapper.FirmwareList;

            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute(null);
            StartPeriodicRefreshCommand.Execute(null);
            
            await ReloadData();          
        }

        #endregion

        #region Methods
        /// <summary>
        /// Refreshes the communication.
        /// </summary>
        /// <returns>The communication.</returns>
        public override async Task Refresh()
        {
            // IsBusy is cleared inside the posted lambda, after Refresh has already returned.
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;
                    Mvx.Resolve<Cirrious.CrossCore.Core.IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                    {
                        if (await _centralService.RefreshAsync())
                        {
                            Mvx.Trace("... Menu Refreshed");
                            IsBusy = false;
                            return;
                        }

                        UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
                        Mvx.Trace("... Connection Lost");
                        if (await _centralService.ConnectAsync())
                        {
                            UserDialogs.Instance.HideLoading();
                            IsBusy = false;
                            return;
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
        /// Every non-empty number must pass IsValidTelephone. An empty value is accepted even when
        /// that check fails, so a slot can be cleared. All failures are shown together, and true is
        /// returned only when none occurred. LoadCellVMs must have run first.
        /// </summary>
        private bool Validate()
        {
            var valid = false;
            var message = new StringBuilder();

            if (!ValidationHelpers.IsValidTelephone(cells[0].ItemValue))
            {
                if (cells[0].ItemValue != String.Empty)
                    message.AppendLine("Monitoramento #1 deve conter somente números com no máximo 20 dígitos!");
            }

            if (!ValidationHelpers.IsValidTelephone(cells[1].ItemValue))
            {
                if (cells[1].ItemValue != String.Empty)
                    message.AppendLine("Monitoramento #2 deve conter somente números com no máximo 20 dígitos!");
            }

            if (!ValidationHelpers.IsValidTelephone(cells[2].ItemValue))
            {
                if (cells[2].ItemValue != String.Empty)
                    message.AppendLine("Computador deve conter somente números com no máximo 20 dígitos!");
            }

            if (!ValidationHelpers.IsValidTelephone(cells[3].ItemValue))
            {
                if (cells[3].ItemValue != String.Empty)
                    message.AppendLine("Pessoal #1 deve conter somente números com no máximo 20 dígitos!");
            }

            if (!ValidationHelpers.IsValidTelephone(cells[4].ItemValue))
            {
                if (cells[4].ItemValue != String.Empty)
                    message.AppendLine("Pessoal #2 deve conter somente números com no máximo 20 dígitos!");
            }

            if (!ValidationHelpers.IsValidTelephone(cells[5].ItemValue))
            {
                if (cells[5].ItemValue != String.Empty)
                    message.AppendLine("Pessoal #3 deve conter somente números com no máximo 20 dígitos!");
            }

            if (!ValidationHelpers.IsValidTelephone(cells[6].ItemValue))
            {
                if (cells[6].ItemValue != String.Empty)
                    message.AppendLine("Pessoal #4 deve conter somente números com no máximo 20 dígitos!");
            }

            // AMT 8000 shows one cell fewer because of the hidden entry, so index 7 is checked
            // only on other models.
            if (firmware[0].Value != "AMT 8000")
            {
                if (!ValidationHelpers.IsValidTelephone(cells[7].ItemValue))
                {
                    if (cells[7].ItemValue != String.Empty)
                        message.AppendLine("Pessoal #5 deve conter somente números com no máximo 20 dígitos!");
                }
            }

            if (message.Length > 0)
            {
                UserDialogs.Instance.ShowError(message.ToString(), 5000);
            }
            else
            {
                valid = true;
            }
            return valid;
        }

        /// <summary>
        /// Replaces the cells field with cells in service order. All cells are plain entries
        /// without a command.
        /// </summary>
        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            cells = new List<CellViewModel>();

            foreach (var item in await LoadData())
            {
                // Only RECEPTORA_TELEFONE is hidden, and only on AMT 8000.
                if (firmware[0].Value == "AMT 8000")
                {
                    if (item.Key != ItemKeys.RECEPTORA_TELEFONE)
                    {
                        cells.Add(new CellViewModel(item)
                        {
                            CellDisplayText = item.Name
                        });
                    }
                }
                else
                {
                    cells.Add(new CellViewModel(item)
                    {
                        CellDisplayText = item.Name
                    });
                }
                    
            }
                
            return cells.ToObservableCollection();
        }

        /// <summary>
        /// Re-reads before returning, so reload and reset discard unsaved edits.
        /// </summary>
        private async Task<List<Item>> LoadData()
        {
            await _communicationService.ReadAsync();

            return _communicationService.CommunicationWrapper.PhoneNumbers;
        }

        /// <summary>
        /// Reloads the data.
        /// </summary>
        /// <returns>The data.</returns>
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
            // Validate runs first and can show its dialog even while IsBusy is set.
            if (Validate() && IsBusy == false)
            {
                IsBusy = true;
                UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingMessage);

                await UpdateData();

                UserDialogs.Instance.HideLoading();
                IsBusy = false;
            }
        }

        /// <summary>
        /// Takes the items in display order and replaces PhoneNumbers. Errors are traced and shown,
        /// not rethrown.
        /// </summary>
        private async Task UpdateData()
        {
            try
            {
                var items = CellsVMs.Select(i => i.CurrentItemModel).ToList();
                
                //Adiciona o campo receptora de telefone
                //pois no AMT 8000 a receptora de telefone não existe, sendo somente uma
                //interface entre a central e o PC
                if (firmware[0].Value == "AMT 8000")
                {
                    // Rebuilds the list by moving each item to the end in order, which keeps the
                    // order. When the third item is moved, the empty receptor item is appended
                    // just before it. For [A,B,C,D]: [B,C,D,A], [C,D,A,B], [D,A,B,R,C], then
                    // [A,B,R,C,D]. With fewer than three items, R is never added.
                    var listItems = CellsVMs.Select(i => i.CurrentItemModel).ToList();
                    var index = 0;

                    foreach (var item in items)
                    {
                        listItems.Remove(item);

                        if (index == 2)
                        {
                            listItems.Add(new Item(ItemKeys.RECEPTORA_TELEFONE, "", ItemType.Text));
                        }

                        listItems.Add(item);
                        index++;
                    }

                    items = listItems;
                }
                // On AMT 8000 the list written here holds the receptor entry again, with an empty
                // value.
                _communicationService.CommunicationWrapper.PhoneNumbers = items;

                await _communicationService.UpdateAsync();
                await ReloadData();
            }
            catch (Exception ex)
            {
                Mvx.Trace(ex.Message);
                UserDialogs.Instance.ShowError(ex.Message, 5000);
            }
        }
        #endregion
    }
}
