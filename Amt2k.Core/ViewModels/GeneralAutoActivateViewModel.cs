/*
 * Edits a device's auto-activation settings. It reads the firmware list from the online service,
 * then loads the auto-activation items from the general service. Up to four of those items become
 * toggle cells, while the hour, minute and inactivity items fill the TimeValue and InativityValue
 * text properties. Saving validates those two strings, rebuilds the item list from the cells plus
 * three items made from the text fields, writes it back through the general service and reads it
 * again. LoadCellVMs indexes firmware[0], so Init must read the firmware before the cells are
 * loaded.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Amt2k.Core.Helpers;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;

namespace Amt2k.Core.ViewModels
{
    public class GeneralAutoActivateViewModel : BaseCellViewModel
    {
        private readonly IGeneralService _generalService;
        private readonly ICentralService _centralService;

        private string _hourText = "Horário de auto ativação";
        public string HourText
        {
            get { return _hourText; }
            set { _hourText = value; RaisePropertyChanged(() => HourText); }
        }

        private string _inativityText = "Tempo de inatividade";
        public string InativityText
        {
            get { return _inativityText; }
            set { _inativityText = value; RaisePropertyChanged(() => InativityText); }
        }

        public GeneralAutoActivateViewModel(IGeneralService generalService, ICentralService centralService, IOnlineService onlineService)
        {
            _generalService = generalService;
            _centralService = centralService;
            _onlineService = onlineService;
            Title = "Auto-ativação";
            ShowBottomBar = true;
        }

        /// <summary>
        /// Holds "HH:mm" text built by LoadCellVMs from zero-padded parts, for example hour "7" and
        /// minute "5" give "07:05"; UpdateData parses it back with DateTime.Parse.
        /// </summary>
        private string _timeValue;

        public string InativityValue
        {
            get { return _inativityValue; }
            set { _inativityValue = value; RaisePropertyChanged(() => InativityValue); }
        }

        public string TimeValue
        {
            get { 
				return _timeValue; 
			}
            set { 
				_timeValue = value; 
				RaisePropertyChanged(() => TimeValue); 
			}
        }

        private string _inativityValue;
        readonly IOnlineService _onlineService;



        /// <summary>
        /// Both checks always run and each failure adds a line, so one five-second error dialog can
        /// report both problems; the method returns true only when no line was added.
        /// </summary>
        public bool Validate()
        {
            bool valid = false;
            StringBuilder sb = new StringBuilder();

            // Hour validate
            if (!ValidationHelpers.IsValidHour(TimeValue))
            {
                sb.AppendLine("A hora informada não é válida, deve seguir o seguinte exemplo: 10:25!");
            }

            // Inativity validate
            if (!ValidationHelpers.IsValid0at99(InativityValue))
            {
                sb.AppendLine("O tempo de inatividade deve ser menor ou igual a 99!");
            }


            if (sb.Length > 0)
            {
                UserDialogs.Instance.ShowError(sb.ToString(), 5000);
            }
            else
            {
                valid = true;
            }


            return valid;
        }

        /// <summary>
        /// Set in Init; LoadCellVMs and the cells it builds depend only on the Value of the first
        /// entry.
        /// </summary>
        List<Item> firmware;
        /// <summary>
        /// Declared async void, so callers cannot await it or see its exceptions. It sets the
        /// periodic interval value to 10 before starting both periodic commands. ReloadData then
        /// reads the device a second time and replaces the cells just loaded.
        /// </summary>
        public async void Init()
        {
            firmware = (await _onlineService.ReadFirmware()).FirmwareList;

            CellsVMs = await LoadCellVMs();

            TimePeriodicTask = 10;

            StartPeriodicTaskCommand.Execute(null);

            StartPeriodicRefreshCommand.Execute(null);

            await ReloadData();
        }

        /// <summary>
        /// The tick is skipped while IsBusy is set. IsBusy is cleared inside the dispatched action,
        /// not when RequestMainThreadAction returns, so later ticks wait until the refresh or
        /// reconnect finishes. The catch covers only the dispatch call itself.
        /// </summary>
        public async override Task Refresh()
        {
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
                catch (Exception e)
                {
                    Mvx.Error(e.Message);
                }
            }
                
        }

        /// <summary>
        /// Builds toggle cells only from the first four items, and only when the first firmware
        /// name matches neither of the two checked names. Hour and minute are read for every
        /// firmware except the second name. The inactivity item is read for every firmware.
        /// </summary>
        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            var cells = new List<CellViewModel>();


            var items = await LoadData();
            // if its anm no need bc theres no partition

            if (firmware[0].Value != "AMT 8000" && firmware[0].Value != "ANM 24 NET")
            {
                for (int i = 0; i < 4; i++)
                {
                    if (items[i].Key != ItemKeys.AutoActivationHour &&
                        items[i].Key != ItemKeys.AutoActivationMinute &&
                        items[i].Key != ItemKeys.AutoActivationHour)
                        cells.Add(new CellViewModel(items[i])
                        {
                            CellDisplayText = items[i].Name,
                            ItemCommand = new MvxCommand<CellViewModel>(cell =>
                            {
                                // Any value other than "true", including null, becomes "true".
                                cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
                            })
                        });
                }
            }

            // in old devices theres no auto hour or auto min
            if (firmware[0].Value != "ANM 24 NET")
            {
                var AutoHourNetwork = items.Find(x => x.Key == ItemKeys.AutoActivationHour).Value;
                var AutoMinuteNetwork = items.Find(x => x.Key == ItemKeys.AutoActivationMinute).Value;

                TimeValue = $"{AutoHourNetwork.PadLeft(2, '0')}:{AutoMinuteNetwork.PadLeft(2, '0')}";
            }

            var inativity = items.Find(x => x.Key == ItemKeys.PasswordTime).Value;
            InativityValue = inativity;

            return cells.ToObservableCollection();
        }

        /// <summary>
        /// Reads from the device first, then returns the list held on the shared GeneralWrapper,
        /// the same object UpdateData replaces.
        /// </summary>
        private async Task<List<Item>> LoadData()
        {
            await _generalService.ReadAsync();
            return _generalService.GeneralWrapper.AutoActivation.Items;
        }

        private async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        /// <summary>
        /// Discards unsaved edits by reading the device again before the base reset runs.
        /// </summary>
        public async override Task ExecuteResetChangesCommand()
        {
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }

        /// <summary>
        /// Validate runs before the IsBusy check, so validation errors appear even while a refresh
        /// holds IsBusy. UpdateData catches its own exceptions, so HideLoading and the IsBusy reset
        /// still run after a failed save.
        /// </summary>
        public async override Task ExecuteSaveChangesCommand()
        {
            // Validate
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
                // The cells' models come first, and hour, minute and inactivity are appended as
                // new items. For example, TimeValue "22:30" adds hour "22" and minute "30", with
                // no padding.
                var items = CellsVMs.Select(i => i.CurrentItemModel).ToList();

                items.Add(new Item() { Key = ItemKeys.AutoActivationHour, Value = DateTime.Parse(TimeValue).Hour.ToString() });
                items.Add(new Item() { Key = ItemKeys.AutoActivationMinute, Value = DateTime.Parse(TimeValue).Minute.ToString() });

                items.Add(new Item() { Key = ItemKeys.PasswordTime, Value = InativityValue });


                // Replaces the wrapper's whole item list before sending it, then reloads so the
                // cells and text fields show what the device returns.
                _generalService.GeneralWrapper.AutoActivation.Items = items;
                await _generalService.UpdateAsync();
                await ReloadData();
            }
            catch (Exception e)
            {
                Mvx.Trace(e.Message);
                UserDialogs.Instance.ShowError(e.Message, 5000);
            }
        }
    }
}
