/*
 * Shows a single switch cell for sensor test mode, with its value taken from VerifyModeTest.
 * Toggling the cell flips its value and mirrors it into the static opcaoModeTest, using 1 for on
 * and 0 for off. Save sends that value to EnableDisableModeTest and shows a success or error
 * message depending on the boolean result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;

namespace Amt2k.Core.ViewModels
{
    public class ModeTestViewModel : BaseCellViewModel
    {
        private readonly ISensorService _sensorService;

        public ModeTestViewModel(ISensorService sensorService)
        {
            Title = "Modo Teste Sensores";
            _sensorService = sensorService;

            ShowBottomBar = true;
        }

        public async void Init()
        {
            CellsVMs = await LoadCellVMs();
        }

        /// <summary>
        /// Because this field is static, every instance shares it, and the last load or toggle
        /// decides what gets saved.
        /// </summary>
        static int opcaoModeTest;
        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            var cells = new List<CellViewModel>();
            var modeTest = await _sensorService.VerifyModeTest(2);

            var item = new Item(ItemKeys.SensorModeTest, modeTest, ItemType.SwitchBarButtom);

            var vm = new CellViewModel(item)
            {
                CellDisplayText = item.Name,
                ItemCommand = new MvxCommand<CellViewModel>(cell =>
                {
                    cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
                    if (cell.ItemValue == "true")
                        opcaoModeTest = 1;
                    else
                        opcaoModeTest = 0;
                })
            };
            // Initialising from the loaded value means a save without any toggle resends the
            // current state; for example, a cell reading "true" gives 1.
            opcaoModeTest = vm.ItemValue == "true" ? 1 : 0;
            cells.Add(vm);

            return cells.ToObservableCollection();
        }

        public override async Task ExecuteSaveChangesCommand()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingMessage);
                await UpdateData();
                IsBusy = false;
            }
        }

        /// <summary>
        /// Reset only delegates to the base class and does not reload the cell.
        /// </summary>
        public override async Task ExecuteResetChangesCommand()
        {
            await base.ExecuteResetChangesCommand();
        }

        private async Task UpdateData()
        {
            try
            {
                // When the call returns true, the success text is chosen by opcaoModeTest and
                // shown for 2000 ms. When it returns false, the error text is shown for the same
                // time.
                if (await _sensorService.EnableDisableModeTest(opcaoModeTest))
                {
                    if (opcaoModeTest == 1)
                        UserDialogs.Instance.ShowSuccess(WordsAndPhrases.ModeTestEnableSucess, 2000);
                    else
                        UserDialogs.Instance.ShowSuccess(WordsAndPhrases.ModeTestDisableSucess, 2000);
                }
                else
                {
                    UserDialogs.Instance.ShowError(WordsAndPhrases.ModeTestError, 2000);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only traced, so no message is shown to the user.
                Mvx.Trace(ex.Message);
            }
        }
    }
}
